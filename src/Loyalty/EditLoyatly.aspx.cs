/*
 * Edits one loyalty record named by the "id" query value. The first load fills the assignee list
 * and then the form, in that order so the stored assignee can be selected. Users who are neither
 * admin nor manager see only their own records and cannot reassign them. Saving re-reads the
 * record, rechecks ownership and writes a new LOYALTY built from the form through
 * LoyaltyService.UpdateLoyalty. The outcome is reported by a client script.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace Web.Loyalty
{
    public partial class EditLoyalty : System.Web.UI.Page
    {
        LOYALTY loy;
        string prevPage = string.Empty;
        string requestEdit = string.Empty;
        USER user;
        Nullable<Int64> assignedToID = null;
        CRM.DataAccess.Entities.ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            // A postback whose session has no user is sent to the login page before any handler
            // runs.
            if (IsPostBack && user == null)
                Response.Redirect("~/Account/Login.aspx");
            if (IsPostBack)
                return;
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                // The referrer is kept in a hidden field because page fields do not survive to
                // later postbacks.
                hdntxtPrevPage.Value = prevPage;
            }
            if (user != null)
            {
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                {
                    assignedToID = user.ID;
                    divAssignedTo.Visible = false;
                }

                // This must be read before LoadLoyaltyInfo, which parses it; a missing id throws
                // here.
                requestEdit = Request.QueryString["id"].Trim();
                LoadAllUser();
                LoadLoyaltyInfo();
            }
        }

        void LoadAllUser()
        {
            ddlAssignedTo.Items.Clear();
            var userList = UserService.ListAll();
            if (userList != null)
            {
                foreach (var item in userList)
                {
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(item.SUR_NAME + " " + item.NAME, item.ID.ToString()));
                }
            }
        }

        void LoadLoyaltyInfo()
        {
            try
            {
                loy = LoyaltyService.GetLoyaltyByID(Convert.ToInt64(requestEdit));
                // A restricted user opening a record assigned to someone else gets an empty form.
                if (assignedToID != null && loy.ASSIGN_TO_ID != assignedToID)
                {
                    return;
                }
                txtName.Text = loy.NAME;
                txtDescription.Text = loy.DESCRIPTION;
                rntxtPointToAward.Value = loy.POINTS_TO_AWARD;
                rntxtExchangeRate.Value = loy.EXCHANGE_RATE;

                // Needs LoadAllUser to have run first; if the stored assignee is not in the list,
                // the combo keeps its default selection.
                RadComboBoxItem item = ddlAssignedTo.FindItemByValue(loy.ASSIGN_TO_ID.ToString());
                if (item != null)
                {
                    ddlAssignedTo.ClearSelection();
                    item.Selected = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the service result, or 0 when the record is missing or the user is neither
        /// admin, manager nor its assignee. Values set on the first load are gone on this postback,
        /// so the id and record are read again.
        /// </summary>
        int updateLoyalty()
        {
            requestEdit = Request.QueryString["id"].Trim();
            loy = LoyaltyService.GetLoyaltyByID(Convert.ToInt64(requestEdit));
            if (loy == null || (!user.IS_ADMIN.Value && !RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER && loy.ASSIGN_TO_ID != user.ID))
            {
                return 0;
            }
            // Only the fields set here are sent; ID and DATE_CREATED are copied so the update
            // targets the same record and keeps its creation time.
            LOYALTY updated = new LOYALTY();
            updated.ID = loy.ID;
            updated.DATE_MODIFIED = DateTime.Now;
            updated.DATE_CREATED = loy.DATE_CREATED;
            updated.NAME = txtName.Text;
            updated.DESCRIPTION = txtDescription.Text;
            updated.POINTS_TO_AWARD = rntxtPointToAward.Value;
            updated.EXCHANGE_RATE = rntxtExchangeRate.Value;

            if (user.IS_ADMIN.Value || RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER)
            {
                // "-1" leaves the assignment unset on the new object.
                if (ddlAssignedTo.SelectedValue != "-1")
                {
                    updated.ASSIGN_TO_ID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                    updated.ASSIGN_TO_NAME = ddlAssignedTo.SelectedItem.Text;
                }
            }
            else
            {
                // Users who are neither admin nor manager always stay assigned to themselves.
                updated.ASSIGN_TO_ID = user.ID;
                updated.ASSIGN_TO_NAME = user.SUR_NAME + " " + user.NAME;
            }

            return LoyaltyService.UpdateLoyalty(updated);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int result = updateLoyalty();
            // Only a result of exactly 1 counts as success.
            if (result == 1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update loyalty successful !','Loyalty.aspx');");
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update loyalty !');");
        }
    }
}
