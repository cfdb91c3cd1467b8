namespace ASP
{
    /// <summary>The program's application class, named by Global.asax.</summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
