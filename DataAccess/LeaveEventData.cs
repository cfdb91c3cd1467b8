using System.Data;

/// <summary>Leave policies.</summary>
public class LeaveEventData
{
    /// <summary>Every leave policy; the popup passes "" for all of them.</summary>
    public DataSet SelectAllLeavePolicy(string filter)
    {
        return DataHelper.Fill("SELECT policy_id AS \"Policy_Id\", policy_name AS \"PolicyName\" FROM leave_policies ORDER BY policy_name");
    }
}
