using System;
using System.Web.Profile;

namespace Base
{
    /// <summary>
    /// Base of the program's pages: the Page_Load that the pages override, and the profile that
    /// the designer files read.
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        protected virtual void Page_Load(object sender, EventArgs e)
        {
        }

        protected ProfileBase Profile
        {
            get { return Context.Profile; }
        }
    }
}
