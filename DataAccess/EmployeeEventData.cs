using System;
using System.Data;

/// <summary>Employees and their designations and leave policies.</summary>
public class EmployeeEventData
{
    public DataSet select_CommonDesignation()
    {
        return DataHelper.Fill("SELECT title_id AS \"TitleId\", title_name AS \"TitleName\" FROM designations ORDER BY title_name");
    }

    /// <summary>The organisation level that the named policy belongs to, 0 when there is no such policy.</summary>
    public int ValidateSelectedLeavePolicy(string policyName)
    {
        return Convert.ToInt32(DataHelper.Scalar("SELECT level_id FROM leave_policies WHERE policy_name = @p0 LIMIT 1", policyName));
    }

    /// <summary>
    /// The employees whose level is among the comma-joined nodes, narrowed by designation (TitleId)
    /// and leave policy (name) when not null, and by code and name (parts of them) when not empty.
    /// </summary>
    public DataSet Select_EmployeeForGroupPolicy(int empAutoId, string nodes, string userGroupName, string gradeLevel, string designation, string leavePolicy, int levelId, string empCode, string empName)
    {
        int[] levels = Array.ConvertAll(nodes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        return DataHelper.Fill("SELECT e.employee_id AS \"Employee_Id\", e.employee_code AS \"Employee_Code_Id\", e.employee_name AS \"Employee Name\","
            + " e.date_of_joining AS \"DateOfJoining\", e.level_id AS \"LevelID\""
            + " FROM employees e LEFT JOIN leave_policies p ON p.policy_id = e.policy_id"
            + " WHERE e.level_id = ANY(@p0)"
            + " AND (@p1::integer IS NULL OR e.title_id = @p1::integer)"
            + " AND (@p2::text IS NULL OR p.policy_name = @p2::text)"
            + " AND e.employee_code LIKE '%' || @p3 || '%' AND e.employee_name LIKE '%' || @p4 || '%'"
            + " ORDER BY e.employee_code",
            levels, designation == null ? (object)null : Convert.ToInt32(designation), leavePolicy, empCode, empName);
    }
}
