/*
 * Lets the user pick a leave policy, an optional designation and employee code or name filters,
 * then lists the matching employees of the current level in a paged grid with one checkbox per
 * row; on OK it inserts a detail row for each chosen employee, reloads the top window and closes
 * the hosting modal. butGo_Click starts each search: it resets the selection keys in session,
 * moves parentLevelId into currentSession and saves the policy text as GPLeavePolicy, which every
 * query method reads back. Ticks on the visible page live in the grid's checkboxes, while ticks on
 * pages not shown are kept in session EmployeeIds as a comma-joined list of employee codes;
 * changing page moves ticks between the two. The header checkbox stands for the whole result, and
 * its state is carried across page changes in SelectAllStatus. The ds field is shared and
 * overwritten by each query method.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Drawing.Imaging;

public partial class Transactions_TA_UI_Transactions_GroupLeavePolicy_Popup : Base.BasePage
    {
    /// <summary>
    /// Data-access objects: objLeave fills the policy list, objEmployeeEventData validates the
    /// policy and runs the employee and designation queries, and obj deletes, inserts and reads
    /// back the group policy detail rows.
    /// </summary>
    private LeaveEventData objLeave = new LeaveEventData();
    private EmployeeEventData objEmployeeEventData = new EmployeeEventData();
    private GroupPolicyAllocationEventData obj = new GroupPolicyAllocationEventData();
    string Catagory = string.Empty;
    /// <summary>
    /// Set by PolicyDataBind to the selected policy's display text, or null for the placeholder,
    /// and used there only to validate the choice against the level.
    /// </summary>
    string LeavePolicy = string.Empty;
    string Type = string.Empty;
    string EmployeeName = string.Empty;
    string EmployeeId = string.Empty;
    /// <summary>
    /// Overwritten by PolicyDataBind, InsertEmployeeDetails and GetEmployeeIdsInOtherPagesOfGrid,
    /// so after a call to the last one ds holds that method's rows, not the caller's.
    /// </summary>
    DataSet ds = new DataSet();
    /// <summary>
    /// Built from the session language in Page_Load, and again in loadcss. Page_Load runs before
    /// any event handler, so every handler's string lookups can use it.
    /// </summary>
    private ResourceManager rm;
    private CultureInfo ci;
    /// <summary>
    /// Reset to true on each Page_Load. PolicyDataBind clears it when no level is chosen or the
    /// query returns no rows, and the header checkbox is read only while it is true.
    /// </summary>
    private bool checkRecordExists;
    /// <summary>
    /// Set by PolicyDataBind when it stops early and has already shown a message, so butGo_Click
    /// skips its own no-record alert. The page object is new on each request, so this starts false.
    /// </summary>
    private bool checkLevel;
    /// <summary>
    /// Reloaded from session currentSession by each query method. A value of 0 means no level is
    /// chosen.
    /// </summary>
    private int LevelID;
    /// <summary>
    /// Parsed in Page_Load. It is passed as the owner of every inserted detail row and used to read
    /// those rows back after the save.
    /// </summary>
    private int loginEmployeeId;
    /// <summary>
    /// Counts the InsertEmpDetails calls made in this request. Zero together with an unchanged
    /// policy makes InsertEmployeeDetails clear GPLeavePolicy.
    /// </summary>
    private int count;
    #region PageEvents

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        checkRecordExists = true;
        // Without an active language the session is treated as gone: the opener is reloaded with
        // fl=1 in place of its query string, this window closes itself, and the request ends here.
        if (this.Session["Session_ActiveLanguage"] == null)
        {
            string jsInternal = "<script language=\"javascript\">";
            jsInternal = jsInternal + "opener.focus();";
            jsInternal = jsInternal + "opener.location.href = opener.location.href.split('?')[0] + '?fl=1';";
            jsInternal = jsInternal + "self.close();";
            jsInternal = jsInternal + "</script>";
            Response.Write(jsInternal);
            Response.End();
            return;
        }
        else
        {
            // EmpAutoID must be in session whenever the language is set; a missing value throws
            // here.
            loginEmployeeId = int.Parse(this.Session["EmpAutoID"].ToString());
            string locale = Convert.ToString(this.Session["Session_ActiveLanguage"]);
            // The session language value serves as the base name of a resource set in
            // App_GlobalResources, which is why loadcss can compare it directly with the Arabic
            // base name.
            rm = new ResourceManager(locale, Assembly.Load("App_GlobalResources"));
            ci = Thread.CurrentThread.CurrentCulture;
            // The resource string Direction sets the form's text direction, so the whole layout
            // flips for a right-to-left language.
            aspnetForm.Attributes.CssStyle.Add("Direction", rm.GetString("Direction", ci));
            LoadStrings(ci);
        }
        // The dropdowns are filled only on the first request. fillLeavePolicyddl needs rm for its
        // placeholder text, which is why rm is set above before this block.
        if (!Page.IsPostBack)
        {
            fillLeavePolicyddl();
            FillDesignation();
            // The OK button stays hidden until a search returns rows.
            btn_done1.Visible = false;
            loadcss();
          }

        //To print messages on javascript

        string jsInternal1 = "<script language='javascript'>";
        // Registered on every request so the client-side alert functions always receive texts in
        // the active language.
        jsInternal1 = jsInternal1 + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";
        jsInternal1 = jsInternal1 + "SelectLeavePolicy('" + rm.GetString("Alert_SelectLeavePolicy", ci) + "');";
        // These lookups pass no culture, so ResourceManager resolves them against the thread's UI
        // culture rather than ci.
        jsInternal1 = jsInternal1 + "SetAlertMessages_DeleteRestore('" + rm.GetString("Alert_ConfirmDelete") + "','" + rm.GetString("Alert_SelectItemsToDelete") + "','" + rm.GetString("Alert_ConfirmDeletePermanent") + "','" + rm.GetString("Alert_Areyousuretorestore") + "','" + rm.GetString("Alert_SelectItemsToRestore") + "','" + rm.GetString("Alert_SelectItemToForwarded") + "','" + rm.GetString("Alert_SelectItemToApproved") + "');";
        jsInternal1 = jsInternal1 + "</script>";

        this.Page.RegisterStartupScript("SetAlertMessages", jsInternal1);

    }

    //To load selected Stylesheet
    private void loadcss()
    {
        // Builds rm and ci the same way Page_Load does, from the session language and the thread
        // culture.
        string locale = Convert.ToString(this.Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(locale, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;
        htmlSelectpop.Attributes.Add("dir", rm.GetString("Direction", ci));

        // Only the Arabic resource set gets the -rtl stylesheets; every other language uses the
        // left-to-right files. fonts.css is the same in both branches.
        if (locale == "Resources.Resource_AR")
        {
            stylebootstrap.Attributes.Add("Href", "../bootstrap/css/bootstrap-rtl.min.css");
            stylefontawesome.Attributes.Add("Href", "../bootstrap/font-awesome/css/font-awesome-rtl.css");
            styleAdminLTE.Attributes.Add("Href", "../dist/css/AdminLTE.min-rtl.css");
            stylecustom.Attributes.Add("Href", "../dist/css/custom-rtl.css");
            stylefonts.Attributes.Add("Href", "../dist/css/fonts.css");
            styleAutocomp.Attributes.Add("Href", "../bootstrap/css/autoCompleteNew-rtl.css");
            styleselect2.Attributes.Add("Href", "../plugins/select2/select2.min-rtl.css");
        }
        else
        {
            stylebootstrap.Attributes.Add("Href", "../bootstrap/css/bootstrap.min.css");
            stylefontawesome.Attributes.Add("Href", "../bootstrap/font-awesome/css/font-awesome.css");
            styleAdminLTE.Attributes.Add("Href", "../dist/css/AdminLTE.min.css");
            stylecustom.Attributes.Add("Href", "../dist/css/custom.css");
            stylefonts.Attributes.Add("Href", "../dist/css/fonts.css");
            styleAutocomp.Attributes.Add("Href", "../bootstrap/css/autoCompleteNew.css");
            styleselect2.Attributes.Add("Href", "../plugins/select2/select2.min.css");
        }
    }

    #endregion


    #region PolicyDataBind
    /// <summary>
    /// Runs the employee query for the level in currentSession, the policy saved by Go and the
    /// designation, code and name filters, then binds the result to the grid and shows the OK
    /// button. It is called by butGo_Click and after a page change. It stops early, with a message
    /// and checkLevel set, when no level is chosen or the policy does not belong to the level. It
    /// clears checkRecordExists when the query returns nothing.
    /// </summary>
    public void PolicyDataBind()
    {
        // currentSession is copied from parentLevelId by butGo_Click. A null value converts to 0
        // and is treated as no level.
        LevelID = Convert.ToInt32(this.Session["currentSession"]);
        Rpt_Common rcomm = new Rpt_Common();
        string nodes = "";
        if (LevelID != 0)
        {
            nodes = rcomm.getNodes(LevelID, Convert.ToString(this.Session["LevelRights"]));
            lblError.Text = "";
        }
        else
        {
            // With an empty DataSourceID and no DataSource, DataBind leaves the grid with no rows.
            grv_Shift.DataSourceID = "";
            grv_Shift.DataBind();
            divShift.Visible = false;
            btn_done1.Visible = false;

            Message(rm.GetString("Alert_Selectallorganizationlevels", ci));
            // Both flags are set: checkLevel suppresses the no-record alert in butGo_Click, and a
            // false checkRecordExists keeps the header checkbox of the now empty grid from being
            // read.
            checkLevel = true; checkRecordExists = false;
            return;
        }

        // ListControl.Text returns the selected value, and "0" is the placeholder item inserted by
        // fillLeavePolicyddl.
        if (ddlLeavePolicy.Text.Equals("0"))
            LeavePolicy = null;
        else
        {
            int validSelect = 0;
            LeavePolicy = ddlLeavePolicy.SelectedItem.Text;
            if (LeavePolicy != "")
            {
                // The choice is validated by its display text, not by its value.
                validSelect = objEmployeeEventData.ValidateSelectedLeavePolicy(LeavePolicy);
                // The ID returned for the chosen policy name must equal the current level. If not,
                // the method returns without rebinding, so the grid keeps its previous rows, and
                // checkLevel keeps butGo_Click from showing the OK button.
                if (validSelect != LevelID)
                {
                    Message("Select Valid Leave Policy Name");
                    checkLevel = true;
                    return;
                }
            }
        }
        // The query filters by the policy text saved in session by butGo_Click, not by the
        // dropdown as it stands now. Changing the dropdown without pressing Go therefore leaves
        // the rows unchanged on later page changes.
        string leavePolicy = null;
        if (this.Session["GPLeavePolicy"] != null)
        {
            leavePolicy = this.Session["GPLeavePolicy"].ToString();
        }

        // A designation value of 0 or less means no filter and passes null; for example, "0" gives
        // null. The dropdown must have a numeric selected value, because Convert.ToInt32 throws on
        // other text.
        if (Convert.ToInt32(ddlDesignation.SelectedValue) > 0)
        {
            ds = objEmployeeEventData.Select_EmployeeForGroupPolicy(Convert.ToInt32(this.Session["EmpAutoId"]), nodes, Convert.ToString(this.Session["UserGroupName"]), this.Session["GradeLevel"].ToString(), ddlDesignation.SelectedValue
                                                           , leavePolicy
                                                           , LevelID
                                                           , txtEmpCodeID.Text, txtEmployeeName.Text);
        }
        else
        {
            ds = objEmployeeEventData.Select_EmployeeForGroupPolicy(Convert.ToInt32(this.Session["EmpAutoId"]), nodes, Convert.ToString(this.Session["UserGroupName"]), this.Session["GradeLevel"].ToString(), null
                                                           , leavePolicy
                                                           , LevelID
                                                           , txtEmpCodeID.Text, txtEmployeeName.Text);
        }

        if (ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                grv_Shift.DataSource = ds.Tables[0];
                grv_Shift.DataBind();
                // The grid pages the full table itself, so TotalEmployees is the full row count,
                // not the page size. grv_Check_CheckedChanged compares checked counts against it.
                this.Session["TotalEmployees"] = ds.Tables[0].Rows.Count;
                divShift.Visible = true;
                btn_done1.Visible = true;

            }
            else
            {
                // With no rows the grid is not rebound, so it keeps its earlier rows; butGo_Click
                // then hides divShift.
                btn_done1.Visible = false;
                checkRecordExists = false;
            }
        }
        else
        {
            checkRecordExists = false;
        }
        if (checkRecordExists)
        {
            CheckBox chk = (CheckBox)grv_Shift.HeaderRow.Cells[0].FindControl("checkall");
            // Restores the header box after rebinding. butGo_Click stores "False" and page changes
            // store a bool, so the text is always "True" or "False", which Convert.ToBoolean
            // accepts.
            chk.Checked = Convert.ToBoolean(this.Session["SelectAllStatus"].ToString());


        }
    }
    #endregion



    /// <summary>
    /// Called right after a page change has rebound the grid. It ticks each row on the new page
    /// whose code is in the session list and removes that code from the list. This keeps the rule
    /// that the list holds only ticks on pages not shown, while the visible page's ticks live in
    /// its checkboxes.
    /// </summary>
    public void CheckEmployeeId_CheckBox()
    {
        // butGo_Click sets this key to a string before any page change, and a null value would
        // throw at Length.
        string Employeids = (string)this.Session["EmployeeIds"];
        // Tracks the current list length and is updated after each removal, so the removal tests
        // below always use the shortened list.
        int string_length = Employeids.Length;
        char[] splitter = { ',' };
        string[] Employeidss = Employeids.Split(splitter);
        CheckBox chk;

        foreach (GridViewRow gr in this.grv_Shift.Rows)
        {
            string lblEmpid = ((Label)gr.FindControl("lbl_EmpId")).Text;

            foreach (string empid in Employeidss)
            {
                // Elements are compared whole, so code "12" does not match "123".
                if (empid == lblEmpid)
                {
                    chk = (CheckBox)gr.Cells[0].FindControl("deletethis");
                    chk.Checked = true;
                    int stringlength = lblEmpid.Length;
                    // A list longer than the code still holds other codes, so the code is cut
                    // together with one adjacent comma. A list of equal length is exactly this
                    // code.
                    if (string_length > stringlength)
                    {
                        // Middle of the list: for "5,12,7" and code "12", ",12," is found at index
                        // 1, and Remove(1, 3) leaves "5,7".
                        int ind = Employeids.IndexOf("," + empid + ",");
                        if (ind != -1)
                        {
                            Employeids = Employeids.Remove(ind, stringlength + 1); //+1 for comma(,)
                        }
                        else if ((Employeids.IndexOf(empid + ",") != -1) && (Employeids.IndexOf(empid + ",") == 0))
                        {
                            // Start of the list: for "12,7", "12," is at index 0, and Remove(0, 3)
                            // leaves "7". The index-0 test skips a longer code ending in the same
                            // digits, such as "112,".
                            Employeids = Employeids.Remove(0, stringlength + 1); //+1 for comma(,)
                        }
                        else if (Employeids.LastIndexOf("," + empid) != -1 && (Employeids.LastIndexOf("," + empid) + stringlength + 1) == string_length)
                        {
                            // End of the list: for "5,12", ",12" starts at 1, and 1 + 2 + 1 equals
                            // the length 4, so Substring(0, 1) leaves "5".
                            Employeids = Employeids.Substring(0, (string_length - (stringlength + 1)));//+1 for: (,)
                        }
                    }
                    else
                    {
                        // The list is exactly this code, so Replace leaves an empty list.
                        Employeids = Employeids.Replace(lblEmpid, "");
                    }
                    string_length = Employeids.Length;
                    // Saved after each removal, so the session always matches the shortened list;
                    // break stops at the first match for the row.
                    this.Session["EmployeeIds"] = Employeids;
                    break;
                }
            }
        }


    }

    /// <summary>
    /// Appends the codes ticked on the page being left to the session list, saves the header state,
    /// moves to the new page, rebinds, and then ticks the new page's rows from the list. This order
    /// keeps the rule that the list covers only the pages not shown.
    /// </summary>
    protected void grv_Shift_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        grv_Shift.EnableViewState = true;
        string empId = "";
        CheckBox chk;
        foreach (GridViewRow gr in this.grv_Shift.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("deletethis");
            if (chk.Checked)
            {
                if (empId == "")
                {
                    empId = ((Label)gr.FindControl("lbl_EmpId")).Text;
                }
                else
                {
                    empId = empId + "," + ((Label)gr.FindControl("lbl_EmpId")).Text;
                }
            }
        }

        // The codes of the page being left were removed from the list when that page was shown, so
        // appending them here adds no duplicates in the usual flow.
        if (this.Session["EmployeeIds"].ToString() == "")
        {
            this.Session["EmployeeIds"] = empId;
        }
        else if (empId != "")
        {
            this.Session["EmployeeIds"] = this.Session["EmployeeIds"] + "," + empId;
        }

        CheckBox maincheckBox = (CheckBox)grv_Shift.HeaderRow.Cells[0].FindControl("checkall");
        // Saved before rebinding because PolicyDataBind restores the header box from this key.
        this.Session["SelectAllStatus"] = maincheckBox.Checked;
        // Must be set before PolicyDataBind so the bind shows the new page.
        grv_Shift.PageIndex = e.NewPageIndex;
        PolicyDataBind();
        // Must follow the bind, because it reads the new page's rows.
        CheckEmployeeId_CheckBox();
    }

    /// <summary>
    /// Saves the selection when a level is set, stores the saved rows in session for the opener,
    /// then reloads the top window and hides the modal. The closing steps run even when nothing was
    /// saved.
    /// </summary>
    protected void btn_done1_Click(object sender, EventArgs e)
    {
        if (this.Session["currentSession"] != null && Convert.ToString(this.Session["currentSession"]) != string.Empty)
        {

            // Convert.ToInt16 throws OverflowException for a policy id above 32767.
            int PolicyId = Convert.ToInt16(ddlLeavePolicy.SelectedItem.Value);
            this.Session["PolicyID"] = PolicyId;
            org_levelsEventData objOrgLevels = new org_levelsEventData();
            objOrgLevels.GetOrgParentLevels_FromID(Convert.ToInt32(this.Session["currentSession"]));
            DataSet dsParentLevel = objOrgLevels.GetOrgParentLevels();
            // When no parent level row comes back, nothing is deleted or inserted, but the window
            // still closes.
            if (dsParentLevel != null && dsParentLevel.Tables[0].Rows.Count > 0)
            {
                int levelid = Convert.ToInt32(dsParentLevel.Tables[0].Rows[0]["LevelID"].ToString());
                // Both branches run the same steps, so the outcome does not depend on this
                // comparison.
                if (Convert.ToInt32(this.Session["previousCompanyId"]) == levelid)
                    {

                    // The detail rows for the logged-in employee's id are deleted only when the
                    // saved policy text differs from the one stored by the previous OK in this
                    // session. A repeat OK with the same policy inserts on top of the rows already
                    // there.
                    if (this.Session["GPLeavePolicy"] != string.Empty && this.Session["GPLeavePolicy"] != null && Convert.ToString(this.Session["OldLeavePolicy"]) != Convert.ToString(this.Session["GPLeavePolicy"]))
                    {
                        int emp = int.Parse(this.Session["EmpAutoID"].ToString());
                        this.obj.DeleteEmpNameGroupPolicy(emp);
                    }
                    InsertEmployeeDetails();
                    this.Session["CheckRecordsAddInPopUP"] = "TEst";

                }
                else
                {
                    if (this.Session["GPLeavePolicy"] != string.Empty && this.Session["GPLeavePolicy"] != null && Convert.ToString(this.Session["OldLeavePolicy"]) != Convert.ToString(this.Session["GPLeavePolicy"]))
                    {
                        int emp = int.Parse(this.Session["EmpAutoID"].ToString());
                        this.obj.DeleteEmpNameGroupPolicy(emp);
                    }
                    InsertEmployeeDetails();
                    this.Session["CheckRecordsAddInPopUP"] = "TEst";

                }
                // Remembered so the next OK can tell whether the policy changed;
                // InsertEmployeeDetails may have set GPLeavePolicy to null just before this.
                this.Session["OldLeavePolicy"] = this.Session["GPLeavePolicy"];

            }
        }
        // The saved details are stored in session for the page that opened the dialog.
        DataSet ds = obj.SelectEmployeeDetails(loginEmployeeId);
        // The local ds hides the field. It is read with loginEmployeeId, the same id that
        // InsertEmployeeDetails passes as owner.
        this.Session["EmpDetails"] = ds;
        string jsInternal = "<script language=\"javascript\">";
        // Reloads the top window with fl=1 in place of its query string, then hides the modal named
        // myModal that hosts this page.
        jsInternal = jsInternal + "window.top.location.href = window.top.location.href.split('?')[0] + '?fl=1';";
        jsInternal = jsInternal + "parent.$('#myModal').modal('hide');";
        jsInternal = jsInternal + "</script>";
        this.Session["GroupLeavePolicyAvailable"] = "Allowed";

        // Response.Write in an event handler puts the script ahead of the page markup, and the
        // page then renders as usual.
        Response.Write(jsInternal);
    }

    /// <summary>
    /// Decides which employees to insert and calls InsertEmpDetails once for each match. If the
    /// header is ticked and the query's row count equals the rows on the visible page, every query
    /// row is inserted: for example, 8 rows with a page size of 10. Otherwise the ticked rows on
    /// the page are inserted, plus the codes in the session list; with the header ticked,
    /// grv_CheckAll_CheckedChanged has already put the other pages' codes in that list.
    /// </summary>
    protected void InsertEmployeeDetails()
    {
        int empId = 0;
        int i = 0;
        string empCodeId = string.Empty;
        string empName = string.Empty;
        string empDOJ = string.Empty;
        string Active = string.Empty;
        string emp = this.Session["EmployeeIds"].ToString();
        char[] splitter = { ',' };
        // An empty session list splits into one empty string, which matches no code.
        string[] empids = emp.Split(splitter);

        LevelID = Convert.ToInt32(this.Session["currentSession"]);
        Rpt_Common rcomm = new Rpt_Common();
        string nodes = "";
        if (LevelID != 0)
        {
            nodes = rcomm.getNodes(LevelID, Convert.ToString(this.Session["LevelRights"]));
        }
        string leavePolicy = null;
        if (this.Session["GPLeavePolicy"] != null)
        {
            leavePolicy = this.Session["GPLeavePolicy"].ToString();
        }
        // Unlike the grid's query, this one passes null for designation, so its result can include
        // rows the grid did not show. Codes are still matched only against ticked rows and the
        // session list.
        ds = objEmployeeEventData.Select_EmployeeForGroupPolicy(Convert.ToInt32(this.Session["EmpAutoId"]), nodes, Convert.ToString(this.Session["UserGroupName"]), this.Session["GradeLevel"].ToString(), null
                                                          , leavePolicy
                                                          , LevelID
                                                          , txtEmpCodeID.Text, txtEmployeeName.Text);

        int empTotalCount = ds.Tables[0].Rows.Count;

        CheckBox chk1;
        CheckBox maincheckBox = (CheckBox)grv_Shift.HeaderRow.Cells[0].FindControl("checkall");
        if (maincheckBox.Checked)
        {
            if (ds.Tables[0].Rows.Count == grv_Shift.Rows.Count)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    empId = Convert.ToInt32(dr["Employee_Id"].ToString());
                    empCodeId = dr["Employee_Code_Id"].ToString();
                    empName = dr["Employee Name"].ToString();
                    // The "/" in the pattern is a custom format placeholder, so it is replaced by
                    // the current culture's date separator.
                    empDOJ = Convert.ToDateTime(dr["DateOfJoining"]).ToString("yyyy/MM/dd");
                    Active = dr["LevelID"].ToString();
                    // Single quotes in the name are doubled before the call. The row's LevelID
                    // column is passed as Active and must convert to an integer.
                    obj.InsertEmpDetails(empId, empCodeId, empName.Replace("'", "''"), loginEmployeeId, empDOJ, Convert.ToInt32(Active));
                    count++;
                }
            }
            else
            {
                foreach (GridViewRow gr in this.grv_Shift.Rows)
                {
                    chk1 = (CheckBox)gr.Cells[0].FindControl("deletethis");
                    if (chk1.Checked)
                    {
                        string empId1 = ((Label)gr.FindControl("lbl_EmpId")).Text;
                        for (i = 0; i < empTotalCount; i++)
                        {
                            // Every row whose code matches is inserted, so a code that appears
                            // twice in the result is inserted twice.
                            if (ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString() == empId1)
                            {
                                empId = Convert.ToInt32(ds.Tables[0].Rows[i]["Employee_Id"].ToString());
                                empCodeId = ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString();
                                empName = ds.Tables[0].Rows[i]["Employee Name"].ToString();
                                empDOJ = Convert.ToDateTime(ds.Tables[0].Rows[i]["DateOfJoining"]).ToString("yyyy/MM/dd");
                                Active = ds.Tables[0].Rows[i]["LevelID"].ToString();
                                obj.InsertEmpDetails(empId, empCodeId, empName.Replace("'", "''"), loginEmployeeId, empDOJ, Convert.ToInt32(Active));
                                count++;
                            }
                        }
                    }
                }
                foreach (string empid2 in empids)
                {
                    for (i = 0; i < empTotalCount; i++)
                    {
                        if (ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString() == empid2)
                        {
                            empId = Convert.ToInt32(ds.Tables[0].Rows[i]["Employee_Id"].ToString());
                            empCodeId = ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString();
                            empName = ds.Tables[0].Rows[i]["Employee Name"].ToString();
                            empDOJ = Convert.ToDateTime(ds.Tables[0].Rows[i]["DateOfJoining"]).ToString("yyyy/MM/dd");
                            Active = ds.Tables[0].Rows[i]["LevelID"].ToString();
                            obj.InsertEmpDetails(empId, empCodeId, empName.Replace("'", "''"), loginEmployeeId, empDOJ, Convert.ToInt32(Active));
                            count++;
                        }
                    }
                }
            }

        }
        else
        {
            foreach (GridViewRow gr in this.grv_Shift.Rows)
            {
                chk1 = (CheckBox)gr.Cells[0].FindControl("deletethis");
                if (chk1.Checked)
                {
                    string empId1 = ((Label)gr.FindControl("lbl_EmpId")).Text;
                    for (i = 0; i < empTotalCount; i++)
                    {
                        if (ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString() == empId1)
                        {
                            empId = Convert.ToInt32(ds.Tables[0].Rows[i]["Employee_Id"].ToString());
                            empCodeId = ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString();
                            empName = ds.Tables[0].Rows[i]["Employee Name"].ToString();
                            empDOJ = Convert.ToDateTime(ds.Tables[0].Rows[i]["DateOfJoining"]).ToString("yyyy/MM/dd");
                            Active = ds.Tables[0].Rows[i]["LevelID"].ToString();
                            obj.InsertEmpDetails(empId, empCodeId, empName.Replace("'", "''"), loginEmployeeId, empDOJ, Convert.ToInt32(Active));
                            count++;
                        }
                    }
                }
            }
            foreach (string empid2 in empids)
            {
                for (i = 0; i < empTotalCount; i++)
                {
                    if (ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString() == empid2)
                    {
                        empId = Convert.ToInt32(ds.Tables[0].Rows[i]["Employee_Id"].ToString());
                        empCodeId = ds.Tables[0].Rows[i]["Employee_Code_Id"].ToString();
                        empName = ds.Tables[0].Rows[i]["Employee Name"].ToString();
                        empDOJ = Convert.ToDateTime(ds.Tables[0].Rows[i]["DateOfJoining"]).ToString("yyyy/MM/dd");
                        Active = ds.Tables[0].Rows[i]["LevelID"].ToString();
                        obj.InsertEmpDetails(empId, empCodeId, empName.Replace("'", "''"), loginEmployeeId, empDOJ, Convert.ToInt32(Active));
                        count++;
                    }
                }
            }
        }

        // If nothing was inserted and the policy is unchanged since the last save, GPLeavePolicy
        // is cleared. btn_done1_Click then stores null as OldLeavePolicy, so the next Go and OK
        // with any policy counts as a change and deletes first.
        if (Convert.ToString(this.Session["GPLeavePolicy"]) == Convert.ToString(this.Session["OldLeavePolicy"]) && count == 0)
        {
            this.Session["GPLeavePolicy"] = null;
        }


    }

    /// <summary>
    /// Starts a fresh search: it clears the header state and the session list, takes the level from
    /// parentLevelId, saves the policy text, binds the grid and then shows the OK button or a
    /// no-record alert.
    /// </summary>
    protected void butGo_Click(object sender, EventArgs e)
    {
        this.Session["SelectAllStatus"] = "False";
        this.Session["EmployeeIds"] = "";
        // parentLevelId is cleared right after the copy. A second Go without it being set again
        // copies null, which PolicyDataBind reads as level 0 and reports as no level chosen.
        this.Session["currentSession"] = this.Session["parentLevelId"];

        if (ddlLeavePolicy.SelectedItem.Value != "0")
        {
            // The display text is saved, not the id, and every query filters by this text.
            this.Session["GPLeavePolicy"] = ddlLeavePolicy.SelectedItem.Text;
        }
        else
        {
            this.Session["GPLeavePolicy"] = null;
        }

        this.Session["parentLevelId"] = null;
        PolicyDataBind();
        // checkLevel means no level or no valid policy was chosen and a message was already shown,
        // so the no-record alert is skipped.
        if (!checkLevel)
        {
            if (checkRecordExists)
            {
                btn_done1.Visible = true;
            }
            else
            {
                btn_done1.Visible = false;
                string jsInternal = "<script language='javascript'>";
                jsInternal = jsInternal + "alert('" + rm.GetString("Alert_Thereisnorecord", ci) + "');";
                jsInternal = jsInternal + "</script>";
                // The alert is registered only when PolicyDataBind found no rows without having
                // shown its own message.
                this.Page.RegisterStartupScript("Display Message ShiftAllocationAdd", jsInternal);
                divShift.Visible = false;
            }

        }
    }

    /// <summary>
    /// Header indexes 1 to 3 follow the grid's column order; column 0 holds the row checkboxes.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        butGo.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Go", ci);
        btn_done1.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Ok", ci);
        grv_Shift.Columns[1].HeaderText = rm.GetString("email_EmployeeId", ci);
        grv_Shift.Columns[2].HeaderText = rm.GetString("email_EmployeeName", ci);
        grv_Shift.Columns[3].HeaderText = rm.GetString("EmployeeMaster_DateOfJoining", ci);
        lblLeavePolicy.Text = rm.GetString("Employee_LeavePolicy", ci);
        lblDesignation.Text = rm.GetString("EmployeeMaster_Designation", ci);
        lblEmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lblEmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lblFilter.Text = rm.GetString("lblFilter", ci);
        lbl_IndicatesMandatoryFields.Text = rm.GetString("IndicatesMandatoryFields", ci);

    }

    #region GridViewEvents
    /// <summary>
    /// Ticking the header merges the codes from other pages into the session list, and unticking
    /// clears the list, which also drops ticks on pages not shown. Either way every visible row's
    /// box is then set to match the header.
    /// </summary>
    protected void grv_CheckAll_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox mainCheckbox = (CheckBox)grv_Shift.HeaderRow.Cells[0].FindControl("checkall");
        string empIdsOfGridOtherPages = string.Empty;

        if (mainCheckbox.Checked)
        {
            // Ticking the header adds every code from the other pages that the session list does not
            // hold yet, so the save covers the whole result once and not just the visible page.
            empIdsOfGridOtherPages = GetEmployeeIdsInOtherPagesOfGrid();

            if (this.Session["EmployeeIds"].ToString() == "")
            {
                this.Session["EmployeeIds"] = empIdsOfGridOtherPages;
            }
            else if (empIdsOfGridOtherPages != "")
            {
                // Distinct drops repeats: a list "3,4" merged with "4,9" becomes "3,4,4,9" and
                // then "3,4,9".
                this.Session["EmployeeIds"] = string.Join(",", (this.Session["EmployeeIds"] + "," + empIdsOfGridOtherPages).Split(',').Distinct());
            }
        }
        else
        {
            this.Session["EmployeeIds"] = string.Empty;
        }

        foreach (GridViewRow gr in this.grv_Shift.Rows)
        {
            mainCheckbox = (CheckBox)gr.Cells[0].FindControl("deletethis");
            // The sender is the header box, so each row box takes its new state.
            mainCheckbox.Checked = ((CheckBox)sender).Checked;
        }
    }

    /// <summary>
    /// Keeps the header box in step with the row boxes without changing the session list. Unticking
    /// any row unticks the header. Ticking a row ticks the header only when every row in the whole
    /// result is selected: all of them on a single page, or a fully ticked page plus a session list
    /// equal to the codes of all other pages.
    /// </summary>
    protected void grv_Check_CheckedChanged(object sender, EventArgs e)
    {
        string empIdsOfGridOtherPages = string.Empty;
        int checkedCount = 0;
        int pageSize = grv_Shift.PageSize;
        int PageCount = grv_Shift.PageCount;
        bool matchEmployeeIds = false;
        CheckBox checkbox;
        CheckBox headerCheckBox = (CheckBox)grv_Shift.HeaderRow.Cells[0].FindControl("checkall");

        // One unticked row means not everything is selected, so no counting is needed.
        if (!((CheckBox)sender).Checked)
        {
            headerCheckBox.Checked = false;
            return;
        }

        foreach (GridViewRow gr in this.grv_Shift.Rows)
        {
            checkbox = (CheckBox)gr.Cells[0].FindControl("deletethis");
            if (checkbox.Checked)
            {
                checkedCount++;
            }
        }

        // The page holds at most pageSize rows, so this equality holds only when the whole result
        // fits on the visible page and all its rows are ticked.
        if (Convert.ToInt32(this.Session["TotalEmployees"].ToString()) == checkedCount)
        {
            headerCheckBox.Checked = true;

        }
        else if (checkedCount > 0 && Convert.ToInt32(this.Session["TotalEmployees"].ToString()) > checkedCount && Convert.ToInt32(this.Session["TotalEmployees"].ToString()) > pageSize)
        {
            // A full page is ticked, so the header is ticked only if the session list holds
            // exactly the codes of all other pages.
            if (checkedCount == pageSize)
            {
                if (this.Session["EmployeeIds"] != null || this.Session["EmployeeIds"].ToString() != string.Empty)
                {
                    // This call runs a new query and overwrites the shared ds field.
                    empIdsOfGridOtherPages = GetEmployeeIdsInOtherPagesOfGrid();
                    char[] splitter = { ',' };
                    string[] empIds = this.Session["EmployeeIds"].ToString().Split(splitter);
                    string[] empIdsOfOtherPages = empIdsOfGridOtherPages.Split(splitter);
                    // Sorting both arrays lets the element-by-element loop test that they hold the
                    // same codes in any order.
                    Array.Sort(empIds);
                    Array.Sort(empIdsOfOtherPages);
                    if (empIds.Length == empIdsOfOtherPages.Length)
                    {
                        matchEmployeeIds = true;
                        for (int i = 0; i < empIdsOfOtherPages.Length; i++)
                        {
                            if (empIds[i] != empIdsOfOtherPages[i])
                            {
                                matchEmployeeIds = false;
                                break;
                            }
                        }
                    }
                    if (matchEmployeeIds)
                    {
                        headerCheckBox.Checked = true;
                    }
                }
            }
            else if (grv_Shift.PageIndex == PageCount - 1)
            {

                // Rows on the last page: with 25 employees and a page size of 10 there are 3
                // pages, so 25 - 10 * 2 = 5 rows.
                int lastPageRowCount = Convert.ToInt32(this.Session["TotalEmployees"].ToString()) - (pageSize * (PageCount - 1));
                if (checkedCount == lastPageRowCount)
                {
                    if (this.Session["EmployeeIds"] != null || this.Session["EmployeeIds"].ToString() != string.Empty)
                    {
                        empIdsOfGridOtherPages = GetEmployeeIdsInOtherPagesOfGrid();
                        char[] splitter = { ',' };
                        string[] empIds = this.Session["EmployeeIds"].ToString().Split(splitter);
                        string[] empIdsOfOtherPages = empIdsOfGridOtherPages.Split(splitter);
                        Array.Sort(empIds);
                        Array.Sort(empIdsOfOtherPages);
                        if (empIds.Length == empIdsOfOtherPages.Length)
                        {
                            matchEmployeeIds = true;
                            for (int i = 0; i < empIdsOfOtherPages.Length; i++)
                            {
                                if (empIds[i] != empIdsOfOtherPages[i])
                                {
                                    matchEmployeeIds = false;
                                    break;
                                }
                            }
                        }
                        if (matchEmployeeIds)
                        {
                            headerCheckBox.Checked = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-runs the grid's query, with its designation filter, and returns the comma-joined codes
    /// of rows not shown on the current page. It returns "" when all rows are visible. It also
    /// overwrites the shared ds field.
    /// </summary>
    protected string GetEmployeeIdsInOtherPagesOfGrid()
    {
        LevelID = Convert.ToInt32(this.Session["currentSession"]);
        Rpt_Common rcomm = new Rpt_Common();
        string nodes = "";
        if (LevelID != 0)
        {
            nodes = rcomm.getNodes(LevelID, Convert.ToString(this.Session["LevelRights"]));
        }
        string leavePolicy = null;
        if (this.Session["GPLeavePolicy"] != null)
        {
            leavePolicy = this.Session["GPLeavePolicy"].ToString();
        }
        // Like the grid's query and unlike InsertEmployeeDetails, this keeps the designation
        // filter, so the codes match the grid's full result.
        ds = objEmployeeEventData.Select_EmployeeForGroupPolicy(Convert.ToInt32(this.Session["EmpAutoId"]), nodes, Convert.ToString(this.Session["UserGroupName"]), this.Session["GradeLevel"].ToString(), Convert.ToInt32(ddlDesignation.SelectedValue) > 0 ? ddlDesignation.SelectedValue : null
                                                          , leavePolicy
                                                          , LevelID
                                                          , txtEmpCodeID.Text, txtEmployeeName.Text);

        string empIdInOtherPages = string.Empty;
        string pageEmployeeId = string.Empty;
        foreach (DataRow empId in ds.Tables[0].Rows)
        {
            bool isInCurrentPage = false;
            // Each result row is checked against every visible row, so the cost grows with result
            // size times page size.
            foreach (GridViewRow gr in this.grv_Shift.Rows)
            {
                pageEmployeeId = ((Label)gr.FindControl("lbl_EmpId")).Text;
                if (pageEmployeeId == empId["Employee_Code_Id"].ToString())
                {
                    isInCurrentPage = true;
                    break;
                }
            }

            if (isInCurrentPage)
            {
                continue;
            }

            if (empIdInOtherPages == "")
            {
                empIdInOtherPages = empId["Employee_Code_Id"].ToString();
            }
            else
            {
                empIdInOtherPages = empIdInOtherPages + "," + empId["Employee_Code_Id"].ToString();
            }
        }
        return empIdInOtherPages;
    }

    protected void grv_Shift_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lbl_EmpDateOfJoining = (Label)e.Row.Cells[3].FindControl("lbl_EmpDateOfJoining");
            // The bound date text is parsed with the current culture and written back in the
            // session's MDateFormat pattern.
            lbl_EmpDateOfJoining.Text = Convert.ToDateTime(lbl_EmpDateOfJoining.Text).ToString(this.Session["MDateFormat"].ToString());
        }
    }

    #endregion

    private void FillDesignation()
    {
        // This local ds hides the field, so the designation query does not disturb the shared
        // result.
        DataSet ds = objEmployeeEventData.select_CommonDesignation();
        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddlDesignation.DataSource = ds;
                ddlDesignation.DataTextField = "TitleName";
                ddlDesignation.DataValueField = "TitleId";
                ddlDesignation.DataBind();
            }
            // Disposed after DataBind has already turned the rows into list items.
            ds.Dispose();
            foreach (ListItem li in ddlDesignation.Items)
            {
                // The title attribute repeats each item's text as the browser tooltip.
                li.Attributes.Add("title", li.Text);
            }
        }
    }

    private void fillLeavePolicyddl()
    {

        // The local ds hides the shared field.
        DataSet ds = objLeave.SelectAllLeavePolicy(string.Empty);

        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddlLeavePolicy.DataSource = ds;
                ddlLeavePolicy.DataTextField = "PolicyName";
                ddlLeavePolicy.DataValueField = "Policy_Id";
                ddlLeavePolicy.DataBind();

            }
            ListItem li = new ListItem();
            li.Value = "0";
            li.Text = rm.GetString("Select", ci);
            // The placeholder is added even when no policies come back, but only when the query
            // returned a set at all. Value "0" is what PolicyDataBind and butGo_Click treat as no
            // policy.
            ddlLeavePolicy.Items.Insert(0, li);
            ds.Dispose();
            foreach (ListItem li1 in ddlLeavePolicy.Items)
            {
                li1.Attributes.Add("title", li1.Text);
            }
        }

    }

    // Shows a message to the user in the popup's message label.
    private void Message(string text)
    {
        lblError.Text = text;
    }

}
