/*
 * Builds a new contact record from this page's form controls and saves it through ContactService,
 * along with an optional chain of sales-pipeline records. On first load it remembers the referring
 * URL for Cancel and, when a session user exists, fills the dropdowns. On postback it only
 * restores the user and role. When saving with status "1", each pipeline stage is built only if
 * the previous stage was answered yes and that stage's hidden next-step flag is "1". The deepest
 * stage reached decides STATUS_FINAL_STEP.
 */
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.Business.DBConnection;
using Telerik.Web.UI;

namespace Web.Contact
{
    public partial class AddNewContact : Page
    {
        /// <summary>
        /// Kept in ViewState so it survives postbacks until Cancel uses it; it reads as an empty
        /// string if no referrer was ever stored.
        /// </summary>
        string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Instance fields do not persist between requests, so Page_Load re-reads user and r every
        /// time; addNewContact depends on both being set.
        /// </summary>
        USER user;
        ROLE r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no session user, a postback is sent to the login page, while a first visit
            // still renders but skips loading the dropdowns below.
            user = (USER)Session["User"];
            if (user != null)
                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            else if (IsPostBack)
                Response.Redirect("~/Account/Login.aspx");
            // Postbacks stop here so the lists are not re-bound, which would discard the
            // selections the user posted.
            if (IsPostBack)
                return;
            txtPrimaryEmail.Attributes.Add("onblur", "CheckNull();");

            // UrlReferrer is null when the browser sent no Referer header; prevPage then stays
            // empty.
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            
            if (user != null)
            {
                LoadLoyalty();
                LoadStatus();
                LoadSalutationType();
                LoadLeadSource(); 
                LoadAllUser();
            }
        }
        void LoadLoyalty()
        {
            long? userID = null;
            r = RoleService.GetRoleByID(user.ROLE_ID.Value);
            // Users who are neither admin nor manager get the loyalty list filtered by their own
            // ID and lose the assign-to section; admins and managers pass null.
            if ((!user.IS_ADMIN.Value) && (!r.IS_MANAGER))
            {
                userID = user.ID;
                divAssignTo.Visible = false;
            }
            ddlLoyalty.DataSource = LoyaltyService.ListAll(userID);
            ddlLoyalty.DataBind();
        }
        void LoadAllUser()
        {
            this.ddlAssignedTo.Items.Clear();
            List<USER> lu = UserService.ListAll();
            if (lu != null)
            {
                foreach (USER u in lu)
                {
                    // Item text is "SUR_NAME NAME" and the value is the user ID as a string, which
                    // addNewContact parses back with Convert.ToInt64.
                    this.ddlAssignedTo.Items.Add(new RadComboBoxItem(u.SUR_NAME + " " + u.NAME, u.ID.ToString()));
                }
            }
        }
        void LoadLeadSource()
        {
            ddlLeadSource.DataSource = LeadSourceService.GetAllLeadSource();
            ddlLeadSource.DataBind();
        }
        void LoadSalutationType()
        {
            ddlSalutationType.DataSource = SalutationService.GetAllSalutatioin();
            ddlSalutationType.DataBind();
        }
        void LoadStatus()
        {
            ddlStatus.DataSource = ContactService.GetAllContactStatus();
            ddlStatus.DataBind();
        }

        int addNewContact()
        {
            CONTACT con = new CONTACT();
            // Convert.ToInt64 throws on a non-numeric value, and a missing selection makes
            // SelectedItem null, so the save depends on these dropdowns being bound and selected.
            con.SALUTATION_ID = Convert.ToInt64(ddlSalutationType.SelectedItem.Value);
            con.SUR_NAME = txtSurname.Text.Trim();
            con.NAME = txtLastName.Text.Trim();
            con.PHONE_OFFICE = txtOfficePhone.Text.Trim();
            // An empty hidden organization ID means no organization was picked, and it is stored
            // as null.
            if (hdntxtOrgID.Value == string.Empty)
                con.ORGANIZATION_ID = null;
            else
                con.ORGANIZATION_ID = Convert.ToInt64(hdntxtOrgID.Value);
            con.PHONE_MOBILE = txtMobilePhone.Text.Trim();
            con.LEAD_SOURCE_ID = Convert.ToInt64(ddlLeadSource.SelectedItem.Value);
            con.PHONE_HOME = txtHomePhone.Text.Trim();
            con.DESIGNATION = txtDesignation.Text.Trim();
            con.PHONE_SECONDARY = txtSecondaryPhone.Text.Trim();
            con.DEPARTMENT = txtDepartment.Text.Trim();
            con.FAX = txtFax.Text.Trim();
            con.PRIMARY_EMAIL = txtPrimaryEmail.Text.Trim();
            con.DATE_OF_BIRTH = dpDateOfBirth.SelectedDate;
            con.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedItem.Value);
            // Same rule as LoadLoyalty: ordinary users always become the assigned user themselves,
            // whatever the hidden dropdown holds.
            if ((!user.IS_ADMIN.Value) && (!r.IS_MANAGER))
            {
                con.ASSIGNED_USER_ID = user.ID;
            }
            else if (ddlAssignedTo.SelectedItem == null)
            {
                con.ASSIGNED_USER_ID = null;
            }
            else
            {
                con.ASSIGNED_USER_ID = Convert.ToInt64(ddlAssignedTo.SelectedItem.Value);
            }
            // A value of "-1" means no loyalty was chosen, and all three loyalty fields are then
            // left unset.
            if (ddlLoyalty.SelectedValue != "-1")
            {
                con.LOYALTY_ID = Convert.ToInt64(ddlLoyalty.SelectedValue);
                con.LOYALTY_STARTER_ID = con.LOYALTY_ID;
                con.LOYALTY_NAME = (ddlLoyalty.SelectedItem).Text;
            }
            con.POINTS = 0;
            // One timestamp is shared, so a new record has equal entered and modified times.
            DateTime curTime = DateTime.Now;
            con.DATE_ENTERED = curTime;
            con.DATE_MODIFIED = curTime;
            con.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            con.SUPPORT_END_DATE = dbSupportEndDate.SelectedDate;
            con.OFFICE_STREET = txtOfficeStreet.Text.Trim();
            con.HOME_STREET = txtHomeStreet.Text.Trim();
            con.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            con.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            con.OFFICE_CITY = txtOfficeCity.Text.Trim();
            con.HOME_CITY = txtHomeCity.Text.Trim();
            con.OFFICE_STATE = txtOfficeState.Text.Trim();
            con.HOME_STATE = txtHomeState.Text.Trim();
            con.OFFICE_ZIP = txtOfficeZip.Text.Trim();
            con.HOME_ZIP = txtHomeZip.Text.Trim();
            con.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            con.HOME_COUNTRY = txtHomeCountry.Text.Trim();
            
            APPOINTMENT AP = null;
            QUOTATION_ISSUES QI = null;
            DEPOSIT_COLLECTIONS DC = null;
            PROCESS_ORDERS PO = null;
            PAYMENT_COLLECTIONS PC = null;
            // Example: appointment yes with step-1 flag "1" and quotation yes gives "2". Deposit
            // collected with amount 500, step-2 flag "1" and invoice yes gives "32". If the step-3
            // flag is "0", PO stays null and the final step remains "32".
            if (ddlStatus.SelectedValue == "1")
            {
                AP = new APPOINTMENT();
                AP.APPOINTMENT1 = rbtnAppointmentYes.Checked;
                AP.NO_REASON = rbtnAppointmentYes.Checked ? null : txtAppointmentNoReason.Text.Trim();
                con.STATUS_FINAL_STEP = "1";

                QI = getQuotationIssue(AP.APPOINTMENT1.Value);
                if (QI != null)
                {
                    con.STATUS_FINAL_STEP = "2";
                }
                // QI.QUOTATION_ISSUE is always set whenever QI exists, so .Value is safe to read
                // here; a quotation answered "no" passes false, and the deposit stage is then
                // skipped.
                DC = QI != null ? getDepositCollection(QI.QUOTATION_ISSUE.Value) : null;
                if (DC != null)
                {
                    con.STATUS_FINAL_STEP = "31";

                    if (DC.DEPOSIT_INVOICE_ISSUE != null)
                    {
                        con.STATUS_FINAL_STEP = "32";
                    }
                }
                // DEPOSIT_INVOICE_ISSUE is still null when the deposit was not collected or the
                // amount was null or zero, and the HasValue check treats that as no.
                PO = DC != null ? getProcessOrder(DC.DEPOSIT_INVOICE_ISSUE.HasValue && DC.DEPOSIT_INVOICE_ISSUE.Value) : null;
                if (PO != null)
                {
                    con.STATUS_FINAL_STEP = "4";
                }
                // FULL_INVOICE_ISSUE is only set for a completed order, so pending or other orders
                // never reach the payment stage.
                PC = PO != null ? getPaymentCollection(PO.FULL_INVOICE_ISSUE.HasValue && PO.FULL_INVOICE_ISSUE.Value) : null;
                if (PC != null)
                {
                    con.STATUS_FINAL_STEP = "5";
                }
            }
            // Stages that were not reached are passed as null; only a return value of 1 is treated
            // as success by btn_Save_Click.
            return ContactService.AddNewContact(con, AP, QI,DC,PO,PC);
        }

        PAYMENT_COLLECTIONS getPaymentCollection(bool poFullIIYes)
        {
            PAYMENT_COLLECTIONS PC = null;
            if (poFullIIYes == true && hdntxtNextStep4Clicked.Value == "1")
            {
                PC = new PAYMENT_COLLECTIONS();
                PC.PAYMENT_COLLECTION = rbtnPaidYes.Checked;
                PC.NO_REASON = PC.PAYMENT_COLLECTION.Value ? null : txtPaidNoReason.Text.Trim();
                // A paid answer also marks the case closed, and an unpaid one leaves it open along
                // with the reason text.
                PC.IS_CLOSE_CASE = PC.PAYMENT_COLLECTION;
            }
            return PC;
        }
        PROCESS_ORDERS getProcessOrder(bool dcDIIYes)
        {
            PROCESS_ORDERS PO = null;
            if (dcDIIYes == true && hdntxtNextStep3Clicked.Value == "1")
            {
                PO = new PROCESS_ORDERS();
                // ddlPOStatus "0" means pending and "1" means completed; any other value leaves
                // both false, with no pending date or full invoice.
                PO.IS_PENDING = ddlPOStatus.SelectedValue == "0";
                PO.PENDING_DATE = PO.IS_PENDING.Value ? this.dpPOPendingDate.SelectedDate : null;
                PO.IS_COMPLETED = ddlPOStatus.SelectedValue == "1";
                if (PO.IS_COMPLETED.Value)
                {
                    PO.FULL_INVOICE_ISSUE = rbtnPOFullIIYes.Checked;
                }

            }
            return PO;
        }
        DEPOSIT_COLLECTIONS getDepositCollection(bool qissYes)
        {
            DEPOSIT_COLLECTIONS DC = null;
            // The amount is kept only when the deposit was collected, and the invoice question is
            // recorded only for a non-null, non-zero amount.
            if (qissYes == true && hdntxtNextStep2Clicked.Value == "1")
            {
                DC = new DEPOSIT_COLLECTIONS();
                DC.DEPOSIT_COLLECTED = rbtnDCYes.Checked;
                DC.NO_REASON = DC.DEPOSIT_COLLECTED.Value ? null : txtDCNoReason.Text.Trim();
                DC.AMOUNT = !DC.DEPOSIT_COLLECTED.Value ? null : rntxtAmount.Value;
                if (DC.DEPOSIT_COLLECTED.Value)
                {
                    if (DC.AMOUNT.HasValue)
                    {
                        if (DC.AMOUNT.Value != 0)
                        {
                            DC.DEPOSIT_INVOICE_ISSUE = rbtnDCDIIYes.Checked;
                            DC.NO_DEPOSIT_INVOICE_ISSUE_REASON = DC.DEPOSIT_INVOICE_ISSUE.Value ? null : txtDCDIINoReason.Text.Trim();
                        }
                    }
                }
            }
            return DC;
        }
        QUOTATION_ISSUES getQuotationIssue(bool appointment)
        {
            QUOTATION_ISSUES QI = null;
            if (appointment == true && hdntxtNextStep1Clicked.Value == "1")
            {
                QI = new QUOTATION_ISSUES();
                QI.QUOTATION_ISSUE = rbtnQuotationIssueYes.Checked;
                // For no quotation, ddlQINoReason "0" marks pending and "1" marks rejected;
                // pending then splits by ddlQIPendingReason into call-back ("0") or appointment
                // ("1").
                if (QI.QUOTATION_ISSUE.Value == false)
                {
                    QI.IS_PENDING = ddlQINoReason.SelectedValue == "0";
                    QI.IS_REJECTED = ddlQINoReason.SelectedValue == "1";
                    if (QI.IS_REJECTED.Value)
                    {
                        QI.REJECTED_REASON = txtQIRejectedReason.Text.Trim();
                    }
                    if (QI.IS_PENDING.Value)
                    {
                        QI.IS_CALL_BACK = ddlQIPendingReason.SelectedValue == "0";
                        QI.IS_APPOINTMENT = ddlQIPendingReason.SelectedValue == "1";
                    }
                }
            }
            return QI;
        }

        /// <summary>
        /// The outcome is shown by client script queued on the page's RadAjaxManager, which on
        /// success also redirects to Contacts.aspx.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int kt = addNewContact();
            if (kt == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Add new contact successful !','Contacts.aspx');");
            }
            else
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not add new contact !');");
        }

        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Returns to the referrer recorded on the first load, not to the previous postback of
            // this page.
            Response.Redirect(prevPage);
        }
    }
}
