/*
 * Loads the role named by the id query value into the form, then saves edits to it or deletes it
 * through RoleService. The loaded ROLE is kept in Session under a key that includes the role id,
 * while the id and the referring page are kept in ViewState. Saving updates that cached object, so
 * it depends on the first load having run. Results come back as client script queued on the
 * RadAjaxManager.
 */
using System;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Account
{
    public partial class EditRole : System.Web.UI.Page
    {
        /// <summary>
        /// The key includes roleID, so roleID must be set before this is assigned, and two roles
        /// edited in one session keep separate copies.
        /// </summary>
        ROLE role { get { return (ROLE)Session["EditRole.role" + roleID]; } set { Session["EditRole.role" + roleID] = value; } }
        string prevPage { get { return (string)(ViewState["prevPage"] ?? string.Empty); } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Zero until Page_Load reads the query value.
        /// </summary>
        long roleID { get { return (long)(ViewState["roleID"] ?? 0L); } set { ViewState["roleID"] = value; } }



        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }

            string id = Request.QueryString["id"];
            if (id!= null)
            {
                roleID = Convert.ToInt64(id);
                LoadDataRoleEdit();
             }
        }

        /// <summary>
        /// When no role comes back, the form is hidden and the error block is shown instead of
        /// filling the fields.
        /// </summary>
        private void LoadDataRoleEdit()
        {
            
             role = RoleService.GetRoleByID(roleID);
             if (role != null)
             {
                 txtRoleName.Text = role.ROLE_NAME;
                 txtDescription.Text = role.DESCRIPTION;
                 btnToggleIsManger.Checked = role.IS_MANAGER;
                 btnToggleActive.Checked=role.ACTIVE;

             }
             else
             {
                 divContent.Style["display"] = "none";
                 divError.Style["display"] = "block";
             }           
        }

        /// <summary>
        /// Copies the form values onto the cached role rather than a fresh object, so fields the
        /// form does not show keep their loaded values; returns UpdateRole's result, with 1 meaning
        /// success.
        /// </summary>
        int updateRole()
        {
            if (btnToggleIsManger.Checked)
                role.IS_MANAGER = true;
            else
                role.IS_MANAGER = false;

            if (btnToggleActive.Checked)
                role.ACTIVE = true;
            else
                role.ACTIVE = false;

            role.DESCRIPTION = txtDescription.Text.Trim();
            role.ROLE_NAME = txtRoleName.Text.Trim();
            
            return RoleService.UpdateRole(role);


        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int i = updateRole();
            if (i == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update Role successful !','Roles.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this Role !');");
            }

        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            ROLE r = RoleService.GetRoleByID(roleID);
            
            // Deletes by the id held in ViewState, not by the cached role.
            int i = RoleService.DeleteRole(roleID);
            if (i == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete role successful !','Roles.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this role !');");
            }

        }


    }
}
