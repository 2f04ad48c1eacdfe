/*
 * Lists loyalty programmes in a filterable, pageable grid, limited to the current user's own
 * assignments unless that user is an admin or a manager. On every request, Page_Load reads the
 * session user and role. On first load it also sets the default created-date range, fills the
 * assignee picker and binds the grid. On postbacks, the grid's NeedDataSource handler rebuilds the
 * list from the filter controls, and the search button rebinds explicitly. Grid commands redirect
 * to the editor or delete a row. The per-thread static fields carry user, role, assignee filter
 * and the current list between these handlers within one request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Loyalty
{
    public partial class Loyalty : System.Web.UI.Page
    {
        /// <summary>
        /// Per-thread statics, not instance fields; Page_Load overwrites or clears all four at the
        /// start of every request, so an earlier request on the same thread cannot leak its values
        /// in.
        /// </summary>
        [ThreadStatic]
        static USER user;
        [ThreadStatic]
        static List<LOYALTY> loyals;
        [ThreadStatic]
        static ROLE r;
        [ThreadStatic]
        static long? assignedtoID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Null when nobody is logged in; only postbacks are redirected to login, so a first
            // GET without a user renders an empty page.
            user = (USER)Session["User"];
            r = null;
            assignedtoID = null;
            loyals = null;
            if (user != null)
            {
                r = CRM.Business.Services.RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Ordinary users get the assignee filter fixed to their own ID and the picker
                // hidden; for admins and managers it stays null, meaning no assignee filter unless
                // one is chosen.
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedtoID = user.ID;
                    divAssignedTo.Visible = false;
                }
            }
            // Postbacks stop here so the typed filter values survive; the grid and search handlers
            // do the loading.
            if (IsPostBack)
            {
                if (user == null)
                {
                    Response.Redirect("~/Account/Login.aspx");
                }
                return;
            }
            if (user != null)
            {
                DateTime now = DateTime.Now;
                // The default range runs from the first of the current month to now.
                dpDateCreatedFrom.SelectedDate = new DateTime(now.Year, now.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;
                LoadAllUser();
                // AddHours(24) makes the To date inclusive: a picked day at 00:00 becomes the next
                // day at 00:00, so rows created any time on that day match.
                loyals = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtLoyaltyName.Text.Trim(), rntxtPointToAward.Value, rntxtExchangeRate.Value, assignedtoID);
                RadGrid1.DataSource = loyals;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// A zero in point-to-award or exchange rate becomes null, so an empty or zero box does not
        /// filter; a null service result becomes an empty list, so the grid always gets a source.
        /// </summary>
        private List<LOYALTY> getDataSource(DateTime? dateFrom, DateTime? dateTo, string name, double? pointToAward, double? exchangeRate, long? assignedtoID)
        {
            List<LOYALTY> loyals = null;
            loyals = LoyaltyService.GetLoyaltyByCondition(dateFrom, dateTo, name, (pointToAward == 0) ? null : pointToAward, (exchangeRate == 0) ? null : exchangeRate, assignedtoID);
            if (loyals == null)
            {
                loyals = new List<LOYALTY>();
            }
            return loyals;
        }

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
            // The "-1" placeholder goes first; the handlers read "-1" as "no assignee filter".
            ddlAssignedTo.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        protected void btnAddLoyalty_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("NewLoyalty.aspx");
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Queries only when nothing was loaded earlier in this request; otherwise the list
            // already in loyals is rebound.
            if (loyals == null && user != null)
            {
                if (divAssignedTo.Visible)
                {
                    // "-1" clears the assignee filter; any other value is parsed as a user ID.
                    assignedtoID = Convert.ToInt64(ddlAssignedTo.SelectedValue) == -1 ? null : (long?)Convert.ToInt64(ddlAssignedTo.SelectedValue);
                }
                // Unlike Page_Load, a cleared To date passes null instead of calling .Value on it.
                loyals = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtLoyaltyName.Text.Trim(), rntxtPointToAward.Value, rntxtExchangeRate.Value, assignedtoID);
            }
            RadGrid1.DataSource = loyals;
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // For ordinary users the assignee column is hidden and its width goes to name (25%)
            // and description (30%).
            if (user != null && !user.IS_ADMIN.Value && !r.IS_MANAGER)
            {
                RadGrid1.MasterTableView.GetColumn("ASSIGN_TO_NAME").Visible = false;
                RadGrid1.MasterTableView.GetColumn("NAME").ItemStyle.Width = Unit.Percentage(25);
                RadGrid1.MasterTableView.GetColumn("NAME").HeaderStyle.Width = Unit.Percentage(25);
                RadGrid1.MasterTableView.GetColumn("DESCRIPTION").ItemStyle.Width = Unit.Percentage(30);
                RadGrid1.MasterTableView.GetColumn("DESCRIPTION").HeaderStyle.Width = Unit.Percentage(30);
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            GridDataItem dataItem = e.Item as GridDataItem;
            switch (e.CommandName)
            {
                case "Edit":
                    {
                        Response.Redirect("EditLoyalty.aspx?id=" + dataItem.GetDataKeyValue("ID").ToString());
                    }
                    break;
                case "Delete":
                    {
                        // The row's ID data key identifies the programme to delete.
                        Int64 loID = Convert.ToInt64(dataItem.GetDataKeyValue("ID").ToString());
                        if (loyals != null)
                        {
                            // Drops the row from the cached list first; when no row matches,
                            // FirstOrDefault gives null and Remove just returns false.
                            loyals.Remove(loyals.Where(x => x.ID == loID).FirstOrDefault());
                        }
                        int rs = LoyaltyService.DeleteLoyalty(loID);
                        // Only a result of exactly 1 counts as success.
                        if (rs == 1)
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", "alert('Delete loyalty successful !');", true);
                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "", "alert('Can not delete loyalty !');", true);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pager = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)pager.FindControl("PageSizeComboBox");
                // Narrows the pager's page-size combo to 50 pixels.
                combo.Width = Unit.Pixel(50);
            }
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            if(divAssignedTo.Visible)
            {
                // Reads the filters exactly as NeedDataSource does, then binds at once instead of
                // waiting for the grid to ask.
                assignedtoID = Convert.ToInt64(ddlAssignedTo.SelectedValue) == -1 ? null : (long?)Convert.ToInt64(ddlAssignedTo.SelectedValue);
            }
            loyals = getDataSource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate == null ? (DateTime?)null : dpDateCreatedTo.SelectedDate.Value.AddHours(24), txtLoyaltyName.Text.Trim(), rntxtPointToAward.Value, rntxtExchangeRate.Value, assignedtoID);
            RadGrid1.DataSource = loyals;
            RadGrid1.DataBind();
        }
    }
}
