/*
 * Serves a page whose load handler does nothing.
 */
using System;

namespace Web.Accounting
{
    

    public partial class Accountingaspx : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }


    }
}
