/*
 * Lists products in a Telerik grid filtered by creation date range, name, part number, unit price
 * and assignee. On first load it searches the last few months with default dates. Users who are
 * neither admin nor manager are limited to their own products, and for them the assignee filter,
 * the CSV export and the assignee column are hidden. Each search result is cached in Session, so
 * grid paging, sorting and row deletes all work on that same list until the next search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Product
{
    public partial class Products : System.Web.UI.Page
    {
        /// <summary>
        /// Assignee filter. It is null for no filter, and fixed to the user's own id for restricted
        /// users.
        /// </summary>
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }
        private USER user { get { return (USER)Session["Products.user"]; } set { Session["Products.user"] = value; } }
        /// <summary>
        /// Last search result, kept in Session so NeedDataSource can rebind the grid without
        /// querying again.
        /// </summary>
        private List<PRODUCT_DETAIL> products { get { return (List<PRODUCT_DETAIL>)Session["Products.products"]; } set { Session["Products.products"] = value; } }
        private ROLE r { get { return (ROLE)Session["Products.r"]; } set { Session["Products.r"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                if (Session["User"] == null)
                    Response.Redirect("~/Account/Login.aspx");
                return;
            }
            user = (USER)Session["User"];
            assignedtoID = null;
            if (user != null)
            {
                DateTime time = DateTime.Now;
                var d = time.AddMonths(-3);
                // The default range starts on the first day of the month three months back. For
                // example, on 15 May it begins on 1 February.
                dpDateCreatedFrom.SelectedDate = new DateTime(d.Year, d.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedtoID = user.ID;
                    divAssignTo.Visible = false;
                    lbtnExportToCSV.Visible = false;
                }
                LoadAllUser();
                // The end date is moved 24 hours forward so that products created during the
                // selected end day fall inside the range.
                products = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "", null, assignedtoID);
                RadGrid1.DataSource = products;
                RadGrid1.DataBind();
            }
        }

        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            var dt = UserService.ListAll();
            if (dt != null)
            {
                foreach (var item in dt)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
            }
            // Added after the users, so "-1" is the first item. The search handler reads "-1" as
            // no assignee filter.
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Returns an empty list instead of null, so binding the grid and later removing rows from
        /// the cached list never meet a null.
        /// </summary>
        private List<PRODUCT_DETAIL> getDataSource(DateTime? dateFrom, DateTime? dateTo, string productName, string partNumber, double? unitPrice, long? assignedtoID)
        {
            var dt = ProductService.GetProductByCondition(dateFrom, dateTo, productName, partNumber, unitPrice, assignedtoID);
            if (dt == null)
            {
                dt = new List<PRODUCT_DETAIL>();
            }
            return dt;
        }
     
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Paging and sorting rebind from the cached list rather than calling the service
            // again.
            RadGrid1.DataSource = products;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
         
            double? unitPrice = null;
            double price;
            // A price that fails to parse is ignored, and the search runs without a unit-price
            // filter.
            if (txtUnitPrice.Text.Trim() != "" && double.TryParse(txtUnitPrice.Text, out price))
            {
                unitPrice = price;
            }
            // Only admins and managers see the picker. For everyone else, assignedtoID keeps the
            // own-id value set on first load.
            if (divAssignTo.Visible)
            {
                var assignID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                assignedtoID = ((assignID == -1) ? null : (long?)assignID);
            }
            // The end date is moved forward 24 hours, as on first load. When no end date is
            // picked, the search has no upper bound.
            products = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtProductName.Text.Trim(), txtPartNumber.Text.Trim(), unitPrice, assignedtoID);
            RadGrid1.DataSource = products;
            RadGrid1.DataBind();
        }

        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewProduct.aspx");
        }
        //---- Grid Event
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                combo.Width = Unit.Pixel(50);
            }
        }

        protected void RadGrid1_ItemCommand(Object source, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;

            switch (e.CommandName)
            {
                case "Edit":
                    Response.Redirect("EditProduct.aspx?id=" + (item["ID"].Text));
                    break;
                case "Delete":
                    var productID = Convert.ToInt64((item["ID"].Text));

                    // The image URL is read from the grid cell before the delete, because the
                    // row's data is gone afterward.
                    var img = (System.Web.UI.WebControls.Image)item["GridImageColumn"].Controls[0];
                    var imgSrc = img.ImageUrl;
                  var result =  ProductService.DeleteProduct(productID);
                  if(result == 1)
                  {
                      // After a successful delete, the product is removed from the cached list so
                      // the next rebind leaves it out. Its image file is deleted unless it is the
                      // placeholder image.
                      products.Remove(products.Where(x => x.ID == productID).FirstOrDefault());
                      if (!imgSrc.EndsWith("no_image_for_this_product.gif"))
                          System.IO.File.Delete(Server.MapPath(imgSrc));
                      RadAjaxManager.GetCurrent(this)
                          .ResponseScripts.Add("ShowMessage('Delete product successful !');");
                  }
                  else
                  {
                      RadAjaxManager.GetCurrent(this)
                          .ResponseScripts.Add("ShowMessage('Can not delete this product !');");
                  }
                    break;
            }
        }

        protected void lbtnExportToCSV_ServerClick(object sender, EventArgs e)
        {
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.UseItemStyles = true;
            var datetime = DateTime.Now;
            // Year, month and day are joined without padding. For example, month 5 and day 7 make
            // the name end in "57".
            RadGrid1.ExportSettings.FileName = "Products_" + datetime.Year + datetime.Month + datetime.Day;
            // The TOOLS column is hidden so it does not appear in the CSV.
            RadGrid1.MasterTableView.GetColumn("TOOLS").Display = false;
            RadGrid1.MasterTableView.ExportToCSV();

        }

        
        
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // For restricted users, the assignee column is hidden and the name and serial columns
            // are widened to 20% each.
            if (user != null && !user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO").Visible = false;
                RadGrid1.MasterTableView.GetColumn("PRODUCT_NAME").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("PRODUCT_NAME").HeaderStyle.Width = Unit.Percentage(20);

                RadGrid1.MasterTableView.GetColumn("SERIAL_NO").ItemStyle.Width = Unit.Percentage(20);
                RadGrid1.MasterTableView.GetColumn("SERIAL_NO").HeaderStyle.Width = Unit.Percentage(20);
            }


        }
    }
}
