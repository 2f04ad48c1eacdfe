/*
 * Builds a new invoice from a header form and an editable grid of product lines, then saves it
 * through InvoiceService. Product lines live in a DataTable kept in ViewState under "Products".
 * RadGrid1 binds from that table, and every grid command, text-change handler and product pick
 * writes back into it, so edits survive postbacks. Rows that share a ProductID form a stock chain:
 * a row's Balance is the stock left after earlier rows of that product, and its CurrentBalance is
 * what remains after its own Quantity. Adding, clearing, deleting or changing a product must
 * therefore ripple forward through later rows. On save, the grid is flattened into ITEM_DETAIL
 * records and a summed ITEM total, which go to the service in one call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using Telerik.Web.UI;
using CRM.DataAccess.Entities;
using CRM.Business.Services;

namespace Web.Invoice
{
    public partial class AddNewInvoice : System.Web.UI.Page
    {
        /// <summary>
        /// Running total of line prices, added to as RadGrid1 binds its data rows. The footer item
        /// reads it and resets it to 0, so it only holds a value between the first data row and the
        /// footer of one bind.
        /// </summary>
        Nullable<Double> sum = 0;
        /// <summary>
        /// Static, so one value is shared by every request and every user of this page. The
        /// per-page copy of the referrer is kept in hdntxtPrevPage.
        /// </summary>
        private static String prevPage = String.Empty;
        /// <summary>
        /// Static like prevPage, so one value is shared across all users of the page.
        /// </summary>
        private static Nullable<Int64> assignedtoID = null;
        private USER user;
         private ROLE r;
        /// <summary>
        /// Next ID to hand out in AddRow, kept in ViewState so it survives postbacks. AddRow
        /// increments it and a delete decrements it, so it stays equal to the row count. This keeps
        /// row IDs running 0..n-1 and matching row positions, which the stock-chain loops rely on.
        /// </summary>
        private int rowIndex { get { return (int)(ViewState["rowIndex"] ?? 0); } set { ViewState["rowIndex"] = value; } }
        /// <summary>
        /// Runs on every request and loads the session user and role, because later handlers such
        /// as addNewInvoice read user and r. The rest runs only on the first load. With no user in
        /// the session, r stays null and all first-load setup is skipped.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            // Postbacks stop here, so the grid table, combos and hidden fields keep their posted
            // and ViewState values instead of being reset.
            if (IsPostBack)
                return;
            // The referrer is recorded only on the first load, so a postback never replaces it
            // with this page's own URL.
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            if (user != null)
            {
                rowIndex = 0;
                ViewState["Product"] = null;
                // Users who are neither admin nor manager cannot pick an assignee: the combo is
                // hidden, and addNewInvoice later assigns the invoice to them. IS_ADMIN.Value
                // throws InvalidOperationException if the flag has no value.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {                
                    this.ddlAssignedTo.Visible = false;
                    this.divAssignTo.Visible = false;
                    assignedtoID = user.ID;
                }
                // Builds the line-item schema once. Numeric columns are typed Double so totals and
                // balances can be computed. ID and ProductID are untyped, which makes them string
                // columns, and the code compares them through ToString. The table starts with one
                // blank row from AddRow.
                if (ViewState["Products"] == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("ID"));
                    dt.Columns.Add(new DataColumn("ProductID"));
                    dt.Columns.Add(new DataColumn("ProductName"));
                    dt.Columns.Add(new DataColumn("ProductDescription"));
                    dt.Columns.Add(new DataColumn("GST", typeof(Double)));
                    dt.Columns.Add(new DataColumn("Quantity", typeof(Double)));
                    dt.Columns.Add(new DataColumn("Balance", typeof(Double)));
                    dt.Columns.Add(new DataColumn("CurrentBalance", typeof(Double)));
                    dt.Columns.Add(new DataColumn("Image"));
                    dt.Columns.Add(new DataColumn("UnitPrice", typeof(Double)));
                    dt.Columns.Add(new DataColumn("DiscountPrice", typeof(Double)));
                    dt.Columns.Add(new DataColumn("DiscountPercent", typeof(Double)));
                    dt.Columns.Add(new DataColumn("TotalPrice", typeof(Double)));
                    dt.Columns.Add(new DataColumn("DiscountType"));
                    ViewState["Products"] = AddRow(dt);
                }
                // The status list gets a "-1" placeholder, which addNewInvoice treats as no
                // status.
                LoadAllUser();
                LoadInvoiceStatus();
                // hdntxtPrint stays 0 until a save succeeds; btn_Save_Click then sets it to 1.
                hdntxtPrint.Value = "0";
            }
        }
        /// <summary>
        /// Appends a blank line whose ID is the current rowIndex, then advances rowIndex. ProductID
        /// is empty, so GetItemList skips the row until a product is picked. DiscountType "Per"
        /// selects a percentage discount, and the image is the placeholder for lines without a
        /// product. Returns the same table it was given.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
        
            DataRow dr;
            dr = dt.NewRow();
            dr["ID"] = rowIndex;
            dr["ProductID"] = "";
            dr["ProductDescription"] = "";
            dr["GST"] = 0;
            dr["ProductName"] = "";
            dr["Quantity"] = 0;
            dr["Balance"] = 0;
            dr["CurrentBalance"] = 0;            
            dr["Image"] = "../ProductImages/no_image_for_this_product.gif";
            dr["UnitPrice"] = 0;
            dr["DiscountPrice"] = 0;
            dr["DiscountPercent"] = 0;
            dr["DiscountType"] = "Per";
            dr["TotalPrice"] = 0;
            dt.Rows.Add(dr);
            rowIndex++;
            return dt;
        }
        /// <summary>
        /// Maps the header form onto a new INVOICE, collects the grid lines, and saves everything
        /// in one InvoiceService call. Returns the service's result; only 1 counts as success, and
        /// only then is the invoice's ID copied into hdntxtInvoiceID. Relies on user and r having
        /// been set in Page_Load.
        /// </summary>
        private int addNewInvoice()
        {
            DateTime now = DateTime.Now;
            // The invoice number is the configured prefix followed by the current time as 17
            // digits, down to milliseconds. A missing setting is null and contributes nothing to
            // the concatenation.
            INVOICE invoice = new INVOICE
            {
                INVOICE_NUMBER = ConfigurationManager.AppSettings["InvoiceNumberFormat"] + now.ToString("yyyyMMddHHmmssfff"),
                CUSTOMER_NO = txtCustomerNo.Text.Trim()
            };
            // Contact and organization IDs come from hidden fields filled on the client. An empty
            // field leaves the key unset; any other non-numeric text makes Convert.ToInt64 throw.
            if (hdntxtConID.Value != "")
            {
                invoice.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            }
            invoice.INVOICE_DATE = this.dpInvoiceDate.SelectedDate;
            invoice.DUE_DATE = this.dpDueDate.SelectedDate;

            invoice.DATE_ENTERED = now;
            invoice.DATE_MODIFIED = now;
            invoice.PURCHASE_ORDER = txtPurchaseOrder.Text.Trim();
            invoice.SALES_COMMISSION = this.rntxtCommission.Value;
            if (hdntxtOrgID.Value != "")
            {
                invoice.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            }
            // "-1" is the placeholder that LoadInvoiceStatus inserts at index 0, so choosing it
            // leaves STATUS_ID unset.
            if (ddlStatus.SelectedValue != "-1")
            {
                invoice.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedValue);
            }

            // Ordinary users always own the invoices they create. Admins and managers assign
            // through ddlAssignedTo, and with no selected item ASSIGNED_TO stays null.
            if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                invoice.ASSIGNED_TO = user.ID;
            }
            else
                if (ddlAssignedTo.SelectedItem == null)
                    invoice.ASSIGNED_TO = null;
                else
                {
                    invoice.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                }
            invoice.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            invoice.HOME_ADDRESS = txtHomeAddress.Text.Trim();
            invoice.OFFICE_CITY = txtOfficeCity.Text.Trim();
            invoice.HOME_CITY = txtHomeCity.Text.Trim();
            invoice.OFFICE_STATE = txtOfficeState.Text.Trim();
            invoice.HOME_STATE = txtHomeState.Text.Trim();
            invoice.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            invoice.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            invoice.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            invoice.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            invoice.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            invoice.HOME_PO_BOX = txtHomePOBox.Text.Trim();



            // The ITEM header shares the invoice timestamp. GetItemList fills its TOTAL_PRICE
            // through the ref parameter while building the detail list.
            ITEM item = new ITEM { DATE_CREATED = now };
            List<ITEM_DETAIL> itemList = this.GetItemList(ref item);
            int result = InvoiceService.AddNewInvoice(invoice, item, itemList);
            // invoice.ID is read only when the service reports 1.
            if (result == 1)
            {
                hdntxtInvoiceID.Value = invoice.ID.ToString();
            }
            return result;
        }

        /// <summary>
        /// Redirects to login when the session has no user; Response.Redirect ends the response, so
        /// the save never runs without one. Rebinding first makes the grid reflect the ViewState
        /// table before its rows are read. The result message is sent as script through
        /// RadAjaxManager, and hdntxtPrint switches to 1 only on success.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            if (user == null)
                Response.Redirect("~/Account/Login.aspx");
            this.RadGrid1.Rebind();
            int result = addNewInvoice();
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Add new Invoice successful !');");
                hdntxtPrint.Value = "1";
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new invoice !');");
            }
        }

        /// <summary>
        /// Converts every grid line into an ITEM_DETAIL and sums their PRICE into i.TOTAL_PRICE.
        /// Paging is turned off and the grid rebound so Items holds all lines, not just the current
        /// page; paging is switched back on afterwards. Lines whose ProductID is blank, non-numeric
        /// or below 1 are skipped, which covers new rows ("") and cleared rows (-1). Values are
        /// read from the bound controls, so they match the table as of that rebind.
        /// </summary>
        private List<ITEM_DETAIL> GetItemList(ref ITEM i)
        {
            List<ITEM_DETAIL> list = new List<ITEM_DETAIL>();
            this.RadGrid1.AllowPaging = false;
            this.RadGrid1.Rebind();
            Nullable<double> total = 0;
            foreach (GridDataItem item in this.RadGrid1.Items)
            {
                if (!long.TryParse(Convert.ToString(item.GetDataKeyValue("ProductID")), out long productID) || productID < 1) continue;
                var quantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                var totalprice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");
                var discountper = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                var discountpri = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                var gst = (RadNumericTextBox)item.FindControl("rntxtGST");
                var unitprice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                var rbDiscountPercent = (RadButton)item.FindControl("rbtnPercent");
                // Only one form of discount is kept. With the percent button checked the price
                // discount is stored as 0; otherwise the percent is 0.
                ITEM_DETAIL it = new ITEM_DETAIL
                {
                    PRODUCT_ID = Convert.ToInt64(item.GetDataKeyValue("ProductID")),
                    QUANTITY = quantity.Value,
                    PRICE = totalprice.Value,
                    DISCOUNT_PERCENT = rbDiscountPercent.Checked == true ? discountper.Value : 0,
                    DISCOUNT_PRICE = rbDiscountPercent.Checked == true ? 0 : discountpri.Value,
                    GST = gst.Value,
                    UNIT_PRICE = unitprice.Value
                };
                // Nullable addition: a single line with no price makes the whole total null.
                total = total + it.PRICE;
                list.Add(it);
            }
            i.TOTAL_PRICE = total;
            this.RadGrid1.AllowPaging = true;
            this.RadGrid1.Rebind();
            return list;
        }

        /// <summary>
        /// RadGrid1 calls this whenever it rebinds, including the Rebind calls in btn_Save_Click
        /// and GetItemList, so the grid always shows the ViewState table.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable d = (DataTable)ViewState["Products"];
            RadGrid1.DataSource = d;
        }
        /// <summary>
        /// Handles the row buttons. Both commands find the row whose ID matches the clicked item's
        /// data key. Before that row is removed or blanked, its Quantity is given back to every
        /// later row of the same product.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            if (e.CommandName == "Delete")
            {
                DataTable dt = (DataTable)ViewState["Products"];
                DataRow d = null;
                foreach (DataRow row in dt.Rows)
                {
                    if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        if (dt != null)
                        {
                            // The loop starts just after the row's own position, using its ID as
                            // an index, which holds only while IDs equal positions. Each later row
                            // of the same product gets the removed quantity added to its Balance.
                            // If its Quantity still exceeds that Balance, Quantity is cut to
                            // Balance and CurrentBalance becomes 0. Example: Balance 6, Quantity 6
                            // and a removed quantity of 4 give Balance 10 and CurrentBalance 4.
                            for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                            {
                                if (dt.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                                {
                                    dt.Rows[i]["Balance"] = Convert.ToDouble(dt.Rows[i]["Balance"]) + Convert.ToDouble(row["Quantity"].ToString());
                                    Double balance2 = Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString());
                                    if (balance2 > 0)
                                    {
                                        dt.Rows[i]["CurrentBalance"] = balance2;
                                    }
                                    else
                                    {
                                        dt.Rows[i]["CurrentBalance"] = 0;
                                        dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                    }
                                }
                                // Every later row, whatever its product, moves down one ID, so IDs
                                // again equal positions once this row is removed.
                                dt.Rows[i]["ID"] = Convert.ToDouble(dt.Rows[i]["ID"].ToString()) - 1;
                            }
                        }
                        // The row is only remembered here and removed after the loop, because a
                        // DataRowCollection cannot change while it is being enumerated.
                        d = row;
                        break;
                    }
                }
                if (d != null)
                {
                    dt.Rows.Remove(d);
                    // Keeps rowIndex equal to the row count, so the next AddRow hands out the next
                    // free position.
                    rowIndex--;
                }
                // Commits pending edits so every row is Unchanged before the table goes back into
                // ViewState and is rebound.
                dt.AcceptChanges();
                ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();

            }
            else if (e.CommandName == "Clear")
            {
                DataTable dt = (DataTable)ViewState["Products"];
                foreach (DataRow row in dt.Rows)
                {
                    if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        if (dt != null)
                        {
                            for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                            {
                                if (dt.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                                {
                                    dt.Rows[i]["Balance"] = Convert.ToDouble(dt.Rows[i]["Balance"]) + Convert.ToDouble(row["Quantity"].ToString());
                                    Double balance2 = Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString());
                                    if (balance2 > 0)
                                    {
                                        dt.Rows[i]["CurrentBalance"] = balance2;
                                    }
                                    else
                                    {
                                        dt.Rows[i]["CurrentBalance"] = 0;
                                        dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                    }
                                }
                            }
                        }
                        // Clear keeps the row and its ID but resets it to the blank state.
                        // ProductID -1 makes GetItemList skip the row, just as it skips the empty
                        // ProductID of a new row; later IDs are not shifted.
                        row["ProductID"] = -1;
                        row["ProductDescription"] = "";
                        row["GST"] = 0;
                        row["ProductName"] = "";
                        row["Quantity"] = 0;
                        row["Balance"] = 0;
                        row["CurrentBalance"] = 0;
                        row["Image"] = "../ProductImages/no_image_for_this_product.gif";
                        row["UnitPrice"] = 0;
                        row["DiscountPrice"] = 0;
                        row["DiscountPercent"] = 0;
                        row["DiscountType"] = "Per";
                        row["TotalPrice"] = 0;
                        break;
                    }
                }
                dt.AcceptChanges();
                ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }

        }

        /// <summary>
        /// Fills each data row's controls from the matching table row and adds its TotalPrice to
        /// sum. The footer then shows that sum and resets it for the next bind. DiscountType "Per"
        /// shows the percent panel and "Pri" the price panel; any other value leaves both panels as
        /// the markup sets them.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable d = (DataTable)ViewState["Products"];
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                var image = ((item["GridImageColumn"]).Controls[0] as Image);

                var lblProductDescription = (TextBox)item.FindControl("txtProductDescription");
                var rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                var rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                var rbDiscountPercent = (RadButton)item.FindControl("rbtnPercent");
                var rbDiscountPrice = (RadButton)item.FindControl("rbtnPrice");
                var rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                var rntxtBalance = (RadNumericTextBox)item.FindControl("rntxtBalance");
                var rntxtCurrentBalance = (RadNumericTextBox)item.FindControl("rntxtCurrentBalance");
                var divDiscountPercent = (System.Web.UI.WebControls.Panel)item.FindControl("divDiscountPercent");
                var divDiscountPrice = (System.Web.UI.WebControls.Panel)item.FindControl("divDiscountPrice");
                var rntxtDiscountPer = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                var rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                var rntxtTotalPrice = (RadNumericTextBox)item.FindControl("rntxtTotalPrice");


                // Each editable box calls the client-side Select function with the item's index on
                // this page when it is clicked.
                rntxtQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPer.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtDiscountPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtGST.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");
                rntxtUnitPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndex + "');");

                foreach (DataRow row in d.Rows)
                {
                    if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {                        
                        image.ImageUrl = row["Image"].ToString();
                        lblProductDescription.Text = row["ProductDescription"].ToString();
                        rntxtGST.Value = convertCurrencyToDouble(row["GST"].ToString());
                        rntxtUnitPrice.Value = convertCurrencyToDouble(row["UnitPrice"].ToString());
                        rbDiscountPrice.Checked = (row["DiscountType"].ToString() == "Pri") ? true : false;
                        rbDiscountPercent.Checked = (row["DiscountType"].ToString() == "Per") ? true : false;
                        rntxtQuantity.Value = Convert.ToDouble(row["Quantity"].ToString());
                        rntxtBalance.Value = Convert.ToDouble(row["Balance"].ToString());
                        rntxtCurrentBalance.Value = Convert.ToDouble(row["CurrentBalance"].ToString());
                        rntxtDiscountPrice.Value = Convert.ToDouble(row["DiscountPrice"].ToString());
                        rntxtDiscountPer.Value = Convert.ToDouble(row["DiscountPercent"].ToString());

                        if (row["DiscountType"].ToString() == "Per")
                        {
                            divDiscountPercent.Style.Add("display", "block");
                            divDiscountPrice.Style.Add("display", "none");
                        }
                        else if (row["DiscountType"].ToString() == "Pri")
                        {
                            divDiscountPercent.Style.Add("display", "none");
                            divDiscountPrice.Style.Add("display", "block");
                        }
                        rntxtTotalPrice.Value = Convert.ToDouble(row["TotalPrice"].ToString());
                        this.sum = this.sum + rntxtTotalPrice.Value;
                        break;

                    }
                }

            }
            else
                if (e.Item is GridFooterItem)
                {
                    GridFooterItem footerItem = (GridFooterItem)e.Item;
                    // The sum covers only the data rows bound in this pass, so with paging on it
                    // is the total of the visible page.
                    RadNumericTextBox totalPrice = (RadNumericTextBox)footerItem["TotalPrice"].FindControl("rntxtTotalPriceFooter");
                    totalPrice.Value = this.sum;
                    this.sum = 0;
                }

        }
        /// <summary>
        /// Computes a line price: unit price times quantity, plus GST as a percentage of that,
        /// minus either a percentage of the taxed amount or a fixed amount, floored at 0. The
        /// percent discount is used whenever discountper is non-null, so callers pass null for it
        /// to apply discountpri. Example: 50 × 2 = 100, plus 10% GST = 110, 5% off = 104.5; with a
        /// discountpri of 20 instead, 90. A null unitprice, quantity or gst makes the result null,
        /// and the floor is then skipped.
        /// </summary>
        private Nullable<Double> getTotalPrice(Nullable<Double> unitprice, Nullable<Double> quantity, Nullable<Double> discountper, Nullable<Double> discountpri, Nullable<Double> gst)
        {
            Nullable<Double> result = 0;
            result = unitprice * quantity;
            result = result + ((result * gst) / 100);
            if (discountper!=null)
            {
                result = result - (result * discountper) / 100;                
            }
            else
                if (discountpri!=null)
                {
                    result = result - discountpri;
                }

            if (result < 0 && result != null)
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Copies the current grid inputs (quantity, balances, discount choice and amounts) back
        /// into the matching table rows, and recomputes each row's TotalPrice with getTotalPrice.
        /// Values typed since the last postback then survive the rebind that follows. Only items
        /// currently in RadGrid1.Items are copied. The discount matching the checked button is kept
        /// and the other is stored as 0. GST and UnitPrice are used for the total but not written
        /// back.
        /// </summary>
        private DataTable saveallvaluebeforeventfire(DataTable dt)
        {
            foreach (GridDataItem item in this.RadGrid1.Items)
            {

                var rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");
                var rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
                var rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
                var rntxtBalance = (RadNumericTextBox)item.FindControl("rntxtBalance");
                var rntxtCurrentBalance = (RadNumericTextBox)item.FindControl("rntxtCurrentBalance");
                var rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
                var rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
                var rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
                foreach (DataRow row in dt.Rows)
                {
                    if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                    {
                        row["Quantity"] = rntxtQuantity.Value;
                        row["Balance"] = rntxtBalance.Value;                        
                        row["CurrentBalance"] = rntxtCurrentBalance.Value;
                        
                        row["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                        row["DiscountPrice"] = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value;
                        row["DiscountPercent"] = rbtnPercent.Checked ? rntxtDiscountPercent.Value : 0;
                        Nullable<Double> totalprice = 0;
                        totalprice = (rbtnPercent.Checked) ? this.getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value,
                            rntxtDiscountPercent.Value, null, rntxtGST.Value) :
                           this.getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, null,
                               rntxtDiscountPrice.Value, rntxtGST.Value);
                        row["TotalPrice"] = totalprice;
                        break;
                    }
                }
            }
            return dt;

        }
        /// <summary>
        /// Applies the product picked in the search window, read from the hdntxtProduct fields, to
        /// the row at index hdntxtCurrentRow, then repairs the stock chain. First unsaved grid
        /// edits are saved. The row's old quantity goes back to later rows of its old product, and
        /// the new product's fields are copied in. Balance then comes from the nearest earlier row
        /// of the same product, or else from the product's stock, and Quantity is capped and the
        /// price recomputed. Finally this row's quantity is taken out of later rows of the same
        /// product, and the table is stored and rebound.
        /// </summary>
        private void setProductInfo()
        {
            // hdntxtCurrentRow is an index into the grid's current Items, not a row ID; the table
            // row is then found through that item's ID key.
            GridDataItem item = RadGrid1.Items[Convert.ToInt32(hdntxtCurrentRow.Value)];
            DataTable dt = (DataTable)ViewState["Products"];

            dt = this.saveallvaluebeforeventfire(dt);



            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    
                    if (dt != null)
                    {
                        // As on the delete path, later rows of the product being replaced regain
                        // this row's quantity before the product changes.
                        for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                            {
                                dt.Rows[i]["Balance"] = Convert.ToDouble(dt.Rows[i]["Balance"]) + Convert.ToDouble(row["Quantity"].ToString());
                                Double balance2 = Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString());
                                if (balance2 > 0)
                                {
                                    dt.Rows[i]["CurrentBalance"] = balance2;
                                }
                                else
                                {
                                    dt.Rows[i]["CurrentBalance"] = 0;
                                    dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                }
                            }
                        }
                    }


                    row["Image"] = hdntxtProductImage.Value;
                    row["ProductID"] = hdntxtProductID.Value;
                    row["ProductName"] = hdntxtProductName.Value;
                    row["ProductDescription"] = hdntxtProductDes.Value;
                    row["GST"] = convertCurrencyToDouble(hdntxtProductGST.Value);
                    
                    row["UnitPrice"] = convertCurrencyToDouble(hdntxtProductUnitPrice.Value);
                    bool flag = false;
                    if (dt != null)
                    {
                        // Walks back from the row's position. The nearest earlier row of the same
                        // product sets the starting Balance, because its CurrentBalance is what
                        // that product has left. Example: an earlier row left CurrentBalance 6 and
                        // this row asks for 8, so Balance is 6, Quantity is cut to 6 and
                        // CurrentBalance is 0.
                        for (int i = Convert.ToInt32(row["ID"].ToString()) - 1; i >= 0; i--)
                        {
                            if (dt.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                            {

                                row["Balance"] = Convert.ToDouble(dt.Rows[i]["CurrentBalance"]);
                                Double balance = Convert.ToDouble(row["Balance"].ToString()) - Convert.ToDouble(row["Quantity"].ToString());
                                if (balance > 0)
                                {
                                    row["CurrentBalance"] = balance;
                                }
                                else
                                {
                                    row["CurrentBalance"] = 0;
                                    row["Quantity"] = Convert.ToDouble(row["Balance"].ToString());
                                }
                                flag = true;
                                break;
                            }
                        }
                    }
                    // No earlier row has this product, so the row starts from the full stock in
                    // hdntxtProductBalance. Example: stock 10 with Quantity 4 gives CurrentBalance
                    // 6; Quantity 12 is cut to 10 with CurrentBalance 0.
                    if (flag == false)
                    {
                        row["Balance"] = Convert.ToDouble(hdntxtProductBalance.Value);
                        if (Convert.ToDouble(row["Quantity"].ToString()) > Convert.ToDouble(row["Balance"].ToString()))
                        {
                            row["Quantity"] = Convert.ToDouble(row["Balance"].ToString());
                            row["CurrentBalance"] = 0;
                        }
                        else
                        {
                            row["CurrentBalance"] = Convert.ToDouble(row["Balance"].ToString()) - Convert.ToDouble(row["Quantity"].ToString());
                        }

                    }
                    Nullable<Double> totalprice = 0;
                    // For "Pri" rows the percent is passed as null so getTotalPrice applies
                    // DiscountPrice; otherwise the percent applies.
                    totalprice = this.getTotalPrice(Convert.ToDouble(row["UnitPrice"].ToString()), Convert.ToDouble(row["Quantity"].ToString()), row["DiscountType"].ToString() == "Pri" ? (Nullable<Double>)null : Convert.ToDouble(row["DiscountPercent"].ToString()), Convert.ToDouble(row["DiscountPrice"].ToString()), Convert.ToDouble(row["GST"].ToString()));



                    // DataColumnCollection lookups ignore case when the name is unique, so
                    // "Totalprice" writes the TotalPrice column.
                    row["Totalprice"] = totalprice;

                    if (dt != null)
                    {
                        // Each later row of the same product loses this row's new Quantity from
                        // its Balance. If that Balance stays positive and the row's own Quantity
                        // exceeds it, Quantity is cut and the price recomputed; if Balance drops
                        // to 0 or below, the row's stock fields and price are zeroed. Example: a
                        // later row with Balance 10 and Quantity 5, after this row takes 7, gets
                        // Balance 3, Quantity 3 and CurrentBalance 0.
                        for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                            {
                                Double balance2 = Convert.ToDouble(dt.Rows[i]["Balance"].ToString()) - Convert.ToDouble(row["Quantity"].ToString());
                                Double balance3 = balance2 - Convert.ToDouble(dt.Rows[i]["Quantity"].ToString());
                                if (balance2 > 0)
                                {
                                    dt.Rows[i]["Balance"] = balance2;
                                    if (balance3 > 0)
                                    {
                                        dt.Rows[i]["CurrentBalance"] = balance3;
                                    }
                                    else
                                    {
                                        dt.Rows[i]["CurrentBalance"] = 0;
                                        dt.Rows[i]["Quantity"] = Convert.ToDouble(dt.Rows[i]["Balance"].ToString());
                                        Nullable<Double> totalprice2 = 0;
                                        totalprice2 = this.getTotalPrice(Convert.ToDouble(dt.Rows[i]["UnitPrice"].ToString()), Convert.ToDouble(dt.Rows[i]["Quantity"].ToString()), dt.Rows[i]["DiscountType"].ToString() == "Pri" ? (Nullable<Double>)null : Convert.ToDouble(dt.Rows[i]["DiscountPercent"].ToString()), Convert.ToDouble(dt.Rows[i]["DiscountPrice"].ToString()), Convert.ToDouble(dt.Rows[i]["GST"].ToString()));
                                        dt.Rows[i]["Totalprice"] = totalprice2;
                                    }

                                }
                                else
                                {
                                    dt.Rows[i]["Balance"] = 0;
                                    dt.Rows[i]["Quantity"] = 0;
                                    dt.Rows[i]["CurrentBalance"] = 0;
                                    dt.Rows[i]["Totalprice"] = 0;
                                }

                            }
                        }
                    }

                    break;
                }
            }
            dt.AcceptChanges();

            ViewState["Products"] = dt;
            RadGrid1.DataSource = dt;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Parses money text with en-US rules, accepting a currency symbol, thousands separators
        /// and a decimal point, so "$1,234.50" gives 1234.5. Empty text gives 0. Text outside these
        /// styles, such as a leading minus sign, makes Double.Parse throw FormatException.
        /// </summary>
        private Nullable<Double> convertCurrencyToDouble(String str)
        {
            if (str != "")
                return Double.Parse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, new CultureInfo("en-US"));
            else
                return 0;
        }
        /// <summary>
        /// Appends a blank line, stores the table and rebinds. Values typed into the grid are kept
        /// only if their TextChanged handlers have already written them into the table.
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
        /// This handler and the other text-change handlers each find the table row by the grid
        /// item's ID key and write one value into it. The table object came from ViewState, so
        /// changing it in place is enough for the change to be saved with the page. The Parent
        /// chain must match how deep the box sits in the row: three hops here and two for the
        /// quantity and balance boxes. If the chain is wrong, item is null and the lookup throws.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent.Parent as GridDataItem;
            var rbDiscountPercent = (RadButton)item.FindControl("rbtnPercent");
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    // The discount type is refreshed from the percent button whenever either
                    // discount value changes.
                    row["DiscountType"] = rbDiscountPercent.Checked ? "Per" : "Pri";
                    row["DiscountPercent"] = r.Value;
                    break;
                }
            }
        }

        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent.Parent as GridDataItem;
            var rbDiscountPercent = (RadButton)item.FindControl("rbtnPercent");
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    row["DiscountType"] = rbDiscountPercent.Checked ? "Per" : "Pri";
                    row["DiscountPrice"] = r.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Two Parent hops here, unlike the discount, GST and unit price boxes, which sit one
        /// container deeper.
        /// </summary>
        protected void rntxtBalance_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent as GridDataItem;
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    row["Balance"] = r.Value;
                    break;
                }
            }
        }

        protected void rntxtCurrentBalance_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent as GridDataItem;            
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    row["CurrentBalance"] = r.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Only stores the typed quantity; balances and price are recomputed later by
        /// saveallvaluebeforeventfire or setProductInfo.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent as GridDataItem;
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {                    
                    row["Quantity"] = r.Value;
                    break;
                }
            }

        }

        /// <summary>
        /// Recomputes the line price from the row's controls instead of storing the typed total.
        /// The formula is unit price × quantity, plus the GST percent, minus either a percent of
        /// that amount or the fixed discount, floored at 0. Example: 20 × 5 = 100, plus 5% GST =
        /// 105, minus a fixed discount of 10 = 95. Unlike getTotalPrice, the discount always comes
        /// from whichever control rbtnPercent selects, and a null discount makes the total null.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent as GridDataItem;
            var rbtnPercent = (RadButton)item.FindControl("rbtnPercent");
            var rntxtUnitPrice = (RadNumericTextBox)item.FindControl("rntxtUnitPrice");
            var rntxtQuantity = (RadNumericTextBox)item.FindControl("rntxtQuantity");
            var rntxtDiscountPercent = (RadNumericTextBox)item.FindControl("rntxtDiscountPercent");
            var rntxtDiscountPrice = (RadNumericTextBox)item.FindControl("rntxtDiscountPrice");
            var rntxtGST = (RadNumericTextBox)item.FindControl("rntxtGST");


            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    Nullable<Double> totalprice = 0;
                    Nullable<Double> amount = 0;
                    Nullable<Double> discount = 0;


                    totalprice = rntxtUnitPrice.Value * rntxtQuantity.Value;
                    amount = (totalprice) + ((totalprice * rntxtGST.Value) / 100);
                    discount = (rbtnPercent.Checked) ? ((amount * rntxtDiscountPercent.Value) / 100) : rntxtDiscountPrice.Value;
                    totalprice = amount - discount;
                    if (totalprice < 0 && totalprice != null)
                    {
                        totalprice = 0;
                    }



                    row["TotalPrice"] = totalprice;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the assignee combo from every user, with "surname name" as the text and the ID
        /// string as the value, which addNewInvoice converts back. Items are cleared first, so a
        /// repeat call does not duplicate them; a null list leaves the combo empty.
        /// </summary>
        private void LoadAllUser()
        {
            this.ddlAssignedTo.Items.Clear();
            List<USER> list = UserService.ListAll();
            if (list != null)
            {
                foreach (USER u in list)
                {
                    this.ddlAssignedTo.Items.Add(new RadComboBoxItem((u.SUR_NAME + " " + u.NAME), u.ID + ""));
                }
            }
        }
        /// <summary>
        /// Binds the statuses first, then inserts the "-1" placeholder at index 0 so it is the
        /// initial choice.
        /// </summary>
        private void LoadInvoiceStatus()
        {
            this.ddlStatus.DataSource = InvoiceService.GetAllInvoiceStatus();
            this.ddlStatus.DataBind();
            this.ddlStatus.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Runs whenever a grid item is created, including on postbacks, so every row gets its
        /// client script. The pager's page-size combo is narrowed to 50 pixels. Each row's search
        /// link opens the client product window with the row's hierarchical index, and the link
        /// posts back only if that script returns true.
        /// </summary>
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox pageSizeCombo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                pageSizeCombo.Width = Unit.Pixel(50);
            }
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                LinkButton lbtnProductSearch = (LinkButton)item.FindControl("lbtnProductSearch");
                lbtnProductSearch.OnClientClick = String.Format("return openProductSearchWindow('{0}')", e.Item.ItemIndexHierarchical);
            }
        }

        /// <summary>
        /// The product window posts back here after filling hdntxtProductID and the other product
        /// fields; an empty ID means nothing was chosen. The ID is cleared afterwards, so a later
        /// close does not apply the same product again.
        /// </summary>
        protected void btnCloseRadWin_ServerClick(object sender, EventArgs e)
        {
            if (hdntxtProductID.Value != "")
            {
                setProductInfo();
                hdntxtProductID.Value = "";
            }
        }

        /// <summary>
        /// Stores GST as typed; the line total is not recomputed here.
        /// </summary>
        protected void rntxtGST_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    row["GST"] = r.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the unit price as typed; the total is recomputed later by
        /// saveallvaluebeforeventfire or setProductInfo.
        /// </summary>
        protected void rntxtUnitPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadNumericTextBox r = sender as RadNumericTextBox;
            GridDataItem item = r.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == item.GetDataKeyValue("ID").ToString())
                {
                    row["UnitPrice"] = r.Value;
                    break;
                }
            }
        }
    }
}
