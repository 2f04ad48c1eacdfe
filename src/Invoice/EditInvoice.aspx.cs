/*
 * Edits one existing invoice. On the first request it reads the invoice id from the query string,
 * fills the header fields and combo boxes, and builds a product-line DataTable that lives in
 * ViewState["Products"] for every later postback. Each grid event (add, delete, clear, product
 * pick, per-cell TextChanged) changes that table and rebinds RadGrid1. Across rows that share a
 * ProductID it keeps a chain of Balance and CurrentBalance values. The arr matrix holds the
 * quantities already saved per product and feeds balance recalculation after a product change.
 * Saving rebuilds an INVOICE plus line details from the grid and passes them to
 * InvoiceService.UpdateInvoice, using the owner filter from GetAssignedToFilter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Telerik.Web.UI;

namespace Web.Invoice
{
    public partial class EditInvoice : System.Web.UI.Page
    {
        private static long InvID;
        /// <summary>
        /// Session keys carry the page name as a prefix, so they stay apart from the
        /// Session["User"] entry that Page_Load copies from.
        /// </summary>
        private USER user { get { return (USER)Session["EditInvoice.user"]; } set { Session["EditInvoice.user"] = value; } }
        private ROLE role { get { return (ROLE)Session["EditInvoice.role"]; } set { Session["EditInvoice.role"] = value; } }
        /// <summary>
        /// Two-row matrix built in GetItemListDataTable. Row 0 holds each saved line's product ID
        /// and row 1 its quantity, merged so the first occurrence of a product carries the sum of
        /// all its saved quantities and later occurrences hold 0. It is kept in ViewState because
        /// setProductInfo reads it on later postbacks.
        /// </summary>
        private double[,] arr { get { return (double[,])ViewState["arr"]; } set { ViewState["arr"] = value; } }
        /// <summary>
        /// Column count of arr. It is 0 when no line items were loaded, and then the arr lookup
        /// loop in setProductInfo does nothing.
        /// </summary>
        private int size { get { return (int)(ViewState["size"] ?? 0); } set { ViewState["size"] = value; } }
        private static string prevPage = string.Empty;
        private string requestEdit { get { return (string)ViewState["requestEdit"] ?? string.Empty; } set { ViewState["requestEdit"] = value; } }
        private static string itemID = string.Empty;
        /// <summary>
        /// ID to give the next row appended by AddRow. Rows are expected to have an ID equal to
        /// their position in the table, because updatevalue, the delete renumbering and the forward
        /// loops index by it. This value must therefore track the row count: AddRow increments it
        /// and Delete decrements it.
        /// </summary>
        private int rowIndex { get { return (int)(ViewState["rowIndex"] ?? 0); } set { ViewState["rowIndex"] = value; } }
        private static long? assignedToID = null;

        /// <summary>
        /// All setup happens on the first request only. Postbacks rebuild their state from
        /// ViewState["Products"], arr and the session-held user.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            // The referrer is captured only on the first request, since on postbacks it would be
            // this page itself; the hidden field carries it forward.
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            // Without a user in Session["User"] nothing is loaded and the form stays empty.
            user = (USER)Session["User"];
            if (user != null)
            {
                rowIndex = 0;
                role = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Users who are neither admin nor manager cannot choose an assignee. The selector
                // is hidden, and updateInvoice forces ASSIGNED_TO to their own ID.
                if (!user.IS_ADMIN.Value && !role.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignTo.Visible = false;
                }

                // The id parameter is required for loading; without it no combo or grid data is
                // bound. Convert.ToInt64 throws on non-numeric text.
                requestEdit = Request.QueryString["id"];
                if (requestEdit != null)
                {
                    InvID = Convert.ToInt64(requestEdit);
                    // Both combo boxes are filled before LoadInvoiceInfo, because it selects the
                    // saved status and assignee with FindItemByValue, which needs the items to be
                    // present.
                    LoadAllUser();
                    LoadInvoiceStatus();
                    LoadInvoiceInfo(Convert.ToInt64(requestEdit));
                    hdntxtInvoiceID.Value = requestEdit;
                    hdntxtPrint.Value = "0";
                }
            }
        }

        /// <summary>
        /// Returns the current user's ID as an owner filter when the user is neither admin nor
        /// manager, and null (no filter) otherwise. The same rule is applied when loading and again
        /// when saving, so a save fails for an invoice whose detail lookup fails under that filter.
        /// </summary>
        private long? GetAssignedToFilter(USER currentUser)
        {
            ROLE currentRole = RoleService.GetRoleByID(currentUser.ROLE_ID.Value);
            if (!currentUser.IS_ADMIN.Value && !currentRole.IS_MANAGER)
                return currentUser.ID;
            return null;
        }

        /// <summary>
        /// Copies the invoice's detail record into the form and, once per page life, builds the
        /// grid's backing table. If the filtered lookup returns null, the content block is hidden,
        /// the error block is shown and no table is created.
        /// </summary>
        private void LoadInvoiceInfo(long invoiceID)
        {
            USER currentUser = (USER)Session["User"];
            INVOICE_DETAIL detail = InvoiceService.GetInvoiceDetailByID(invoiceID, GetAssignedToFilter(currentUser));
            if (detail != null)
            {
                itemID = detail.ITEM_ID.ToString();
                txtOrganizationName.Text = detail.ORGANIZATION_NAME;
                hdntxtOrgName.Value = detail.ORGANIZATION_NAME;
                hdntxtOrgID.Value = detail.OrgID.ToString();
                txtContactName.Text = detail.CONTACT_NAME;
                hdntxtConID.Value = detail.CONTACT_ID.ToString();
                hdntxtConName.Value = detail.CONTACT_NAME;
                txtCustomerNo.Text = detail.CUSTOMER_NO;

                // STATUS_ID is nullable; when it has no value, no status item is selected here.
                if (detail.STATUS_ID.HasValue)
                    ddlStatus.FindItemByValue(detail.STATUS_ID.ToString()).Selected = true;

                dpInvoiceDate.SelectedDate = detail.INVOICE_DATE;
                dpDueDate.SelectedDate = detail.DUE_DATE;
                txtPurchaseOrder.Text = detail.PURCHASE_ORDER;
                rntxtCommission.Value = detail.SALES_COMMISSION;

                // The assignee is selected only if the saved ID appears among the users loaded by
                // LoadAllUser. Calling ClearSelection first keeps a single item selected.
                RadComboBoxItem assignedItem = ddlAssignedTo.FindItemByValue(detail.ASSIGN_TO_ID.ToString());
                if (assignedItem != null)
                {
                    ddlAssignedTo.ClearSelection();
                    assignedItem.Selected = true;
                }

                txtOfficeAddress.Text = detail.OFFICE_ADDRESS;
                txtHome.Text = detail.HOME_ADDRESS;
                txtOfficePOBox.Text = detail.OFFICE_PO_BOX;
                txtHomePOBox.Text = detail.HOME_PO_BOX;
                txtOfficeCity.Text = detail.OFFICE_CITY;
                txtHomeCity.Text = detail.HOME_CITY;
                txtOfficeState.Text = detail.OFFICE_STATE;
                txtHomeState.Text = detail.HOME_STATE;
                txtOfficePostalCode.Text = detail.OFFICE_POSTAL_CODE;
                txtHomePostalCode.Text = detail.HOME_POSTAL_CODE;
                txtOfficeCountry.Text = detail.OFFICE_COUNTRY;
                txtHomeCountry.Text = detail.HOME_COUNTRY;

                // The schema is created only while ViewState["Products"] is still empty, which is
                // the case on the first load. Columns without a type are string columns, so ID and
                // ProductID are stored as text and every lookup compares them with ToString().
                if (ViewState["Products"] == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("ID"));
                    dt.Columns.Add(new DataColumn("ITEM_ID"));
                    dt.Columns.Add(new DataColumn("ITEM_DETAIL_ID"));
                    dt.Columns.Add(new DataColumn("ProductID"));
                    dt.Columns.Add(new DataColumn("ProductName"));
                    dt.Columns.Add(new DataColumn("ProductDescription"));
                    dt.Columns.Add(new DataColumn("GST", typeof(double)));
                    dt.Columns.Add(new DataColumn("Quantity", typeof(double)));
                    dt.Columns.Add(new DataColumn("Balance", typeof(double)));
                    dt.Columns.Add(new DataColumn("CurrentBalance", typeof(double)));
                    dt.Columns.Add(new DataColumn("Image"));
                    dt.Columns.Add(new DataColumn("UnitPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountPercent", typeof(double)));
                    dt.Columns.Add(new DataColumn("TotalPrice", typeof(double)));
                    dt.Columns.Add(new DataColumn("DiscountType"));
                    // GetItemListDataTable fills dt in place and returns it, so the row count read
                    // on the next line includes the loaded lines.
                    ViewState["Products"] = GetItemListDataTable(detail.ITEM_ID, dt);
                    rowIndex = dt.Rows.Count;
                }
            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        /// <summary>
        /// Turns the saved line items of an item into grid rows and computes each row's Balance and
        /// CurrentBalance. Rows are numbered 0..n-1 in the ID column, matching their position. When
        /// the service returns null, dt is returned empty and arr and size keep their earlier
        /// values.
        /// </summary>
        private DataTable GetItemListDataTable(long? itemID, DataTable dt)
        {
            List<ITEM_DETAILS> details = ItemService.GetListItemDetailByItemID(itemID);
            if (details != null)
            {
                size = details.Count;
                arr = new double[2, size];
                for (int i = 0; i < size; i++)
                {
                    arr[0, i] = details[i].PRODUCT_ID;
                    arr[1, i] = Convert.ToDouble(details[i].QUANTITY.ToString());
                }

                // Merges duplicates: for each product, the first occurrence accumulates the
                // quantities of all later rows with the same product ID, and those later rows are
                // set to 0. Example: product IDs [7, 4, 7] with quantities [3, 1, 2] become
                // quantities [5, 1, 0].
                for (int i = 0; i < size; i++)
                {
                    for (int j = i + 1; j < size; j++)
                    {
                        if (arr[0, i] == arr[0, j])
                        {
                            arr[1, i] = arr[1, i] + arr[1, j];
                            arr[1, j] = 0;
                        }
                    }
                }

                rowIndex = details.Count;
                for (int i = 0; i < details.Count; i++)
                {
                    ITEM_DETAILS detail = details[i];
                    DataRow row = dt.NewRow();
                    row["ID"] = i;
                    row["ITEM_ID"] = detail.ITEM_ID;
                    row["ITEM_DETAIL_ID"] = detail.ITEM_DETAIL_ID;
                    row["ProductID"] = detail.PRODUCT_ID.ToString();
                    row["ProductDescription"] = detail.DESCRIPTION;
                    row["GST"] = detail.GST_PERCENT;
                    row["ProductName"] = detail.PRODUCT_NAME;
                    row["Quantity"] = detail.QUANTITY;
                    // A row's Balance is the stored BALANCE plus its merged quantity, so the first
                    // row of a product adds back the summed quantity of all its lines on this
                    // invoice. CurrentBalance then subtracts the row's own quantity. Example with
                    // BALANCE 10 and the rows above: the first product-7 row gets Balance 15 and
                    // CurrentBalance 12.
                    row["Balance"] = detail.BALANCE + arr[1, i];
                    row["CurrentBalance"] = (detail.BALANCE + arr[1, i]) - detail.QUANTITY;
                    // For a repeated product, updatevalue replaces these values with the chain
                    // from the previous row of that product. In the example, the third row
                    // (quantity 2) first gets Balance 10 + 0 = 10; updatevalue then sets Balance
                    // 12 from the first row's CurrentBalance, and CurrentBalance 10.
                    row = updatevalue(row, dt);
                    row["Image"] = detail.IMAGE;
                    row["UnitPrice"] = detail.UNIT_PRICE;
                    row["DiscountPrice"] = detail.DISCOUNT_PRICE;
                    row["DiscountPercent"] = detail.DISCOUNT_PERCENT;
                    // A non-zero percentage wins over a non-zero price. When both are zero the row
                    // defaults to percentage mode, the same default that AddRow and Clear use.
                    if (detail.DISCOUNT_PERCENT != 0)
                        row["DiscountType"] = "Per";
                    else if (detail.DISCOUNT_PRICE != 0)
                        row["DiscountType"] = "Pri";
                    else
                        row["DiscountType"] = "Per";
                    row["TotalPrice"] = detail.PRICE;
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }

        /// <summary>
        /// Links a repeated product to its previous occurrence. It walks back from the row just
        /// before dr's ID to the nearest row with the same ProductID and takes that row's
        /// CurrentBalance as dr's Balance. It relies on ID equalling the row's position in dt and
        /// on the earlier rows being added already. With no earlier match, dr is returned
        /// unchanged.
        /// </summary>
        private DataRow updatevalue(DataRow dr, DataTable dt)
        {
            if (dt != null)
            {
                for (int i = Convert.ToInt32(dr["ID"].ToString()) - 1; i >= 0; i--)
                {
                    if (dt.Rows[i]["ProductID"].ToString() == dr["ProductID"].ToString())
                    {
                        dr["Balance"] = Convert.ToDouble(dt.Rows[i]["CurrentBalance"]);
                        dr["CurrentBalance"] = Convert.ToDouble(dr["Balance"].ToString()) - Convert.ToDouble(dr["Quantity"].ToString());
                        break;
                    }
                }
            }
            return dr;
        }

        /// <summary>
        /// Appends an empty line with ProductID "" so that GetItemList skips it until a product is
        /// chosen. Its ID is rowIndex, which keeps IDs equal to positions as long as rowIndex
        /// equals the row count.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow row = dt.NewRow();
            row["ID"] = rowIndex;
            row["ProductID"] = "";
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
            dt.Rows.Add(row);
            rowIndex++;
            return dt;
        }

        /// <summary>
        /// Fills the assignee combo with every user: the text is surname then name, and the value
        /// is the user ID, which updateInvoice converts back with Convert.ToInt64.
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

        /// <summary>
        /// Binds the statuses and inserts a placeholder with value "-1" at the top. updateInvoice
        /// leaves STATUS_ID unset when that placeholder is selected.
        /// </summary>
        private void LoadInvoiceStatus()
        {
            ddlStatus.DataSource = InvoiceService.GetAllInvoiceStatus();
            ddlStatus.DataBind();
            ddlStatus.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        /// <summary>
        /// Runs for every grid item as it is created, including on postbacks. It narrows the
        /// pager's page-size combo and wires each data row's product search link to the client
        /// function, passing that row's hierarchical index.
        /// </summary>
        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pagerItem = (GridPagerItem)e.Item;
                RadComboBox pageSizeCombo = (RadComboBox)pagerItem.FindControl("PageSizeComboBox");
                pageSizeCombo.Width = Unit.Pixel(50);
            }
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                LinkButton lbtnProductSearch = (LinkButton)dataItem.FindControl("lbtnProductSearch");
                // Returning the function's result lets the script cancel the link's postback.
                // setProductInfo later converts hdntxtCurrentRow with Convert.ToInt32 and uses it
                // as an index into RadGrid1.Items.
                lbtnProductSearch.OnClientClick = string.Format("return openProductSearchWindow('{0}')", e.Item.ItemIndexHierarchical);
            }
        }

        /// <summary>
        /// Builds the updated invoice and returns the service result, which btn_Save_Click treats
        /// as success only when it is 1. It returns 0 when there is no user, no invoice, or a
        /// detail lookup that fails under the owner filter.
        /// </summary>
        private int updateInvoice()
        {
            USER currentUser = (USER)Session["User"];
            if (currentUser == null)
                return 0;
            long? ownerID = GetAssignedToFilter(currentUser);

            INVOICE oldInvoice = InvoiceService.GetInvoiceByID(Convert.ToInt64(Request.QueryString["id"]));
            // The invoice is reloaded from the query string and re-checked with the same owner
            // filter used for loading, so the save applies to the invoice named in this request's
            // URL.
            if (oldInvoice == null || InvoiceService.GetInvoiceDetailByID(oldInvoice.ID, ownerID) == null)
                return 0;
            // A missing ITEM is replaced by a new empty one, so GetItemList can still set
            // TOTAL_PRICE and the line details are still sent.
            ITEM item = ItemService.GetItemByID(oldInvoice.ITEM_ID);
            if (item == null)
                item = new ITEM();

            // A fresh INVOICE is built rather than changing oldInvoice. Only ID, DATE_ENTERED and
            // INVOICE_NUMBER are carried over; everything else comes from the form. The same now
            // value stamps both the invoice and the item.
            INVOICE invoice = new INVOICE();
            invoice.ID = oldInvoice.ID;
            DateTime now = DateTime.Now;
            invoice.DATE_MODIFIED = now;
            invoice.DATE_ENTERED = oldInvoice.DATE_ENTERED;
            invoice.INVOICE_NUMBER = oldInvoice.INVOICE_NUMBER;
            invoice.CUSTOMER_NO = txtCustomerNo.Text.Trim();
            // An empty hidden ID leaves CONTACT_ID, and below ORGANIZATION_ID, at its default
            // instead of being passed to Convert.ToInt64.
            if (hdntxtConID.Value != "")
                invoice.CONTACT_ID = Convert.ToInt64(hdntxtConID.Value);
            invoice.INVOICE_DATE = dpInvoiceDate.SelectedDate;
            invoice.DUE_DATE = dpDueDate.SelectedDate;
            invoice.PURCHASE_ORDER = txtPurchaseOrder.Text.Trim();
            invoice.SALES_COMMISSION = rntxtCommission.Value;
            if (hdntxtOrgID.Value != "")
                invoice.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            if (ddlStatus.SelectedValue != "-1")
                invoice.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedValue);

            // Restricted users always save the invoice as assigned to themselves, regardless of
            // the hidden combo. Others take the selected user; with no selection, ASSIGNED_TO
            // stays at its default.
            if (ownerID.HasValue)
                invoice.ASSIGNED_TO = ownerID.Value;
            else if (ddlAssignedTo.SelectedItem != null)
                invoice.ASSIGNED_TO = Convert.ToInt64(ddlAssignedTo.SelectedValue);

            invoice.OFFICE_ADDRESS = txtOfficeAddress.Text.Trim();
            invoice.HOME_ADDRESS = txtHome.Text.Trim();
            invoice.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            invoice.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            invoice.OFFICE_CITY = txtOfficeCity.Text.Trim();
            invoice.HOME_CITY = txtHomeCity.Text.Trim();
            invoice.OFFICE_STATE = txtOfficeState.Text.Trim();
            invoice.HOME_STATE = txtHomeState.Text.Trim();
            invoice.OFFICE_POSTAL_CODE = txtOfficePostalCode.Text.Trim();
            invoice.HOME_POSTAL_CODE = txtHomePostalCode.Text.Trim();
            invoice.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            invoice.HOME_COUNTRY = txtHomeCountry.Text.Trim();

            // GetItemList also writes item.TOTAL_PRICE from the line totals, so it must run before
            // the item is passed on.
            List<ITEM_DETAIL> itemDetails = GetItemList(ref item);
            item.DATE_MODIFIED = now;
            return InvoiceService.UpdateInvoice(invoice, item, itemDetails);
        }

        /// <summary>
        /// Rebinding first rebuilds the grid from ViewState["Products"], which the TextChanged
        /// handlers have already updated earlier in this postback. hdntxtPrint becomes "1" only
        /// after a successful update; Page_Load set it to "0".
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
            int result = updateInvoice();
            if (result == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Update invoice successful !');");
                hdntxtPrint.Value = "1";
                return;
            }
            RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this invoice !');");
        }

        /// <summary>
        /// Collects one ITEM_DETAIL per grid row that has a positive numeric ProductID and sums
        /// PRICE into item.TOTAL_PRICE. Paging is switched off and the grid rebound so
        /// RadGrid1.Items holds every row rather than just the visible page; paging is then
        /// restored. Because the rebind recreates the controls through NeedDataSource and
        /// ItemDataBound, the values read are those stored in ViewState["Products"].
        /// </summary>
        private List<ITEM_DETAIL> GetItemList(ref ITEM item)
        {
            List<ITEM_DETAIL> details = new List<ITEM_DETAIL>();
            RadGrid1.AllowPaging = false;
            RadGrid1.Rebind();
            double? total = 0;
            foreach (GridDataItem dataItem in RadGrid1.Items)
            {
                // Skips rows from AddRow (ProductID "") and rows reset by Clear (ProductID -1), so
                // blank lines are never saved.
                if (!long.TryParse(Convert.ToString(dataItem.GetDataKeyValue("ProductID")), out long productID) || productID < 1) continue;
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                RadButton rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");
                RadNumericTextBox rntxtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");

                ITEM_DETAIL detail = new ITEM_DETAIL();
                detail.PRODUCT_ID = Convert.ToInt64(dataItem.GetDataKeyValue("ProductID"));
                detail.QUANTITY = rntxtQuantity.Value;
                detail.PRICE = rntxtTotalPrice.Value;
                // Only the active discount kind is saved and the other is stored as 0, matching
                // how saveallvaluebeforeventfire stores rows.
                detail.DISCOUNT_PERCENT = rbtnPercent.Checked ? rntxtDiscountPercent.Value : 0;
                detail.DISCOUNT_PRICE = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value;
                detail.GST = rntxtGST.Value;
                detail.UNIT_PRICE = rntxtUnitPrice.Value;
                // This is nullable addition: a row with no total price makes total null, and it
                // stays null for the remaining rows.
                total = total + detail.PRICE;
                details.Add(detail);
            }
            item.TOTAL_PRICE = total;
            RadGrid1.AllowPaging = true;
            RadGrid1.Rebind();
            return details;
        }

        /// <summary>
        /// Every rebind, including those in GetItemList, reads the table from ViewState, so a
        /// change reaches the grid only after it has been written to that table.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadGrid1.DataSource = table;
        }

        /// <summary>
        /// Handles the Delete and Clear row commands. Both first hand the affected row's quantity
        /// back to later rows of the same product. Delete then removes the row and renumbers the
        /// rest, while Clear keeps the row as a blank placeholder.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem dataItem = e.Item as GridDataItem;

            if (e.CommandName == "Delete")
            {
                DataTable table = (DataTable)ViewState["Products"];
                DataRow rowToRemove = null;
                foreach (DataRow row in table.Rows)
                {
                    if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        if (table != null)
                        {
                            // Each later row of the same product gets the deleted quantity added
                            // to its Balance, and its CurrentBalance is recomputed. If
                            // CurrentBalance would be zero or less, it is set to 0 and Quantity is
                            // capped at the new Balance. Example: product-7 rows with quantities 3
                            // and 2 and balances 15 and 12; deleting the first gives the second
                            // row Balance 15 and CurrentBalance 13.
                            for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < table.Rows.Count; i++)
                            {
                                if (table.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                                {
                                    table.Rows[i]["Balance"] = Convert.ToDouble(table.Rows[i]["Balance"]) + Convert.ToDouble(row["Quantity"].ToString());
                                    double currentBalance = Convert.ToDouble(table.Rows[i]["Balance"].ToString()) - Convert.ToDouble(table.Rows[i]["Quantity"].ToString());
                                    if (currentBalance > 0)
                                    {
                                        table.Rows[i]["CurrentBalance"] = currentBalance;
                                    }
                                    else
                                    {
                                        table.Rows[i]["CurrentBalance"] = 0;
                                        table.Rows[i]["Quantity"] = Convert.ToDouble(table.Rows[i]["Balance"].ToString());
                                    }
                                }
                                // Every later row, whatever its product, has its ID lowered by
                                // one, so IDs keep matching positions once the row is removed.
                                table.Rows[i]["ID"] = Convert.ToDouble(table.Rows[i]["ID"].ToString()) - 1;
                            }
                        }
                        rowToRemove = row;
                        break;
                    }
                }
                // rowIndex drops along with the row count, so the next AddRow continues the 0..n-1
                // numbering.
                if (rowToRemove != null)
                {
                    table.Rows.Remove(rowToRemove);
                    rowIndex--;
                }
                table.AcceptChanges();
                ViewState["Products"] = table;
                RadGrid1.DataSource = table;
                RadGrid1.DataBind();
            }

            // Clear gives the row's quantity back to later rows of the product exactly as Delete
            // does, but it leaves IDs untouched because the row stays in place.
            if (e.CommandName == "Clear")
            {
                DataTable table = (DataTable)ViewState["Products"];
                foreach (DataRow row in table.Rows)
                {
                    if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        if (table != null)
                        {
                            for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < table.Rows.Count; i++)
                            {
                                if (table.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                                {
                                    table.Rows[i]["Balance"] = Convert.ToDouble(table.Rows[i]["Balance"]) + Convert.ToDouble(row["Quantity"].ToString());
                                    double currentBalance = Convert.ToDouble(table.Rows[i]["Balance"].ToString()) - Convert.ToDouble(table.Rows[i]["Quantity"].ToString());
                                    if (currentBalance > 0)
                                    {
                                        table.Rows[i]["CurrentBalance"] = currentBalance;
                                    }
                                    else
                                    {
                                        table.Rows[i]["CurrentBalance"] = 0;
                                        table.Rows[i]["Quantity"] = Convert.ToDouble(table.Rows[i]["Balance"].ToString());
                                    }
                                }
                            }
                        }
                        // The row is reset to the AddRow defaults, except that ProductID becomes
                        // -1, which GetItemList skips as not positive.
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
                table.AcceptChanges();
                ViewState["Products"] = table;
                RadGrid1.DataSource = table;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// Fills each bound row's controls from the table row with the same ID. It also fills the
        /// footer with the sum of TotalPrice over all table rows, so the footer covers every page
        /// and not only the visible one.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                System.Web.UI.WebControls.Image productImage = (System.Web.UI.WebControls.Image)dataItem.FindControl("productImage");
                TextBox txtProductDescription = (TextBox)dataItem.FindControl("txtProductDescription");
                RadButton rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");
                RadNumericTextBox rntxtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                RadButton rbtnPrice = (RadButton)dataItem.FindControl("rbtnPrice");
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                RadNumericTextBox rntxtBalance = (RadNumericTextBox)dataItem.FindControl("rntxtBalance");
                RadNumericTextBox rntxtCurrentBalance = (RadNumericTextBox)dataItem.FindControl("rntxtCurrentBalance");
                Panel divDiscountPercent = (Panel)dataItem.FindControl("divDiscountPercent");
                Panel divDiscountPrice = (Panel)dataItem.FindControl("divDiscountPrice");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                RadNumericTextBox rntxtTotalPrice = (RadNumericTextBox)dataItem.FindControl("rntxtTotalPrice");

                // Clicking any of these editors calls the client Select function with the row's
                // hierarchical index.
                rntxtQuantity.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                rntxtDiscountPercent.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                rntxtDiscountPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                rntxtGST.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");
                rntxtUnitPrice.Attributes.Add("onclick", "Select('" + e.Item.ItemIndexHierarchical + "');");

                foreach (DataRow row in table.Rows)
                {
                    if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        productImage.ImageUrl = row["Image"].ToString();
                        txtProductDescription.Text = row["ProductDescription"].ToString();
                        rntxtGST.Value = convertCurrencyToDouble(row["GST"].ToString());
                        rntxtUnitPrice.Value = convertCurrencyToDouble(row["UnitPrice"].ToString());
                        // DiscountType decides both which radio button is checked and which
                        // discount panel is visible. A value other than "Per" or "Pri" leaves both
                        // panels as the markup set them.
                        rbtnPrice.Checked = row["DiscountType"].ToString() == "Pri";
                        rbtnPercent.Checked = row["DiscountType"].ToString() == "Per";
                        rntxtQuantity.Value = Convert.ToDouble(row["Quantity"].ToString());
                        rntxtBalance.Value = Convert.ToDouble(row["Balance"].ToString());
                        rntxtCurrentBalance.Value = Convert.ToDouble(row["CurrentBalance"].ToString());
                        rntxtDiscountPrice.Value = Convert.ToDouble(row["DiscountPrice"].ToString());
                        rntxtDiscountPercent.Value = Convert.ToDouble(row["DiscountPercent"].ToString());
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
                        break;
                    }
                }
            }
            else if (e.Item is GridFooterItem)
            {
                // The footer total includes blank and cleared rows, which contribute their
                // TotalPrice of 0.
                double? total = 0;
                GridFooterItem footerItem = (GridFooterItem)e.Item;
                RadNumericTextBox rntxtTotalPriceFooter = footerItem["TotalPrice"].FindControl("rntxtTotalPriceFooter") as RadNumericTextBox;
                if (rntxtTotalPriceFooter != null && table != null)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        total = total + Convert.ToDouble(row["TotalPrice"].ToString());
                    }
                    rntxtTotalPriceFooter.Value = total;
                }
            }
        }

        /// <summary>
        /// Line total: unit price times quantity, plus GST as a percentage, then a percentage
        /// discount if discountper has a value, otherwise a flat discountpri; the result never goes
        /// below 0. Example: 10 × 3 = 30; GST 10 gives 33; a 10% discount gives 29.7, or a flat
        /// discount of 5 gives 28. A null unit price, quantity or GST makes the result null, and
        /// because null &lt; 0 is false, null is returned.
        /// </summary>
        private double? getTotalPrice(double? unitprice, double? quantity, double? discountper, double? discountpri, double? gst)
        {
            double? total = 0;
            total = unitprice * quantity;
            total = total + total * gst / 100;
            // Callers choose the discount kind by passing null for the unused one. A non-null
            // percentage, even 0, always wins.
            if (discountper.HasValue)
                total = total - total * discountper / 100;
            else if (discountpri.HasValue)
                total = total - discountpri;
            if (total < 0)
                total = 0;
            return total;
        }

        /// <summary>
        /// Copies the edited values of every grid item on the current page into the matching table
        /// rows, so a rebind does not lose them. It copies quantity, balances, discount kind and
        /// amounts, and a recomputed total. GST and unit price are read only to compute that total,
        /// and rows on other pages keep their stored values.
        /// </summary>
        private DataTable saveallvaluebeforeventfire(DataTable dt)
        {
            foreach (GridDataItem dataItem in RadGrid1.Items)
            {
                RadNumericTextBox rntxtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
                RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
                RadNumericTextBox rntxtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
                RadNumericTextBox rntxtBalance = (RadNumericTextBox)dataItem.FindControl("rntxtBalance");
                RadNumericTextBox rntxtCurrentBalance = (RadNumericTextBox)dataItem.FindControl("rntxtCurrentBalance");
                RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
                RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
                RadButton rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");

                foreach (DataRow row in dt.Rows)
                {
                    if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                    {
                        row["Quantity"] = rntxtQuantity.Value;
                        row["Balance"] = rntxtBalance.Value;
                        row["CurrentBalance"] = rntxtCurrentBalance.Value;
                        // The unused discount kind is stored as 0, so switching modes discards the
                        // other amount.
                        row["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                        row["DiscountPrice"] = rbtnPercent.Checked ? 0 : rntxtDiscountPrice.Value;
                        row["DiscountPercent"] = rbtnPercent.Checked ? rntxtDiscountPercent.Value : 0;
                        double? totalPrice = 0;
                        totalPrice = rbtnPercent.Checked
                            ? getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, rntxtDiscountPercent.Value, null, rntxtGST.Value)
                            : getTotalPrice(rntxtUnitPrice.Value, rntxtQuantity.Value, null, rntxtDiscountPrice.Value, rntxtGST.Value);
                        row["Totalprice"] = totalPrice;
                        break;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Applies the product picked in the search window to the row at hdntxtCurrentRow and
        /// re-chains the balances. It gives the old product's quantity back to later rows of that
        /// product and sets the new product fields. It takes the Balance from an earlier row of the
        /// new product, or else from hdntxtProductBalance plus arr. It then recomputes the row
        /// total and reduces later rows of the new product by this row's quantity.
        /// </summary>
        private void setProductInfo()
        {
            // hdntxtCurrentRow is a page-relative item index, so it selects from RadGrid1.Items
            // rather than from the table; the table row is found afterwards by the item's ID key.
            GridDataItem currentItem = RadGrid1.Items[Convert.ToInt32(hdntxtCurrentRow.Value)];
            DataTable table = (DataTable)ViewState["Products"];
            // Saving first keeps edits to other rows that the DataBind at the end would otherwise
            // discard.
            table = saveallvaluebeforeventfire(table);

            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == currentItem.GetDataKeyValue("ID").ToString())
                {
                    // Release step, identical to Delete: later rows of the product previously in
                    // this row get its quantity back, with the same clamp of CurrentBalance to 0
                    // and Quantity to Balance.
                    for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                        {
                            table.Rows[i]["Balance"] = Convert.ToDouble(table.Rows[i]["Balance"]) + Convert.ToDouble(row["Quantity"].ToString());
                            double currentBalance = Convert.ToDouble(table.Rows[i]["Balance"].ToString()) - Convert.ToDouble(table.Rows[i]["Quantity"].ToString());
                            if (currentBalance > 0)
                            {
                                table.Rows[i]["CurrentBalance"] = currentBalance;
                            }
                            else
                            {
                                table.Rows[i]["CurrentBalance"] = 0;
                                table.Rows[i]["Quantity"] = Convert.ToDouble(table.Rows[i]["Balance"].ToString());
                            }
                        }
                    }

                    // The new product values come from hidden fields, and GST and unit price are
                    // parsed as en-US currency text. Quantity and discount stay as the row had
                    // them.
                    row["Image"] = hdntxtProductImage.Value;
                    row["ProductID"] = hdntxtProductID.Value;
                    row["ProductName"] = hdntxtProductName.Value;
                    row["ProductDescription"] = hdntxtProductDes.Value;
                    row["GST"] = convertCurrencyToDouble(hdntxtProductGST.Value);
                    row["UnitPrice"] = convertCurrencyToDouble(hdntxtProductUnitPrice.Value);

                    bool foundPrevious = false;
                    if (table != null)
                    {
                        // If an earlier row already holds the new product, the chain continues
                        // from that row's CurrentBalance. A quantity larger than that Balance is
                        // cut to it and CurrentBalance is set to 0. Example: earlier
                        // CurrentBalance 12 and quantity 15 give Balance 12, Quantity 12,
                        // CurrentBalance 0.
                        for (int i = Convert.ToInt32(row["ID"].ToString()) - 1; i >= 0; i--)
                        {
                            if (table.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                            {
                                row["Balance"] = Convert.ToDouble(table.Rows[i]["CurrentBalance"]);
                                double currentBalance = Convert.ToDouble(row["Balance"].ToString()) - Convert.ToDouble(row["Quantity"].ToString());
                                if (currentBalance > 0)
                                {
                                    row["CurrentBalance"] = currentBalance;
                                }
                                else
                                {
                                    row["CurrentBalance"] = 0;
                                    row["Quantity"] = Convert.ToDouble(row["Balance"].ToString());
                                }
                                foundPrevious = true;
                                break;
                            }
                        }
                    }

                    double balance = 0;
                    if (!foundPrevious)
                    {
                        // For the first row of this product, Balance is hdntxtProductBalance plus
                        // the quantity already saved for it on this invoice, read from the merged
                        // arr at its first occurrence. Example: balance 10 with saved quantities 3
                        // and 2 gives Balance 15.
                        for (int i = 0; i < size; i++)
                        {
                            if (arr[0, i] == Convert.ToDouble(row["ProductID"].ToString()))
                            {
                                balance = Convert.ToDouble(hdntxtProductBalance.Value) + arr[1, i];
                                row["Balance"] = balance;
                                break;
                            }
                        }
                        // No arr match, or a sum of 0, falls back to the hidden balance alone. The
                        // subtraction that follows is not clamped, so a quantity above Balance
                        // gives a negative CurrentBalance.
                        if (balance == 0)
                        {
                            balance = Convert.ToDouble(hdntxtProductBalance.Value);
                            row["Balance"] = hdntxtProductBalance.Value;
                        }
                        row["CurrentBalance"] = Convert.ToDouble(row["Balance"].ToString()) - Convert.ToDouble(row["Quantity"].ToString());
                    }

                    double? totalPrice = 0;
                    // A "Pri" row passes null as the percentage, so getTotalPrice applies the flat
                    // DiscountPrice; any other type uses DiscountPercent. The write uses
                    // "Totalprice", which DataTable resolves to the TotalPrice column because a
                    // name lookup ignores case when only one column matches.
                    totalPrice = getTotalPrice(Convert.ToDouble(row["UnitPrice"].ToString()), Convert.ToDouble(row["Quantity"].ToString()), row["DiscountType"].ToString() == "Pri" ? (double?)null : Convert.ToDouble(row["DiscountPercent"].ToString()), Convert.ToDouble(row["DiscountPrice"].ToString()), Convert.ToDouble(row["GST"].ToString()));
                    row["Totalprice"] = totalPrice;

                    if (table == null)
                        break;

                    // Later rows of the new product have this row's quantity taken from their
                    // Balance. If some Balance remains but their quantity exceeds it, the quantity
                    // is cut to the Balance, CurrentBalance becomes 0 and their total is
                    // recomputed. If nothing remains, the row is zeroed, including its total.
                    // Example: later Balance 12 and Quantity 4, with this row's quantity 9, give
                    // Balance 3, Quantity 3, CurrentBalance 0.
                    for (int i = Convert.ToInt32(row["ID"].ToString()) + 1; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i]["ProductID"].ToString() == row["ProductID"].ToString())
                        {
                            double newBalance = Convert.ToDouble(table.Rows[i]["Balance"].ToString()) - Convert.ToDouble(row["Quantity"].ToString());
                            double newCurrentBalance = newBalance - Convert.ToDouble(table.Rows[i]["Quantity"].ToString());
                            if (newBalance > 0)
                            {
                                table.Rows[i]["Balance"] = newBalance;
                                if (newCurrentBalance > 0)
                                {
                                    table.Rows[i]["CurrentBalance"] = newCurrentBalance;
                                }
                                else
                                {
                                    table.Rows[i]["CurrentBalance"] = 0;
                                    table.Rows[i]["Quantity"] = Convert.ToDouble(table.Rows[i]["Balance"].ToString());
                                    double? rowTotal = 0;
                                    rowTotal = getTotalPrice(Convert.ToDouble(table.Rows[i]["UnitPrice"].ToString()), Convert.ToDouble(table.Rows[i]["Quantity"].ToString()), table.Rows[i]["DiscountType"].ToString() == "Pri" ? (double?)null : Convert.ToDouble(table.Rows[i]["DiscountPercent"].ToString()), Convert.ToDouble(table.Rows[i]["DiscountPrice"].ToString()), Convert.ToDouble(table.Rows[i]["GST"].ToString()));
                                    table.Rows[i]["Totalprice"] = rowTotal;
                                }
                            }
                            else
                            {
                                table.Rows[i]["Balance"] = 0;
                                table.Rows[i]["Quantity"] = 0;
                                table.Rows[i]["CurrentBalance"] = 0;
                                table.Rows[i]["Totalprice"] = 0;
                            }
                        }
                    }
                    // Only one row matches the item's ID, so the search stops here.
                    break;
                }
            }

            // Persisting and rebinding here shows the new product and every re-chained row at
            // once.
            table.AcceptChanges();
            ViewState["Products"] = table;
            RadGrid1.DataSource = table;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Parses en-US text that may contain a decimal point, thousands separators and a currency
        /// symbol; for example, "$1,234.50" gives 1234.5. Empty text gives 0. A sign is not among
        /// the allowed styles, so "-5" throws a FormatException.
        /// </summary>
        private double? convertCurrencyToDouble(string str)
        {
            if (str != "")
                return double.Parse(str, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, new CultureInfo("en-US"));
            return 0;
        }

        /// <summary>
        /// Appends a blank row through AddRow and rebinds. The new row is skipped on save until a
        /// product is chosen.
        /// </summary>
        protected void btnAddProduct_ServerClick(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            table = AddRow(table);
            ViewState["Products"] = table;
            RadGrid1.DataSource = table;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Stores the edited percentage and the current discount kind in the matching table row.
        /// The ViewState table is changed in place without a rebind and is saved with the page's
        /// view state at the end of the request.
        /// </summary>
        protected void rntxtDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            // The discount, GST and unit price editors sit one container deeper in the row
            // template than the quantity, balance and total editors, so three Parent hops reach
            // the GridDataItem here. If the nesting changes, the as cast gives null and
            // FindControl throws.
            GridDataItem dataItem = textBox.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    row["DiscountPercent"] = textBox.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the percentage handler, but stores the flat discount amount.
        /// </summary>
        protected void rntxtDiscountPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            GridDataItem dataItem = textBox.Parent.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["DiscountType"] = rbtnPercent.Checked ? "Per" : "Pri";
                    row["DiscountPrice"] = textBox.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores a hand-edited Balance in the table row; nothing is re-chained to other rows of
        /// the product.
        /// </summary>
        protected void rntxtBalance_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            // Two Parent hops reach the GridDataItem for this editor, one fewer than for the
            // discount editors.
            GridDataItem dataItem = textBox.Parent.Parent as GridDataItem;
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["Balance"] = textBox.Value;
                    break;
                }
            }
        }

        protected void rntxtCurrentBalance_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            GridDataItem dataItem = textBox.Parent.Parent as GridDataItem;
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["CurrentBalance"] = textBox.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the edited quantity only; the row's total and the balances of other rows are not
        /// updated here.
        /// </summary>
        protected void rntxtQuantity_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            GridDataItem dataItem = textBox.Parent.Parent as GridDataItem;
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["Quantity"] = textBox.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the row total from the row's controls with the same formula as getTotalPrice,
        /// taking the percentage when the percent button is checked and the flat amount otherwise.
        /// Example: unit price 20, quantity 2 and GST 5 give 42; a flat discount of 50 gives -8,
        /// which is stored as 0.
        /// </summary>
        protected void rntxtTotalPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            GridDataItem dataItem = textBox.Parent.Parent as GridDataItem;
            RadButton rbtnPercent = (RadButton)dataItem.FindControl("rbtnPercent");
            RadNumericTextBox rntxtUnitPrice = (RadNumericTextBox)dataItem.FindControl("rntxtUnitPrice");
            RadNumericTextBox rntxtQuantity = (RadNumericTextBox)dataItem.FindControl("rntxtQuantity");
            RadNumericTextBox rntxtDiscountPercent = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPercent");
            RadNumericTextBox rntxtDiscountPrice = (RadNumericTextBox)dataItem.FindControl("rntxtDiscountPrice");
            RadNumericTextBox rntxtGST = (RadNumericTextBox)dataItem.FindControl("rntxtGST");
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    double? total = 0;
                    double? discount = 0;
                    total = rntxtUnitPrice.Value * rntxtQuantity.Value;
                    total = total + total * rntxtGST.Value / 100;
                    if (rbtnPercent.Checked)
                        discount = total * rntxtDiscountPercent.Value / 100;
                    else
                        discount = rntxtDiscountPrice.Value;
                    total = total - discount;
                    if (total < 0)
                        total = 0;
                    row["TotalPrice"] = total;
                    break;
                }
            }
        }

        /// <summary>
        /// Posted back when the product search window closes. It acts only if a product was chosen,
        /// then clears the hidden ID so a later close without a choice changes nothing.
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
        /// Stores the edited GST; the total is not recomputed here.
        /// </summary>
        protected void rntxtGST_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            GridDataItem dataItem = textBox.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["GST"] = textBox.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the edited unit price; as with GST, the total changes only when it is recomputed
        /// elsewhere.
        /// </summary>
        protected void rntxtUnitPrice_TextChanged(object sender, EventArgs e)
        {
            DataTable table = (DataTable)ViewState["Products"];
            RadNumericTextBox textBox = sender as RadNumericTextBox;
            GridDataItem dataItem = textBox.Parent.Parent.Parent as GridDataItem;
            foreach (DataRow row in table.Rows)
            {
                if (row["ID"].ToString() == dataItem.GetDataKeyValue("ID").ToString())
                {
                    row["UnitPrice"] = textBox.Value;
                    break;
                }
            }
        }
    }
}
