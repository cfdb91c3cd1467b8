<%--
  Stand-in for the larger program's sign-in and for the page that opens the Group Leave Policy popup:
  it copies every pair of the query string but ReturnUrl into the session, then goes to ReturnUrl.
  Example: /stubs/SignIn.aspx?Session_ActiveLanguage=Resources.Resource_EN&EmpAutoID=1&ReturnUrl=/Transactions/TA/UI/Transactions/BonusLeaveList.aspx
--%>
<%@ Page Language="C#" %>
<script runat="server">
    void Page_Load(object sender, EventArgs e)
    {
        foreach (string key in Request.QueryString.AllKeys)
        {
            if (key != "ReturnUrl")
            {
                Session[key] = Request.QueryString[key];
            }
        }
        Response.Redirect(Request.QueryString["ReturnUrl"]);
    }
</script>
