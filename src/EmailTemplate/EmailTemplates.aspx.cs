/*
 * Lists email templates in a Telerik grid and lets the user search, edit, delete or add them. Each
 * search result is kept in session state, and NeedDataSource binds from that list. The first load
 * fills it with a search on three empty strings. Edit and Add redirect to their own pages. Delete
 * removes the template from the session list and from the store, then reports the outcome by
 * script.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.EmailTemplate
{
    public partial class EmailTemplates : System.Web.UI.Page
    {
        #region "Events"
        /// <summary>
        /// The list of this session's last search. NeedDataSource rebinds from it, so paging and
        /// sorting show that search.
        /// </summary>
        private List<EMAIL_TEMPLATE> emails { get { return (List<EMAIL_TEMPLATE>)Session["EmailTemplates.emails"]; } set { Session["EmailTemplates.emails"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                // A postback with no User in session goes to the login page, and Response.Redirect
                // ends the request there.
                if (Session["User"] == null)
                {
                    Response.Redirect("~/Account/Login.aspx");
                }
                return;
            }
            emails = getListEmailTemplate("", "", "");
            RadGrid1.DataSource = emails;
            RadGrid1.DataBind();
        }

        private List<EMAIL_TEMPLATE> getListEmailTemplate(string templateName, string subject, string description)
        {
            List<EMAIL_TEMPLATE> search = EmailTemplateService.GetEmailTemplateByCondition(templateName, subject, description);
            // A null result becomes an empty list so the grid binds to no rows rather than to
            // null.
            if (search == null)
            { 
               search = new List<EMAIL_TEMPLATE>();
            }
            return search;
        }
        
        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            // Trimmed so stray spaces in the boxes do not change the search.
            emails = getListEmailTemplate(txtTemplateName.Text.Trim(), txtSubject.Text.Trim(), txtDescription.Text.Trim());
            RadGrid1.DataSource = emails;
            RadGrid1.DataBind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = emails;
        }

        protected void RadGrid1_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridPagerItem)
            {
                GridPagerItem pageritem = (GridPagerItem)e.Item;
                RadComboBox combo = (RadComboBox)pageritem.FindControl("PageSizeComboBox");
                // Narrows the page-size drop-down in the pager to 50 pixels.
                combo.Width = Unit.Pixel(50);
            }
        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {

            GridDataItem item = e.Item as GridDataItem;

            if (e.CommandName == "Edit")
            {
                // Passes only the ID; EditEmailTemplate reads it from the query string and loads
                // the rest.
                Response.Redirect("EditEmailTemplate.aspx?id=" + item.GetDataKeyValue("ID").ToString());
            }
            else if (e.CommandName == "Delete")
            {
                long emailID = Convert.ToInt64(item.GetDataKeyValue("ID").ToString());
                
                // Removed from the session list before the service call, so later binds leave it
                // out; when no ID matches, FirstOrDefault gives null and Remove finds nothing.
                emails.Remove(emails.Where(x=> x.ID == emailID).FirstOrDefault());
                int deleted = EmailTemplateService.DeleteEmailTemplate(emailID);

                if (deleted == 1)
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Delete email template successful !');");
                }
                else
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete this email template !');");
                }
            }
        }
        
        #endregion

        protected void btnAddEmailTemplate_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("AddNewEmailTemplate.aspx");
        }
        
    }
}
