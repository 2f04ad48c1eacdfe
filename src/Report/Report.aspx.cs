/*
 * Report page whose Page_Load is empty, so the page runs no server-side code of its own on load.
 */
using System;
using System.Web.UI.WebControls;
using System.Web;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using System.Web.UI;
using Telerik.Web.UI;

using Microsoft.Reporting.WebForms;

using System.Data.SqlClient;



namespace Web.Report
{
    public partial class Report : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
