/*
 * Loads one contact's sales-pipeline record, chosen by the ContactID query string, into a
 * five-step wizard: appointment, quotation issue, deposit collection, process order and payment.
 * On the first request Page_Load collects the step tabs and panels, and LoadContactInfo fills
 * every control and leaves the furthest step with stored data in view. On a postback the page only
 * reloads conDe, under the same access rule, so btnSave_ServerClick can refuse the update when it
 * is null. Hidden fields mark which steps past the first were reached. UpdateSalesPipeline chains
 * the get builders so each later step record exists only when the earlier one was built and
 * answered yes.
 */
using System;
using System.Web.UI.HtmlControls;
using CRM.DataAccess.Entities;
using CRM.Business.Services;
using System.Collections.Generic;

namespace Web.SalesPipeline
{

    
    public partial class EditSalesPipeline : System.Web.UI.Page
    {
        /// <summary>
        /// Raw ContactID query-string value, read again on every request. UpdateSalesPipeline also
        /// uses it as the contact ID it saves.
        /// </summary>
        string requestEdit = string.Empty;
        /// <summary>
        /// Step tab anchors in step order 1 to 5. They are filled only on the first, non-postback
        /// request, and showStep iterates them.
        /// </summary>
        List<HtmlAnchor> aStepControls;
        /// <summary>
        /// Step panels in the same 1-to-5 order as aStepControls. showStep matches each panel by
        /// its data-step attribute.
        /// </summary>
        List<HtmlGenericControl> divStepControls;
        /// <summary>
        /// Session user for this request; null means no user is stored in the session.
        /// </summary>
        USER user;
        /// <summary>
        /// Contact detail being edited. It is set to null when the record is missing or the user
        /// fails the access rule, and btnSave_ServerClick then skips the update.
        /// </summary>
        CONTACT_DETAIL conDe;
        protected void Page_Load(object sender, EventArgs e)
        {

            // First request: build the step lists and fill the form; postbacks take the else
            // branch.
            if (!IsPostBack)
            {
                Title = "Edit SalesPipline";
                
                // Without a session user the first request leaves the form unfilled, while the
                // postback branch redirects to the login page.
                user = (USER)Session["User"];
                if (user != null)
                {
                    requestEdit = Request.QueryString["ContactID"];
                    // A missing or blank ContactID skips loading entirely, so no controls are
                    // filled and no error panel is shown.
                    if (requestEdit != null && requestEdit.Trim() != "")
                    {
                        // The add order must match the step numbers, because LoadContactInfo's
                        // later showStep calls decide the visible step.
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

                        LoadContactInfo(Convert.ToInt64(requestEdit));
                        // The contact name goes into the title only when LoadContactInfo kept
                        // conDe after the access check.
                        if (conDe != null)
                        {
                            Title = conDe.CONTACT_NAME + ": Edit SalesPipline";
                        }

                    }
                }
            }
            else
            {
                // Postback: fields are not kept between requests, so user and conDe are read again
                // before any click handler uses them.
                user = (USER)Session["User"];
                if (user == null)
                    Response.Redirect("~/Account/Login.aspx");
                requestEdit = Request.QueryString["ContactID"];
                conDe = ContactService.GetContactDetailByID(Convert.ToInt64(requestEdit));
                // Same rule as in LoadContactInfo: admins, users whose role is a manager role, and
                // the user the contact is assigned to may edit. Anyone else gets null.
                if (conDe != null && !(bool)user.IS_ADMIN && !RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER && conDe.ASSIGN_TO_ID != user.ID)
                    conDe = null;
            }
            
        }
        #region func
        /// <summary>
        /// Marks the tab whose anchor data-step equals datastep as active on its parent element and
        /// shows only the matching panel. LoadContactInfo calls it once per filled step, so the
        /// last call wins and the furthest step stays visible.
        /// </summary>
        void showStep(string datastep)
        {
            foreach (HtmlAnchor aStep in aStepControls)
            {

                if (aStep.Attributes["data-step"] == datastep)
                {
                    (aStep.Parent as HtmlGenericControl).Attributes["class"] = "active";
                }
                else
                {
                    (aStep.Parent as HtmlGenericControl).Attributes["class"] = "";
                }
            }
            foreach (HtmlGenericControl div in divStepControls)
            {

                if (div.Attributes["data-step"] == datastep)
                {
                    div.Style["display"] = "block";
                }
                else
                {
                    div.Style["display"] = "none";
                }
            }
        }
        /// <summary>
        /// Loads the detail, applies the access rule, then fills each step in order. Each later
        /// step is filled only when the earlier step's answer is yes and its own answer is stored.
        /// At the end it sets the hidden step flags that the save path reads.
        /// </summary>
        private void LoadContactInfo(Int64 ConID)
        {
            conDe = ContactService.GetContactDetailByID(ConID);
            // Example: a non-admin user whose role is not a manager role, with ID 9, opening a
            // contact assigned to ID 7 gets conDe null and sees the error panel.
            if (conDe != null && !(bool)user.IS_ADMIN && !RoleService.GetRoleByID(user.ROLE_ID.Value).IS_MANAGER && conDe.ASSIGN_TO_ID != user.ID)
                conDe = null;
            if (conDe != null)
            {
                txtNotes.Text = conDe.STATUS_NOTE;

                //Appointment
                rbtnAppointmentYes.Checked = conDe.APPOINTMENT.HasValue ? (conDe.APPOINTMENT.Value?true:false) : false;
                // No is checked whenever Yes is not, including when APPOINTMENT was never stored.
                rbtnAppointmentNo.Checked = rbtnAppointmentYes.Checked ? false : true;
                // A No answer shows the reason box and hides Next, since later steps require an
                // appointment.
                if (rbtnAppointmentNo.Checked)
                {
                    divAppointmentNoReason.Style["display"] = "block";
                    btnStep1Next.Style["display"] = "none";
                }
                else
                {
                    divAppointmentNoReason.Style["display"] = "none";
                    btnStep1Next.Style["display"] = "block";
                }
                txtAppointmentNoReason.Text = conDe.NO_APPOINTMENT_REASON;
                // Step 1 is always shown first; the later showStep calls override it when more
                // data exists.
                showStep("1");

                //QuotationIssue
                if (conDe.APPOINTMENT != null && conDe.APPOINTMENT.Value == true && conDe.QUOTATION_ISSUE != null)
                {
                    // Inside this branch APPOINTMENT is true, so the ternary always gives "block"
                    // and the step 2 tab becomes visible.
                    aStep2.Style["display"] = conDe.APPOINTMENT.HasValue ? (conDe.APPOINTMENT.Value ? "block" : "none") : "none";
                rbtnQuotationIssueYes.Checked = conDe.QUOTATION_ISSUE.HasValue ? (conDe.QUOTATION_ISSUE.Value ? true : false) : false;
                rbtnQuotationIssueno.Checked = rbtnQuotationIssueYes.Checked ? false : true;
                if (rbtnQuotationIssueno.Checked)
                {
                    divQINoReason.Style["display"] = "block";
                    btnStep2Next.Style["display"] = "none";
                }
                else
                {
                    divQINoReason.Style["display"] = "none";
                    btnStep2Next.Style["display"] = "block";
                }
                // Item 0 stands for pending and item 1 for rejected, the same meaning
                // getQuotationIssue reads from SelectedValue "0" and "1".
                ddlQINoReason.Items[0].Selected = conDe.QUOTATION_ISSUE_IS_PENDING.HasValue ? (conDe.QUOTATION_ISSUE_IS_PENDING.Value ? true : false) : false;
                ddlQINoReason.Items[1].Selected = conDe.QUOTATION_ISSUE_IS_REJECTED.HasValue ? (conDe.QUOTATION_ISSUE_IS_REJECTED.Value ? true : false) : false;
                ddlQIPendingReason.Items[0].Selected = conDe.QUOTATION_ISSUE_IS_CALL_BACK.HasValue ? (conDe.QUOTATION_ISSUE_IS_CALL_BACK.Value ? true : false) : false;
                ddlQIPendingReason.Items[1].Selected = conDe.QUOTATION_ISSUE_IS_APPOINTMENT.HasValue ? (conDe.QUOTATION_ISSUE_IS_APPOINTMENT.Value ? true : false) : false;
                txtQIRejectedReason.Text = conDe.QUOTATION_ISSUE_REJECTED_RREASON;
                // The pending and rejected reason panels follow the stored flags; an unset flag
                // hides its panel.
                divQIPendingReason.Style["display"] = conDe.QUOTATION_ISSUE_IS_PENDING.HasValue ? (conDe.QUOTATION_ISSUE_IS_PENDING.Value ? "block" : "none") : "none";
                divQIRejectedReason.Style["display"] = conDe.QUOTATION_ISSUE_IS_REJECTED.HasValue ? (conDe.QUOTATION_ISSUE_IS_REJECTED.Value ? "block" : "none") : "none";
                showStep("2");
                }

                    // Deposit Collection
                    if (conDe.QUOTATION_ISSUE != null && conDe.QUOTATION_ISSUE.Value == true)
                    {
                        // Step 3 is filled only once a deposit answer has been stored, even when
                        // the quotation answer is yes.
                        if (conDe.DEPOSIT_COLLECTED != null)
                        {

                            aStep3.Style["display"] = conDe.QUOTATION_ISSUE.HasValue ? (conDe.QUOTATION_ISSUE.Value ? "block" : "none") : "none";

                            rbtnDCYes.Checked = conDe.DEPOSIT_COLLECTED.HasValue ? (conDe.DEPOSIT_COLLECTED.Value ? true : false) : false;
                            rbtnDCNo.Checked = rbtnDCYes.Checked ? false : true;


                            txtDCNoReason.Text = conDe.DEPOSIT_COLLECTED_NO_REASON;
                            rntxtAmount.Value = conDe.DEPOSIT_COLLECTED_AMOUNT;
                            rbtnDCDIIYes.Checked = conDe.DEPOSIT_INVOICE_ISSUE.HasValue ? (conDe.DEPOSIT_INVOICE_ISSUE.Value ? true : false) : false;
                            if (conDe.DEPOSIT_INVOICE_ISSUE == null)
                            {
                                btnStep3Next.Style["display"] = "block";
                                // With no stored invoice answer, Yes is preselected. The Next
                                // display set just above is overridden at the end of this block,
                                // which shows Next only for a stored yes.
                                rbtnDCDIIYes.Checked = true;
                            }
                            rbtnDCDIINo.Checked = rbtnDCDIIYes.Checked ? false : true;
                            txtDCDIINoReason.Text = conDe.NO_DEPOSIT_INVOICE_ISSUE_REASON;


                            divDCNoReason.Style["display"] = rbtnDCYes.Checked ? "none" : "block";
                            divDCAmount.Style["display"] = rbtnDCYes.Checked ? "block" : "none";
                            // The invoice question appears only for a non-zero amount. For
                            // example, an empty amount or 0 hides it, just as getDepositCollection
                            // skips the invoice fields for 0.
                            divDCDII.Style["display"] = rntxtAmount.Value.HasValue ? (rntxtAmount.Value.Value==0?"none":"block") : "none";
                            divDCDIINoReason.Style["display"] = conDe.DEPOSIT_INVOICE_ISSUE.HasValue ? (conDe.DEPOSIT_INVOICE_ISSUE.Value ? "none" : "block") : "none";
                            btnStep3Next.Style["display"] = conDe.DEPOSIT_INVOICE_ISSUE.HasValue ? (conDe.DEPOSIT_INVOICE_ISSUE.Value ? "block" : "none") : "none";

                    showStep("3");
                        }
                    }


                    // Step 4 needs a stored deposit-invoice yes and at least one stored
                    // process-order flag.
                    if (conDe.DEPOSIT_INVOICE_ISSUE != null && conDe.DEPOSIT_INVOICE_ISSUE.Value == true)
                    {
                        // Process Order
                        if (conDe.PROCESS_ORDER_IS_PENDING != null || conDe.PROCESS_ORDER_IS_COMPLETED != null)
                        {
                            aStep4.Style["display"] = conDe.DEPOSIT_INVOICE_ISSUE.HasValue ? (conDe.DEPOSIT_INVOICE_ISSUE.Value ? "block" : "none") : "none";
                            ddlPOStatus.Items[0].Selected = conDe.PROCESS_ORDER_IS_PENDING.HasValue ? (conDe.PROCESS_ORDER_IS_PENDING.Value ? true : false) : false;
                            ddlPOStatus.Items[1].Selected = conDe.PROCESS_ORDER_IS_COMPLETED.HasValue ? (conDe.PROCESS_ORDER_IS_COMPLETED.Value ? true : false) : false;
                            divPOPendingDate.Style["display"] = ddlPOStatus.Items[0].Selected ? "block" : "none";
                            dpPOPendingDate.SelectedDate = conDe.PROCESS_ORDER_PENDING_DATE;
                            divPOFullII.Style["display"] = ddlPOStatus.Items[1].Selected ? "block" : "none";
                            
                            // Unlike the other answers, an unset full-invoice answer defaults to
                            // Yes.
                            rbtnPOFullIIYes.Checked = conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.HasValue ? (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value ? true : false) : true;
                            rbtnPOFullIINo.Checked = rbtnPOFullIIYes.Checked ? false : true;

                            // Next appears only when the order is completed and the full invoice
                            // was issued, the condition for reaching payment.
                            btnStep4Next.Style["display"] = ddlPOStatus.Items[1].Selected && rbtnPOFullIIYes.Checked ? "block" : "none";
                            showStep("4");
                        }
                    }



                            
                            // Step 5 needs a stored full-invoice yes and a stored payment answer.
                            if (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE != null && conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value == true)
                            {
                                // Payment 
                                if (conDe.PAYMENT_COLLECTION != null )
                                {
                                    aStep5.Style["display"] = conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.HasValue ? (conDe.PROCESS_ORDER_FULL_INVOICE_ISSUE.Value ? "block" : "none") : "none";

                                    rbtnPaidYes.Checked = conDe.PAYMENT_COLLECTION.HasValue ? (conDe.PAYMENT_COLLECTION.Value ? true : false) : false;
                                    
                                    rbtnPaidNo.Checked = rbtnPaidYes.Checked ? false : true;
                                    divPaidNoReason.Style["display"] = rbtnPaidNo.Checked ? "block" : "none";
                                    txtPaidNoReason.Text = conDe.PAYMENT_COLLECTION_NO_REASON;                            
                                    // Done appears only for a paid answer; a No shows the reason
                                    // box instead.
                                    btnStep5Done.Style["display"] = rbtnPaidYes.Checked ? "block" : "none";
                                    showStep("5");
                                }
                            }
            
            // Each visible tab sets the previous step's flag to "1". For example, a visible step 3
            // tab sets hdntxtNextStep2Clicked, which lets getDepositCollection build a record on
            // save.
            if(aStep2.Style["display"]=="block"){
                hdntxtNextStep1Clicked.Value = "1";
            }

            if(aStep3.Style["display"]=="block"){
                hdntxtNextStep2Clicked.Value = "1";
            }
            if(aStep4.Style["display"]=="block"){
                hdntxtNextStep3Clicked.Value = "1";
            }
            if(aStep5.Style["display"]=="block"){
                hdntxtNextStep4Clicked.Value = "1";
            }
                
            }
            else
            {
                // Missing record or failed access rule: the form is hidden and the error panel is
                // shown.
                divContent.Style["display"] = "none";
                divError.Style["display"] = "block";
            }
            
        }
        /// <summary>
        /// Builds the payment record only when the full invoice was issued and step 5 was reached.
        /// IS_CLOSE_CASE copies the paid answer, so a paid contact is closed.
        /// </summary>
        private PAYMENT_COLLECTIONS getPaymentCollection(bool poFullIIYes)
        {
            PAYMENT_COLLECTIONS paymentCollectionDe = null;
            if (poFullIIYes && hdntxtNextStep4Clicked.Value == "1")
            {
                paymentCollectionDe = new PAYMENT_COLLECTIONS();
                paymentCollectionDe.PAYMENT_COLLECTION = rbtnPaidYes.Checked;
                paymentCollectionDe.NO_REASON = paymentCollectionDe.PAYMENT_COLLECTION.Value ? null : txtPaidNoReason.Text.Trim();
                paymentCollectionDe.IS_CLOSE_CASE = paymentCollectionDe.PAYMENT_COLLECTION;
            }
            return paymentCollectionDe;
        }
        /// <summary>
        /// Builds the process-order record only when the deposit invoice was issued and step 4 was
        /// reached. The pending date is kept only for pending, and FULL_INVOICE_ISSUE is set only
        /// for completed.
        /// </summary>
        private PROCESS_ORDERS getProcessOrder(bool dcDIIYes)
        {
            PROCESS_ORDERS processOrderDe = null;
            if (dcDIIYes && hdntxtNextStep3Clicked.Value == "1")
            {
                processOrderDe = new PROCESS_ORDERS();
                processOrderDe.IS_PENDING = ddlPOStatus.SelectedValue == "0" ? true : false;
                // For a completed order PENDING_DATE is null, whatever the date picker holds.
                processOrderDe.PENDING_DATE = processOrderDe.IS_PENDING.Value ? dpPOPendingDate.SelectedDate : null;
                processOrderDe.IS_COMPLETED = ddlPOStatus.SelectedValue == "1" ? true : false;
                // A pending order leaves FULL_INVOICE_ISSUE unset, so UpdateSalesPipeline passes
                // false to getPaymentCollection and no payment record is built.
                if (processOrderDe.IS_COMPLETED.Value)
                {
                    processOrderDe.FULL_INVOICE_ISSUE = rbtnPOFullIIYes.Checked;
                }
            }
            return processOrderDe;
        }
        /// <summary>
        /// Builds the deposit record only when the quotation was issued and step 3 was reached. The
        /// amount is kept only when the deposit was collected.
        /// </summary>
        private DEPOSIT_COLLECTIONS getDepositCollection(bool qissYes)
        {
            DEPOSIT_COLLECTIONS dcDe = null;
            if (qissYes && hdntxtNextStep2Clicked.Value == "1")
            {
                dcDe = new DEPOSIT_COLLECTIONS();
                dcDe.DEPOSIT_COLLECTED = rbtnDCYes.Checked;
                dcDe.NO_REASON = dcDe.DEPOSIT_COLLECTED.Value ? null : txtDCNoReason.Text.Trim();
                dcDe.AMOUNT = dcDe.DEPOSIT_COLLECTED.Value ? rntxtAmount.Value : null;

                if (dcDe.DEPOSIT_COLLECTED.Value)
                {
                    if (dcDe.AMOUNT != null)
                    {
                        // Example: collected with amount 0 leaves DEPOSIT_INVOICE_ISSUE null, so
                        // the final step stays "31" and no process order follows.
                        if (dcDe.AMOUNT.Value != 0)
                        {
                            dcDe.DEPOSIT_INVOICE_ISSUE = rbtnDCDIIYes.Checked;
                            dcDe.NO_DEPOSIT_INVOICE_ISSUE_REASON = dcDe.DEPOSIT_INVOICE_ISSUE.Value ? null : txtDCDIINoReason.Text.Trim();
                        }
                    }
                }
            }
            return dcDe;
        }

        /// <summary>
        /// Builds the quotation record only when the appointment answer is yes and step 2 was
        /// reached; otherwise it returns null and the chain stops.
        /// </summary>
        private QUOTATION_ISSUES getQuotationIssue(bool appointment)
        {
            QUOTATION_ISSUES quotationIssueDe = null;
            if (appointment && hdntxtNextStep1Clicked.Value == "1")
            {
                quotationIssueDe = new QUOTATION_ISSUES();
                quotationIssueDe.QUOTATION_ISSUE = rbtnQuotationIssueYes.Checked;
                // Pending, rejected and their reasons are recorded only for a No answer; a Yes
                // leaves them unset.
                if (quotationIssueDe.QUOTATION_ISSUE.Value == false)
                {
                    quotationIssueDe.IS_PENDING = ddlQINoReason.SelectedValue == "0" ? true : false;
                    quotationIssueDe.IS_REJECTED = ddlQINoReason.SelectedValue == "1" ? true : false;
                    if (quotationIssueDe.IS_REJECTED.Value)
                    {
                        quotationIssueDe.REJECTED_REASON = txtQIRejectedReason.Text.Trim();
                    }
                    if (quotationIssueDe.IS_PENDING.Value)
                    {
                        quotationIssueDe.IS_CALL_BACK = ddlQIPendingReason.SelectedValue == "0" ? true : false;
                        quotationIssueDe.IS_APPOINTMENT = ddlQIPendingReason.SelectedValue == "1" ? true : false;
                    }
                }
            }
            return quotationIssueDe;
        }
        /// <summary>
        /// Loads the contact, refreshes its notes and dates, then builds the step records in order.
        /// Each builder gets the previous record's yes answer, so a null at one step makes every
        /// later record null. STATUS_FINAL_STEP ends as the last step built.
        /// </summary>
        private int UpdateSalesPipeline()
        {
            // Update ContactDe
            CONTACT contactDe = ContactService.GetContactByID(conDe.CONTACT_ID);
            // The saved ID comes from the ContactID query string, not from the loaded contact.
            contactDe.ID = Convert.ToInt64(requestEdit);
            DateTime now = DateTime.Now;
            // DATE_ENTERED is copied from the detail record; DATE_MODIFIED is this save's time.
            contactDe.DATE_ENTERED = conDe.DATE_ENTERED;
            contactDe.DATE_MODIFIED = now;
            contactDe.STATUS_NOTE = txtNotes.Text;


            APPOINTMENT appointmentDe = null;
            QUOTATION_ISSUES quotationIssueDe = null;
            DEPOSIT_COLLECTIONS dcDe = null;
            PROCESS_ORDERS processOrderDe = null;
            PAYMENT_COLLECTIONS paymentCollectionDe = null;



            //// appointment             
            appointmentDe = new APPOINTMENT();
            appointmentDe.APPOINTMENT1 = rbtnAppointmentYes.Checked;
            appointmentDe.NO_REASON = rbtnAppointmentYes.Checked ? null : txtAppointmentNoReason.Text.Trim();
            // Example trace: appointment yes, quotation yes, deposit collected with amount 500 and
            // invoice answered gives "32". A built process-order record raises it to "4", and a
            // payment record to "5".
            contactDe.STATUS_FINAL_STEP = "1";
            quotationIssueDe = getQuotationIssue(appointmentDe.APPOINTMENT1.Value);
            if (quotationIssueDe != null)
            {
                contactDe.STATUS_FINAL_STEP = "2";
            }
            // A quotation No still produces a record, but it passes false here, so
            // getDepositCollection returns null.
            dcDe = quotationIssueDe != null ? getDepositCollection(quotationIssueDe.QUOTATION_ISSUE.Value) : null;
            // Deposit Collection
            if (dcDe != null)
            {
                contactDe.STATUS_FINAL_STEP = "31";
                if (dcDe.DEPOSIT_INVOICE_ISSUE != null)
                {
                    contactDe.STATUS_FINAL_STEP = "32";
                }
            }
            // HasValue is checked because DEPOSIT_INVOICE_ISSUE stays null when no deposit was
            // collected or the amount is 0.
            processOrderDe = dcDe != null ? getProcessOrder(dcDe.DEPOSIT_INVOICE_ISSUE.HasValue && dcDe.DEPOSIT_INVOICE_ISSUE.Value) : null;
            // Process Order
            if (processOrderDe != null)
            {
                contactDe.STATUS_FINAL_STEP = "4";
            }
            // FULL_INVOICE_ISSUE is null unless the order was completed, and that counts as false
            // here.
            paymentCollectionDe = processOrderDe != null ? getPaymentCollection(processOrderDe.FULL_INVOICE_ISSUE.HasValue && processOrderDe.FULL_INVOICE_ISSUE.Value) : null;
            // Payment 
            if (paymentCollectionDe != null)
            {
                contactDe.STATUS_FINAL_STEP = "5";
            }
            // The service's result is returned unchanged; btnSave_ServerClick treats only 1 as
            // success.
            return ContactService.UpdateContact(contactDe, appointmentDe, quotationIssueDe, dcDe, processOrderDe, paymentCollectionDe);
        }
        #endregion



        /// <summary>
        /// A null conDe (missing record or failed access rule on this postback) gives 0 without
        /// calling the service and falls through to the alert.
        /// </summary>
        protected void btnSave_ServerClick(object sender, EventArgs e)
        {
            int result = conDe == null ? 0 : UpdateSalesPipeline();
            if (result == 1)
            {
                // The client load handler calls closeWin once, then removes itself so later
                // partial-page loads do not call it again.
                string script = "function f(){closeWin(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "key", script, true);
            }
            else
            {
                // Every result other than 1, including the 0 for a null conDe, shows the same
                // alert.
                System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "", "alert('Can not update salespipeline !');", true);
            }
        }
    }
}
