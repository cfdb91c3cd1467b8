/*
 * Checks over HTTP that the bonus leave list page takes its three captions from the resource set
 * that the session's language picks.
 */
using Xunit;

public class BonusLeaveListTests
{
    private const string Page = "/Transactions/TA/UI/Transactions/BonusLeaveList.aspx";

    [Fact]
    public void ShowsItsThreeTextsInTheSessionsLanguage()
    {
        // Each language signs in with a new Site, so the two sessions share no cookies.
        string english = new Site().SignIn("Session_ActiveLanguage=Resources.Resource_EN", Page);
        Assert.Contains(">Bonus Leave</span>", english);
        Assert.Contains(">Bonus Leave Allocation</span>", english);
        Assert.Contains(">Bonus Leave Approval</span>", english);

        string arabic = new Site().SignIn("Session_ActiveLanguage=Resources.Resource_AR", Page);
        Assert.Contains(">إجازة المكافأة</span>", arabic);
        Assert.Contains(">تخصيص إجازة المكافأة</span>", arabic);
        Assert.Contains(">اعتماد إجازة المكافأة</span>", arabic);
    }
}
