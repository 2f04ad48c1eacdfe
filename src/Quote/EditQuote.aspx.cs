/*
 * Server-side code for a page that edits an existing quote and its product line items, and can
 * also save or delete it. On the first request it reads the signed-in user from session and checks
 * that the user is an admin, a manager or the quote's assignee. It then fills the header fields
 * and builds a DataTable of line items that is kept in ViewState under "Products". Grid events
 * edit that table in place, and each one finds its row by matching the "ID" column to the grid's
 * data key. Saving rebinds the grid without paging, reads every row's controls back into
 * ITEM_DETAIL objects, and passes them with a rebuilt QUOTE to QuoteService.UpdateQuote.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;

using Telerik.Web.UI;

namespace Web.Quote
{
    public partial class EditQuote : System.Web.UI.Page
    {
        #region "Properties"
        /// <summary>
        /// The referring URL captured on the first load; an empty string when none was recorded.
        /// </summary>
        private string prevPage { get { return (string)(ViewState["prevPage"] ?? String.Empty); } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Raw "id" query-string value captured on the first load. Load, save and delete all pass
        /// it to Convert.ToInt64, so it must be numeric.
        /// </summary>
        private string requestEdit { get { return (string)ViewState["requestEdit"]; } set { ViewState["requestEdit"] = value; } }
        /// <summary>
        /// ITEM_ID of the loaded quote, kept as text. It is set only when LoadQuoteInfo passes its
        /// access check, and the delete handler uses it.
        /// </summary>
        private string itemID { get { return (string)(ViewState["itemID"] ?? string.Empty); } set { ViewState["itemID"] = value; } }
        /// <summary>
        /// Null for admins and managers; otherwise the user's own ID, which is passed to the
        /// product lookups.
        /// </summary>
        private long? assignedToID { get { return (long?)ViewState["assignedToID"]; } set { ViewState["assignedToID"] = value; } }
        /// <summary>
        /// The session keys carry the page name so that postbacks can reach the user and role read
        /// on the first load.
        /// </summary>
        private USER user { get { return (USER)Session["EditQuote.user"]; } set { Session["EditQuote.user"] = value; } }
        private ROLE r { get { return (ROLE)Session["EditQuote.r"]; } set { Session["EditQuote.r"] = value; } }
        /// <summary>
        /// Next value for the "ID" column of a new line-item row. It starts at the number of loaded
        /// rows and only grows, so IDs stay unique after deletes. Example: three loaded rows get
        /// IDs 0, 1 and 2, and the next added row gets 3.
        /// </summary>
        private int rowIndex { get { return (int)(ViewState["rowIndex"] ?? 0); } set { ViewState["rowIndex"] = value; } }
        #endregion

        #region "Event"

        protected void Page_Load(object sender, EventArgs e)
        {
            // A postback whose session copy of the user is gone is sent to the login page;
            // Response.Redirect ends the request, so nothing below runs.
            if (IsPostBack && user == null) { Response.Redirect("~/Account/Login.aspx"); }
            // All setup below runs once, on the first request; postbacks rely on ViewState and
            // session.
            if (IsPostBack) { return; }

            user = (USER)Session["User"];
            assignedToID = null;
            if (user != null)
            {
                if (Request.UrlReferrer != null)
                {
                    // Kept in ViewState and also copied to a hidden field so client script can
                    // read it.
                    prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = prevPage;
                }
                // The role is cached in session because every later permission check reads
                // r.IS_MANAGER.
                r = RoleService.GetRoleByID((long)user.ROLE_ID);
                // Users who are neither admin nor manager get no assignee selector and are limited
                // to their own ID.
                if (!(bool)user.IS_ADMIN && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }
                // Without an id nothing is loaded, so the Products table in ViewState stays unset.
                requestEdit = Request.QueryString["id"];
                if (requestEdit != null)
                {
                    // The lists must be filled before LoadQuoteInfo runs, because it selects the
                    // quote's stage and assignee by value among their items.
                    this.LoadAllUser();
                    this.LoadQuoteStage();
                    this.LoadQuoteInfo(Convert.ToInt64(requestEdit));
                }
            }
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // updateQuote returns 0 when the access check fails and otherwise whatever
            // QuoteService.UpdateQuote returns; only 1 counts as success.
            int result = updateQuote();
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update quote successful !','Quotes.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update quote !');");
            }
        }

        #region "RadGrid Event"
        /// <summary>
        /// The grid always binds to the ViewState table, so every Rebind shows the current
        /// in-memory edits.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            RadGrid1.DataSource = tblProducts;
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            if (e.CommandName == "Delete")
            {
                // This is the same object that ViewState holds, so removing a row persists without
                // writing the table back.
                DataTable dt = (DataTable)ViewState["Products"];
                DataRow row2Remove = null;
                foreach (DataRow r in dt.Rows)
                {
                    // Rows are matched by the "ID" column, not by grid index, so the match still
                    // holds across pages.
                    if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        row2Remove = r;
                        break;
                    }
                }

                if (row2Remove != null)
                {
                    dt.Rows.Remove(row2Remove);
                }

                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// Fills each grid row's controls. Description, image, GST and unit price come from a fresh
        /// lookup of the row's product, while quantity, discount and total come from the matching
        /// table row.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                RadComboBox ddlProduct = (RadComboBox)item.FindControl("ddlProduct");
                // Every row binds its own product list, so each row makes one service call.
                ddlProduct.DataSource = ProductService.GetAllProduct(assignedToID);
                ddlProduct.DataBind();
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                RadNumericTextBox rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                Image productImage = (Image)item["GridImageColumn"].Controls[0];
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
                RadButton rbtnPrice = (RadButton)item.FindControl("rbtnPrice");
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                Panel divDiscountPercent = (Panel)item.FindControl("divDiscountPercent");
                Panel divDiscountPrice = (Panel)item.FindControl("divDiscountPrice");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                // Clicking one of these inputs passes the row index to the client-side Select
                // function.
                rntxtQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPercent.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                // If the row's product is not in the list, no product is selected and the
                // description, image, GST and price fields stay unset.
                RadComboBoxItem productItem = ddlProduct.FindItemByValue(item.GetDataKeyValue("ProductID").ToString());
                if (productItem != null)
                {
                    ddlProduct.ClearSelection();
                    productItem.Selected = true;
                    PRODUCT product = ProductService.GetProductByID(Convert.ToInt64(ddlProduct.SelectedValue));
                    productImage.ImageUrl = product.IMAGE;
                    txtProductDescription.Text = product.DESCRIPTION;
                    rntxtGST.Value = product.GST_PERCENT == null ? 0 : product.GST_PERCENT;
                    rntxtUnitPrice.Value = product.UNIT_PRICE == null ? 0 : product.UNIT_PRICE;
                }

                foreach (DataRow r in tblProducts.Rows)
                {
                    if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        // "Pri" marks a fixed-amount discount and "Per" a percentage; the matching
                        // button is checked and only its panel is shown. Any other value leaves
                        // both panel styles untouched.
                        rbtnPrice.Checked = r["DiscountType"].ToString() == "Pri" ? true : false;
                        rbtnPercent.Checked = r["DiscountType"].ToString() == "Per" ? true : false;
                        rntxtQuantity.Value = Convert.ToDouble(r["Quantity"].ToString());
                        rntxtDiscountPrice.Value = Convert.ToDouble(r["DiscountPrice"].ToString());
                        rntxtDiscountPercent.Value = Convert.ToDouble(r["DiscountPercent"].ToString());
                        if (r["DiscountType"].ToString() == "Per")
                        {
                            divDiscountPercent.Style.Add("display", "block");
                            divDiscountPrice.Style.Add("display", "none");
                        }
                        else if (r["DiscountType"].ToString() == "Pri")
                        {
                            divDiscountPercent.Style.Add("display", "none");
                            divDiscountPrice.Style.Add("display", "block");
                        }
                        rntxtTotalPrice.Value = Convert.ToDouble(r["TotalPrice"].ToString());
                        break;
                    }
                }
            }
            else if (e.Item is GridFooterItem)
            {
                // The footer total sums TotalPrice over every row of the table, not just the
                // visible page. Example: rows of 10.5 and 20 give 30.5.
                double? totalPrice = 0;
                GridFooterItem footerItem = (GridFooterItem)e.Item;
                RadNumericTextBox rntxtTotalPriceFooter = footerItem["TotalPrice"].FindControl("rntxtTotalPriceFooter") as RadNumericTextBox;
                if (rntxtTotalPriceFooter != null && tblProducts != null)
                {
                    foreach (DataRow r in tblProducts.Rows)
                    {
                        totalPrice = totalPrice + Convert.ToDouble(r["TotalPrice"].ToString());
                    }
                    rntxtTotalPriceFooter.Value = totalPrice;
                }
            }
        }

        protected void ddlProduct_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            RadComboBox ddlProduct = sender as RadComboBox;
            // The number of Parent steps must match how the combo box is nested in the row
            // template; with a different nesting, item becomes null.
            GridDataItem item = ddlProduct.Parent.Parent as GridDataItem;
            DataTable tblProducts = (DataTable)ViewState["Products"];
            TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
            RadNumericTextBox rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
            Image productImage = (Image)item["GridImageColumn"].Controls[0];
            RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
            RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
            RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
            RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
            RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
            RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
            foreach (DataRow r in tblProducts.Rows)
            {
                if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    // Details are reloaded from the newly chosen product, replacing the row's
                    // description, image, GST and unit price.
                    PRODUCT product = ProductService.GetProductByID(Convert.ToInt64(ddlProduct.SelectedValue));
                    txtProductDescription.Text = product.DESCRIPTION;
                    productImage.ImageUrl = product.IMAGE;
                    rntxtUnitPrice.Text = (product.UNIT_PRICE == null ? 0 : product.UNIT_PRICE).ToString();
                    rntxtGST.Value = product.GST_PERCENT == null ? 0 : product.GST_PERCENT;

                    // The whole row is rewritten from the controls, so the rebind below shows the
                    // new product with the current quantity and discount.
                    r["ProductID"] = ddlProduct.SelectedValue;
                    r["ProductName"] = ddlProduct.SelectedItem.Text;
                    r["ProductDescription"] = txtProductDescription.Text;
                    r["GST"] = rntxtGST.Value;
                    r["Quantity"] = rntxtQuantity.Value ?? 0;
                    r["UnitPrice"] = rntxtUnitPrice.Text;
                    r["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    // Only the discount of the selected type is kept; the other one is stored as
                    // 0.
                    r["DiscountPrice"] = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value ?? 0;
                    r["DiscountPercent"] = rbtnPercent.Checked ? rntxtDiscountPercent.Value ?? 0 : 0;
                    r["Image"] = productImage.ImageUrl;
                    // Exactly one discount argument is non-null, so getTotalPrice applies only the
                    // selected type.
                    double? totalprice = new double?();
                    totalprice = (rbtnPercent.Checked) ? getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, rntxtDiscountPercent.Value,null, rntxtGST.Value)
                        : getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, null, rntxtDiscountPrice.Value,rntxtGST.Value);

                    // DataTable column lookup ignores case, so this writes the TotalPrice column;
                    // a null result is stored as 0.
                    r["Totalprice"] = totalprice ?? 0;

                    break;
                }
            }

            // Rebinding runs ItemDataBound again, which refreshes every row's controls from the
            // updated table.
            RadGrid1.DataSource = tblProducts;
            RadGrid1.DataBind();
        }
        
        /// <summary>
        /// Computes a line total: unit price times quantity, plus GST as a percent of that, minus
        /// the discount, and never below zero. Example: 100 × 2 = 200; 10% GST gives 220; a 5%
        /// discount removes 11, leaving 209. A fixed discount of 250 would go below zero, so the
        /// result is 0.
        /// </summary>
        private double? getTotalPrice(double? unitprice, double? quantity, double? discountper, double? discountpri, double? gst)
        {
            double? totalPrice = 0;
            totalPrice = unitprice * quantity;
            // Any null operand makes the result null. Because null < 0 is false, null is returned,
            // and the callers store it as 0.
            totalPrice =totalPrice+(totalPrice * gst / 100);
            // A percentage discount wins when both are given, and it applies to the amount that
            // already includes GST.
            if (discountper != null)
                totalPrice = totalPrice - ((totalPrice * discountper) / 100);
            else if (discountpri != null)
                totalPrice = totalPrice - discountpri;
            if (totalPrice < 0)
                totalPrice = 0;
            return totalPrice;
        }

        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            // AddRow adds to and returns the same table it was given.
            tblProducts = AddRow(tblProducts);
            ViewState["Products"] = tblProducts;
            RadGrid1.DataSource = tblProducts;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Copies a typed discount percent into the table without rebinding. The total is
        /// recomputed only by rntxtTotalPrice_TextChanged or by a product change.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            RadNumericTextBox rntxtDiscountPercent = sender as RadNumericTextBox;
            // This uses three Parent steps, one more than the quantity box, to match this input's
            // deeper nesting in the row template.
            GridDataItem item = rntxtDiscountPercent.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent"); 
            foreach (DataRow r in tblProducts.Rows)
            {
                if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    r["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    r["DiscountPercent"] = rntxtDiscountPercent.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Copies a typed fixed discount and the current discount type into the matching row
        /// without touching its total.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            RadNumericTextBox rntxtDiscountPrice = sender as RadNumericTextBox;
            GridDataItem item = rntxtDiscountPrice.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
            foreach (DataRow r in tblProducts.Rows)
            {
                if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    r["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    r["DiscountPrice"] = rntxtDiscountPrice.Value ?? 0;
                    break;
                }
            }
        }

        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            RadNumericTextBox rntxtQuantity = sender as RadNumericTextBox;
            // Only the quantity is stored; the row's TotalPrice stays as it was.
            GridDataItem item = rntxtQuantity.Parent.Parent as GridDataItem;
            foreach (DataRow r in tblProducts.Rows)
            {
                if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    r["Quantity"] = rntxtQuantity.Value ?? 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Ignores the typed total and recomputes it from unit price, quantity, GST and the
        /// selected discount, using the same order as getTotalPrice.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable tblProducts = (DataTable)ViewState["Products"];
            RadNumericTextBox rntxtTotalPrice = sender as RadNumericTextBox;
            GridDataItem item = rntxtTotalPrice.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
            RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
            RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
            RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
            RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
            RadNumericTextBox rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
            foreach (DataRow r in tblProducts.Rows)
            {
                if (r["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    double? totalprice = 0;
                    double? discount = 0;
                    totalprice = rntxtUnitPrice.Value * rntxtQuantity.Value;
                    totalprice = totalprice + (totalprice * rntxtGST.Value / 100);
                    if (rbtnPercent.Checked)
                    {
                        // Percentage discount taken from the GST-inclusive amount. Example: 220 at
                        // 5% gives 11.
                        discount = (totalprice * rntxtDiscountPercent.Value) / 100;
                    }
                    else
                    {
                        // Fixed discount taken as entered.
                        discount = rntxtDiscountPrice.Value;
                    }
                    // A null discount counts as 0, and a result below zero is stored as 0.
                    totalprice =totalprice - (discount ?? 0);
                    if (totalprice < 0)
                        totalprice = 0;
                    r["TotalPrice"] = totalprice ?? 0;
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Deletes the quote and then its item, after the same access check used for loading:
        /// admin, manager or the assigned user.
        /// </summary>
        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            QUOTE q = QuoteService.GetQuoteByID(Convert.ToInt64(requestEdit));
            int ret = q == null || !((bool)user.IS_ADMIN || r.IS_MANAGER || q.ASSIGNED_TO == user.ID) ? 0 : QuoteService.DeleteQuote(q.ID);
            // The item is deleted only when the quote deletion returned 1. itemID is the value
            // that LoadQuoteInfo placed in ViewState.
            int ret1 = ret == 1 ? ItemService.DeleteItem(Convert.ToInt64(itemID)) : 0;
            // Success is reported only when both deletions return 1.
            if (ret == 1 && ret1 == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete quote successful !','Quotes.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete quote !');");
            }
        }
        #endregion

        #region "Method"

        /// <summary>
        /// Loads the header fields and builds the line-item table. If the quote is missing or the
        /// access check fails, the content panel is hidden and the error panel is shown.
        /// </summary>
        private void LoadQuoteInfo(long quoteID)
        {
            QUOTE_DETAIL q = QuoteService.GetQuoteDetailByID(quoteID);
            if (q != null && ((bool)user.IS_ADMIN || r.IS_MANAGER || q.ASSIGN_TO_ID == user.ID))
            {
                // Kept so the delete handler can remove the quote's item.
                itemID = q.ITEM_ID.ToString();
                this.txtSubject.Text = q.SUBJECT;
                this.txtContactName.Text = q.CONTACT_NAME;
                this.hdntxtConID.Value = q.CONTACT_ID.ToString();
                this.hdntxtConName.Value = q.CONTACT_NAME;
                // The stage is selected only if its value exists in the list, which LoadQuoteStage
                // must already have filled.
                RadComboBoxItem qsItem = ddlQuoteStage.Items.FindItemByValue(q.QUOTE_STAGE_ID.ToString());
                if (qsItem != null)
                {
                    ddlQuoteStage.ClearSelection();
                    qsItem.Selected = true;
                }
                this.dpValidUntil.SelectedDate = q.VALID_UNTIL;
                this.txtOrganizationName.Text = q.ORGANIZATION_NAME;
                this.hdntxtOrgName.Value = q.ORGANIZATION_NAME;
                this.hdntxtOrgID.Value = q.OrgID.ToString();
                RadComboBoxItem assignedItem = ddlAssignedTo.Items.FindItemByValue(q.ASSIGN_TO_ID.ToString());
                if (assignedItem != null)
                {
                    ddlAssignedTo.ClearSelection();
                    assignedItem.Selected = true;
                }
                this.txtOfficeAddress.Text = q.OFFICE_ADDRESS;
                this.txtHomeAddress.Text = q.HOME_ADDRESS;
                this.txtOfficePOBox.Text = q.OFFICE_PO_BOX;
                this.txtHomePOBox.Text = q.HOME_PO_BOX;
                this.txtOfficeCity.Text = q.OFFICE_CITY;
                this.txtHomeCity.Text = q.HOME_CITY;
                this.txtOfficeState.Text = q.OFFICE_STATE;
                this.txtHomeState.Text = q.HOME_STATE;
                this.txtOfficePostalCode.Text = q.OFFICE_POSTAL_CODE;
                this.txtHomePostalCode.Text = q.HOME_POSTAL_CODE;
                this.txtOfficeCountry.Text = q.OFFICE_COUNTRY;
                this.txtHomeCountry.Text = q.HOME_COUNTRY;
                // The table is built only once; after that it lives in ViewState for every
                // postback.
                if (ViewState["Products"] == null)
                {

                    // GST, Quantity, prices and TotalPrice are typed double. The other columns
                    // have no type given, so they are strings, which is why IDs are compared as
                    // text elsewhere.
                    DataTable _tblProducts = new DataTable();
                    _tblProducts.Columns.Add(new DataColumn("ID"));
                    _tblProducts.Columns.Add(new DataColumn("ITEM_ID"));
                    _tblProducts.Columns.Add(new DataColumn("ITEM_DETAIL_ID"));
                    _tblProducts.Columns.Add(new DataColumn("ProductID"));
                    _tblProducts.Columns.Add(new DataColumn("ProductName"));
                    _tblProducts.Columns.Add(new DataColumn("ProductDescription"));
                    _tblProducts.Columns.Add(new DataColumn("GST", typeof(double)));
                    _tblProducts.Columns.Add(new DataColumn("Quantity", typeof(double)));
                    _tblProducts.Columns.Add(new DataColumn("Image"));
                    _tblProducts.Columns.Add(new DataColumn("UnitPrice", typeof(double)));
                    _tblProducts.Columns.Add(new DataColumn("DiscountPrice", typeof(double)));
                    _tblProducts.Columns.Add(new DataColumn("DiscountPercent", typeof(double)));
                    _tblProducts.Columns.Add(new DataColumn("TotalPrice", typeof(double)));
                    _tblProducts.Columns.Add(new DataColumn("DiscountType"));
                    // GetItemListDataTable fills and returns the same table, so Rows.Count equals
                    // the number of loaded items.
                    ViewState["Products"] = GetItemListDataTable(q.ITEM_ID, _tblProducts);
                    rowIndex = _tblProducts.Rows.Count;
                }
            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        /// <summary>
        /// Adds one row per stored item detail and sets "ID" to the list position, 0 to n-1, to
        /// serve as the grid key. A null list leaves the table empty.
        /// </summary>
        private DataTable GetItemListDataTable(long? itemID, DataTable dt)
        {

            List<ITEM_DETAILS> _items = ItemService.GetListItemDetailByItemID(itemID);
            if (_items != null)
            {
                rowIndex = _items.Count;
                for (int i = 0; i < _items.Count; i++)
                {
                    ITEM_DETAILS _item = _items[i];
                    DataRow dr = dt.NewRow();
                    dr["ID"] = i;
                    dr["ITEM_ID"] = _item.ITEM_ID;
                    dr["ITEM_DETAIL_ID"] = _item.ITEM_DETAIL_ID;
                    dr["ProductID"] = _item.PRODUCT_ID.ToString();
                    dr["ProductDescription"] = _item.DESCRIPTION;
                    dr["GST"] = _item.GST_PERCENT == null ? 0 : _item.GST_PERCENT;
                    dr["ProductName"] = _item.PRODUCT_NAME;
                    dr["Quantity"] = _item.QUANTITY;
                    dr["Image"] = _item.IMAGE;
                    dr["UnitPrice"] = _item.UNIT_PRICE == null ? 0 : _item.UNIT_PRICE;
                    dr["DiscountPrice"] = _item.DISCOUNT_PRICE;
                    dr["DiscountPercent"] = _item.DISCOUNT_PERCENT;
                    // A non-zero percent gives "Per"; otherwise a non-zero price gives "Pri"; if
                    // both are zero, "Per" is the default. Example: percent 0 and price 5 give
                    // "Pri".
                    if (_item.DISCOUNT_PERCENT != 0 || _item.DISCOUNT_PERCENT == null)
                    {
                        dr["DiscountType"] = "Per";
                    }
                    else if (_item.DISCOUNT_PRICE != 0 || _item.DISCOUNT_PRICE == null)
                    {
                        dr["DiscountType"] = "Pri";
                    }
                    else
                    {
                        dr["DiscountType"] = "Per";
                    }
                    // The row total is taken from the stored PRICE, not recomputed.
                    dr["TotalPrice"] = _item.PRICE;
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// Clearing first keeps repeated calls from adding duplicates. Each entry shows the surname
        /// and then the name, with the user ID as its value, which LoadQuoteInfo and updateQuote
        /// match on.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            List<USER> users = UserService.ListAll();
            if (users != null)
            {
                foreach (USER u in users)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }
        private void LoadQuoteStage()
        {
            ddlQuoteStage.DataSource = QuoteService.GetAllQuoteStage();
            ddlQuoteStage.DataBind();
        }

        /// <summary>
        /// Adds a row for the product returned by GetTop1Product, with quantity, discounts and
        /// total all at zero. If there is no product, it shows a message, does not add the new row
        /// and returns the table unchanged.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow dr = dt.NewRow();
            PRODUCT p = ProductService.GetTop1Product(assignedToID);
            if (p != null)
            {
                dr["ID"] = rowIndex;
                dr["ProductID"] = p.ID.ToString();
                dr["ProductDescription"] = p.DESCRIPTION;
                dr["GST"] = p.GST_PERCENT == null ? 0 : p.GST_PERCENT;
                dr["ProductName"] = p.PRODUCT_NAME;
                dr["Quantity"] = 0;
                dr["Image"] = p.IMAGE;
                dr["UnitPrice"] = p.UNIT_PRICE == null ? 0 : p.UNIT_PRICE;
                dr["DiscountPrice"] = 0;
                dr["DiscountPercent"] = 0;
                dr["DiscountType"] = "Per";
                dr["TotalPrice"] = 0;

                dt.Rows.Add(dr);
                // Grows only when a row was actually added.
                rowIndex++;
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Do not have any product, please add new one first !');");
            }
            return dt;
        }

        /// <summary>
        /// Builds a QUOTE from the form and saves it together with its item and line details. If
        /// the quote is missing or the access check fails, it returns 0 and saves nothing.
        /// </summary>
        private int updateQuote()
        {
            QUOTE q = QuoteService.GetQuoteByID(Convert.ToInt64(requestEdit));
            if (q == null || !((bool)user.IS_ADMIN || r.IS_MANAGER || q.ASSIGNED_TO == user.ID))
            {
                return 0;
            }
            // When the quote has no stored item, a new ITEM is sent in its place.
            ITEM i = ItemService.GetItemByID(q.ITEM_ID);
            if (i == null)
            {
                i = new ITEM();
            }

            // A new object is filled instead of the loaded one; only ID and DATE_ENTERED are
            // copied from the stored quote.
            QUOTE updatedQuote = new QUOTE();
            updatedQuote.ID = q.ID;
            DateTime now = DateTime.Now;
            updatedQuote.DATE_MODIFIED = now;
            updatedQuote.DATE_ENTERED = q.DATE_ENTERED;
            updatedQuote.SUBJECT = txtSubject.Text;
            // An empty hidden field leaves CONTACT_ID at its default value.
            if (hdntxtConID.Value != "")
                updatedQuote.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            updatedQuote.QUOTE_STAGE_ID = Convert.ToInt64(ddlQuoteStage.SelectedValue);
            updatedQuote.VALID_UNTIL = dpValidUntil.SelectedDate;
            if (hdntxtOrgID.Value != "")
                updatedQuote.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            // Users who are neither admin nor manager are always assigned to themselves; their
            // selector is hidden.
            if (!(bool)user.IS_ADMIN && !r.IS_MANAGER)
            {
                updatedQuote.ASSIGNED_TO = user.ID;
            }
            else if (ddlAssignedTo.SelectedItem == null)
                updatedQuote.ASSIGNED_TO = null;
            else
                updatedQuote.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
            updatedQuote.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            updatedQuote.HOME_ADDRESS = txtHomeAddress.Text.Trim();
            updatedQuote.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            updatedQuote.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            updatedQuote.OFFICE_CITY = txtOfficeCity.Text.Trim();
            updatedQuote.HOME_CITY = txtHomeCity.Text.Trim();
            updatedQuote.OFFICE_STATE = txtOfficeState.Text.Trim();
            updatedQuote.HOME_STATE = txtHomeState.Text.Trim();
            updatedQuote.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            updatedQuote.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            updatedQuote.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            updatedQuote.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            // This call must come before UpdateQuote because it sets i.TOTAL_PRICE.
            List<ITEM_DETAIL> itemList = GetItemList(ref i);

            i.DATE_MODIFIED = now;
            return QuoteService.UpdateQuote(updatedQuote, i, itemList);
        }

        /// <summary>
        /// Reads every grid row back into an ITEM_DETAIL and sums the row prices into
        /// i.TOTAL_PRICE.
        /// </summary>
        private List<ITEM_DETAIL> GetItemList(ref ITEM i)
        {
            List<ITEM_DETAIL> items = new List<ITEM_DETAIL>();
            // Turning paging off and rebinding makes RadGrid1.Items hold every table row, not just
            // the current page. The rebind runs NeedDataSource and ItemDataBound, so the controls
            // show the ViewState table.
            RadGrid1.AllowPaging = false;
            RadGrid1.Rebind();
            double? totalPrice = 0;
            foreach (GridDataItem item in RadGrid1.Items)
            {
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                RadButton rbtnPercent = (RadButton)item.FindControl("rbtnPercent");

                ITEM_DETAIL _item = new ITEM_DETAIL();
                // The product comes from the grid's data key, so a product change counts only if
                // it was first written into the table.
                _item.PRODUCT_ID = Convert.ToInt64(item.GetDataKeyValue("ProductID"));
                _item.QUANTITY = rntxtQuantity.Value;
                _item.PRICE = rntxtTotalPrice.Value;
                // Only the discount of the selected type is saved; the other one is stored as 0.
                _item.DISCOUNT_PERCENT = rbtnPercent.Checked ? rntxtDiscountPercent.Value : 0;
                _item.DISCOUNT_PRICE = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value;
                // A null PRICE makes the running sum null, because nullable addition carries null
                // forward.
                totalPrice = totalPrice + _item.PRICE;
                items.Add(_item);
            }
            i.TOTAL_PRICE = totalPrice;
            // Paging is restored and the grid rebound so the page renders as it did before the
            // read.
            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();
            return items;
        }
        #endregion
    }
}
