/*
 * Calls the data classes directly on a reset database holding the levels of Site.Levels (2 and 4
 * under 1, 3 under 2) and checks the rows they return.
 */
using System.Data;
using System.Linq;
using Xunit;

public class DataLayerTests
{
    private static string[] Codes(DataSet ds)
    {
        return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["Employee_Code_Id"].ToString()).ToArray();
    }

    [Fact]
    public void GetNodesGivesTheLevelsSubtreeCutByTheRights()
    {
        Site.Reset(Site.Levels + " INSERT INTO org_levels VALUES (5, 3);");
        // Level 2's subtree is 2, 3 and the added 5. Without right 3, level 5 is still kept,
        // because the recursion walks the whole tree and the rights cut only the result.
        Assert.Equal("2,3,5", new Rpt_Common().getNodes(2, "1,2,3,4,5"));
        Assert.Equal("2,5", new Rpt_Common().getNodes(2, "1,2,4,5"));
    }

    [Fact]
    public void EmployeeQueryFiltersByNodesDesignationPolicyCodeAndName()
    {
        // The columns are id, code, name, joining date, level, designation and policy. E4 is at
        // level 4, outside nodes 2,3, so no search returns it.
        Site.Reset(Site.Levels + " INSERT INTO employees VALUES (1, 'E1', 'Ann', '2020-01-15', 2, 1, 10),"
            + " (2, 'E2', 'Bob', '2020-01-15', 3, 2, 10), (3, 'E3', 'Cy', '2020-01-15', 3, 1, NULL), (4, 'E4', 'Dan', '2020-01-15', 4, 1, 11)");
        EmployeeEventData data = new EmployeeEventData();
        Assert.Equal(new[] { "E1", "E2", "E3" }, Codes(data.Select_EmployeeForGroupPolicy(7, "2,3", "", "", null, null, 2, "", "")));
        Assert.Equal(new[] { "E1", "E3" }, Codes(data.Select_EmployeeForGroupPolicy(7, "2,3", "", "", "1", null, 2, "", "")));
        // E3 has no policy, so its joined policy name is NULL and the Annual filter drops it.
        Assert.Equal(new[] { "E1", "E2" }, Codes(data.Select_EmployeeForGroupPolicy(7, "2,3", "", "", null, "Annual", 2, "", "")));
        Assert.Equal(new[] { "E2" }, Codes(data.Select_EmployeeForGroupPolicy(7, "2,3", "", "", null, null, 2, "E2", "")));
        Assert.Equal(new[] { "E3" }, Codes(data.Select_EmployeeForGroupPolicy(7, "2,3", "", "", null, null, 2, "", "Cy")));
        // Empty nodes give an empty array, which ANY never matches.
        Assert.Empty(Codes(data.Select_EmployeeForGroupPolicy(7, "", "", "", null, null, 0, "", "")));
        Assert.Equal(4, data.ValidateSelectedLeavePolicy("Sick"));
        // With no policy row Scalar gives null, which Convert.ToInt32 turns into 0.
        Assert.Equal(0, data.ValidateSelectedLeavePolicy("None"));
    }

    [Fact]
    public void ParentChainRunsFromTheTopLevelDown()
    {
        Site.Reset(Site.Levels);
        org_levelsEventData levels = new org_levelsEventData();
        levels.GetOrgParentLevels_FromID(3);
        Assert.Equal(new[] { 1, 2, 3 }, levels.GetOrgParentLevels().Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["LevelID"]));
    }

    [Fact]
    public void GroupPolicyRowsBelongToOneLoginEmployee()
    {
        Site.Reset(Site.Levels);
        GroupPolicyAllocationEventData data = new GroupPolicyAllocationEventData();
        data.InsertEmpDetails(1, "E1", "Ann", 7, "2020/01/15", 2);
        data.InsertEmpDetails(2, "E2", "Bob", 7, "2021/03/01", 3);
        data.InsertEmpDetails(3, "E3", "Cy", 8, "2019/07/07", 4);
        Assert.Equal(new[] { "E1", "E2" }, Codes(data.SelectEmployeeDetails(7)));
        data.DeleteEmpNameGroupPolicy(7);
        Assert.Empty(Codes(data.SelectEmployeeDetails(7)));
        DataRow kept = data.SelectEmployeeDetails(8).Tables[0].Rows[0];
        // The date read back is the one parsed from "2019/07/07", and the ids come back as int.
        Assert.Equal(new object[] { 3, "E3", "Cy", new System.DateTime(2019, 7, 7), 4 }, kept.ItemArray);
    }
}
