/*
 * Signs users in and resets forgotten passwords. Login looks the user up by name and encrypted
 * password, requires both the role and the account to be active, stores the USER in
 * Session["User"] for other pages and issues the forms-authentication ticket. The reset path
 * checks that the name exists and that the typed email matches the stored primary address. It then
 * saves an eight-character random password and mails it through SendMail, whose outcome text is
 * shown in an alert.
 */
using System;
using CRM.Business.Services;
using CRM.Encryption;
using System.Net.Mail;
using System.Net;
using System.Security.Cryptography;
using System.Web.UI;

namespace Web.Account
{
    
    public partial class Login : System.Web.UI.Page
    {



        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // The typed password goes through the same RSAEncryption.PrivateEncryption call
                // used when passwords are stored, so the lookup compares encrypted values.
                CRM.DataAccess.Entities.USER u = UserService.UserLogin(txtUsername.Text, RSAEncryption.PrivateEncryption(txtPassword.Text));

                if (u != null)
                {
                    // The role is checked before the account, so a user in an inactive role sees
                    // the role message even when the account is also inactive.
                    CRM.DataAccess.Entities.ROLE r = RoleService.GetRoleByID(u.ROLE_ID.Value);
                    if (r.ACTIVE)
                    {
                        if (u.ACTIVE.Value)
                        {
                            Session["User"] = u;
                            // The second argument, true, makes the authentication cookie
                            // persistent across browser sessions.
                            System.Web.Security.FormsAuthentication.RedirectFromLoginPage(u.USER_NAME, true);
                        }
                        else
                        {
                            ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Your account is not Active! Please contact Administrator !');", true);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Your Role is not Active ! Please contact Administrator !');", true);
                    }
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Username or Password is incorrect !');", true);
                }

            }
            catch (Exception)
            {
                // Any exception, such as ROLE_ID having no value or the role lookup failing, ends
                // up as this one message.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Can not login !');", true);
            }

        }

        private readonly RandomNumberGenerator _rng = RandomNumberGenerator.Create();
        /// <summary>
        /// 62 characters, indexed by the remainder computed below.
        /// </summary>
        private const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// Each character takes four fresh bytes, read as an unsigned integer and reduced modulo
        /// 62; for example, a value of 125 gives 125 % 62 = 1, which picks 'B'. A size of zero
        /// returns an empty string.
        /// </summary>
        private string RandomString(int size)
        {
            char[] buffer = new char[size];
            byte[] data = new byte[4];

            for (int i = 0; i < size; i++)
            {
                _rng.GetBytes(data);
                buffer[i] = _chars[(int)(BitConverter.ToUInt32(data, 0) % (uint)_chars.Length)];
            }
            return new string(buffer);
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {

            int count = UserService.CheckExist(txtForgotUserName.Text.Trim());
            if (count == 1)
            {
                CRM.DataAccess.Entities.USER u = UserService.GetUserByUsername(txtForgotUserName.Text.Trim());
                string email = txtEmail.Text.Trim();
                string primaryEmail = (u.PRIMARY_EMAIL ?? string.Empty).Trim();
                // An empty email, or one that differs from the stored address after trimming and
                // ignoring case, gets the same message as an unknown user name.
                if (email.Length == 0 || !string.Equals(primaryEmail, email, StringComparison.OrdinalIgnoreCase))
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('User is not exist !');", true);
                    return;
                }
                string passwordnew = RandomString(8);
                u.USER_HASH = RSAEncryption.PrivateEncryption(passwordnew);
                // The new hash is saved before the mail is sent, so the stored password has
                // changed even if sending later fails.
                int i = UserService.UpdateUser(u);
                string subject = "Your Solretix Account : Forgot password!";
                string from="noreply@mailer.example";

                if (i == 1)
                {

                   
                    string body = "Dear " + u.USER_NAME + ",\r\n\r\n"+
                    "Your new password :"+passwordnew;
                    // Sent to the trimmed stored address, not the typed text; the empty cc list is
                    // skipped in SendMail.
                    string result = SendMail(primaryEmail, from, "", subject, body);

                    ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Message: " + result + "');", true);

                }
                else
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('Can not reset password ! Please contact Administrator !');", true);
            }
            else
                ScriptManager.RegisterStartupScript(this, this.GetType(), "", "alert('User is not exist !');", true);
        }


        /// <summary>
        /// Returns a message instead of throwing. The SMTP host, port, SSL flag and credentials
        /// come from appSettings, and any failure while building or sending, including an
        /// unparsable setting, yields the error text.
        /// </summary>
        public string SendMail(String toList, String from, String ccList,String subject, String body)
        {
            MailMessage message = new MailMessage();
            SmtpClient smtpClient = new SmtpClient();

            string msg = string.Empty;

            try
            {
                MailAddress fromAddress = new MailAddress(from);

                message.From = fromAddress;
                message.To.Add(toList);



                if (ccList != null && ccList != String.Empty)
                    message.CC.Add(ccList);

                message.Subject = subject;
                
                message.IsBodyHtml = false;
                message.Body = body;

                smtpClient.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                smtpClient.Port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
                smtpClient.EnableSsl = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["SmtpEnableSsl"]);
                smtpClient.Credentials = new NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["SmtpUser"], System.Configuration.ConfigurationManager.AppSettings["SmtpPassword"]);

                smtpClient.Send(message);
                msg = "Successful ! Please check your email !";
                 
            }
            catch (Exception )
            {
                msg =" Error! Please try again or contact to Adminstrator !";
            }

            return msg;

        }


    }
}
