// The CSBG work plan pages: the community action plan section, saving, and the work plan submission.

function renderCommunityActionPlan(containerId, onRendered) {
    let data = { reportId: getCookie('selectedReportId'), agencyId: getCookie('selectedAgencyId'), userLoginGuid: getCookie('utoken') };
    coposApiRequest('POST', '/WorkPlan/GetCommunityActionPlanViewModel', data).done(model => {
        let $container = $('#' + containerId).empty();
        $container.append($('<div class=work-plan-contract>').text('Contract ' + (model.contractNumber || '') + (model.contractStartDate ? ', starting ' + getDateShortString(model.contractStartDate) : '')));
        let $table = $('<table class=work-plan-table><thead><tr><th></th><th>Identified Need</th><th>Existing Program</th><th>Funded Program</th></tr></thead><tbody></tbody></table>');
        model.answers.forEach(answer => {
            let $row = $('<tr>').attr('data-order', answer.order).append($('<td>').text(answer.order));
            ['identifiedNeed', 'existingProgram', 'fundedProgram'].forEach(field => $row.append($('<td>').append(
                $('<textarea>').addClass(field).attr('aria-label', field + ' ' + answer.order).val(answer[field] || '').on('change', () => _updateCommunityActionPlanAnswer($row)))));
            $table.find('tbody').append($row);
        });
        $container.append($table);
        model.questions.forEach(question => {
            let $answer = $('<textarea class=community-action-plan-question-answer>').attr('id', 'capQuestion' + question.id).val(question.answer || '');
            if (question.characterLimit) $answer.attr('maxlength', question.characterLimit);
            $answer.on('change', () => coposApiRequest('POST', '/WorkPlan/UpdateCommunityActionPlanQuestionAnswer',
                { communityActionPlanQuestionId: question.id, answer: $answer.val(), userLoginGuid: getCookie('utoken') }));
            $container.append($('<div class=community-action-plan-question>')
                .append($('<label>').attr('for', 'capQuestion' + question.id).text(question.text)).append('<br />').append($answer));
        });
        if (model.readonly) {
            $container.find('textarea').attr('disabled', 'disabled');
        } else {
            $('#btnSave, #btnSaveAndContinue').removeAttr('disabled');
            $('#communityActionPlanWorkPlanStatusLink').show();
        }
        renderWorkPlanSendBackForm(model.workPlanSendBackModel, '/WorkPlan/AddCommunityActionPlanComments');
        if (onRendered) onRendered();
    });
}

function _updateCommunityActionPlanAnswer($row) {
    coposApiRequest('POST', '/WorkPlan/UpdateCommunityActionPlanAnswer', {
        reportId: getCookie('selectedReportId'), order: $row.attr('data-order'), userLoginGuid: getCookie('utoken'),
        identifiedNeed: $row.find('.identifiedNeed').val(), existingProgram: $row.find('.existingProgram').val(), fundedProgram: $row.find('.fundedProgram').val()
    });
}

// An answer row with a program but no identified need is marked until the need is filled in.
function showRequiredIdentifiedNeedAnswers(communityActionPlanViewModel) {
    (communityActionPlanViewModel ? communityActionPlanViewModel.answers : []).forEach(answer => {
        let required = !answer.identifiedNeed && (answer.existingProgram || answer.fundedProgram);
        $('tr[data-order="' + answer.order + '"] .identifiedNeed').toggleClass('required-answer', !!required);
    });
}

function processSaveWorkPlanViewModel(saveWorkPlanViewModel, sectionName, redirectUrl) {
    if (!saveWorkPlanViewModel.isValid) {
        showMasterPagePopup((saveWorkPlanViewModel.messages || []).join('\n'), sectionName + ' Not Saved');
    } else if (redirectUrl) {
        window.location.href = redirectUrl;
    } else {
        showMasterPagePopup(sectionName + ' Saved Successfully');
    }
}

// Keeps the save buttons (#sticker) in view while #RightContent scrolls.
function SetStickySave() {
    let top = $('#sticker').offset().top;
    $('#RightContent').scroll(function () {
        $('#sticker').toggleClass('stick', $('#RightContent').scrollTop() >= top);
    });
}

function getWorkPlanSubmissionHtml(workPlanStatusViewModel, readonly) {
    let available = workPlanStatusViewModel.submissionAvailable && !readonly;
    let html = '<br /><div><label for="workPlanApprovalInitials">Approval Initials:&nbsp;</label>';
    html += '<input type="text" id="workPlanApprovalInitials" style="width: 50px" oninput="$(\'#btnSubmitWorkPlanToMelbenex\').prop(\'disabled\', !this.value.trim())"' + (available ? '' : ' disabled') + ' /></div>';
    html += '<div>By entering my initials and clicking \'Submit Work Plan to MELBENEX\', I verify the current agency funding amounts are complete and accurate.</div>';
    if (!workPlanStatusViewModel.submissionAvailable) {
        html += '<div><b>Submission Unavailable: </b>' + $('<div>').text(workPlanStatusViewModel.submissionUnavailableReason || '').html() + '</div>';
    }
    html += '<div><br /><input type="button" class="submit-button" disabled id="btnSubmitWorkPlanToMelbenex" onclick="submitWorkPlan()" value="Submit Work Plan to MELBENEX" /></div>';
    return html;
}

// The submitted work plan is printed into the agency's documents (its prior work plans), as a
// processed production plan is (WapBudgetEntry); the window is opened before the request, as a
// window opened in its callback would be blocked.
function submitWorkPlan() {
    showMasterPageConfirmationPopup('Are you sure you want to Submit the Work Plan?', function () {
        let win = window.open('', '', 'width=1,height=1');
        win.document.write('<html><head><title>COPOS</title></head><body><p>Generating the Work Plan document, please wait...</p></body></html>');
        showMasterPageLoadingwheel();
        coposApiRequest('POST', '/WorkPlan/SubmitWorkPlan', { reportId: getCookie('selectedReportId'), userLoginGuid: getCookie('utoken') })
            .done(() => {
                win.location = GetCoposBaseUrl() + '/Auth/PrintReport?fullWorkPlan=true&attachCommunityActionPlanDocuments=true&workPlanForOsDocuments=true&isWorkPlanSubmission=true&agencyId=' + getCookie('selectedAgencyId');
                let interval = setInterval(function () {
                    if (getCookie('generatedReportFilename')) {
                        clearInterval(interval);
                        eraseCookie('generatedReportFilename');
                        win.close();
                        hideMasterPageLoadingWheel();
                        showMasterPagePopup('Work Plan Submitted Successfully', '', true);
                    }
                }, 200);
            });
    });
}
