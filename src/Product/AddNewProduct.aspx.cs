/*
 * Creates a product record from a large form, with an optional uploaded image. Page_Load hooks the
 * AJAX handler and resolves user and role. On first load it also sets default sales and support
 * dates, fills the assignee, usage-unit and supplier lists, and shows the default image. Saving
 * copies every field into the page's PRODUCT instance, stores an uploaded image under
 * ProductImages, and inserts the record through the product service. An AJAX request from the
 * client reloads the supplier list, so a supplier added meanwhile becomes selectable.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Product
{
    public partial class AddNewProduct : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by every request in the application; cancel redirects to whatever referrer a
        /// first load stored last.
        /// </summary>
        static string prevPage = string.Empty;
        /// <summary>
        /// An instance field, so each request's page object starts from a fresh PRODUCT.
        /// </summary>
        PRODUCT product = new PRODUCT();
        [ThreadStatic]
        static USER user;
        [ThreadStatic]
        static ROLE r;
        [ThreadStatic]
        static long? assignedToID;
        /// <summary>
        /// Shown on first load and after DeleteImage, and stored when no file is uploaded.
        /// </summary>
        private static string defaultImage = "~/ProductImages/no_image_for_this_product.gif";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the postback early return because the page object is new on every
            // request; the handler must be attached again each time for AJAX requests to reach it.
            RadAjaxManager.GetCurrent(this).AjaxRequest += RadAjaxManager1_AjaxRequest;
            user = (USER)Session["User"];
            r = null;
            assignedToID = null;
            if (user != null)
            {
                r = CRM.Business.Services.RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }
            }
            if (IsPostBack)
            {
                if (user == null)
                {
                    Response.Redirect("~/Account/Login.aspx");
                }
                return;
            }
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            if (user != null)
            {
                txtWebsite.Attributes.Add("onblur", "CheckNull();");
                dpSalesStartDate.SelectedDate = DateTime.Now;
                // Sales end seven days after today; support expiry, set next, falls thirty days
                // after today.
                dpSalesEndDate.SelectedDate = DateTime.Now.AddDays(7);
                dpSupportStartDate.SelectedDate = DateTime.Now;
                dpSupportExpiryDate.SelectedDate = DateTime.Now.AddDays(30);

                LoadAllUser();
                LoadUsageUnit();
                LoadSupplier();
                imgprw.Src = defaultImage;
            }
        }

        #region Functions
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> listUser = UserService.ListAll();
            if (listUser != null)
            {
                foreach (USER user in listUser)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME + " " + user.NAME, user.ID.ToString()));
                }
            }
        }
        private void LoadUsageUnit()
        {
            ddlUsageUnit.DataSource = ProductService.GetProductUsageUnit();
            ddlUsageUnit.DataBind();
            // The placeholder goes in after DataBind so it sits first; addNewProduct leaves the ID
            // unset when it stays selected.
            ddlUsageUnit.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        private void LoadSupplier()
        {
            ddlSupplier.DataSource = ProductService.GetProductManufacturer();
            ddlSupplier.DataBind();
            ddlSupplier.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private int addNewProduct()
        {
            DateTime now = DateTime.Now;
            product.DATE_ENTERED = now;
            product.DATE_MODIFIED = now;
            product.PRODUCT_NAME = txtProductName.Text.Trim();
            product.PRODUCT_ACTIVE = chbProductActive.Checked;
            product.SERIAL_NO = txtSerialNo.Text.Trim();
            product.SALES_START_DATE = dpSalesStartDate.SelectedDate;
            if (ddlSupplier.SelectedValue != "-1")
            {
                product.MANUFACTURER_ID = Convert.ToInt64(ddlSupplier.SelectedValue);
            }
            product.PRODUCT_CATEGORY = txtProductCategory.Text.Trim();
            product.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            product.SALES_END_DATE = dpSalesEndDate.SelectedDate;
            product.SUPPORT_EXPIRY_DATE = dpSupportExpiryDate.SelectedDate;
            product.WEBSITE = txtWebsite.Text.Trim();
            product.UNIT_PRICE = rntxtUnitprice.Value;
            product.COMMISSION_RATE = rntxtCommissionRate.Value;
            // GST is 0 unless its box is ticked, while sales and service percents stay unset when
            // unticked.
            product.GST_PERCENT = 0;
            if (chbGST.Checked)
            {
                product.GST_PERCENT = rntxtGST.Value;
            }
            if (chbSales.Checked)
            {
                product.SALES_PERCENT = rntxtSales.Value;
            }
            if (chbService.Checked)
            {
                product.SERVICE_PERCENT = rntxtService.Value;
            }
            if (ddlUsageUnit.SelectedValue != "-1")
            {
                product.USAGE_UNIT_ID = Convert.ToInt64(ddlUsageUnit.SelectedValue);
            }
            // A new product has nothing out of stock yet, so the balance equals the quantity in
            // stock.
            product.QTY_OUT_STOCK = 0;
            product.QTY_IN_STOCK = rntxtQuantity.Value;
            product.BALANCE = rntxtQuantity.Value;
            product.REORDER_LEVEL = rntxtReorderLevel.Value;
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                product.ASSIGN_TO = user.ID;
            }
            else
            {
                // For admins and managers the picker has no placeholder; with no item selected the
                // product is left unassigned.
                if (ddlAssignedTo.SelectedItem != null)
                {
                    product.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                }
                else
                {
                    product.ASSIGN_TO = null;
                }
            }
            
            product.QTY_IN_DEMAND = rntxtQtyInDemand.Value;
            product.DESCRIPTION = txtDescription.Text.Trim();
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                // Only the first uploaded file is used. Its name is the current time in the
                // "ddMMyyhhmmssttfff" layout (day, month, two-digit year, 12-hour time, AM/PM
                // marker, milliseconds) plus the original extension.
                string path = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(path));
                product.IMAGE = path;
            }
            else
            {
                product.IMAGE = defaultImage;
            }

            return ProductService.AddNewProduct(product);
        }

        #endregion

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int rs = addNewProduct();
            if(rs == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new product successful !','Products.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new product !');");
            }
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Any AJAX request from the client triggers this reload, whatever its argument.
            LoadSupplier();
        }
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }
        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            // Only resets the preview's source; the upload control is left untouched.
            imgprw.Src = defaultImage;
        }
        
    }
}
