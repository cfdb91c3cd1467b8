using System;

/// <summary>Organisation-level lookups shared by the reports and transactions.</summary>
public class Rpt_Common
{
    /// <summary>
    /// The comma-joined ids of the level and every level under it, kept to the comma-joined ids
    /// in levelRights.
    /// </summary>
    public string getNodes(int levelId, string levelRights)
    {
        int[] rights = Array.ConvertAll(levelRights.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        return Convert.ToString(DataHelper.Scalar("WITH RECURSIVE tree AS (SELECT level_id FROM org_levels WHERE level_id = @p0"
            + " UNION SELECT o.level_id FROM org_levels o JOIN tree t ON o.parent_id = t.level_id)"
            + " SELECT string_agg(level_id::text, ',' ORDER BY level_id) FROM tree WHERE level_id = ANY(@p1)", levelId, rights));
    }
}
