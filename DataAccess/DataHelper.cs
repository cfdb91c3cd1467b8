/*
 * Runs parameterised SQL against PostgreSQL, opening a new connection for each call from the
 * ConnectionString setting and disposing it when the call returns. Fill, Scalar and Execute all
 * build their command through Command, which binds values by position, so the @pN markers in each
 * statement must follow the order of the arguments.
 */
using System.Configuration;
using System.Data;
using Npgsql;

/// <summary>
/// Runs the data classes' parameterised SQL on the database named by the ConnectionString entry
/// of Web.config.
/// </summary>
internal static class DataHelper
{
    private static NpgsqlConnection Open()
    {
        NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
        con.Open();
        return con;
    }

    private static NpgsqlCommand Command(NpgsqlConnection con, string sql, object[] values)
    {
        NpgsqlCommand cmd = new NpgsqlCommand(sql, con);
        // The values are bound in order as @p0, @p1, ...
        for (int i = 0; i < values.Length; i++)
        {
            // A null argument is bound as DBNull, so the SQL sees NULL; filters such as
            // @p1::integer IS NULL depend on this.
            cmd.Parameters.AddWithValue("p" + i, values[i] ?? System.DBNull.Value);
        }
        return cmd;
    }

    public static DataSet Fill(string sql, params object[] values)
    {
        DataSet ds = new DataSet();
        using (NpgsqlConnection con = Open())
        using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(Command(con, sql, values)))
        {
            da.Fill(ds);
        }
        return ds;
    }

    public static object Scalar(string sql, params object[] values)
    {
        using (NpgsqlConnection con = Open())
        {
            // Gives null when the query returns no row.
            return Command(con, sql, values).ExecuteScalar();
        }
    }

    public static void Execute(string sql, params object[] values)
    {
        using (NpgsqlConnection con = Open())
        {
            Command(con, sql, values).ExecuteNonQuery();
        }
    }
}
