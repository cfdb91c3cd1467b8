public partial class Transactions_TA_UI_Transactions_GroupLeavePolicy_Popup
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlSelectpop;

    protected global::System.Web.UI.HtmlControls.HtmlLink stylebootstrap;

    protected global::System.Web.UI.HtmlControls.HtmlLink stylefontawesome;

    protected global::System.Web.UI.HtmlControls.HtmlLink styleAdminLTE;

    protected global::System.Web.UI.HtmlControls.HtmlLink stylecustom;

    protected global::System.Web.UI.HtmlControls.HtmlLink stylefonts;

    protected global::System.Web.UI.HtmlControls.HtmlLink styleAutocomp;

    protected global::System.Web.UI.HtmlControls.HtmlLink styleselect2;

    protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;

    protected global::System.Web.UI.WebControls.Label lblLeavePolicy;

    protected global::System.Web.UI.WebControls.Label lblDesignation;

    protected global::System.Web.UI.WebControls.Label lblEmployeeId;

    protected global::System.Web.UI.WebControls.Label lblEmployeeName;

    protected global::System.Web.UI.WebControls.Label lblFilter;

    protected global::System.Web.UI.WebControls.Label lbl_IndicatesMandatoryFields;

    protected global::System.Web.UI.WebControls.Label lblError;

    protected global::System.Web.UI.WebControls.DropDownList ddlLeavePolicy;

    protected global::System.Web.UI.WebControls.DropDownList ddlDesignation;

    protected global::System.Web.UI.WebControls.TextBox txtEmpCodeID;

    protected global::System.Web.UI.WebControls.TextBox txtEmployeeName;

    protected global::System.Web.UI.WebControls.LinkButton butGo;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divShift;

    protected global::System.Web.UI.WebControls.GridView grv_Shift;

    protected global::System.Web.UI.WebControls.LinkButton btn_done1;
}
