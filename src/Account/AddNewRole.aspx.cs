/*
 * Collects a new role's name, description, manager flag and active flag from the form and stores
 * it through RoleService, refusing names that CheckExist already reports. The referring page is
 * remembered in ViewState on first load so Cancel can return there. Results are shown by client
 * script functions queued on the page's RadAjaxManager.
 */
using System;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using Telerik.Web.UI;

namespace Web.Account
{
    
    public partial class AddNewRole : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in ViewState so it survives postbacks; it is empty when the page was opened without
        /// a referrer.
        /// </summary>
        string prevPage { get { return (string)(ViewState["prevPage"] ?? string.Empty); } set { ViewState["prevPage"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
            if (Request.UrlReferrer != null)
                prevPage = Request.UrlReferrer.ToString();
           
        }

        /// <summary>
        /// Builds an unsaved ROLE from the trimmed inputs and passes back RoleService.AddNewRole's
        /// result, which the caller counts as success only when it is 1.
        /// </summary>
        int addNewRole()
        {
            ROLE r = new ROLE();

            r.ROLE_NAME = txtRoleName.Text.Trim();
            if (btnToggleIsManger.Checked)
                r.IS_MANAGER = true;
            else
                r.IS_MANAGER = false;


            if (btnToggleActive.Checked)
                r.ACTIVE = true;
            else
                r.ACTIVE = false;
            r.DESCRIPTION = txtDescription.Text.Trim();


            return RoleService.AddNewRole(r);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int count=RoleService.CheckExist(txtRoleName.Text.Trim());
            // A count of 1 means the trimmed name is taken; any other nonzero count queues no
            // message at all.
            if (count == 0)
            {
                int i = addNewRole();
                if (i == 1)
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new Role successful !','Roles.aspx');");
                }
                else
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new Role !');");
                }
            }
            else if(count==1)
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Role Name already exists !');");

        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(prevPage);
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {

        }


    }
}
