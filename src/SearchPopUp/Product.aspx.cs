/*
 * Runs a popup search for products by name, part number, unit price, creation dates and assignee,
 * listed in a RadGrid. First load sets a default date range and uses the session user's role to
 * decide whether the assignee picker is shown. It then fills that picker and caches the results in
 * session for NeedDataSource. A search reads the picker only when it is visible; otherwise the
 * assignee fixed on first load stays in force.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.SearchPopUp
{
    public class Product : System.Web.UI.Page
    {
        private USER user { get { return (USER)Session["Product.user"]; } set { Session["Product.user"] = value; } }
        private List<PRODUCT_DETAIL> products { get { return (List<PRODUCT_DETAIL>)Session["Product.products"]; } set { Session["Product.products"] = value; } }
        private ROLE r { get { return (ROLE)Session["Product.r"]; } set { Session["Product.r"] = value; } }
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }

        protected RadCodeBlock RadCodeBlock;
        protected HtmlForm form1;
        protected RadScriptManager RadScriptManager1;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel2;
        protected RadAjaxManager RadAjaxManager1;
        protected Panel mainPanel;
        protected Panel Panel1;
        protected TextBox txtProductName;
        protected TextBox txtPartNumber;
        protected TextBox txtUnitPrice;
        protected RadDatePicker dpDateCreatedFrom;
        protected RadDatePicker dpDateCreatedTo;
        protected HtmlGenericControl divAssignTo;
        protected RadComboBox ddlAssignedTo;
        protected LinkButton btnSearch;
        protected RadGrid RadGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }

            user = (USER)Session["User"];
            // Reset before the user check, so a missing session user leaves no earlier filter in
            // view state.
            assignedtoID = null;

            if (user != null)
            {
                dpDateCreatedFrom.SelectedDate = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;

                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Ordinary users are limited to their own ID and the picker is hidden, so
                // btnSearch_ServerClick never overrides that ID.
                if (user.IS_ADMIN.Value == false && r.IS_MANAGER == false)
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                }

                LoadAllUser();

                products = getDataSource(dpDateCreatedFrom.SelectedDate,dpDateCreatedTo.SelectedDate.Value.AddHours(24),"","",null,assignedtoID);
                RadGrid1.DataSource = products;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// The -1 placeholder is added even when the user service returns null, so the picker
        /// always holds at least one numeric value for Convert.ToInt64.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();

            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER user in lstUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME + " " + user.NAME, user.ID.ToString()));
                }
            }
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private List<PRODUCT_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo, string productName, string partNumber, double? unitPrice,long? assignedtoID)
        {
            List<PRODUCT_DETAIL> lstProduct = ProductService.GetProductByCondition(dateFrom, dateTo, productName, partNumber, unitPrice,assignedtoID);
            if (lstProduct == null)
            {
                lstProduct= new List<PRODUCT_DETAIL>();
            }
            return lstProduct;
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = products;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            double? tempUnitPrice = null;
            double unitPrice;
            // The unit price filters only when the text is non-blank and parses as a double;
            // otherwise null is passed. Example: "12.5" gives 12.5, and "abc" gives null.
            if (txtUnitPrice.Text.Trim() != "" && double.TryParse(txtUnitPrice.Text, out unitPrice))
            {
                tempUnitPrice = unitPrice;
            }

            // The placeholder (-1) clears the assignee filter to null, and any other choice stores
            // that user's ID in view state for later searches.
            if (divAssignTo.Visible)
            {
                long tempID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = tempID == -1 ? null : (long?)tempID;
            }

            // A cleared end date gives no upper bound; otherwise 24 hours are added to the chosen
            // date.
            products = getDataSource(dpDateCreatedFrom.SelectedDate,dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtProductName.Text.Trim(), txtPartNumber.Text.Trim(), tempUnitPrice,assignedtoID);
            RadGrid1.DataSource = products;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_ItemCreated(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            // Narrows the grid pager's built-in page-size combo to 50 pixels.
            if (e.Item is GridPagerItem)
            {
                GridPagerItem item = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)item.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // On the InitialPageLoad request, the server waits one second and then shows Panel1.
            if (e.Argument == "InitialPageLoad")
            {
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }
    }
}
