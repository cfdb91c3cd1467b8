using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

// The tests share the site's one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A browser session on the site at 127.0.0.1:8080, and the database behind it.</summary>
public class Site
{
    public const string Popup = "/Transactions/TA/UI/Transactions/GroupLeavePolicy_Popup.aspx";
    public const string Levels = "INSERT INTO org_levels VALUES (1, NULL), (2, 1), (3, 2), (4, 1);"
        + " INSERT INTO leave_policies VALUES (10, 'Annual', 2), (11, 'Sick', 4);"
        + " INSERT INTO designations VALUES (1, 'Engineer'), (2, 'Clerk');";

    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

    /// <summary>Empties every table, then runs the test's inserts.</summary>
    public static void Reset(string inserts)
    {
        Scalar("TRUNCATE group_policy_employees, employees, designations, leave_policies, org_levels; " + inserts);
    }

    public static object Scalar(string sql)
    {
        using (NpgsqlConnection con = new NpgsqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
        {
            con.Open();
            return new NpgsqlCommand(sql, con).ExecuteScalar();
        }
    }

    /// <summary>Signs in through the stand-in with the given query string, then opens the page.</summary>
    public string SignIn(string query, string page)
    {
        return client.GetStringAsync("http://127.0.0.1:8080/stubs/SignIn.aspx?" + query + "&ReturnUrl=" + page).Result;
    }

    /// <summary>
    /// Posts the form back as a browser would: its hidden fields, selected options, texts and ticked
    /// boxes, with the changes given (a null value unticks a box).
    /// </summary>
    public string PostBack(string html, string target, params string[] changes)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input type=\"(?:hidden|text)\" name=\"([^\"]+)\"(?:[^>]*?value=\"([^\"]*)\")?"))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"checkbox\" name=\"([^\"]+)\" checked"))
            form[m.Groups[1].Value] = "on";
        foreach (Match m in Regex.Matches(html, "<select name=\"([^\"]+)\"[\\s\\S]*?</select>"))
        {
            Match selected = Regex.Match(m.Value, "selected=\"selected\" value=\"([^\"]*)\"");
            form[m.Groups[1].Value] = (selected.Success ? selected : Regex.Match(m.Value, "value=\"([^\"]*)\"")).Groups[1].Value;
        }
        form["__EVENTTARGET"] = target;
        for (int i = 0; i < changes.Length; i += 2)
        {
            if (changes[i + 1] == null) form.Remove(changes[i]); else form[changes[i]] = changes[i + 1];
        }
        HttpResponseMessage response = client.PostAsync("http://127.0.0.1:8080" + Popup, new FormUrlEncodedContent(form)).Result;
        string text = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, text);
        return text;
    }

    /// <summary>The employee codes of the grid rows whose box is ticked.</summary>
    public static string[] Ticked(string html)
    {
        MatchCollection rows = Regex.Matches(html, "name=\"[^\"]*deletethis\" checked=\"checked\"[\\s\\S]*?lbl_EmpId[^>]*>([^<]*)<");
        string[] codes = new string[rows.Count];
        for (int i = 0; i < rows.Count; i++) codes[i] = rows[i].Groups[1].Value;
        return codes;
    }
}
