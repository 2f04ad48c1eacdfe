/*
 * Edits one email template chosen by the id query parameter. The first load fetches it, fills the
 * text boxes and keeps the id in ViewState. When no template is found, it hides the form and shows
 * the error block instead. Saving re-reads the template by that id and sends the edited fields
 * with its ID to the service, and the result picks the success or failure script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
namespace Web.EmailTemplate
{
    public partial class EditEmailTemplate : System.Web.UI.Page
    {
        private static string prevPage = string.Empty;
        /// <summary>
        /// Static, so it holds the template last loaded by any request; the save path reads from
        /// the service instead.
        /// </summary>
        private static EMAIL_TEMPLATE emailtemplate = null;
        private static string requestEdit = string.Empty; //request edit condition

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
            // Do việc chuyển trang ở đây chỉ mang theo tham số là ID nên phải hứng lại bằng cách này
            string idParam = Request.QueryString["id"];
            requestEdit = idParam;
            // A missing or blank id skips loading, leaving the boxes empty and the form visible.
            if ( idParam != null && idParam.Trim() != "")
            {

                LoadEmailTemplateDetail();
                
            }
        }

        private void LoadEmailTemplateDetail()
        {
            Int64 id = Convert.ToInt64(Request.QueryString["id"]);
            EMAIL_TEMPLATE template = EmailTemplateService.GetEmailTemplateByID(id);
            emailtemplate = template;

            if (template != null)
            {
                // Kept in ViewState so the save postback reads the id that was actually loaded.
                ViewState["EmailTemplateID"] = id;
                txtDescription.Text = template.DESCRIPTION;
                txtMessage.Text = template.MESSAGE;
                txtSubject.Text = template.SUBJECT;
                txtTemplateName.Text = template.TEMPLATE_NAME;

            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
                    // When nothing was loaded, ViewState has no id, and Convert.ToInt64 of null
                    // gives 0.
                    Int64 id = Convert.ToInt64(ViewState["EmailTemplateID"]);
                    EMAIL_TEMPLATE current = EmailTemplateService.GetEmailTemplateByID(id);
                    int result = EmailTemplateService.UpdateEmailTemplate(new EMAIL_TEMPLATE()
                    {
                        ID = current.ID,
                        DESCRIPTION = txtDescription.Text,
                        MESSAGE = txtMessage.Text,
                        SUBJECT = txtSubject.Text,
                        TEMPLATE_NAME = txtTemplateName.Text
                    });
                    // A result of 1 means the update succeeded; any other value shows the failure
                    // message.
                    if (result == 1)
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update email template successful !','EmailTemplates.aspx');");
                    }
                    else
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this email template !');");
                    }
        }
    
        #endregion
    }
}
