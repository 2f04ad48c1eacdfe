/*
 * Lets a signed-in user create another user account from a form. On first load it copies the
 * signed-in USER from Session["User"] into this page's own session slot, keeps the referring URL
 * in view state for Cancel, fills the role list, and hides the super-user and admin options unless
 * the current user is a super user. On Save, UserService.CheckExist must return 0 before anything
 * is written. RegisterNewUser then builds a USER from every field, stores an optional uploaded
 * image and hands the result back. Outcomes reach the browser as client script calls queued on the
 * page's RadAjaxManager.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using CRM.Encryption;
using System;
using System.Web;
using Telerik.Web.UI;

namespace Web.Account
{
    public partial class Register : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in view state, so it survives postbacks of this page only; it stays empty when the
        /// first request had no referrer.
        /// </summary>
        private string prevPage { get { return (string)(ViewState["prevPage"] ?? string.Empty); } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Set from Session["User"] on first load; RegisterNewUser reads its ID as creator and
        /// modifier, so it must be non-null by the time Save runs.
        /// </summary>
        private USER user { get { return (USER)Session["Register.user"]; } set { Session["Register.user"] = value; } }
        /// <summary>
        /// App-relative path used both as the stored IMAGE when nothing is uploaded and as the
        /// preview source after DeleteImage_Click.
        /// </summary>
        private static string defaultImage = "~/UserImages/noavatar.png";
        private long UserID { get { return (long)(ViewState["UserID"] ?? 0L); } set { ViewState["UserID"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The referrer, role list and panel visibility are set only on the first request and
            // then carried by view state, so postbacks rebuild none of them.
            if (IsPostBack == true)
            {
                return;
            }
            else
            {
                if (Request.UrlReferrer != null)
                {
                    prevPage = Request.UrlReferrer.ToString();
                }
                user = (USER)Session["User"];
                if (user != null)
                {
                    LoadRole();
                    // Only super users keep the super-user and admin panels; for everyone else
                    // they are hidden. The cast requires IS_SUPER_USER to hold a value.
                    if ((bool)user.IS_SUPER_USER == false)
                    {
                        divIsSuperUser.Visible = false;
                        divIsAdmin.Visible = false;
                    }
                }
            }
        }

        //load info.
        private void LoadRole()
        {

            ddlRole.DataSource = RoleService.GetRoles();
            ddlRole.DataBind();
            // Placeholder at index 0 with value "-1"; RegisterNewUser treats that value as no role
            // and leaves ROLE_ID unset.
            ddlRole.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }

        //add functions
        private int RegisterNewUser()
        {

            USER newUser = new USER();
            newUser.DELETED = false;
            newUser.CREATED_BY = user.ID;
            // One timestamp is reused for the entered, modified and password-changed dates, so all
            // three match exactly.
            newUser.DATE_ENTERED = DateTime.Now;
            newUser.MODIFIED_USER_ID = user.ID;
            newUser.DATE_MODIFIED = newUser.DATE_ENTERED;
            newUser.PWD_LAST_CHANGED = newUser.DATE_ENTERED;
            newUser.USER_NAME = txtUsername.Text;
            newUser.PRIMARY_EMAIL = txtPrimaryMail.Text;
            // The first-name box goes into SUR_NAME and the last-name box into NAME.
            newUser.SUR_NAME = txtFirstName.Text;
            newUser.NAME = txtLastName.Text;
            // Only the output of RSAEncryption.PrivateEncryption is stored; the password
            // confirmation is checked by the page's validators, not here.
            newUser.USER_HASH = RSAEncryption.PrivateEncryption(txtPassword.Text);
            newUser.IS_ADMIN = chbIsAdmin.Checked;
            newUser.ACTIVE = chbIsActive.Checked;
            newUser.IS_SUPER_USER = chbIsSuperUser.Checked;
            if (ddlRole.SelectedValue != "-1")
            {
                newUser.ROLE_ID = Convert.ToInt64(ddlRole.SelectedValue);
            }
            newUser.TITLE = txtTitle.Text;
            newUser.FAX = txtFax.Text;
            newUser.DEPARTMENT = txtDepartment.Text;
            newUser.OTHER_EMAIL = txtOtherEmail.Text;
            newUser.PHONE_OFFICE = txtOfficePhone.Text;
            newUser.PHONE_MOBILE = txtMobilePhone.Text;
            newUser.PHONE_HOME = txtHomePhone.Text;
            newUser.PHONE_SECONDARY = txtSecondaryPhone.Text;
            newUser.CRM_EXTENSION = txtCRMPhoneEx.Text;
            newUser.ADDRESS_STREET = txtStreetAddress.Text;
            newUser.ADDRESS_COUNTRY = txtCountry.Text;
            newUser.ADDRESS_CITY = txtCity.Text;
            newUser.ADDRESS_POSTALCODE = txtPostalCode.Text;
            newUser.ADDRESS_STATE = txtState.Text;

            if (AsyncUpload1.UploadedFiles.Count > 0)
            {
                // Only the first uploaded file is used. Its name is built from the current time as
                // day, month, two-digit year, 12-hour hour, minute, second, AM/PM designator and
                // milliseconds, followed by the upload's own extension.
                var savePath = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();

                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(savePath));
                newUser.IMAGE = savePath;
            }
            else
            {
                newUser.IMAGE = defaultImage;
            }
            // The service result is passed straight to btn_Save_Click, which treats 1 as success.
            return UserService.AddNewUser(newUser);
        }
        


        //Save button
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so nothing below runs
            // when the session has no signed-in user.
            if (user == null)
                Response.Redirect("~/Account/Login.aspx");
            int flag = UserService.CheckExist(txtUsername.Text);
            // 0 means the name is free and 1 means it is taken; any other value produces no
            // message.
            if (flag == 0)
            {
                int result = RegisterNewUser();

                if (result == 1)
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new user successful !','Users.aspx');");
                }
                else
                {
                    RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new user !');");
                }
            }
            else if (flag == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Username already exists !');");
            }
        }


        //Cancel button
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Returns to the page recorded on the first load.
            Response.Redirect(prevPage);
        }

        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            // Only the preview is reset; a file already held by AsyncUpload1 is still saved when
            // Save runs, because RegisterNewUser checks UploadedFiles, not imgprw.
            imgprw.Src = defaultImage;
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {

        }
    }
}
