/*
 * Stores, lists and clears the employees each login employee picks, all keyed by
 * login_employee_id. SelectEmployeeDetails returns the same column names as the employee search.
 */
using System;
using System.Data;

/// <summary>The employees that a login employee picks for a group leave policy.</summary>
public class GroupPolicyAllocationEventData
{
    /// <summary>Adds one employee for the login employee; dateOfJoining is "yyyy/MM/dd".</summary>
    public void InsertEmpDetails(int empId, string empCodeId, string empName, int loginEmployeeId, string dateOfJoining, int levelId)
    {
        // ParseExact throws FormatException unless the text matches the pattern; "2020/01/15" is
        // stored as 15 January 2020.
        DataHelper.Execute("INSERT INTO group_policy_employees (employee_id, employee_code, employee_name, login_employee_id, date_of_joining, level_id)"
            + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
            empId, empCodeId, empName, loginEmployeeId, DateTime.ParseExact(dateOfJoining, "yyyy/MM/dd", null), levelId);
    }

    public void DeleteEmpNameGroupPolicy(int loginEmployeeId)
    {
        // Removes every row of that login employee, whatever level or policy it came from.
        DataHelper.Execute("DELETE FROM group_policy_employees WHERE login_employee_id = @p0", loginEmployeeId);
    }

    public DataSet SelectEmployeeDetails(int loginEmployeeId)
    {
        return DataHelper.Fill("SELECT employee_id AS \"Employee_Id\", employee_code AS \"Employee_Code_Id\", employee_name AS \"Employee Name\","
            + " date_of_joining AS \"DateOfJoining\", level_id AS \"LevelID\" FROM group_policy_employees"
            + " WHERE login_employee_id = @p0 ORDER BY id", loginEmployeeId);
    }
}
