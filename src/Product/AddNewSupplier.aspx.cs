/*
 * A small form that inserts a product manufacturer (name, website, primary email) through the
 * product service and reports the outcome in a browser alert. Page_Load does no setup of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;
namespace Web.Product
{
    public partial class AddNewSupplier : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack){
                return;
            }
        }

        private int addNewSupplier()
        {
            PRODUCT_MANUFACTURER manu = new PRODUCT_MANUFACTURER();
            manu.NAME = txtName.Text.Trim();
            manu.WEBSITE = txtWebsite.Text.Trim();
            manu.PRIMARY_EMAIL = txtPrimaryEmail.Text.Trim();
            return ProductService.AddNewSupplier(manu);
        }

        protected void btnSave_ServerClick(object sender, System.EventArgs e)
        {
            int rs = addNewSupplier();
            // Both branches register under the key "myalert", so each response emits one alert;
            // only a service result of 1 counts as success.
            if (rs == 1)
            {
                string script = "Added new product successful !";
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + script + "');", true);
            }
            else
            {
                string script = "Can not add new product !";
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('" + script + "');", true);
            }
        }

    }
}
