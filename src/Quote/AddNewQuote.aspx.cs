/*
 * Lets a user build a new quote together with a list of product lines and save it through
 * QuoteService. The product lines live in a DataTable kept in ViewState["Products"]. RadGrid1
 * draws them through NeedDataSource and ItemDataBound, and the grid event handlers write user
 * edits back into that table. On save, addNewQuote turns the form fields into a QUOTE and the grid
 * rows into an ITEM plus ITEM_DETAIL list. Page_Load has to run first in every request, because it
 * sets user, r and assignedToID, and the other handlers read those fields.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.Quote
{
    public partial class AddNewQuote : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the referrer only during the first request; it is not carried across postbacks, so
        /// the value is also copied into hdntxtPrevPage.
        /// </summary>
        private string prevPage = string.Empty;
        /// <summary>
        /// Read from Session on every load; it is null when no user is logged in.
        /// </summary>
        USER user;
        ROLE r;
        /// <summary>
        /// Stays null for admins and managers; for anyone else it holds the user's own ID. It is
        /// passed to every ProductService product lookup on this page.
        /// </summary>
        long? assignedToID = null;
        /// <summary>
        /// Running total of the row totals during one grid bind. ItemDataBound adds each data row,
        /// then writes the sum to the footer and resets it to zero, so each bind starts fresh.
        /// </summary>
        double? sum = 0;
        /// <summary>
        /// Kept in ViewState so it survives postbacks, and used as the unique "ID" of each product
        /// row. It only grows, so deleted IDs are never reused: with rows 0, 1 and 2, deleting 1
        /// and adding a row gives the new row ID 3.
        /// </summary>
        int rowIndex { get { return (int)(ViewState["rowIndex"] ?? 0); } set { ViewState["rowIndex"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];

            if (user != null)
            {
                // ROLE_ID and IS_ADMIN are read with .Value, so a logged-in user must have both
                // set.
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);

                // Users who are neither admin nor manager are limited to their own ID for product
                // lookups and for assignment.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                    assignedToID = user.ID;
            }
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");

            // The redirect above applies only to postbacks; everything below runs only on the
            // first request.
            if (IsPostBack)
                return;

            if (user != null)
            {
                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                    hdntxtPrevPage.Value = prevPage;
                }

                // The assigned-to selector is hidden for these users, because addNewQuote forces
                // ASSIGNED_TO to their own ID anyway.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    divAssignedTo.Visible = false;
                }

                // Sets up the row schema once. The numeric columns are typed Double, while ID and
                // ProductID are untyped, which is why rows are matched elsewhere by comparing
                // ToString() values.
                if (ViewState["Products"] == null)
                {
                    DataTable dt = new DataTable();

                    dt.Columns.Add(new DataColumn("ID"));
                    dt.Columns.Add(new DataColumn("ProductID"));
                    dt.Columns.Add(new DataColumn("ProductName"));
                    dt.Columns.Add(new DataColumn("ProductDescription"));
                    dt.Columns.Add(new DataColumn("GST", typeof(Double)));
                    dt.Columns.Add(new DataColumn("Quantity", typeof(Double)));
                    dt.Columns.Add(new DataColumn("Image"));
                    dt.Columns.Add(new DataColumn("UnitPrice", typeof(Double)));
                    dt.Columns.Add(new DataColumn("DiscountPrice", typeof(Double)));
                    dt.Columns.Add(new DataColumn("DiscountPercent", typeof(Double)));
                    dt.Columns.Add(new DataColumn("TotalPrice", typeof(Double)));
                    dt.Columns.Add(new DataColumn("DiscountType"));

                    // Starts the grid with one pre-filled product row.
                    ViewState["Products"] = AddRow(dt);
                }

                LoadQuoteStage();
                LoadAllUser();
            }
        }

        /// <summary>
        /// Appends one row filled from ProductService.GetTop1Product, with quantity, discounts and
        /// total at zero and discount type "Per". If no product is found, the table is left
        /// unchanged and a client message is queued instead. The same table instance is returned.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow dr = dt.NewRow();

            PRODUCT p = ProductService.GetTop1Product(assignedToID);

            if (p != null)
            {
                // Uses the current rowIndex before it is incremented, so the first row gets ID 0.
                dr["ID"] = rowIndex;
                dr["ProductID"] = p.ID.ToString();
                dr["ProductDescription"] = p.DESCRIPTION;
                // A missing GST percent or unit price is stored as 0, so later arithmetic never
                // sees DBNull.
                dr["GST"] = p.GST_PERCENT == null ? 0 : p.GST_PERCENT;
                dr["ProductName"] = p.PRODUCT_NAME;
                dr["Quantity"] = 0;
                dr["Image"] = p.IMAGE;
                dr["UnitPrice"] = p.UNIT_PRICE == null ? 0 : p.UNIT_PRICE;
                dr["DiscountPrice"] = 0;
                dr["DiscountPercent"] = 0;
                // "Per" marks a percentage discount and "Pri" a fixed-price discount;
                // ItemDataBound and the edit handlers rely on these two codes.
                dr["DiscountType"] = "Per";
                dr["TotalPrice"] = 0;

                dt.Rows.Add(dr);
                // Incremented only when a row was actually added.
                rowIndex += 1;
            }
            else
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Do not have any product, please add new one first !');");


            return dt;
        }

        /// <summary>
        /// Clears the combo first so repeated calls don't duplicate entries. Each item shows
        /// surname then name, and its value is the user ID.
        /// </summary>
        private void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            var lst = UserService.ListAll();

            if (lst != null)
            {
                foreach (var item in lst)
                    ddlAssignedTo.Items.Add(new Telerik.Web.UI.RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
            }
        }

        private void LoadQuoteStage()
        {
            ddlQuoteStage.DataSource = QuoteService.GetAllQuoteStage();
            ddlQuoteStage.DataBind();
        }

        /// <summary>
        /// Builds the QUOTE from the form fields and the line items from the grid, then returns
        /// QuoteService.AddNewQuote's result; btn_Save_Click treats 1 as success.
        /// </summary>
        private int addNewQuote()
        {
            QUOTE q = new QUOTE();
            // One timestamp is shared by the quote's entered and modified dates and the item's
            // creation date.
            DateTime dt = DateTime.Now;

            q.DATE_ENTERED = dt;
            q.DATE_MODIFIED = dt;
            q.SUBJECT = txtSubject.Text;

            // These hidden fields are empty when no contact or organization was picked, and the
            // matching ID is then left unset.
            if (hdntxtConID.Value != "")
                q.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);

            q.QUOTE_STAGE_ID = Convert.ToInt64(ddlQuoteStage.SelectedValue);
            q.VALID_UNTIL = dpValidUntil.SelectedDate;

            if (hdntxtOrgID.Value != "")
                q.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);

            // Repeats the Page_Load role check, so the hidden assigned-to combo is ignored for
            // these users.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                q.ASSIGNED_TO = user.ID;
            else
                q.ASSIGNED_TO = ddlAssignedTo.SelectedItem == null ? null : (long?)Convert.ToInt64(ddlAssignedTo.SelectedValue);

            q.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            q.HOME_ADDRESS = txtHomeAddress.Text.Trim();
            q.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            q.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            q.OFFICE_CITY = txtOfficeCity.Text.Trim();
            q.HOME_CITY = txtHomeCity.Text.Trim();
            q.OFFICE_STATE = txtOfficeState.Text.Trim();
            q.HOME_STATE = txtHomeState.Text.Trim();
            q.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            q.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            q.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            q.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();

            //Add new item
            ITEM item = new ITEM();
            item.DATE_CREATED = dt;

            // The item is passed by ref so GetItemList can set its TOTAL_PRICE to the sum of the
            // line prices.
            var itemDetailLst = GetItemList(ref item);

            return QuoteService.AddNewQuote(q, item, itemDetailLst);
        }

        /// <summary>
        /// Turns paging off and rebinds so that RadGrid1.Items covers every row, not only the
        /// current page. It reads each row's controls into an ITEM_DETAIL, then turns paging back
        /// on. Only the active discount kind is kept; the other is stored as 0.
        /// </summary>
        private System.Collections.Generic.List<ITEM_DETAIL> GetItemList(ref ITEM i)
        {
            System.Collections.Generic.List<ITEM_DETAIL> lst = new System.Collections.Generic.List<ITEM_DETAIL>();

            RadGrid1.AllowPaging = false;
            // The rebind goes through NeedDataSource and ItemDataBound, which reset the controls
            // from the ViewState table. The values read below therefore come from the table rows,
            // not from unsaved edits in the browser.
            RadGrid1.Rebind();
            double? sumPrice = 0;

            foreach (Telerik.Web.UI.GridDataItem dataItem in RadGrid1.Items)
            {
                var rntxtQunatity = dataItem.FindControl("rntxtQuantity") as Telerik.Web.UI.RadNumericTextBox;
                var rntxtTotalPrice = dataItem.FindControl("rntxtTotalPrice") as Telerik.Web.UI.RadNumericTextBox;
                var rntxtDiscountPercent = dataItem.FindControl("rntxtDiscountPercent") as Telerik.Web.UI.RadNumericTextBox;
                var rntxtDiscountPrice = dataItem.FindControl("rntxtDiscountPrice") as Telerik.Web.UI.RadNumericTextBox;
                var rbtnPercent = dataItem.FindControl("rbtnPercent") as Telerik.Web.UI.RadButton;

                ITEM_DETAIL it = new ITEM_DETAIL();
                it.PRODUCT_ID = Convert.ToInt64(dataItem.GetDataKeyValue("ProductID"));
                it.QUANTITY = rntxtQunatity.Value;
                it.PRICE = rntxtTotalPrice.Value;
                it.DISCOUNT_PERCENT = rbtnPercent.Checked ? rntxtDiscountPercent.Value : 0;
                it.DISCOUNT_PRICE = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value;

                // Nullable addition: if any row's PRICE is null, sumPrice becomes null and stays
                // null for the remaining rows.
                sumPrice += it.PRICE;
                lst.Add(it);
            }

            i.TOTAL_PRICE = sumPrice;

            // Rebinds again so the grid renders paged as before.
            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();

            return lst;
        }

        /// <summary>
        /// Shows a success message and redirects to Quotes.aspx only when the service returns
        /// exactly 1; any other value shows a failure message.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = addNewQuote();

            if (result == 1)
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new quote successful !','Quotes.aspx');");
            else
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new quote !');");
        }

        /// <summary>
        /// The ViewState table is the grid's only data source, so every Rebind reflects whatever
        /// the handlers last wrote into it.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];

            RadGrid1.DataSource = dt;
        }

        /// <summary>
        /// On Delete, finds the table row whose ID matches the grid item's data key, removes it and
        /// rebinds. The table is changed in place, and the ViewState entry refers to that same
        /// object, so the removal is kept.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            var dataItem = e.Item as Telerik.Web.UI.GridDataItem;

            if (e.CommandName == "Delete")
            {
                DataTable dt = (DataTable)ViewState["Products"];

                DataRow row = null;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        row = dr;
                        break;
                    }
                }

                if (row != null)
                    dt.Rows.Remove(row);

                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// For each data row, fills the product combo with the products visible to this user,
        /// selects the row's product and shows its image, description, GST and unit price from
        /// ProductService. It then copies quantity, discounts, discount type and total from the
        /// matching table row. The footer item receives the accumulated sum.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item is Telerik.Web.UI.GridDataItem)
            {
                var dataItem = e.Item as Telerik.Web.UI.GridDataItem;

                #region Load All Data
                var ddlProduct = (Telerik.Web.UI.RadComboBox)dataItem.FindControl("ddlProduct");
                ddlProduct.DataSource = ProductService.GetAllProduct(assignedToID);
                ddlProduct.DataBind();

                var img = (System.Web.UI.WebControls.Image)dataItem["GridImageColumn"].Controls[0];
                var txtProductDescription = (System.Web.UI.WebControls.TextBox)dataItem.FindControl("txtProductDescription");
                var rntxtGST = (Telerik.Web.UI.RadNumericTextBox)dataItem.FindControl("rntxtGST");
                var rntxtUnitPrice = (Telerik.Web.UI.RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                var rbtnPercent = (Telerik.Web.UI.RadButton)dataItem.FindControl("rbtnPercent");
                var rbtnPrice = (Telerik.Web.UI.RadButton)dataItem.FindControl("rbtnPrice");
                var rntxtQuantity = (Telerik.Web.UI.RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                var divDiscountPercent = (System.Web.UI.WebControls.Panel)dataItem.FindControl("divDiscountPercent");
                var divDiscountPrice = (System.Web.UI.WebControls.Panel)dataItem.FindControl("divDiscountPrice");
                var rntxtDiscountPercent = (Telerik.Web.UI.RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                var rntxtDiscountPrice = (Telerik.Web.UI.RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                var rntxtTotalPrice = (Telerik.Web.UI.RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");

                // Passes the grid item index to the client-side Select function when these inputs
                // are clicked.
                rntxtQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPercent.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");

                // If the row's product is not in the combo's list, pd is null, and the detail
                // controls keep their template defaults.
                var pd = ddlProduct.FindItemByValue(dataItem.GetDataKeyValue("ProductID").ToString());

                if (pd != null)
                {
                    ddlProduct.ClearSelection();
                    pd.Selected = true;

                    var p = ProductService.GetProductByID(Convert.ToInt64(ddlProduct.SelectedValue));
                    img.ImageUrl = p.IMAGE;
                    txtProductDescription.Text = p.DESCRIPTION;
                    rntxtGST.Value = p.GST_PERCENT == null ? 0 : p.GST_PERCENT;
                    rntxtUnitPrice.Value = p.UNIT_PRICE == null ? 0 : p.UNIT_PRICE;
                }

                DataTable dt = (DataTable)ViewState["Products"];

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        // A discount type that is neither "Pri" nor "Per" leaves both buttons
                        // unchecked and both panels' display styles untouched.
                        rbtnPrice.Checked = dr["DiscountType"].ToString() == "Pri" ? true : false;
                        rbtnPercent.Checked = dr["DiscountType"].ToString() == "Per" ? true : false;
                        rntxtQuantity.Value = Convert.ToDouble(dr["Quantity"].ToString());
                        rntxtDiscountPrice.Value = Convert.ToDouble(dr["DiscountPrice"].ToString());
                        rntxtDiscountPercent.Value = Convert.ToDouble(dr["DiscountPercent"].ToString());

                        if (dr["DiscountType"].ToString() == "Per")
                        {
                            divDiscountPercent.Style.Add("display", "block");
                            divDiscountPrice.Style.Add("display", "none");
                        }
                        else if (dr["DiscountType"].ToString() == "Pri")
                        {
                            divDiscountPercent.Style.Add("display", "none");
                            divDiscountPrice.Style.Add("display", "block");
                        }

                        rntxtTotalPrice.Value = Convert.ToDouble(dr["TotalPrice"].ToString());
                        // Each matched row adds its displayed total to the footer sum.
                        sum += rntxtTotalPrice.Value;
                        break;
                    }
                }
                #endregion
            }
            else if (e.Item is Telerik.Web.UI.GridFooterItem)
            {
                // Writes the total accumulated over the preceding data rows, then resets it for
                // the next bind.
                Telerik.Web.UI.GridFooterItem footerItem = (Telerik.Web.UI.GridFooterItem)e.Item;

                ((Telerik.Web.UI.RadNumericTextBox)footerItem["TotalPrice"].FindControl("rntxtTotalPriceFooter")).Value = sum;
                sum = 0;
            }
        }

        /// <summary>
        /// Multiplies unit price by quantity, adds GST as a percentage, then subtracts either a
        /// percentage discount or a fixed amount, never both, and clamps below zero to zero. For
        /// example, 100 × 2 = 200, plus 10% GST gives 220; a 5% discount gives 209, while a fixed
        /// 30 gives 190. Any null factor makes the result null.
        /// </summary>
        private double? getTotalPrice(double? unitprice, double? quantity, double? discountper, double? discountpri, double? gst)
        {
            double? p = 0;

            p = unitprice * quantity;
            p += (p * gst) / 100;

            // The percentage wins whenever it is non-null, so callers pass null for whichever
            // discount kind is not selected.
            if (discountper != null)
                p -= (p * discountper) / 100;
            else if (discountpri != null)
                p -= discountpri;

            if (p < 0 && p != null)
                p = 0;

            return p;
        }

        /// <summary>
        /// Finds the grid row two parents up from the combo and refreshes its product details from
        /// ProductService. It writes all of the row's current control values into the matching
        /// table row, recomputes its total with getTotalPrice, then rebinds so the grid shows the
        /// stored values.
        /// </summary>
        protected void ddlProduct_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            var ddl = sender as Telerik.Web.UI.RadComboBox;
            var item = ddl.Parent.Parent as Telerik.Web.UI.GridDataItem;
            DataTable dt = (DataTable)ViewState["Products"];
            var txtProductDescription = (System.Web.UI.WebControls.TextBox)item.FindControl("txtProductDescription");
            var rntxtGST = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtGST");
            var imgt = (System.Web.UI.WebControls.Image)item["GridImageColumn"].Controls[0];
            var rntxtunitprice = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtUnitPrice");
            var rntxtQuantity = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtQuantity");
            var rntxtDiscountPercent = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
            var rntxtDiscountPrice = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
            var rntxtTotalPrice = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtTotalPrice");
            var rbtnPercent = (Telerik.Web.UI.RadButton)item.FindControl("rbtnPercent");

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    var p = ProductService.GetProductByID(Convert.ToInt64(ddl.SelectedValue));

                    txtProductDescription.Text = p.DESCRIPTION;
                    imgt.ImageUrl = p.IMAGE;
                    rntxtunitprice.Text = (p.UNIT_PRICE == null ? 0 : p.UNIT_PRICE).ToString();
                    rntxtGST.Value = p.GST_PERCENT == null ? 0 : p.GST_PERCENT;

                    dr["ProductID"] = ddl.SelectedValue;
                    dr["ProductName"] = ddl.SelectedItem.Text;
                    dr["ProductDescription"] = txtProductDescription.Text;
                    dr["GST"] = rntxtGST.Value;
                    dr["Quantity"] = rntxtQuantity.Value ?? 0;
                    dr["UnitPrice"] = rntxtunitprice.Text;
                    // Stores only the selected discount kind and zeroes the other, matching what
                    // GetItemList saves.
                    dr["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    dr["DiscountPrice"] = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value ?? 0;
                    dr["DiscountPercent"] = rbtnPercent.Checked ? rntxtDiscountPercent.Value ?? 0 : 0;
                    dr["Image"] = imgt.ImageUrl;

                    double? totalPrice = 0;

                    totalPrice = rbtnPercent.Checked ? getTotalPrice(rntxtunitprice.Value, rntxtQuantity.Value, rntxtDiscountPercent.Value, null, rntxtGST.Value) : getTotalPrice(rntxtunitprice.Value, rntxtQuantity.Value, null, rntxtDiscountPrice.Value, rntxtGST.Value);

                    // The column name differs in case from "TotalPrice", but DataTable column
                    // lookup ignores case when there is no exact match, so this sets the
                    // TotalPrice column. A null total is stored as 0.
                    dr["Totalprice"] = totalPrice ?? 0;

                    break;
                }
            }

            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Appends a row through AddRow, stores the table back in ViewState and rebinds
        /// immediately.
        /// </summary>
        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];

            dt = AddRow(dt);

            ViewState["Products"] = dt;

            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Records only the discount type and percentage for the row; it does not recompute the
        /// total or rebind. The row is three parents up because the input sits inside a discount
        /// panel.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            var rndiscountper = sender as Telerik.Web.UI.RadNumericTextBox;
            var item = rndiscountper.Parent.Parent.Parent as Telerik.Web.UI.GridDataItem;
            var rbtnPercent = (Telerik.Web.UI.RadButton)item.FindControl("rbtnPercent");

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    dr["DiscountPercent"] = rndiscountper.Value ?? 0;

                    break;
                }
            }
        }

        /// <summary>
        /// Same as the percentage handler, but for the fixed discount amount; the total is not
        /// recomputed here either.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];

            var rndiscountpri = sender as Telerik.Web.UI.RadNumericTextBox;
            var item = rndiscountpri.Parent.Parent.Parent as Telerik.Web.UI.GridDataItem;
            var rbtnPercent = (Telerik.Web.UI.RadButton)item.FindControl("rbtnPercent");

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    dr["DiscountPrice"] = rndiscountpri.Value ?? 0;

                    break;
                }
            }
        }

        /// <summary>
        /// Stores the new quantity, or 0 when cleared; the row is two parents up since this input
        /// is not inside a discount panel.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];

            var rntxtquantity = sender as Telerik.Web.UI.RadNumericTextBox;
            var item = rntxtquantity.Parent.Parent as Telerik.Web.UI.GridDataItem;

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    dr["Quantity"] = rntxtquantity.Value ?? 0;

                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the row total from the row's current controls with the same formula as
        /// getTotalPrice and stores it in the table. The total input shown is not updated here.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];

            var rntxttotalprice = sender as Telerik.Web.UI.RadNumericTextBox;
            var item = rntxttotalprice.Parent.Parent as Telerik.Web.UI.GridDataItem;
            var rbtnPercent = (Telerik.Web.UI.RadButton)item.FindControl("rbtnPercent");
            var rntxtUnitPrice = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtUnitPrice");
            var rntxtQuantity = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtQuantity");
            var rntxtDiscountPercent = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
            var rntxtDiscountPrice = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtDiscountPrice");

            var rntxtGST = (Telerik.Web.UI.RadNumericTextBox)item.FindControl("rntxtGST");

            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    double? p = 0;
                    double? d = 0;

                    p = rntxtUnitPrice.Value * rntxtQuantity.Value;
                    p += (p * rntxtGST.Value) / 100;

                    // Turns the selected discount into an amount: a percentage becomes that share
                    // of the GST-inclusive price, while a fixed price is used as is. For example,
                    // 220 with 5% gives d = 11, so p = 209.
                    d = rbtnPercent.Checked ? rntxtDiscountPercent.Value : rntxtDiscountPrice.Value;
                    d = rbtnPercent.Checked ? (p * d) / 100 : d;

                    // A null discount counts as zero, while a null price stays null and is stored
                    // as 0 below.
                    p -= d ?? 0;

                    if (p < 0)
                        p = 0;

                    dr["TotalPrice"] = p ?? 0;

                    break;
                }
            }
        }
    }
}
