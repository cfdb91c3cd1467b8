<%@ Page Language="C#" AutoEventWireup="true" Inherits="Transactions_TA_UI_Transactions_GroupLeavePolicy_Popup" %>
<!DOCTYPE html>
<html id="htmlSelectpop" runat="server">
<head runat="server">
    <meta charset="utf-8" />
    <title>Group Leave Policy</title>
    <link id="stylebootstrap" runat="server" rel="stylesheet" />
    <link id="stylefontawesome" runat="server" rel="stylesheet" />
    <link id="styleAdminLTE" runat="server" rel="stylesheet" />
    <link id="stylecustom" runat="server" rel="stylesheet" />
    <link id="stylefonts" runat="server" rel="stylesheet" />
    <link id="styleAutocomp" runat="server" rel="stylesheet" />
    <link id="styleselect2" runat="server" rel="stylesheet" />
    <script type="text/javascript">
        // Keep the localized texts that the code-behind's startup script hands over.
        var maxLengthMessage, selectLeavePolicyMessage, deleteRestoreMessages;
        function MaxLengthh(message) { maxLengthMessage = message; }
        function SelectLeavePolicy(message) { selectLeavePolicyMessage = message; }
        function SetAlertMessages_DeleteRestore() { deleteRestoreMessages = arguments; }
    </script>
</head>
<body>
    <form id="aspnetForm" runat="server">
        <p><asp:Label ID="lblError" runat="server" /></p>
        <p><asp:Label ID="lblLeavePolicy" runat="server" AssociatedControlID="ddlLeavePolicy" />
            <asp:DropDownList ID="ddlLeavePolicy" runat="server" /></p>
        <p><asp:Label ID="lblDesignation" runat="server" AssociatedControlID="ddlDesignation" />
            <asp:DropDownList ID="ddlDesignation" runat="server" /></p>
        <p><asp:Label ID="lblFilter" runat="server" /></p>
        <p><asp:Label ID="lblEmployeeId" runat="server" AssociatedControlID="txtEmpCodeID" />
            <asp:TextBox ID="txtEmpCodeID" runat="server" /></p>
        <p><asp:Label ID="lblEmployeeName" runat="server" AssociatedControlID="txtEmployeeName" />
            <asp:TextBox ID="txtEmployeeName" runat="server" /></p>
        <p>* <asp:Label ID="lbl_IndicatesMandatoryFields" runat="server" /></p>
        <asp:LinkButton ID="butGo" runat="server" OnClick="butGo_Click" />
        <div id="divShift" runat="server">
            <asp:GridView ID="grv_Shift" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
                OnPageIndexChanging="grv_Shift_PageIndexChanging" OnRowDataBound="grv_Shift_RowDataBound">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:CheckBox ID="checkall" runat="server" AutoPostBack="true" OnCheckedChanged="grv_CheckAll_CheckedChanged" />
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:CheckBox ID="deletethis" runat="server" AutoPostBack="true" OnCheckedChanged="grv_Check_CheckedChanged" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate><asp:Label ID="lbl_EmpId" runat="server" Text='<%# Eval("Employee_Code_Id") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Employee Name" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:Label ID="lbl_EmpDateOfJoining" runat="server" Text='<%# Eval("DateOfJoining") %>' /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </div>
        <asp:LinkButton ID="btn_done1" runat="server" OnClick="btn_done1_Click" />
    </form>
</body>
</html>
