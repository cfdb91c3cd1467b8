/*
 * Drives the group leave policy popup over HTTP as signed-in employee 7 and checks both its HTML
 * and the group_policy_employees rows it saves. Each test resets the database, signs in through
 * SignIn with a language and session values, then chains PostBack calls; each call posts the
 * previous response's form back with a changed field or event target. Go loads twelve Engineers of
 * level 2 and lists them. Row and Header name the grid's boxes, and Saved compares the stored
 * codes with the expected ones.
 */
using System.Text.RegularExpressions;
using Xunit;

public class GroupLeavePolicyPopupTests
{
    /// <summary>
    /// EmpAutoID=7 is the login employee whose rows Saved reads, and MDateFormat shapes the grid's
    /// joining dates, as in 08.07.2019.
    /// </summary>
    private const string Session = "&EmpAutoID=7&UserGroupName=Admin&GradeLevel=1&LevelRights=1,2,3,4&MDateFormat=dd.MM.yyyy&previousCompanyId=1&parentLevelId=2";
    private const string English = "Session_ActiveLanguage=Resources.Resource_EN" + Session;
    private const string Arabic = "Session_ActiveLanguage=Resources.Resource_AR" + Session;
    private const string Header = "grv_Shift$ctl01$checkall";
    private const string HeaderTicked = "name=\"" + Header + "\" checked";

    private static string Row(int row)
    {
        // The header is row ctl01, so data row n is ctl(n+1) with two digits: Row(1) gives
        // grv_Shift$ctl02$deletethis and Row(10) gives ctl11.
        return "grv_Shift$ctl" + (row + 1).ToString("00") + "$deletethis";
    }

    /// <summary>Twelve employees of level 2 (E101 to E112, ten a grid page), Engineers on the Annual policy.</summary>
    private static string Go(Site site)
    {
        // Rows sort by code, so page 1 holds E101 to E110 and page 2 holds E111 and E112; Row(2)
        // on page 1 is E102.
        Site.Reset(Site.Levels + " INSERT INTO employees SELECT 100 + i, 'E' || (100 + i), 'Emp' || i, date '2020-01-01', 2, 1, 10 FROM generate_series(1, 12) i;");
        return site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlDesignation", "1");
    }

    private static void Saved(params string[] codes)
    {
        // coalesce turns no saved rows into an empty string, which matches Saved() called with no
        // codes.
        Assert.Equal(string.Join(",", codes), Site.Scalar("SELECT coalesce(string_agg(employee_code, ',' ORDER BY employee_code), '') FROM group_policy_employees WHERE login_employee_id = 7"));
    }

    [Fact]
    public void WithoutALanguageItReloadsItsOpenerAndCloses()
    {
        string html = new Site().SignIn("EmpAutoID=7", Site.Popup);
        // A session without a language gets only this script, which reloads the opener with fl=1
        // and closes the popup.
        Assert.Equal("<script language=\"javascript\">opener.focus();opener.location.href = opener.location.href.split('?')[0] + '?fl=1';self.close();</script>", html);
        // A postback from a session that is gone.
        Assert.Contains("self.close();", new Site().PostBack(new Site().SignIn(English, Site.Popup), "butGo"));
    }

    [Fact]
    public void FirstOpenInArabicIsRightToLeftAndFillsTheDropdowns()
    {
        Site.Reset(Site.Levels);
        string html = new Site().SignIn(Arabic, Site.Popup);
        Assert.Contains("<html id=\"htmlSelectpop\" dir=\"rtl\">", html);
        Assert.Contains("Direction:rtl", html);
        // All six stylesheet links switch to their -rtl files.
        Assert.Equal(6, Regex.Matches(html, "<link id=\"style\\w+\" rel=\"stylesheet\" Href=\"[^\"]*-rtl[^\"]*\"").Count);
        Assert.Contains(">سياسة الإجازة</label>", html);
        Assert.Contains("&nbsp;&nbsp;انتقال</a>", html);
        // Each list starts with the Arabic select option of value 0 and then sorts by name, so
        // Clerk (2) comes before Engineer (1).
        Assert.Matches("<option value=\"0\" title=\"-اختر-\">-اختر-</option>\\s*<option value=\"10\" title=\"Annual\">Annual</option>\\s*<option value=\"11\" title=\"Sick\">Sick</option>", html);
        Assert.Matches("<option value=\"2\" title=\"Clerk\">Clerk</option>\\s*<option value=\"1\" title=\"Engineer\">Engineer</option>", html);
    }

    [Fact]
    public void GoListsTheLevelsEmployeesThroughTheFilters()
    {
        Site.Reset(Site.Levels + " INSERT INTO leave_policies VALUES (12, 'Casual', 2); INSERT INTO employees VALUES"
            + " (1, 'E1', 'Ann', '2020-01-15', 2, 1, 10), (2, 'E2', 'Bob', '2020-01-15', 3, 2, 10), (3, 'E3', 'Cy', '2019-07-08', 3, 1, 10),"
            + " (4, 'E4', 'Dan', '2020-01-15', 4, 1, 10), (5, 'E5', 'Eve', '2020-01-15', 3, 1, 12), (6, 'E6', 'Fay', '2020-01-15', 3, 1, 10)");
        Site site = new Site();
        // The filters are policy 10, designation 1, a code containing E and a name containing y,
        // and level 2's subtree is 2 and 3. E1's name has no y, E2 is a Clerk, E4 is at level 4
        // and E5 is on policy 12, which leaves E3 and E6.
        string html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlLeavePolicy", "10", "ddlDesignation", "1", "txtEmpCodeID", "E", "txtEmployeeName", "y");
        Assert.Contains(">E3</span></td><td>Cy</td><td><span id=\"grv_Shift_ctl02_lbl_EmpDateOfJoining_0\">08.07.2019</span>", html);
        Assert.Contains(">E6</span>", html);
        Assert.DoesNotMatch(">E[1245]</span>", html);
    }

    [Fact]
    public void GoReportsNoLevelAWrongPolicyAndNoRecord()
    {
        Site.Reset(Site.Levels + " INSERT INTO employees VALUES (1, 'E1', 'Ann', '2020-01-15', 3, 1, NULL)");
        Site site = new Site();
        string html = site.PostBack(site.SignIn(Arabic, Site.Popup), "butGo", "ddlDesignation", "1");
        Assert.Contains(">E1</span>", html);
        // Pressing Go a second time on the listed page reports the level error in Arabic.
        Assert.Contains("<span id=\"lblError\">اختر كل المستويات التنظيمية</span>", site.PostBack(html, "butGo"));

        // Sick belongs to level 4, outside level 2's subtree, and the page refuses it without
        // offering OK.
        html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlLeavePolicy", "11", "ddlDesignation", "1");
        Assert.Contains("<span id=\"lblError\">Select Valid Leave Policy Name</span>", html);
        Assert.DoesNotContain("id=\"btn_done1\"", html);

        // No Clerk exists in this data, so the page alerts instead of listing.
        html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlDesignation", "2");
        Assert.Contains("alert('There is no record');", html);
        Assert.DoesNotContain("id=\"btn_done1\"", html);
    }

    [Fact]
    public void TicksAreKeptAcrossGridPages()
    {
        Site site = new Site();
        string html = site.PostBack(Go(site), Row(2), Row(2), "on");
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$2");
        html = site.PostBack(html, Row(1), Row(1), "on");
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$1");
        // Page 1 shows only E102 ticked and page 2 only E111, so each page's ticks survive the
        // other page being shown.
        Assert.Equal(new[] { "E102" }, Site.Ticked(html));
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$2");
        Assert.Equal(new[] { "E111" }, Site.Ticked(html));
    }

    [Fact]
    public void TickingTheHeaderTicksEveryEmployeeAndARowUntickedClearsIt()
    {
        Site site = new Site();
        string html = site.PostBack(Go(site), Header, Header, "on");
        Assert.Equal(10, Site.Ticked(html).Length);
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$2");
        // Page 2 had not been shown when the header was ticked, yet both its rows come up ticked
        // and the header stays ticked.
        Assert.Equal(new[] { "E111", "E112" }, Site.Ticked(html));
        Assert.Contains(HeaderTicked, html);

        // Unticking E112 clears the header, and ticking it again restores it because all twelve
        // are ticked once more.
        html = site.PostBack(html, Row(2), Row(2), null);
        Assert.DoesNotContain(HeaderTicked, html);
        html = site.PostBack(html, Row(2), Row(2), "on");
        Assert.Contains(HeaderTicked, html);
    }

    [Fact]
    public void TickingAFullPageTicksTheHeaderOnlyWhenTheOtherPagesAreTicked()
    {
        Site site = new Site();
        string html = Go(site);
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$2");
        html = site.PostBack(html, Row(1), Row(1), "on");
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$1");
        for (int row = 1; row <= 10; row++)
        {
            html = site.PostBack(html, Row(row), Row(row), "on");
        }
        // E112 on page 2 is still unticked, so ten ticks on page 1 leave the header clear.
        Assert.DoesNotContain(HeaderTicked, html);

        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$2");
        html = site.PostBack(html, Row(2), Row(2), "on");
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$1");
        // With E112 now ticked, every employee is ticked, and the header shows ticked after the
        // next row change, here E110 unticked and ticked again.
        html = site.PostBack(html, Row(10), Row(10), null);
        html = site.PostBack(html, Row(10), Row(10), "on");
        Assert.Contains(HeaderTicked, html);
    }

    [Fact]
    public void OkSavesTheTickedEmployeesOfEveryPageAndClosesTheModal()
    {
        Site site = new Site();
        string html = site.PostBack(Go(site), Row(3), Row(3), "on");
        html = site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$2");
        // OK is pressed while page 2 is shown, yet E103 from page 1 is saved too.
        html = site.PostBack(site.PostBack(html, Row(2), Row(2), "on"), "btn_done1");
        Saved("E103", "E112");
        // After saving, the response reloads the top window with fl=1 and hides the parent's
        // modal.
        Assert.Contains("window.top.location.href = window.top.location.href.split('?')[0] + '?fl=1';", html);
        Assert.Contains("parent.$('#myModal').modal('hide');", html);
    }

    [Fact]
    public void OkSavesEachTickedEmployeeOnceAndNoneOfAnotherDesignation()
    {
        Site site = new Site();
        string html = site.PostBack(Go(site), "grv_Shift", "__EVENTARGUMENT", "Page$2");
        html = site.PostBack(site.PostBack(html, Row(1), Row(1), "on"), "grv_Shift", "__EVENTARGUMENT", "Page$1");
        // E111 is ticked by hand and again by the header, and a total of twelve rows shows that no
        // employee is saved twice.
        site.PostBack(site.PostBack(html, Header, Header, "on"), "btn_done1");
        Assert.Equal(12L, Site.Scalar("SELECT count(*) FROM group_policy_employees"));

        // Codes A01 to A09 and E1 on page 1, E10 to E12 and E2 to E8 on page 2, E9 on page 3.
        Site.Reset(Site.Levels + " INSERT INTO employees SELECT i, CASE WHEN i < 10 THEN 'A0' || i ELSE 'E' || (i - 9) END, 'Emp' || i, date '2020-01-01', 2, 1, 10 FROM generate_series(1, 21) i;");
        site = new Site();
        html = site.PostBack(site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlDesignation", "1"), "grv_Shift", "__EVENTARGUMENT", "Page$2");
        html = site.PostBack(site.PostBack(html, Row(1), Row(1), "on"), Row(2), Row(2), "on");
        // Row 10 of page 1 is E1, and rows 1 and 2 of page 2 are E10 and E11.
        html = site.PostBack(site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$1"), Row(10), Row(10), "on");
        html = site.PostBack(site.PostBack(html, "grv_Shift", "__EVENTARGUMENT", "Page$3"), "grv_Shift", "__EVENTARGUMENT", "Page$1");
        // OK is pressed from page 1 after a visit to page 3, and the page 2 ticks are still saved.
        site.PostBack(html, "btn_done1");
        Saved("E1", "E10", "E11");

        // E1 to E5 are Engineers and E6 to E9 are Clerks.
        Site.Reset(Site.Levels + " INSERT INTO employees SELECT i, 'E' || i, 'Emp' || i, date '2020-01-01', 2, CASE WHEN i < 6 THEN 1 ELSE 2 END, 10 FROM generate_series(1, 9) i;");
        site = new Site();
        html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlDesignation", "1");
        // The header ticks only the Engineers listed, so the Clerks are not saved.
        site.PostBack(site.PostBack(html, Header, Header, "on"), "btn_done1");
        Saved("E1", "E2", "E3", "E4", "E5");
    }

    [Fact]
    public void OkAddsToTheSamePolicyAndReplacesForAnother()
    {
        Site.Reset(Site.Levels + " INSERT INTO leave_policies VALUES (12, 'Casual', 2); INSERT INTO employees VALUES"
            + " (1, 'E1', 'Ann', '2020-01-15', 2, 1, 10), (2, 'E2', 'Bob', '2020-01-15', 2, 1, 10), (3, 'E3', 'Cy', '2020-01-15', 2, 1, 12)");
        Site site = new Site();
        string html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlLeavePolicy", "10", "ddlDesignation", "1");
        site.PostBack(site.PostBack(html, Row(1), Row(1), "on"), "btn_done1");
        html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlLeavePolicy", "10", "ddlDesignation", "1");
        site.PostBack(site.PostBack(html, Row(2), Row(2), "on"), "btn_done1");
        // A second OK under the same policy 10 keeps E1 and adds E2.
        Saved("E1", "E2");

        html = site.PostBack(site.SignIn(English, Site.Popup), "butGo", "ddlLeavePolicy", "12", "ddlDesignation", "1");
        site.PostBack(site.PostBack(html, Row(1), Row(1), "on"), "btn_done1");
        // OK under policy 12 replaces employee 7's earlier rows, leaving only E3.
        Saved("E3");
    }
}
