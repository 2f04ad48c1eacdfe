/*
 * Creates an email template from the four text boxes through EmailTemplateService, then queues a
 * script on the AJAX manager that shows a message and, on success, redirects to the template list.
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
    public partial class AddNewEmailTemplate : System.Web.UI.Page
    {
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
           
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            try
            { 
                int result = EmailTemplateService.addNewEmailTemplate(new EMAIL_TEMPLATE()
                    {
                        DESCRIPTION = txtDescription.Text,
                        MESSAGE = txtMessage.Text,
                        SUBJECT = txtSubject.Text,
                        TEMPLATE_NAME = txtTemplateName.Text
                    });
                    // Only a result of exactly 1 counts as success; any other value queues no
                    // script, so no message appears.
                    if (result == 1)
                    {
                        RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Create new email template successful !','EmailTemplates.aspx');");
                    }
            }
            catch 
            {
                // Any exception from the service ends here and shows a failure message instead of
                // an error page.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not create email template !');");
            }
        }
        #endregion
    }
}
