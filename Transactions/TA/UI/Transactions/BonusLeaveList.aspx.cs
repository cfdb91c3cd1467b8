/*
 * Fills the bonus leave page's three labels on each load, using strings from the resource set
 * named by the session's active language and the current thread culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

public partial class Transactions_TA_UI_Transactions_BonusLeaveList : Base.BasePage
{
    private ResourceManager rm;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        CultureInfo culture;
        string languageResource = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session value is the resource base name, so the user's chosen language selects the
        // resource set.
        rm = new ResourceManager(languageResource, Assembly.Load("App_GlobalResources"));
        culture = Thread.CurrentThread.CurrentCulture;
        LoadStrings(culture);
    }

    /// <summary>
    /// Needs rm to be set first, so it runs only after Page_Load has built it.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lbl_HeaderBonusLeave.Text = rm.GetString("Transaction_BonusLeave", ci);
        lbl_BonusLeaveAllocation.Text = rm.GetString("Transaction_BonusLeave_Title", ci);
        lbl_BonusLeaveApproval.Text = rm.GetString("Transaction_BonusLeave_Approval", ci);
    }
}
