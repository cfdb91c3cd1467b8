public partial class Transactions_TA_UI_Transactions_BonusLeaveList
{
    protected global::System.Web.UI.WebControls.Label lbl_HeaderBonusLeave;

    protected global::System.Web.UI.WebControls.Label lbl_BonusLeaveAllocation;

    protected global::System.Web.UI.WebControls.Label lbl_BonusLeaveApproval;

    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(base.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
