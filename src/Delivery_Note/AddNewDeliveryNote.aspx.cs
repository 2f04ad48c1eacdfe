/*
 * Keeps an editable list of product lines for a new delivery note. The lines live in ViewState
 * under "Products" as a three-column string DataTable. The first load seeds it with one blank row
 * and NeedDataSource binds the grid from it. For Insert and Delete, the table is first rebuilt
 * from the grid's text boxes so typed values survive, then changed, stored and rebound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Delivery_Note
{
    public partial class AddNewDeliveryNote : System.Web.UI.Page
    {
        /// <summary>
        /// Static, so one value is shared by every request to this page; each first visit with a
        /// referrer overwrites it.
        /// </summary>
        private static string prevPage = string.Empty;

        #region "Events"
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            // Seeds a single blank row so the user starts with one editable product line.
            if (ViewState["Products"] == null)
            {

                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("ProductName"));
                dt.Columns.Add(new DataColumn("ProductDescription"));
                dt.Columns.Add(new DataColumn("Quantity"));
                ViewState["Products"] = AddRow(dt);
            }
        }

        /// <summary>
        /// Appends a row with every column set to an empty string and returns the same table.
        /// </summary>
        private DataTable AddRow(DataTable dt)
        {
            DataRow dr = dt.NewRow();
            dr["ProductName"] = "";
            dr["ProductDescription"] = "";
            dr["Quantity"] = "";
            dt.Rows.Add(dr);
            return dt;
        }
        protected void btn_Save_Click(object sender, EventArgs e)
        {
           
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Binds from the table last stored in ViewState by Page_Load, Insert or Delete.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
            DataTable dt = (DataTable)ViewState["Products"];
            RadGrid1.DataSource = dt;
        }

        #region Functions
        /// <summary>
        /// Builds a new table from the grid's text boxes, one row per grid item in display order,
        /// because ViewState holds only the values from the last bind, not what was typed since.
        /// </summary>
        private DataTable GetAllRow()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("ProductName"));
            dt.Columns.Add(new DataColumn("ProductDescription"));
            dt.Columns.Add(new DataColumn("Quantity"));

            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                TextBox txtProduct = (TextBox)item.FindControl("txtProduct");
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                TextBox txtQuantity = (TextBox)item.FindControl("txtQuantity");
              
                DataRow dr = dt.NewRow();

                dr["ProductName"] = txtProduct.Text;
                dr["ProductDescription"] = txtProductDescription.Text;
                dr["Quantity"] = txtQuantity.Text;
               
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;

            // Example: with two filled rows, Insert reads both, appends a blank third row, stores
            // the three-row table and rebinds.
            if (e.CommandName == "Insert")
            {
                DataTable dt = GetAllRow();
                dt = AddRow(dt);

                ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();

            }

            if (e.CommandName == "Delete")
            {
                // Reads the typed values first, so unsaved edits in other rows are kept.
                DataTable dt = GetAllRow();

                // Removes by the item's index, which matches the row position because GetAllRow
                // walks the items in the same order.
                dt.Rows.RemoveAt(item.ItemIndex);

                ViewState["Products"] = dt;
                RadGrid1.DataSource = dt;
                RadGrid1.DataBind();
            }
            
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
             if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                TextBox txtProduct = (TextBox)item.FindControl("txtProduct");
                TextBox txtProductDescription = (TextBox)item.FindControl("txtProductDescription");
                TextBox txtQuantity = (TextBox)item.FindControl("txtQuantity");
            }
        }
        #endregion
    }
}
