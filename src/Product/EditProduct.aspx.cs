/*
 * Drives the product edit page: on first load it checks the signed-in user's role, fills the
 * supplier, usage-unit and assignee lists, and then copies the requested product into the form.
 * The product entity is cached in Session under a key that includes the product id, and the id,
 * referrer and delete-image flag are kept in ViewState. On later postbacks, Save writes the form
 * back into that cached entity through updateProduct, and Delete removes the product by id. Both
 * first check CanAccessProduct, which allows admins, managers or the product's assignee. Image
 * files under ProductImages are replaced or removed on disk only when the product is saved.
 */
using System;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Product
{
    public partial class EditProduct : System.Web.UI.Page
    {
        /// <summary>
        /// Cached entity for the product being edited. The key ends with ProID, so two products
        /// edited in one session keep separate entries.
        /// </summary>
        private PRODUCT proDe { get { return (PRODUCT)Session["EditProduct.proDe" + ProID]; } set { Session["EditProduct.proDe" + ProID] = value; } }
        private string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Product id taken from the query string on first load, and 0 until it is set.
        /// </summary>
        private long ProID { get { return (long)(ViewState["ProID"] ?? 0L); } set { ViewState["ProID"] = value; } }
        private long? assignedToID { get { return (long?)ViewState["assignedToID"]; } set { ViewState["assignedToID"] = value; } }
        /// <summary>
        /// Signed-in user and role cached on first load. Save refreshes both before updateProduct
        /// reads them.
        /// </summary>
        private USER user { get { return (USER)Session["EditProduct.user"]; } set { Session["EditProduct.user"] = value; } }
        private ROLE r { get { return (ROLE)Session["EditProduct.r"]; } set { Session["EditProduct.r"] = value; } }
        /// <summary>
        /// Placeholder image path. Image cleanup never deletes the file at this path.
        /// </summary>
        private static string defaultImage = "~/ProductImages/no_image_for_this_product.gif";
        /// <summary>
        /// Set by DeleteImage_Click, reset on first load, and read by updateProduct to decide
        /// whether to drop the current image.
        /// </summary>
        private bool clickdelete { get { return (bool)(ViewState["clickdelete"] ?? false); } set { ViewState["clickdelete"] = value; } }


        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached before the postback check because Page_Load returns early on
            // postbacks, and AJAX requests need the handler on every request.
            RadAjaxManager.GetCurrent(this).AjaxRequest += RadAjaxManager1_AjaxRequest;
            if (IsPostBack)
            {
                // On a postback, a missing cached user means the session has ended, so the request
                // is sent to login instead of running the event handlers.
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

            user = (USER)Session["User"];
            if (user != null)
            {
                // Users who are neither admin nor manager are tied to their own id and cannot see
                // the assignee picker. updateProduct applies the same rule when saving.
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }
                var q = Request.QueryString["id"];
                if (q != null)
                {
                    ProID = Convert.ToInt64(q);

                    // The three lists must be filled before LoadDataProductEdit, because it
                    // selects the product's supplier, usage unit and assignee by value in these
                    // combos.
                    LoadAllUser();
                    LoadSupplier();
                    LoadUsageUnit();

                    LoadDataProductEdit();
                    clickdelete = false;
                }
            }
        }

        private void LoadDataProductEdit()
        {
            // Looks up the product by id and drops it if the current user has no access. A null
            // result hides the form and shows the error block instead.
            proDe = ProductService.GetProductByID(ProID);
            if (proDe != null && !CanAccessProduct(proDe))
            {
                proDe = null;
            }
            if (proDe != null)
            {
                txtProductName.Text = proDe.PRODUCT_NAME;

                // PRODUCT_ACTIVE is compared to true, so both false and null leave the box
                // unchecked.
                if (proDe.PRODUCT_ACTIVE == true)
                {
                    chbProductActive.Checked = true;
                }
                else
                {
                    chbProductActive.Checked = false;
                }

                txtSerialNo.Text = proDe.SERIAL_NO;

                dpSalesStartDate.SelectedDate = proDe.SALES_START_DATE;

                if (proDe.MANUFACTURER_ID != null)
                {
                    ddlSupplier.FindItemByValue(proDe.MANUFACTURER_ID.ToString()).Selected = true;
                }

                txtProductCategory.Text = proDe.PRODUCT_CATEGORY;

                dpSupportStartDate.SelectedDate = proDe.SUPPORT_START_DATE;

                dpSalesEndDate.SelectedDate = proDe.SALES_END_DATE;

                dpSupportExpiryDate.SelectedDate = proDe.SUPPORT_EXPIRY_DATE;

                txtWebsite.Text = proDe.WEBSITE;

                rntxtUnitprice.Value = proDe.UNIT_PRICE;

                rntxtCommissionRate.Value = proDe.COMMISSION_RATE;

                // The GST, sales and service panels are shown, and their boxes checked, only when
                // the stored percent is non-null.
                if (proDe.GST_PERCENT != null)
                {
                    panelGST.Style.Add("display", "block");
                    chbGST.Checked = true;
                    rntxtGST.Value = proDe.GST_PERCENT;
                }
                if (proDe.SALES_PERCENT != null)
                {
                    panelSales.Style.Add("display", "block");
                    chbSales.Checked = true;
                    rntxtSales.Value = proDe.SALES_PERCENT;
                }
                if (proDe.SERVICE_PERCENT != null)
                {
                    panelService.Style.Add("display", "block");
                    chbService.Checked = true;
                    rntxtService.Value = proDe.SERVICE_PERCENT;
                }
                if (proDe.ASSIGN_TO != null)
                {
                    ddlAssignedTo.FindItemByValue(proDe.ASSIGN_TO.ToString()).Selected = true;
                }

                if (proDe.USAGE_UNIT_ID != null)
                {
                    ddlUsageUnit.FindItemByValue(proDe.USAGE_UNIT_ID.ToString()).Selected = true;
                }

                rntxtQuantity.Value = proDe.BALANCE;

                rntxtReorderLevel.Value = proDe.REORDER_LEVEL;

                rntxtQtyInDemand.Value = proDe.QTY_IN_DEMAND;

                txtDescription.Text = proDe.DESCRIPTION;
                imgprw.Src = proDe.IMAGE;
            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }


        /// <summary>
        /// Reads Session["User"] directly instead of the cached user and fetches the role again. It
        /// returns false for a missing user or product, and otherwise true for admins, managers, or
        /// the user the product is assigned to.
        /// </summary>
        private bool CanAccessProduct(PRODUCT product)
        {
            var currentUser = (USER)Session["User"];
            if (currentUser == null || product == null)
            {
                return false;
            }
            var currentRole = RoleService.GetRoleByID(currentUser.ROLE_ID.Value);
            return currentUser.IS_ADMIN.Value || currentRole.IS_MANAGER || product.ASSIGN_TO == currentUser.ID;
        }

        private void LoadAllUser()
        {
            // The combo is cleared first because this runs on every first load and the items
            // persist across postbacks.
            ddlAssignedTo.Items.Clear();
            var dt = UserService.ListAll();
            if (dt != null)
            {
                foreach (var item in dt)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
            }
        }

        private void LoadUsageUnit()
        {
            ddlUsageUnit.DataSource = ProductService.GetProductUsageUnit();
            ddlUsageUnit.DataBind();
            // The "-1" placeholder is inserted after DataBind so it sits on top. updateProduct
            // treats "-1" as no choice and leaves the stored id unchanged.
            ddlUsageUnit.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        private void LoadSupplier()
        {
            ddlSupplier.DataSource = ProductService.GetProductManufacturer();
            ddlSupplier.DataBind();
            ddlSupplier.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Copies the form into the cached entity and returns the result of
        /// ProductService.UpdateProduct. Callers treat 1 as success.
        /// </summary>
        private int updateProduct()
        {
            var time = DateTime.Now;

            // DATE_ENTERED keeps its existing value and is only filled with the current time when
            // empty. DATE_MODIFIED is always set to the current time.
            proDe.DATE_ENTERED = proDe.DATE_ENTERED ?? time;
            proDe.DATE_MODIFIED = time;
            proDe.PRODUCT_NAME = txtProductName.Text.Trim();


            proDe.PRODUCT_ACTIVE = chbProductActive.Checked;

            proDe.SERIAL_NO = txtSerialNo.Text.Trim();

            proDe.SALES_START_DATE = dpSalesStartDate.SelectedDate;

            // Picking the placeholder keeps the stored manufacturer rather than clearing it.
            if (ddlSupplier.SelectedValue != "-1")
            {
                proDe.MANUFACTURER_ID = Convert.ToInt64(ddlSupplier.SelectedValue);
            }

            proDe.PRODUCT_CATEGORY = txtProductCategory.Text.Trim();

            proDe.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;

            proDe.SALES_END_DATE = dpSalesEndDate.SelectedDate;

            proDe.SUPPORT_EXPIRY_DATE = dpSupportExpiryDate.SelectedDate;

            proDe.WEBSITE = txtWebsite.Text.Trim();

            proDe.UNIT_PRICE = rntxtUnitprice.Value;

            proDe.COMMISSION_RATE = rntxtCommissionRate.Value;

            // With its box unchecked, GST is stored as 0, while sales and service percents are
            // stored as null.
            proDe.GST_PERCENT = 0;
            if (chbGST.Checked)
            {
                proDe.GST_PERCENT = rntxtGST.Value;
            }

            proDe.SALES_PERCENT = null;
            if (chbSales.Checked)
            {
                proDe.SALES_PERCENT = rntxtSales.Value;
            }

            proDe.SERVICE_PERCENT = null;
            if (chbService.Checked)
            {
                proDe.SERVICE_PERCENT = rntxtService.Value;
            }

            if (ddlUsageUnit.SelectedValue != "-1")
            {
                proDe.USAGE_UNIT_ID = Convert.ToInt64(ddlUsageUnit.SelectedValue);
            }

            // Stock moves by the change in balance, so this line must run before BALANCE is
            // overwritten. For example, with stock 50 and balance 10, entering 15 gives stock 50 +
            // 15 - 10 = 55 and balance 15.
            proDe.QTY_IN_STOCK = proDe.QTY_IN_STOCK + rntxtQuantity.Value - proDe.BALANCE;

            proDe.BALANCE = rntxtQuantity.Value;

            proDe.REORDER_LEVEL = rntxtReorderLevel.Value;

            // Restricted users always assign the product to themselves. For admins and managers,
            // the combo's value is used, or null when nothing is selected.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                proDe.ASSIGN_TO = user.ID;
            }
            else if (ddlAssignedTo.SelectedItem == null)
            {
                proDe.ASSIGN_TO = null;
            }
            else
            {
                proDe.ASSIGN_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }

            proDe.QTY_IN_DEMAND = rntxtQtyInDemand.Value;

            proDe.DESCRIPTION = txtDescription.Text.Trim();

            var oldImage = proDe.IMAGE;

            // A new upload takes priority over a pending image delete. The old file is removed
            // unless it is the placeholder image.
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                if (oldImage != defaultImage)
                {
                    System.IO.File.Delete(Server.MapPath(proDe.IMAGE));
                }
                // The file name is the current time, formatted as day, month, two-digit year,
                // 12-hour hour, minutes, seconds, AM/PM designator and milliseconds, followed by
                // the upload's extension.
                var pathchange = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") +
                                 AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(pathchange));
                proDe.IMAGE = pathchange;
            }
            else if (clickdelete && oldImage != defaultImage)
            {
                System.IO.File.Delete(Server.MapPath(proDe.IMAGE));
                proDe.IMAGE = defaultImage;
            }
            return ProductService.UpdateProduct(proDe);
        }

        //-- Event Action for Button -------------------------------------------------

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            // Access is checked against a fresh load of the product rather than the cached entity.
            // A failed check shows the same message as a failed delete.
            if (!CanAccessProduct(ProductService.GetProductByID(ProID)))
            {
                RadAjaxManager.GetCurrent(this)
                .ResponseScripts.Add("ShowMessage('Can not delete product !');");
                return;
            }
            var result = ProductService.DeleteProduct(ProID);
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this)
                .ResponseScripts.Add("ShowMessageAndRedirect('Delete product successful !','Products.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this)
                .ResponseScripts.Add("ShowMessage('Can not delete product !');");
            }
        }
    
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // Access is checked against the cached entity, which is null when access was already
            // refused on load.
            if (!CanAccessProduct(proDe))
            {
                RadAjaxManager.GetCurrent(this)
                    .ResponseScripts.Add("ShowMessage('Can not update product !');");
                return;
            }
            // The user and role are reloaded because updateProduct reads both when applying the
            // assignment rule.
            user = (USER)Session["User"];
            r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            var result = updateProduct();
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this)
                    .ResponseScripts.Add("ShowMessageAndRedirect('Update product successful !','Products.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this)
                    .ResponseScripts.Add("ShowMessage('Can not update product !');");
            }
        }

        /// <summary>
        /// Rebuilds the supplier list on any AJAX request from the page, then selects the cached
        /// product's manufacturer again, since rebuilding clears the selection.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            LoadSupplier();
            if (proDe != null && proDe.MANUFACTURER_ID != null)
                ddlSupplier.FindItemByValue(proDe.MANUFACTURER_ID.ToString()).Selected = true;
        }

        /// <summary>
        /// Only changes the preview and sets a flag. The file itself is removed by updateProduct
        /// when the product is saved.
        /// </summary>
        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            imgprw.Src = defaultImage;
            clickdelete = true;
        }


    }
}
