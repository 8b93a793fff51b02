// Helpers the pages share. The pages load jQuery before this file.

const workTypeEnum = { CSBG: 1, WAP: 2 };
const vehicleEquipmentConditionEnum = { Excellent: 1, Good: 2, Fair: 3, Poor: 4, Other: 5 };
const SESSION_STORAGE_KEYS = { WorkPlanProcessedAgencyName: 'WorkPlanProcessedAgencyName' };

// ---- API requests: "/Controller/Action" goes to <baseUrl>/api/Controller/Action ----

function GetCoposBaseUrl() {
    return getCookie('baseUrl') || '';
}

function coposApiRequest(verb, url, data, sendAsJson) {
    return $.ajax({
        type: verb,
        url: GetCoposBaseUrl() + '/api' + url,
        data: sendAsJson ? JSON.stringify(data) : data,
        contentType: sendAsJson ? 'application/json' : 'application/x-www-form-urlencoded; charset=UTF-8'
    });
}

function coposApiRequestWithAttachedFile(verb, url, formData) {
    return $.ajax({ type: verb, url: GetCoposBaseUrl() + '/api' + url, data: formData, processData: false, contentType: false });
}

// ---- cookies, query string, session ----

// An absent cookie reads as '', so a query string built from it carries an empty value, not "null".
function getCookie(name) {
    let match = document.cookie.split('; ').find(c => c.split('=')[0] == name);
    return match ? decodeURIComponent(match.substring(name.length + 1)) : '';
}

function eraseCookie(name) {
    document.cookie = name + '=; expires=Thu, 01 Jan 1970 00:00:00 GMT; path=/';
}

// Erases the session's cookies; baseUrl is the site's address, not part of a session.
function eraseCookies() {
    document.cookie.split('; ').map(c => c.split('=')[0]).filter(n => n && n != 'baseUrl').forEach(eraseCookie);
}

function KillSession() {
    eraseCookies();
    sessionStorage.clear();
}

function isMasquerading() {
    return getCookie('isMasquerading') == 'true';
}

function getSelectedWorkTypeId() {
    return getCookie('selectedWorkTypeId');
}

function getParameterByName(name) {
    return new URLSearchParams(window.location.search).get(name);
}

function getBooleanParameterByName(name) {
    return (getParameterByName(name) || '').toLowerCase() == 'true';
}

function getSessionStorageItem(key) {
    return sessionStorage.getItem(key);
}

function removeSessionStorageItem(key) {
    sessionStorage.removeItem(key);
}

function getBrowserAndVersion() {
    let ua = navigator.userAgent;
    let match = ua.match(/(Edg|OPR|Firefox|Chrome|Safari)\/([\d.]+)/);
    return match ? match[1] + ' ' + match[2] : ua;
}

// ---- master page popups and loading wheel (elements in _Layout) ----

function showMasterPageLoadingwheel(text) {
    $('#masterPageLoadingWheelText').text(text || 'Loading...');
    $('#masterPageLoadingWheel').show();
}

function hideMasterPageLoadingWheel() {
    $('#masterPageLoadingWheel').hide();
}

function showMasterPagePopup(message, title, reloadOnClose) {
    $('#masterPagePopupTitle').text(title || '');
    $('#masterPagePopupMessage').text(message);
    $('#masterPagePopupOk').off('click').on('click', function () {
        $('#masterPagePopup').hide();
        if (reloadOnClose) window.location.reload();
    });
    $('#masterPagePopup').show();
}

function showMasterPageConfirmationPopup(message, onConfirm) {
    $('#masterPageConfirmationMessage').text(message);
    $('#masterPageConfirmationYes').off('click').on('click', function () {
        $('#masterPageConfirmationPopup').hide();
        onConfirm();
    });
    $('#masterPageConfirmationNo').off('click').on('click', () => $('#masterPageConfirmationPopup').hide());
    $('#masterPageConfirmationPopup').show();
}

// ---- navigation (#Navigation in _Layout) ----

function loadNavigation(reportId, agencyId) {
    let data = { reportId: reportId, agencyId: agencyId, currentUrl: window.location.pathname };
    coposApiRequest('GET', '/Navigation/GetNavigation', data).done(model => {
        let $nav = $('<div>');
        $nav.append($('<div class=navigation-user>').text(model.userFullName || ''));
        $nav.append($('<div class=navigation-report>').text([model.agencyName, model.reportName].filter(t => t).join(' - ')));
        (model.mainLinks || []).forEach(l => $nav.append($('<div>').append(getLinkElement({ text: l.text, href: l.url, title: l.tooltip, cssClass: l.isSelected ? 'selected' : '' }))));
        (model.trees || []).forEach(tree => {
            $nav.append($('<div class=navigation-tree>').text(tree.text));
            if (!tree.links || tree.links.length == 0) $nav.append($('<div>').text(tree.emptyText || ''));
            (tree.links || []).forEach(l => $nav.append($('<div class=navigation-sub-link>').append(getLinkElement({ text: l.text, href: l.url, title: l.tooltip, cssClass: l.isSelected ? 'selected' : '' }))));
        });
        $('#Navigation').html($nav);
    });
}

// An alert of another reporting period selects that period before its link opens, so the page
// shows the alert's report.
function openAlertLink(event, alert) {
    if (!alert.reportId || alert.reportId == getCookie('selectedReportId')) return;
    event.preventDefault();
    coposApiRequest('POST', '/Reports/SetSelectedReportId', { reportId: alert.reportId }, true).done(() => window.location.href = alert.linkHref);
}

function getInnerWidth(element) {
    let style = window.getComputedStyle(element);
    return element.clientWidth - parseFloat(style.paddingLeft) - parseFloat(style.paddingRight);
}

// ---- dates and numbers ----

function _pad(n) {
    return String(n).padStart(2, '0');
}

function getDateShortString(value) {
    if (!value) return '';
    let d = new Date(value);
    return _pad(d.getMonth() + 1) + '/' + _pad(d.getDate()) + '/' + d.getFullYear();
}

function getTimeString(value) {
    if (!value) return '';
    let d = new Date(value);
    return (d.getHours() % 12 || 12) + ':' + _pad(d.getMinutes()) + (d.getHours() < 12 ? ' AM' : ' PM');
}

// Date inputs hold yyyy-mm-dd; the APIs send dates as yyyy-mm-ddThh:mm:ss.
function getDateInputValue(elementId, defaultValue) {
    return $('#' + elementId).val() || defaultValue;
}

function setDateInputValue(elementId, value) {
    $('#' + elementId).val(value ? String(value).substring(0, 10) : '');
}

function dateKeypress(sender, event) {
    if (event.key.length == 1 && !/[0-9\/]/.test(event.key)) {
        event.preventDefault();
        return false;
    }
    return true;
}

function numberWithCommas(x) {
    let parts = String(x ?? 0).split('.');
    parts[0] = parts[0].replace(/\B(?=(\d{3})+(?!\d))/g, ',');
    return parts.join('.');
}

function validateDateUsingRegex(value) {
    return /^(0?[1-9]|1[0-2])\/(0?[1-9]|[12]\d|3[01])\/\d{4}$/.test(value);
}

function validateEmailUsingRegex(value) {
    return /^[^\s@]+@[^\s@]+\.[^\s@]+$/.test(value || '');
}

function validatePhoneUsingRegex(value) {
    return /^\(?\d{3}\)?[-. ]?\d{3}[-. ]?\d{4}$/.test(value || '');
}

// ---- input masks: each strips what its field doesn't allow as the user types ----

function _mask(selector, clean) {
    $(selector).on('input', function () {
        let value = clean(this.value);
        if (value != this.value) this.value = value;
    });
}

function MaskTextBoxForNumbersOnly(elementId, allowNegative, maxLength) {
    _mask('#' + elementId, v => {
        let negative = allowNegative && v.startsWith('-');
        v = v.replace(/\D/g, '');
        return (negative ? '-' : '') + (maxLength ? v.substring(0, maxLength) : v);
    });
}

function MaxTextBoxForDecimalNumber(elementId, allowNegative, maxWholeDigits, maxDecimalDigits) {
    _mask('#' + elementId, v => {
        let negative = allowNegative && v.startsWith('-');
        let parts = v.replace(/[^\d.]/g, '').split('.');
        let result = parts[0].substring(0, maxWholeDigits);
        if (parts.length > 1) result += '.' + parts.slice(1).join('').substring(0, maxDecimalDigits);
        return (negative ? '-' : '') + result;
    });
}

function MaskTextBoxForAlphaNumericWithHyphenAndSpaces(elementId, upperCase, maxLength) {
    _mask('#' + elementId, v => {
        v = v.replace(/[^A-Za-z0-9 \-]/g, '');
        if (upperCase) v = v.toUpperCase();
        return maxLength ? v.substring(0, maxLength) : v;
    });
}

// Phone numbers show as (999) 999-9999.
function MaskTextBoxesWithCssClassForPhoneNumber(cssClass) {
    _mask('.' + cssClass, v => {
        let d = v.replace(/\D/g, '').substring(0, 10);
        if (d.length > 6) return '(' + d.substring(0, 3) + ') ' + d.substring(3, 6) + '-' + d.substring(6);
        if (d.length > 3) return '(' + d.substring(0, 3) + ') ' + d.substring(3);
        return d;
    });
}

// ---- element builders ----

function _withTooltip($element, tippy) {
    return tippy ? $element.attr('data-tooltip', tippy) : $element;
}

function getLinkElement(o) {
    let $a = $('<a>').text(o.text ?? '').addClass(o.cssClass || '');
    if (o.href) $a.attr('href', o.href);
    if (o.target) $a.attr('target', o.target);
    if (o.title) $a.attr('title', o.title);
    if (o.onClickEvent) $a.on('click', o.onClickEvent);
    return $a;
}

function getIconElement(o) {
    let $i = _withTooltip($('<i tabindex=0>').addClass(o.cssClass), o.tippy);
    return o.onClickEvent ? $i.on('click', o.onClickEvent) : $i;
}

function getInputElement(o) {
    let $input = $('<input>').attr('type', o.type).val(o.value ?? '');
    if (o.ariaLabel) $input.attr('aria-label', o.ariaLabel);
    return o.onClickEvent ? $input.on('click', o.onClickEvent) : $input;
}

function getLabelElement(o) {
    return $('<label>').text(o.text ?? '');
}

function getSpanElement(o) {
    return _withTooltip($('<span>').text(o.text ?? '').addClass(o.cssClass || ''), o.tippy);
}

function getTableCellElement(o) {
    let $td = _withTooltip($('<td>').text(o.contents ?? '').addClass(o.cssClass || ''), o.tippy);
    if (o.style) $td.attr('style', o.style);
    if (o.width) $td.css('width', o.width);
    return $td;
}

function getDropdownOptionElement(o) {
    return $('<option>').val(o.value ?? '').text(o.text ?? '');
}

// Elements marked add-tippy-tooltip show their data-tooltip text on hover.
function AddToolTips() {
    $('.add-tippy-tooltip[data-tooltip]').each(function () {
        $(this).attr('title', $(this).attr('data-tooltip'));
    });
}

// ---- documents and reports ----

function downloadOsDocument(documentId) {
    window.location.href = GetCoposBaseUrl() + '/api/OsDocument/DownloadOsDocument?documentId=' + encodeURIComponent(documentId)
        + '&userLoginGuid=' + encodeURIComponent(getCookie('utoken') || '');
}

// A /Auth/PrintReport window opened just before this call writes the file it generated into the
// generatedReportFilename cookie; the file is then downloaded from here.
function downloadGeneratedReport() {
    let interval = setInterval(function () {
        let filename = getCookie('generatedReportFilename');
        if (filename) {
            clearInterval(interval);
            eraseCookie('generatedReportFilename');
            window.location.href = GetCoposBaseUrl() + '/api/ReportGeneration/DownloadGeneratedReport?filename=' + encodeURIComponent(filename)
                + '&userLoginGuid=' + encodeURIComponent(getCookie('utoken') || '');
        }
    }, 200);
}

function _requestReport(query) {
    window.open(GetCoposBaseUrl() + '/Auth/PrintReport?' + $.param(query), '', 'width=1,height=1');
    downloadGeneratedReport();
}

function requestProductionPlanReport(productionPlanId, agencyId, productionPlanForOSDocuments, email, budgetOnly) {
    _requestReport({ productionPlanId: productionPlanId, agencyId: agencyId, productionPlanForOSDocuments: productionPlanForOSDocuments, email: email, budgetOnly: budgetOnly });
}

function requestAdditionalFundingReport(productionPlanId, discretionaryRequestId, forOsDocuments, budgetOnly, email) {
    _requestReport({ productionPlanId: productionPlanId, discretionaryRequestId: discretionaryRequestId, forOsDocuments: forOsDocuments, budgetOnly: budgetOnly, email: email });
}

function getProcessProductionPlanDocHtml() {
    return '<html><head><title>COPOS</title></head><body><p>Generating the Production Plan document, please wait...</p></body></html>';
}

// "Download PDF Full Page": the page's list, with the page's styles, made into a PDF file by the
// ReportGeneration API and downloaded.
function _printElement(selector, filename) {
    let form = new FormData();
    form.append('html', '<html><head><title>' + document.title + '</title>' + $('style').get().map(s => s.outerHTML).join('') + '</head><body>' + $(selector).html() + '</body></html>');
    form.append('filename', filename);
    form.append('pageOrientation', 'Landscape');
    coposApiRequestWithAttachedFile('POST', '/ReportGeneration/GenerateReportFromHtml', form).done(generatedFilename => {
        document.cookie = 'generatedReportFilename=' + encodeURIComponent(generatedFilename) + '; path=/';
        downloadGeneratedReport();
    });
}

function downloadReviewAgencyWorkPlansPage() {
    _printElement('#divWorkPlans', 'Review Agency Work Plans');
}

function downloadReviewAgencyDiscretionaryRequestsPage() {
    _printElement('#divDiscretionaryRequests', 'Review Agency Discretionary Requests');
}

// Shows one .panel and marks the .panel-button that chose it.
function showPanel(panelId, sender) {
    $('.panel').hide();
    $('#' + panelId).show();
    $('.panel-button').removeClass('selected');
    $(sender).addClass('selected');
}
