// The agency questionnaire's submission, shown on the work plan status page.

function getAgencyQuestionnaireSubmissionHtml(agencyQuestionnaireStatusViewModel, readonly) {
    let available = agencyQuestionnaireStatusViewModel.submissionAvailable && !readonly;
    let html = '<br /><div><label for="agencyQuestionnaireApprovalInitials">Approval Initials:&nbsp;</label>';
    html += '<input type="text" id="agencyQuestionnaireApprovalInitials" style="width: 50px" oninput="$(\'#btnSubmitAgencyQuestionnaire\').prop(\'disabled\', !this.value.trim())"' + (available ? '' : ' disabled') + ' /></div>';
    html += '<div>By entering my initials and clicking \'Submit Agency Questionnaire\', I verify this information is current and accurate for my agency.</div>';
    if (!agencyQuestionnaireStatusViewModel.submissionAvailable) {
        html += '<div><b>Submission Unavailable: </b>' + $('<div>').text(agencyQuestionnaireStatusViewModel.submissionUnavailableReason || '').html() + '</div>';
    }
    html += '<div><br /><input type="button" class="submit-button" disabled id="btnSubmitAgencyQuestionnaire" onclick="submitAgencyQuestionnaire()" value="Submit Agency Questionnaire" /></div>';
    return html;
}

function submitAgencyQuestionnaire() {
    showMasterPageConfirmationPopup('Are you sure you want to Submit the Agency Questionnaire?', function () {
        showMasterPageLoadingwheel();
        coposApiRequest('POST', '/AgencyQuestionnaire/SubmitAgencyQuestionnaire', { reportId: getCookie('selectedReportId'), workTypeId: getSelectedWorkTypeId() })
            .done(model => {
                hideMasterPageLoadingWheel();
                $('#agencyQuestionnaireSubmissionContainer').html(getAgencyQuestionnaireSubmissionHtml(model, false));
                showMasterPagePopup('Agency Questionnaire Submitted Successfully');
            });
    });
}
