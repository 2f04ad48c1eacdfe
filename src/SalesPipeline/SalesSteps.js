// The sales steps of AddNewContact, EditContact and EditSalesPipeline: tabs aStep1..5 over panels divStep1..5,
// the yes/no pairs and reason boxes, and the Next buttons that open the following step.
function stepEl(id) { return document.getElementById(id) || document.querySelector('[id$="_' + id + '"]'); }
function showEl(id, show) { var e = stepEl(id); if (e) e.style.display = show ? 'block' : 'none'; }
function isChecked(id) { var e = stepEl(id); return !!(e && e.checked); }
function showStep(n) {
    for (var i = 1; i <= 5; i++) {
        showEl('divStep' + i, i == n);
        stepEl('aStep' + i).parentNode.className = i == n ? 'active' : '';
    }
    return false;
}
function nextStep(n) {
    stepEl('hdntxtNextStep' + n + 'Clicked').value = '1';
    showEl('aStep' + (n + 1), true);
    return showStep(n + 1);
}
function refreshSteps() {
    var status = stepEl('ddlStatus');
    if (status) showEl('divContactedProcess', status.value == '1');
    showEl('divAppointmentNoReason', isChecked('rbtnAppointmentNo'));
    showEl('btnStep1Next', isChecked('rbtnAppointmentYes'));
    var qi = stepEl('ddlQINoReason').value;
    showEl('divQINoReason', isChecked('rbtnQuotationIssueno'));
    showEl('divQIPendingReason', qi == '0');
    showEl('divQIRejectedReason', qi == '1');
    showEl('btnStep2Next', isChecked('rbtnQuotationIssueYes'));
    var dc = isChecked('rbtnDCYes'), dii = dc && (parseFloat(stepEl('rntxtAmount').value) || 0) != 0;
    showEl('divDCNoReason', isChecked('rbtnDCNo'));
    showEl('divDCAmount', dc);
    showEl('divDCDII', dii);
    showEl('divDCDIINoReason', dii && isChecked('rbtnDCDIINo'));
    showEl('btnStep3Next', dii && isChecked('rbtnDCDIIYes'));
    var po = stepEl('ddlPOStatus').value;
    showEl('divPOPendingDate', po == '0');
    showEl('divPOFullII', po == '1');
    showEl('btnStep4Next', po == '1' && isChecked('rbtnPOFullIIYes'));
    showEl('divPaidNoReason', isChecked('rbtnPaidNo'));
    showEl('btnStep5Done', isChecked('rbtnPaidYes'));
}
window.addEventListener('load', function () {
    for (var n = 1; n <= 4; n++)
        if (stepEl('hdntxtNextStep' + n + 'Clicked').value == '1') showEl('aStep' + (n + 1), true);
    refreshSteps();
});
