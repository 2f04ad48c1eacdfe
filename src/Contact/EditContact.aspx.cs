/*
 * Renders and saves the edit form for one existing contact, whose id comes from the "id" query
 * string. On first load, Page_Load fills the combo boxes and then calls LoadContactInfo, which
 * copies the stored contact into the controls and reveals each pipeline step (appointment,
 * quotation, deposit, process order, payment) the record has reached. On every postback Page_Load
 * re-reads the session user, role and contact so that the Save and Delete handlers work on a fresh
 * conDe. Saving rebuilds the contact plus one optional record per reached step in UpdateContact,
 * using hidden "next step clicked" fields to decide how far the chain goes. Users who are neither
 * admin nor manager only see contacts assigned to them and are always saved as the assignee.
 */
using Telerik.Web.UI;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CRM.Business.Services;
using CRM.DataAccess.Entities;

namespace Web.Contact
{
    public partial class EditContact : System.Web.UI.Page
    {
        /// <summary>
        /// Step tab anchors and step panels, in step order 1 to 5; built only on first load, so
        /// showStep must not run on a postback.
        /// </summary>
        List<HtmlAnchor> aStepControls;
        List<HtmlGenericControl> divStepControls;

        /// <summary>
        /// Session user, loaded contact and the user's role; all three are re-read per request
        /// because page fields do not survive a postback.
        /// </summary>
        USER user;
        CONTACT_DETAIL conDe;
        ROLE r;

        /// <summary>
        /// Kept in ViewState so the referring URL captured on first load is still there when Cancel
        /// posts back.
        /// </summary>
        string prevPage { get { return (string)ViewState["prevPage"] ?? string.Empty; } set { ViewState["prevPage"] = value; } }
        /// <summary>
        /// Raw "id" query string value; Convert.ToInt64 turns a null value into 0.
        /// </summary>
        string requestEdit = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            user = (USER)Session["User"];
            requestEdit = Request.QueryString["id"];
            // On a postback only the access check is redone; the form controls keep their posted
            // values, so nothing is reloaded.
            if (IsPostBack)
            {
                // Response.Redirect ends the request here, so the role lookup below never runs
                // without a user.
                if (user == null)
                    Response.Redirect("~/Account/Login.aspx");
                r = RoleService.GetRoleByID((long)user.ROLE_ID);
                conDe = ContactService.GetContactDetailByID(Convert.ToInt64(requestEdit));
                // Same visibility rule as LoadContactInfo: a plain user may only act on contacts
                // assigned to them, otherwise conDe is cleared and Save/Delete report failure.
                if (conDe != null && !(bool)user.IS_ADMIN && !r.IS_MANAGER && conDe.ASSIGN_TO_ID != user.ID)
                    conDe = null;
                return;
            }

            // The blur check is attached only on first load, alongside the rest of the initial
            // setup.
            txtPrimaryEmail.Attributes.Add("onblur", "CheckNull();");

            //Get previous page
            if (Request.UrlReferrer != null)
            {
                prevPage = Request.UrlReferrer.ToString();
                hdntxtPrevPage.Value = prevPage;
            }
            //Get user
            if (user != null)
            {
                // Nothing is loaded when there is no user or no id, so the form stays empty.
                if (requestEdit != null && requestEdit.Trim() != "") // load contact info
                {
                    aStepControls = new List<HtmlAnchor>();
                    aStepControls.Add(aStep1);
                    aStepControls.Add(aStep2);
                    aStepControls.Add(aStep3);
                    aStepControls.Add(aStep4);
                    aStepControls.Add(aStep5);

                    divStepControls = new List<HtmlGenericControl>();
                    divStepControls.Add(divStep1);
                    divStepControls.Add(divStep2);
                    divStepControls.Add(divStep3);
                    divStepControls.Add(divStep4);
                    divStepControls.Add(divStep5);

                    // The lists must be bound before LoadContactInfo, which selects items in them
                    // by value; LoadLoyalty also sets r, which LoadContactInfo reads.
                    LoadLoyalty();
                    LoadSalutationType();
                    LoadAllUser();
                    LoadStatus();
                    LoadLeadSource();

                    LoadContactInfo(Convert.ToInt64(requestEdit));
                }
            }
        }
        /// <summary>
        /// Binds the starter loyalty list and applies the role rule: admins and managers pass a
        /// null user id and see the assign-to block, everyone else passes their own id and has it
        /// hidden.
        /// </summary>
        private void LoadLoyalty()
        {
            long? userID = null;
            r = RoleService.GetRoleByID((long)user.ROLE_ID);
            if (!(bool)user.IS_ADMIN && !r.IS_MANAGER)
            {
                userID = user.ID;
                divAssignTo.Visible = false;
            }
            ddlStarterLoyalty.DataSource = LoyaltyService.ListAll(userID);
            ddlStarterLoyalty.DataBind();

            // The placeholder is inserted after DataBind so binding does not wipe it;
            // UpdateContact treats "-1" as no loyalty chosen.
            ddlStarterLoyalty.Items.Insert(0, new RadComboBoxItem("Select an option", "-1"));
        }
        /// <summary>
        /// Marks the tab whose data-step equals datastep as active and shows only the matching
        /// panel, hiding the other four; LoadContactInfo calls it once per reached step, so the
        /// last call wins.
        /// </summary>
        void showStep(string datastep)
        {

            foreach (HtmlAnchor a in aStepControls)
            {
                if (a.Attributes["data-step"] == datastep) // selected
                {
                    (a.Parent as HtmlGenericControl).Attributes["class"] = "active";
                }
                else
                {
                    (a.Parent as HtmlGenericControl).Attributes["class"] = "";
                }
            }

            foreach (HtmlGenericControl gc in divStepControls)
            {
                if (gc.Attributes["data-step"] == datastep) // selected
                {
                    gc.Style["display"] = "block";
                }
                else
                {
                    gc.Style["display"] = "none";
                }
            }
        }
        /// <summary>
        /// Fills the form from the stored contact, or shows the error panel when it is missing or
        /// not visible to this user; the step chain is only restored for status 1.
        /// </summary>
        private void LoadContactInfo(long ConID)
        {

            conDe = ContactService.GetContactDetailByID(ConID);
            if (conDe != null && !(bool)user.IS_ADMIN && !r.IS_MANAGER && conDe.ASSIGN_TO_ID != user.ID)
                conDe = null;
            if (conDe != null)
            {
                // Items not found by value are left unselected, so a stale or null id just keeps
                // the combo's default.
                RadComboBoxItem rcbiSalutation = ddlSalutationType.FindItemByValue(conDe.SALUTATION_ID.ToString());
                if (rcbiSalutation != null)
                    rcbiSalutation.Selected = true;
                txtSurname.Text = conDe.SUR_NAME;
                txtLastName.Text = conDe.NAME;

                RadComboBoxItem rcbi = ddlStatus.FindItemByValue(conDe.STATUS_ID.ToString());
                if (rcbi != null)
                {
                    // ClearSelection first so only the stored item ends up selected in these three
                    // lists.
                    ddlStatus.ClearSelection();

                    rcbi.Selected = true;
                }

                RadComboBoxItem ddlAssignedToItem = ddlAssignedTo.FindItemByValue(conDe.ASSIGN_TO_ID.ToString());
                if (ddlAssignedToItem != null)
                {
                    ddlAssignedTo.ClearSelection();

                    ddlAssignedToItem.Selected = true;
                }

                RadComboBoxItem rcbiLoyalty = ddlStarterLoyalty.FindItemByValue(conDe.LOYALTY_STARTER_ID.ToString());
                if (rcbiLoyalty != null)
                {
                    ddlStarterLoyalty.ClearSelection();

                    rcbiLoyalty.Selected = true;
                }

                txtCurrentLoyalty.Text = conDe.LOYALTY_NAME;
                txtOfficePhone.Text = conDe.PHONE_OFFICE;
                txtOrganizationName.Text = conDe.ORGANIZATION_NAME;

                // The hidden fields carry the organization into the postback; UpdateContact reads
                // the id from hdntxtOrgID, and an empty value saves a null organization.
                hdntxtOrgName.Value = conDe.ORGANIZATION_NAME;
                hdntxtOrgID.Value = conDe.OrgID.ToString();

                txtMobilePhone.Text = conDe.PHONE_MOBILE;
                RadComboBoxItem rcbiLeadSource = ddlLeadSource.FindItemByValue(conDe.LEAD_SOURCE_ID.ToString());
                if (rcbiLeadSource != null)
                    rcbiLeadSource.Selected = true;
                txtHomePhone.Text = conDe.PHONE_HOME;
                txtDesignation.Text = conDe.DESIGNATION;
                txtSecondaryPhone.Text = conDe.PHONE_SECONDARY;
                txtDepartment.Text = conDe.DEPARTMENT;
                txtFax.Text = conDe.FAX;
                txtPrimaryEmail.Text = conDe.PRIMARY_EMAIL;
                dpDateOfBirth.SelectedDate = conDe.DATE_OF_BIRTH;
                dpSupportStartDate.SelectedDate = conDe.SUPPORT_START_DATE;
                dbSupportEndDate.SelectedDate = conDe.SUPPORT_END_DATE;
                txtOfficeStreet.Text = conDe.OFFICE_STREET;
                txtHomeStreet.Text = conDe.HOME_STREET;
                txtOfficePOBox.Text = conDe.OFFICE_PO_BOX;
                txtHomePOBox.Text = conDe.HOME_PO_BOX;
                txtOfficeCity.Text = conDe.OFFICE_CITY;
                txtHomeCity.Text = conDe.HOME_CITY;
                txtOfficeState.Text = conDe.OFFICE_STATE;
                txtHomeState.Text = conDe.HOME_STATE;
                txtOfficeZip.Text = conDe.OFFICE_ZIP;
                txtHomeZip.Text = conDe.HOME_ZIP;
                txtOfficeCountry.Text = conDe.OFFICE_COUNTRY;
                txtHomeCountry.Text = conDe.HOME_COUNTRY;


                // Each later block only runs if the earlier step holds the value that leads on,
                // e.g. appointment true and a stored quotation show step 2 and showStep("2")
                // overrides showStep("1").
                if (conDe.STATUS_ID == 1) // contacted - wip
                {
                    divContactedProcess.Style["display"] = "block";

                    // A null appointment counts as No, so exactly one of the two radios is
                    // checked.
                    rbtnAppointmentYes.Checked = conDe.APPOINTMENT.HasValue && conDe.APPOINTMENT.Value ? true : false;
                    rbtnAppointmentNo.Checked = rbtnAppointmentYes.Checked ? false : true;

                    txtAppointmentNoReason.Text = conDe.NO_APPOINTMENT_REASON;

                    divAppointmentNoReason.Style["display"] = (rbtnAppointmentNo.Checked ? "block" : "none");
                    // Next is offered only when the answer is Yes, since a No ends the chain at
                    // step 1.
                    btnStep1Next.Style["display"] = (rbtnAppointmentYes.Checked ? "block" : "none");

                    showStep("1");

                    if (conDe.APPOINTMENT != null && conDe.APPOINTMENT.Value == true) // show qi step
                    {
                        if (conDe.QUOTATION_ISSUE != null)
                        {
                            aStep2.Style["display"] = conDe.APPOINTMENT.HasValue && conDe.APPOINTMENT.Value ? "block" : "none";

                            rbtnQuotationIssueYes.Checked = conDe.QUOTATION_ISSUE.HasValue && conDe.QUOTATION_ISSUE.Value;
                            rbtnQuotationIssueno.Checked = rbtnQuotationIssueYes.Checked ? false : true;
                            btnStep2Next.Style["display"] = rbtnQuotationIssueYes.Checked ? "block" : "none";

                            // Item index 0 is pending and 1 is rejected, matching the "0"/"1"
                            // values getQuotationIssue compares against.
                            ddlQINoReason.Items[0].Selected = conDe.QUOTATION_ISSUE_IS_PENDING.HasValue && conDe.QUOTATION_ISSUE_IS_PENDING.Value;
                            ddlQINoReason.Items[1].Selected = conDe.QUOTATION_ISSUE_IS_REJECTED.HasValue && conDe.QUOTATION_ISSUE_IS_REJECTED.Value;

                            ddlQIPendingReason.Items[0].Selected = conDe.QUOTATION_ISSUE_IS_CALL_BACK.HasValue && conDe.QUOTATION_ISSUE_IS_CALL_BACK.Value;
                            ddlQIPendingReason.Items[1].Selected = conDe.QUOTATION_ISSUE_IS_APPOINTMENT.HasValue && conDe.QUOTATION_ISSUE_IS_APPOINTMENT.Value;


                            txtQIRejectedReason.Text = conDe.QUOTATION_ISSUE_REJECTED_RREASON;

                            divQINoReason.Style["display"] = !rbtnQuotationIssueYes.Checked ? "block" : "none";
                            divQIPendingReason.Style["display"] = conDe.QUOTATION_ISSUE_IS_PENDING.HasValue && conDe.QUOTATION_ISSUE_IS_PENDING.Value ? "block" : "none";
                            divQIRejectedReason.Style["display"] = conDe.QUOTATION_ISSUE_IS_REJECTED.HasValue && conDe.QUOTATION_ISSUE_IS_REJECTED.Value ? "block" : "none";


                            showStep("2");
                        }
                    }

                    // Step 3 needs a Yes on the quotation and a stored deposit answer.
                    if (conDe.QUOTATION_ISSUE != null && conDe.QUOTATION_ISSUE.Value == true && conDe.DEPOSIT_COLLECTED != null) // dc step
                    {
                        aStep3.Style["display"] = conDe.QUOTATION_ISSUE.HasValue && conDe.QUOTATION_ISSUE.Value ? "block" : "none";

                        rbtnDCYes.Checked = conDe.DEPOSIT_COLLECTED.HasValue && conDe.DEPOSIT_COLLECTED.Value;
                        rbtnDCNo.Checked = rbtnDCYes.Checked ? false : true;

                        txtDCNoReason.Text = conDe.DEPOSIT_COLLECTED_NO_REASON;

                        rntxtAmount.Value = conDe.DEPOSIT_COLLECTED_AMOUNT;

                        rbtnDCDIIYes.Checked = conDe.DEPOSIT_INVOICE_ISSUE.HasValue && conDe.DEPOSIT_INVOICE_ISSUE.Value;
                        // With no stored invoice answer, Yes is pre-checked.
                        if (!conDe.DEPOSIT_INVOICE_ISSUE.HasValue)
                        {
                            btnStep3Next.Style["display"] = "block";
                            rbtnDCDIIYes.Checked = true;
                        }
                        rbtnDCDIINo.Checked = rbtnDCDIIYes.Checked ? false : true;

                        txtDCDIINoReason.Text = conDe.NO_DEPOSIT_INVOICE_ISSUE_REASON;

                        divDCNoReason.Style["display"] = !rbtnDCYes.Checked ? "block" : "none";
                        divDCAmount.Style["display"] = rbtnDCYes.Checked ? "block" : "none";
                        // The invoice question is hidden for a null or zero amount, matching
                        // getDepositCollection, which only records the invoice answer for a
                        // non-zero amount.
                        divDCDII.Style["display"] = (rntxtAmount.Value == null || rntxtAmount.Value == 0) ? "none" : "block";
                        divDCDIINoReason.Style["display"] = conDe.DEPOSIT_INVOICE_ISSUE.HasValue && !conDe.DEPOSIT_INVOICE_ISSUE.Value ? "block" : "none";
                        btnStep3Next.Style["display"] = conDe.DEPOSIT_INVOICE_ISSUE.HasValue && conDe.DEPOSIT_INVOICE_ISSUE.Value ? "block" : "none";

                        showStep("3");
                    }

                    // Step 4 needs a Yes on the deposit invoice and at least one of the
                    // pending/completed flags stored.
                    if (conDe.DEPOSIT_INVOICE_ISSUE != null && conDe.DEPOSIT_INVOICE_ISSUE.Value == true && (conDe.PROCESS_ORDER_IS_PENDING != null || conDe.PROCESS_ORDER_IS_COMPLETED != null)) // po step
                    {
                        aStep4.Style["display"] = conDe.DEPOSIT_INVOICE_ISSUE.HasValue && conDe.DEPOSIT_INVOICE_ISSUE.Value ? "block" : "none";

                        // Index 0 is pending and 1 is completed, the same "0"/"1" values
                        // getProcessOrder reads.
                        ddlPOStatus.Items[0].Selected = conDe.PROCESS_ORDER_IS_PENDING.HasValue && conDe.PROCESS_ORDER_IS_PENDING.Value;
                        ddlPOStatus.Items[1].Selected = conDe.PROCESS_ORDER_IS_COMPLETED.HasValue && conDe.PROCESS_ORDER_IS_COMPLETED.Value;

                        divPOPendingDate.Style["display"] = ddlPOStatus.Items[0].Selected ? "block" : "none";

                        dpPOPendingDate.SelectedDate = conDe.PROCESS_ORDER_PENDING_DATE;

                        divPOFullII.Style["display"] = ddlPOStatus.Items[1].Selected ? "block" : "none";
                        // Yes is checked for a stored true or for no stored answer; only a stored
                        // false checks No.
                        rbtnPOFullIIYes.Checked = (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE != null && conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value) ? true : ((conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE != null && !conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value) ? false : true);
                        rbtnPOFullIINo.Checked = rbtnPOFullIIYes.Checked ? false : true;

                        btnStep4Next.Style["display"] = ddlPOStatus.Items[1].Selected && rbtnPOFullIIYes.Checked ? "block" : "none";

                        showStep("4");
                    }

                    // Step 5 needs a Yes on the full invoice and a stored payment answer.
                    if (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE != null && conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value == true && conDe.PAYMENT_COLLECTION.HasValue) // pc step
                    {
                        aStep5.Style["display"] = conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.HasValue && conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value ? "block" : "none";

                        rbtnPaidYes.Checked = conDe.PAYMENT_COLLECTION.HasValue && conDe.PAYMENT_COLLECTION.Value;
                        rbtnPaidNo.Checked = rbtnPaidYes.Checked ? false : true;

                        divPaidNoReason.Style["display"] = rbtnPaidNo.Checked ? "block" : "none";
                        txtPaidNoReason.Text = conDe.PAYMENT_COLLECTION_NO_REASON;

                        btnStep5Done.Style["display"] = rbtnPaidYes.Checked ? "block" : "none";

                        showStep("5");

                    }

                    // A visible later tab means the earlier step was passed, so its "next clicked"
                    // flag is set; without it the get* helpers would drop that step's record on
                    // save.
                    if (aStep2.Style["display"] == "block")
                        hdntxtNextStep1Clicked.Value = "1";

                    if (aStep3.Style["display"] == "block")
                        hdntxtNextStep2Clicked.Value = "1";

                    if (aStep4.Style["display"] == "block")
                        hdntxtNextStep3Clicked.Value = "1";

                    if (aStep5.Style["display"] == "block")
                        hdntxtNextStep4Clicked.Value = "1";
                }
            }
            else // Không tìm thấy liên hệ trong CSDL
            {
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
        }

        // Load comboboxes
        private void LoadAllUser()
        {
            // Cleared first so the list never holds entries twice; the loop variable shadows the
            // user field.
            ddlAssignedTo.Items.Clear();

            List<USER> lstUser = UserService.ListAll();
            if (lstUser != null)
            {
                foreach (USER user in lstUser)
                {
                    // Shown as surname then name, with the user id as value so LoadContactInfo and
                    // UpdateContact can match ASSIGN_TO_ID.
                    ddlAssignedTo.Items.Add(new RadComboBoxItem(user.SUR_NAME + " " + user.NAME, user.ID.ToString()));
                }
            }
        }
        //Lead Source
        private void LoadLeadSource()
        {
            ddlLeadSource.DataSource = LeadSourceService.GetAllLeadSource();
            ddlLeadSource.DataBind();
        }
        //Vocative
        private void LoadSalutationType()
        {
            ddlSalutationType.DataSource = SalutationService.GetAllSalutatioin();
            ddlSalutationType.DataBind();
        }
        //Status
        private void LoadStatus()
        {
            ddlStatus.DataSource = ContactService.GetAllContactStatus();
            ddlStatus.DataBind();
        }

        //Start Save
        private int UpdateContact()
        {
            CONTACT c = new CONTACT();
            c.ID = Convert.ToInt64(requestEdit);
            c.SALUTATION_ID = Convert.ToInt64(ddlSalutationType.SelectedItem.Value);
            c.SUR_NAME = txtSurname.Text.Trim();
            c.NAME = txtLastName.Text.Trim();
            c.PHONE_OFFICE = txtOfficePhone.Text.Trim();
            c.ORGANIZATION_ID = string.IsNullOrEmpty(hdntxtOrgID.Value) ? (long?)null : Convert.ToInt64(hdntxtOrgID.Value);
            c.STATUS_ID = Convert.ToInt64(ddlStatus.SelectedValue);
            c.PHONE_MOBILE = txtMobilePhone.Text.Trim();
            c.LEAD_SOURCE_ID = Convert.ToInt64(ddlLeadSource.SelectedItem.Value);
            c.PHONE_HOME = txtHomePhone.Text.Trim();
            c.DESIGNATION = txtDesignation.Text.Trim();
            c.PHONE_SECONDARY = txtSecondaryPhone.Text.Trim();
            c.DEPARTMENT = txtDepartment.Text.Trim();
            c.FAX = txtFax.Text.Trim();
            c.PRIMARY_EMAIL = txtPrimaryEmail.Text.Trim();
            c.DATE_OF_BIRTH = dpDateOfBirth.SelectedDate;

            // Plain users are always saved as the assignee whatever the combo says, since its
            // block is hidden for them.
            if (!(bool)user.IS_ADMIN && !r.IS_MANAGER)
            {
                c.ASSIGNED_USER_ID = user.ID;
            }
            else
            {
                c.ASSIGNED_USER_ID = ddlAssignedTo.SelectedItem == null ? null : (long?)Convert.ToInt64(ddlAssignedTo.SelectedItem.Value);
            }

            // Left unset when the placeholder "-1" is selected.
            if (ddlStarterLoyalty.SelectedValue != "-1")
            {

                c.LOYALTY_STARTER_ID = Convert.ToInt64(ddlStarterLoyalty.SelectedValue);
                c.LOYALTY_NAME = ddlStarterLoyalty.SelectedItem.Text;
            }



            DateTime nowTime = DateTime.Now;
            // Entry date and status note are not on the form, so they are carried over from the
            // loaded record.
            c.DATE_ENTERED = conDe.DATE_ENTERED;
            c.STATUS_NOTE = conDe.STATUS_NOTE;
            c.DATE_MODIFIED = nowTime;
            c.SUPPORT_START_DATE = dpSupportStartDate.SelectedDate;
            c.SUPPORT_END_DATE = dbSupportEndDate.SelectedDate;
            c.OFFICE_STREET = txtOfficeStreet.Text.Trim();
            c.HOME_STREET = txtHomeStreet.Text.Trim();
            c.OFFICE_PO_BOX = txtOfficePOBox.Text.Trim();
            c.HOME_PO_BOX = txtHomePOBox.Text.Trim();
            c.OFFICE_CITY = txtOfficeCity.Text.Trim();
            c.HOME_CITY = txtHomeCity.Text.Trim();
            c.OFFICE_STATE = txtOfficeState.Text.Trim();
            c.HOME_STATE = txtHomeState.Text.Trim();
            c.OFFICE_ZIP = txtOfficeZip.Text.Trim();
            c.HOME_ZIP = txtHomeZip.Text.Trim();
            c.OFFICE_COUNTRY = txtOfficeCountry.Text.Trim();
            c.HOME_COUNTRY = txtHomeCountry.Text.Trim();

            //additional steps

            APPOINTMENT appoint = null;
            QUOTATION_ISSUES qiss = null;
            DEPOSIT_COLLECTIONS dc = null;
            PROCESS_ORDERS po = null;
            PAYMENT_COLLECTIONS pc = null;

            // Step records are only built for status "1", the same status LoadContactInfo uses to
            // show them; other statuses pass nulls for all five.
            if (ddlStatus.SelectedValue == "1")
            {
                appoint = new APPOINTMENT();

                appoint.APPOINTMENT1 = rbtnAppointmentYes.Checked;
                appoint.NO_REASON = rbtnAppointmentYes.Checked ? null : txtAppointmentNoReason.Text.Trim();

                // The final step climbs as each record is built, e.g. appointment Yes, quotation
                // Yes, deposit Yes with amount 500 and invoice Yes gives "32", and a process order
                // then gives "4".
                c.STATUS_FINAL_STEP = "1";

                // APPOINTMENT1 always has a value here because it was just set from Checked.
                qiss = getQuotationIssue(appoint.APPOINTMENT1.Value);

                if (qiss != null)
                    c.STATUS_FINAL_STEP = "2";

                dc = qiss != null ? getDepositCollection(qiss.QUOTATION_ISSUE.Value) : null;

                if (dc != null)
                {
                    c.STATUS_FINAL_STEP = "31";
                    // "31" means a deposit answer with no invoice answer, which happens when the
                    // deposit was No or the amount was null or zero.
                    if (dc.DEPOSIT_INVOICE_ISSUE != null)
                        c.STATUS_FINAL_STEP = "32";
                }

                // A null invoice answer counts as No, so no process order is built.
                po = dc != null ? getProcessOrder(dc.DEPOSIT_INVOICE_ISSUE.HasValue && dc.DEPOSIT_INVOICE_ISSUE.Value) : null;

                if (po != null)
                    c.STATUS_FINAL_STEP = "4";

                pc = po != null ? getPaymentCollection(po.FULL_INVOICE_ISSUE.HasValue && po.FULL_INVOICE_ISSUE.Value) : null;

                if (pc != null)
                    c.STATUS_FINAL_STEP = "5";
            }

            return ContactService.UpdateContact(c, appoint, qiss, dc, po, pc);
        }

        /// <summary>
        /// Builds the payment record only when the full invoice was issued and step 4's Next was
        /// clicked; otherwise returns null.
        /// </summary>
        private PAYMENT_COLLECTIONS getPaymentCollection(bool poFullIIYes)
        {
            PAYMENT_COLLECTIONS pc = null;

            if (poFullIIYes && hdntxtNextStep4Clicked.Value == "1")
            {
                pc = new PAYMENT_COLLECTIONS();

                pc.PAYMENT_COLLECTION = rbtnPaidYes.Checked;
                pc.NO_REASON = pc.PAYMENT_COLLECTION.Value ? null : txtPaidNoReason.Text.Trim();
                // The case is closed exactly when payment was collected.
                pc.IS_CLOSE_CASE = pc.PAYMENT_COLLECTION;
            }

            return pc;
        }

        /// <summary>
        /// Builds the process order only when the deposit invoice was issued and step 3's Next was
        /// clicked; otherwise returns null.
        /// </summary>
        private PROCESS_ORDERS getProcessOrder(bool dcDIIYes)
        {
            PROCESS_ORDERS po = null;

            if (dcDIIYes && hdntxtNextStep3Clicked.Value == "1")
            {
                po = new PROCESS_ORDERS();

                po.IS_PENDING = (ddlPOStatus.SelectedValue == "0" ? true : false);
                // The pending date is kept only for pending orders.
                po.PENDING_DATE = (po.IS_PENDING.Value ? dpPOPendingDate.SelectedDate : null);

                po.IS_COMPLETED = (ddlPOStatus.SelectedValue == "1" ? true : false);

                // The full invoice answer is stored only for completed orders; left null
                // otherwise, which UpdateContact reads as No.
                if (po.IS_COMPLETED.Value)
                    po.FULL_INVOICE_ISSUE = rbtnPOFullIIYes.Checked;
            }

            return po;
        }

        /// <summary>
        /// Builds the deposit record only when the quotation was issued and step 2's Next was
        /// clicked; otherwise returns null.
        /// </summary>
        private DEPOSIT_COLLECTIONS getDepositCollection(bool qissYes)
        {
            DEPOSIT_COLLECTIONS dc = null;

            if (qissYes && hdntxtNextStep2Clicked.Value == "1")
            {
                dc = new DEPOSIT_COLLECTIONS();

                dc.DEPOSIT_COLLECTED = rbtnDCYes.Checked;
                dc.NO_REASON = dc.DEPOSIT_COLLECTED.Value ? null : txtDCNoReason.Text.Trim();
                // Amount is stored only when a deposit was collected.
                dc.AMOUNT = dc.DEPOSIT_COLLECTED.Value ? rntxtAmount.Value : null;

                if (dc.DEPOSIT_COLLECTED.Value)
                {
                    // The invoice answer is stored only for a non-zero amount; a zero or null
                    // amount leaves it null.
                    if (dc.AMOUNT != null && dc.AMOUNT.Value != 0)
                    {
                        dc.DEPOSIT_INVOICE_ISSUE = rbtnDCDIIYes.Checked;
                        dc.NO_DEPOSIT_INVOICE_ISSUE_REASON = dc.DEPOSIT_INVOICE_ISSUE.Value ? null : txtDCDIINoReason.Text.Trim();
                    }
                }
            }

            return dc;
        }

        /// <summary>
        /// Builds the quotation record only when an appointment was made and step 1's Next was
        /// clicked; otherwise returns null.
        /// </summary>
        private QUOTATION_ISSUES getQuotationIssue(bool appointment)
        {
            QUOTATION_ISSUES qi = null;

            if (appointment && hdntxtNextStep1Clicked.Value == "1")
            {
                qi = new QUOTATION_ISSUES();

                qi.QUOTATION_ISSUE = rbtnQuotationIssueYes.Checked;

                // Pending and rejected flags, and their detail fields, are only filled when the
                // quotation was not issued.
                if (!qi.QUOTATION_ISSUE.Value)
                {
                    qi.IS_PENDING = (ddlQINoReason.SelectedValue == "0" ? true : false);
                    qi.IS_REJECTED = (ddlQINoReason.SelectedValue == "1" ? true : false);

                    if (qi.IS_REJECTED.Value)
                    {
                        qi.REJECTED_REASON = txtQIRejectedReason.Text.Trim();
                    }

                    if (qi.IS_PENDING.Value)
                    {
                        qi.IS_CALL_BACK = (ddlQIPendingReason.SelectedValue == "0" ? true : false);
                        qi.IS_APPOINTMENT = (ddlQIPendingReason.SelectedValue == "1" ? true : false);
                    }
                }
            }

            return qi;
        }

        /// <summary>
        /// conDe was re-read and access-checked in Page_Load for this postback, so a missing or
        /// hidden contact skips the update and shows the failure message.
        /// </summary>
        protected void btn_Save_Click(object sender, EventArgs e)
        {
            int update = conDe == null ? 0 : UpdateContact();
            if (update == 1)
            {
                // Scripts added here run in the browser once the AJAX response arrives, showing
                // the message and then redirecting to the contact list.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Update contact successful !','Contacts.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not update this contact !');");
            }
        }
        protected void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Uses the referrer saved in ViewState on first load.
            Response.Redirect(prevPage);
        }
        protected void btn_Delete_ServerClick(object sender, EventArgs e)
        {
            // Deletion uses the same conDe gate as Save, and a result of 1 counts as success.
            int delete = conDe == null ? 0 : ContactService.DeleteContact(Convert.ToInt64(requestEdit));
            if (delete == 1)
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('Delete contact successful !','Contacts.aspx');");
            }
            else
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not delete contact !');");
            }
        }
    }
}
