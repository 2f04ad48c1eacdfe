/*
 * Shows the home page, redirecting once to Home.aspx itself on a first non-postback load; the
 * static flag makes that happen once per application lifetime, not once per user.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using Telerik.Web.UI;
using System.Web.Hosting;
namespace Web
{
    public partial class Home : System.Web.UI.Page
    {
        
        private static bool firstLoad = true;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }
            if (firstLoad)
            {
                firstLoad = false;
                Response.Redirect("Home.aspx");
            }
        }
                                    
    }
}
