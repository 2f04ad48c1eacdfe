/*
 * Edits a user chosen by the id query value. On first load it binds the role list, fills the form
 * from the user's detail record and hides the admin option from non-super users. On save it
 * reloads the user, copies every field back and handles the avatar file. The signed-in user is
 * copied from Session["User"] into a page-specific session slot and recorded as the modifier.
 * Avatar removal is only flagged by its button and carried out on save, and deletion goes through
 * UserService by id.
 */
using System;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using System.IO;
using Telerik.Web.UI;


namespace Web.Account
{
    public partial class EditUser : System.Web.UI.Page
    {
        long UserID { get { return (long)(ViewState["UserID"] ?? 0L); } set { ViewState["UserID"] = value; } }
        string prevPage { get { return (string)(ViewState["prevPage"] ?? string.Empty); } set { ViewState["prevPage"] = value; } }
        USER user { get { return (USER)Session["EditUser.user"]; } set { Session["EditUser.user"] = value; } }
        /// <summary>
        /// The shared placeholder image; the image code below never deletes this file.
        /// </summary>
        static string defaultImage = "~/UserImages/noavatar.png";
        /// <summary>
        /// Set by the delete-image button and read on save; it is reset on each first load so a
        /// choice from an earlier visit does not carry over.
        /// </summary>
        bool clickdelete { get { return (bool)(ViewState["clickdelete"] ?? false); } set { ViewState["clickdelete"] = value; } }
        USER usersession { get { return (USER)Session["EditUser.usersession"]; } set { Session["EditUser.usersession"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
            clickdelete = false;
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            usersession = (USER)Session["User"];
            // Without a signed-in user nothing is loaded and the form stays empty.
            if (usersession != null)
            {
                string id = Request.QueryString["id"];
                if (id != null)
                {
                    UserID = Convert.ToInt64(id);
                    user = UserService.GetUserByID(UserID);
                    // Must run before LoadDataUserEdit, which selects the user's role among the
                    // items bound here.
                    LoadRole();
                    LoadDataUserEdit();
                    // IS_SUPER_USER is nullable, and .Value throws when it holds no value.
                    if (!usersession.IS_SUPER_USER.Value)
                    {
                        divIsAdmin.Visible = false;
                    }

                }

            }
        }

        private void LoadDataUserEdit()
        {

            USER_DETAIL u = UserService.GetUserDetailByID(UserID);
            if (u != null)
            {
                txtUsername.Text = u.USER_NAME;
                txtPrimaryMail.Text = u.PRIMARY_EMAIL;
                txtFirstName.Text = u.SUR_NAME;
                txtLastName.Text = u.NAME;
                chbIsAdmin.Checked = u.IS_ADMIN.Value;
                chbIsActive.Checked = u.ACTIVE.Value;

                // The role is matched by its id as text; when no item matches, the selection is
                // left as it is.
                Telerik.Web.UI.RadComboBoxItem item = ddlRole.FindItemByValue(u.ROLE_ID.ToString());
                if (item != null)
                {
                    ddlRole.ClearSelection();
                    item.Selected = true;
                }

                txtTitle.Text = u.TITLE;
                txtFax.Text = u.FAX;
                txtDepartment.Text = u.DEPARTMENT;
                txtOtherEmail.Text = u.OTHER_EMAIL;
                txtOfficePhone.Text = u.PHONE_OFFICE;
                txtCRMPhoneEx.Text = u.CRM_EXTENSION;
                txtMobilePhone.Text = u.PHONE_MOBILE;
                txtHomePhone.Text = u.PHONE_HOME;
                txtSecondaryPhone.Text = u.PHONE_SECONDARY;
                txtStreetAddress.Text = u.ADDRESS_STREET;
                txtCountry.Text = u.ADDRESS_COUNTRY;
                txtCity.Text = u.ADDRESS_CITY;
                txtPostalCode.Text = u.ADDRESS_POSTALCODE;
                txtState.Text = u.ADDRESS_STATE;
                imgprw.Src = u.IMAGE;
            }
            else
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }


        }

        private void LoadRole()
        {
            ddlRole.DataSource = RoleService.GetRoles();
            ddlRole.DataBind();
            // Inserted after DataBind so the placeholder stays first; its value "-1" tells
            // UpdateUser to keep the stored role.
            ddlRole.Items.Insert(0, new Telerik.Web.UI.RadComboBoxItem("Select an option", "-1"));

        }

        /// <summary>
        /// Works on a freshly loaded USER so fields absent from the form keep their stored values;
        /// returns UserService.UpdateUser's result, with 1 meaning success.
        /// </summary>
        int UpdateUser()
        {
            USER u = UserService.GetUserByID(UserID);

            u.MODIFIED_USER_ID = usersession.ID;
            u.DATE_MODIFIED = DateTime.Now;
            u.USER_NAME = txtUsername.Text;
            u.PRIMARY_EMAIL = txtPrimaryMail.Text;
            u.SUR_NAME = txtFirstName.Text;
            u.NAME = txtLastName.Text;
            u.ACTIVE = chbIsActive.Checked;
            u.IS_ADMIN = chbIsAdmin.Checked;
            if (ddlRole.SelectedValue != "-1")
                u.ROLE_ID = Convert.ToInt64(ddlRole.SelectedValue);

            u.TITLE = txtTitle.Text;
            u.FAX = txtFax.Text;
            u.DEPARTMENT = txtDepartment.Text;
            u.OTHER_EMAIL = txtOtherEmail.Text;
            u.PHONE_OFFICE = txtOfficePhone.Text;
            u.PHONE_MOBILE = txtMobilePhone.Text;
            u.PHONE_HOME = txtHomePhone.Text;
            u.PHONE_SECONDARY = txtSecondaryPhone.Text;
            u.CRM_EXTENSION = txtCRMPhoneEx.Text;
            u.ADDRESS_STREET = txtStreetAddress.Text;
            u.ADDRESS_COUNTRY = txtCountry.Text;
            u.ADDRESS_CITY = txtCity.Text;
            u.ADDRESS_POSTALCODE = txtPostalCode.Text;
            u.ADDRESS_STATE = txtState.Text;

            // A missing image counts as the default, so neither branch below tries to delete a
            // file for a user who never had one.
            string imageOld = u.IMAGE ?? defaultImage;

            // A new upload takes precedence over the delete flag, and only the first uploaded file
            // is used.
            if (AsyncUpload1.UploadedFiles.Count > 0)
            {

                if (imageOld != defaultImage)
                {
                    File.Delete(Server.MapPath(u.IMAGE));
                }

                // The file name is the current time formatted as day, month, two-digit year,
                // 12-hour time, AM/PM marker and milliseconds, followed by the upload's extension.
                string imagepath = "~/ProductImages/" + DateTime.Now.ToString("ddMMyyhhmmssttfff") + AsyncUpload1.UploadedFiles[0].GetExtension();
                AsyncUpload1.UploadedFiles[0].SaveAs(Server.MapPath(imagepath));

                u.IMAGE = imagepath;
            }

            else if (clickdelete)
            {
                if (imageOld != defaultImage)
                {
                    File.Delete(Server.MapPath(u.IMAGE));
                }

                u.IMAGE = defaultImage;

            }
                return UserService.UpdateUser(u);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so UpdateUser, which reads usersession.ID,
            // is not reached without a signed-in user.
            if (usersession == null)
                Response.Redirect("~/Account/Login.aspx");
            int i = UpdateUser();
            if (i == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update user successful !','Users.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update user !');");
            }


        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {

            Response.Redirect(prevPage);
        }

        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            USER u = UserService.GetUserByID(UserID);
            
            int i = UserService.DeleteUser(UserID);
            if (i == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete user successful !','Users.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete user !');");
            }

        }

        /// <summary>
        /// Only changes the preview and sets the flag; the stored image and its file change when
        /// Save runs.
        /// </summary>
        protected void DeleteImage_Click(object sender, EventArgs e)
        {
            imgprw.Src = defaultImage;
            clickdelete = true;
        }



    }


}
