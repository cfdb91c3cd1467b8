using System.Data;

/// <summary>Organisation levels.</summary>
public class org_levelsEventData
{
    private int levelId;

    /// <summary>Keeps the level whose parents GetOrgParentLevels returns.</summary>
    public void GetOrgParentLevels_FromID(int id)
    {
        levelId = id;
    }

    /// <summary>The kept level and its chain of parents, the top level first (column LevelID).</summary>
    public DataSet GetOrgParentLevels()
    {
        return DataHelper.Fill("WITH RECURSIVE chain AS (SELECT level_id, parent_id, 0 AS depth FROM org_levels WHERE level_id = @p0"
            + " UNION ALL SELECT o.level_id, o.parent_id, c.depth + 1 FROM org_levels o JOIN chain c ON o.level_id = c.parent_id)"
            + " SELECT level_id AS \"LevelID\" FROM chain ORDER BY depth DESC", levelId);
    }
}
