/*
 * Creates a loyalty programme from a form. On each request, Page_Load resolves the session user
 * and role and hides the assignee picker for users who are neither admin nor manager. On first
 * load it records the referring URL and fills the picker. Saving builds a LOYALTY from the fields
 * and asks the service to insert it. It then queues a client script that either reports success
 * and returns to the list page or shows a failure message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Loyalty
{
    public partial class NewLoyalty : System.Web.UI.Page
    {
        [ThreadStatic]
        static USER user;
        /// <summary>
        /// Unlike the per-thread fields, this is shared by every request in the application; it
        /// holds the last referrer recorded by a first load.
        /// </summary>
        static string prevPage = string.Empty;
        [ThreadStatic]
        static ROLE r;
        [ThreadStatic]
        static long? assignedToID;

        protected void Page_Load(object sender, EventArgs e)
        {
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
            // The login redirect ends the request, so btn_Save_Click never runs with a null user
            // or role.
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
            LoadAllUser();
        }

        /// <summary>
        /// No "-1" placeholder is inserted here, unlike on the list page.
        /// </summary>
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

        private int addNewLoyalty()
        {
            LOYALTY lo = new LOYALTY();
            DateTime now = DateTime.Now;
            lo.DATE_CREATED = now;
            lo.DATE_MODIFIED = now;
            lo.NAME = txtName.Text;
            lo.DESCRIPTION = txtDescription.Text;
            // Admins and managers take the picked entry unless its value is "-1", which leaves
            // both assignee fields unset. Everyone else is assigned to themselves, with the name
            // in the same "surname name" form the picker shows.
            if (user.IS_ADMIN.Value || r.IS_MANAGER)
            {
                if (ddlAssignedTo.SelectedValue != "-1")
                {
                    lo.ASSIGN_TO_ID = Convert.ToInt64(ddlAssignedTo.SelectedValue);
                    lo.ASSIGN_TO_NAME = ddlAssignedTo.SelectedItem.Text;
                }
            }
            else
            {
                lo.ASSIGN_TO_ID = user.ID;
                lo.ASSIGN_TO_NAME = user.SUR_NAME + " " + user.NAME;
            }                
            // Empty numeric boxes yield null, which is stored as is.
            lo.POINTS_TO_AWARD = rntxtPointToAward.Value;
            lo.EXCHANGE_RATE = rntxtExchangeRate.Value;
            return LoyaltyService.AddNewLoyalty(lo);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int rs = addNewLoyalty();
            // Only a service result of 1 is treated as a successful insert.
            if(rs == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new loyalty successful !','Loyalty.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new loyalty !');");
            }
        }
    }
}
