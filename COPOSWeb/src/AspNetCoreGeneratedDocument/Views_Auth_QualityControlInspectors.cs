/*
 * Renders the Quality Control Inspector management page as one Razor view. It writes a moment.js
 * script tag and a stylesheet link through tag helpers, then inline styles, an inline script and
 * static HTML. No server model is read. In the browser, the script fetches a view model from the
 * QualityControlInspector endpoints, fills an active table and a disposed table, and drives a
 * popup form for adding or editing an inspector. Three script globals carry state between handlers
 * (the loaded model, the id being edited and whether Save was pressed), and each successful save,
 * dispose or restore reloads the model and redraws both tables.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Hosting;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using System.Text.Encodings.Web;
    using Microsoft.Extensions.Configuration;
    /// <summary>
    /// The Identifier metadata ties this class to the view path that MVC uses to find and run it
    /// for the Auth QualityControlInspectors view.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Auth/QualityControlInspectors.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_QualityControlInspectors : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Static attribute values are built once and shared by every render; HtmlString keeps
        /// "text/javascript" from being HTML-encoded again when written.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", new global::Microsoft.AspNetCore.Html.HtmlString("text/javascript"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The "~/" prefix is resolved against the app's base path during rendering, and the script
        /// tag helper reads its Src from this attribute's Value.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", "~/js/moment.js", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("rel", new global::Microsoft.AspNetCore.Html.HtmlString("stylesheet"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Same pattern as the script src: LinkTagHelper takes Href from this Value, so changing
        /// the path here changes both the written attribute and the file that is versioned.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("href", "~/css/table-formatting.css", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0649
        /// <summary>
        /// Holds the context of the tag helper element currently being rendered; it is replaced on
        /// each Begin and restored on each End in ExecuteAsync.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0649
        /// <summary>
        /// One runner instance is reused for both tag helper elements on the page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Backing field for the lazily created scope manager; it stays null until the first
        /// element begins.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Created on first use so the manager is bound to this page's
                // StartTagHelperWritingScope and EndTagHelperWritingScope, which let tag helpers
                // capture child content into a buffer instead of the response.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// These helper fields get fresh instances from CreateTagHelper for each element, so
        /// properties set on one element do not carry over to the next.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page top to bottom: the script element, a line break, the link element, then
        /// the literal styles, script and markup. Each tag helper element follows the same order:
        /// Begin, create and register helpers, set attributes and properties, run, fill content if
        /// untouched, write, End. Begin and End must stay paired, or later writes go into the wrong
        /// scope.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The empty async body means the script element has no child content;
            // StartTagAndEndTag keeps a separate closing tag, which browsers need for script.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a591994230219e240261835a407a43b9a58928fd6cd0c9599f346c71be8c94be4773", async() => {
            }
            );
            // UrlResolutionTagHelper is registered alongside ScriptTagHelper so the "~/" path is
            // turned into an app-relative URL.
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // The property is set from the same attribute object that is then added as a tag
            // helper attribute, so the value the helper uses and the value recorded on the element
            // stay identical.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // AppendVersion makes the helper add a file-version query string to the src, so
            // browsers fetch a new copy when moment.js changes; the matching asp-append-version
            // attribute is recorded with the same value.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs every registered helper against the context; the helpers rewrite the output
            // attributes here, before anything is written.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no helper replaced the content, SetOutputContentAsync runs the element's
            // child-content callback so the output still gets its body, which is empty here.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End closes this element's scope and returns the enclosing element's context, of
            // which there is none at page level.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            // SelfClosing renders the stylesheet link as a single tag with no body.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("link", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a591994230219e240261835a407a43b9a58928fd6cd0c9599f346c71be8c94be6813", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            // LinkTagHelper reads Href from the attribute value; rel="stylesheet" was added just
            // before as a plain HTML attribute that passes through unchanged.
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href = (string)__tagHelperAttribute_3.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_3);
            // As with the script, the version query string lets browsers refresh
            // table-formatting.css after it changes.
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Closes the link scope; every following write is plain literal text with no tag
            // helpers.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The styles center QciContainer at 90% width and color error labels and an over-limit
            // counter red. The script declares the three shared globals. On document ready it
            // loads content and passes QciNo to MaskTextBoxForNumbersOnly. It also binds input on
            // text fields and change on selects to add the 'dirty' class and revalidate, so
            // showValidationMessage can tell a touched field from an untouched one.
            WriteLiteral("\r\n<style type=\"text/css\">\r\n    #QciContainer {\r\n        margin: 0 auto;\r\n        width: 90%;\r\n    }\r\n\r\n    .old-formatted-table {\r\n        width: 100%;\r\n    }\r\n\r\n    .error-label {\r\n        color: #EE0000;\r\n    }\r\n\r\n    .char-count.over-max-length {\r\n        color: #EE0000;\r\n    }\r\n\r\n\r\n    #QciFieldSet {\r\n        border: none;\r\n        padding: 0;\r\n    }\r\n</style>\r\n<script type=\"text/javascript\">\r\n    let qciSaveButtonClicked = false;\r\n    let selectedQciId = null;\r\n    let model = null;\r\n    $(document).ready(function () {\r\n        loadQciContent();\r\n\r\n        MaskTextBoxForNumbersOnly('QciNo');\r\n\r\n        //validate and add \'dirty\' class to form inputs/dropdowns when they are modified\r\n        $(\'#QciFieldSet input, #QciFieldSet textarea\').bind(\'input\', function () {\r\n            $(this).addClass(\'dirty\');\r\n            validateQci();\r\n        })\r\n        $(\'#QciFieldSet select\').bind(\'change\', function () {\r\n            $(this).addClass(\'dirty\');\r\n            validateQci();\r\n        })\r\n\r\n        //bind cha");
            // Textareas recount characters on keyup, change and paste, so a pasted block updates
            // the counter too. loadQciContent shows the loading wheel, requests the view model,
            // stores it in the global model and renders the active list, then the disposed list.
            // The wheel is hidden and the initially hidden container shown only inside the done
            // callback.
            WriteLiteral(@"r limit for textareas
        $('#QciPopup textarea').bind('keyup', function () {
            CharLimit($(this));
        });
        $('#QciPopup textarea').bind('change', function () {
            CharLimit($(this));
        });
        $('#QciPopup textarea').bind('paste', function () {
            CharLimit($(this));
        });
    });

    function loadQciContent() {
        showMasterPageLoadingwheel();
        let requestUrl = ""/QualityControlInspector/GetQualityControlInspectorViewModel"";
        coposApiRequest(""GET"", requestUrl)
            .done(response => {
                model = response;
                renderQciTable(model.qualityControlInspectors, false);
                renderQciTable(model.disposedQualityControlInspectors, true);
                hideMasterPageLoadingWheel();
                AddToolTips();
                $('#QciContainer').show();
            })
    }

    function renderQciTable(qcis, disposed) {
        let html = """";
        let $tbody = dis");
            // renderQciTable picks the disposed or active tbody and clears it, so each reload
            // replaces rows instead of adding to them. Both Agency headers are hidden and then
            // reshown from model.showAgencyColumn, matching the agency cell added per row below.
            // An empty list gets one "(none)" row whose colspan of 100 spans every column,
            // whatever the column count. Disposed rows get a Restore link; active rows get Select
            // and Dispose.
            WriteLiteral(@"posed ? $('#DisposedQciTable tbody') : $('#QciTable tbody')
        $tbody.html('');

        //show/hide agency column header
        $('#AgencyNameTableHeader').hide();
        $('#AgencyNameTableHeaderDisposed').hide();
        if (model.showAgencyColumn) {
            $('#AgencyNameTableHeader').show();
            $('#AgencyNameTableHeaderDisposed').show();
        }

        //render empty row if no records
        if (qcis.length == 0) {
            let $row = $('<tr></tr>');
            $row.append($('<td colspan=100 style=""text-align: center"">(none)</td>'));
            $tbody.append($row);
        }

        //render row for each record
        qcis.forEach(i => {
            let $row = $('<tr></tr>');

            let $actionsContainer = $('<div></div>');

            if (disposed) {
                $actionsContainer.append(getLinkElement({
                    text: 'Restore',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
");
            // Each link's click handler closes over i.id for its own row, so the id passed to
            // setQciDisposed or selectQci is the clicked record's.
            WriteLiteral(@"                        setQciDisposed(i.id, false);
                    }
                }));
            } else {
                $actionsContainer.append(getLinkElement({
                    text: 'Select',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        selectQci(i.id);
                    }
                }));
                $actionsContainer.append(getLinkElement({
                    text: 'Dispose',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        setQciDisposed(i.id, true);
                    }
                }));
            }

            let redCellStyle = ""color: #EE0000""

            let $actionsCell = $('<td></td>');
            $actionsCell.append($actionsContainer);
            $row.append($actionsCell);

            $row.append(_getQciTableCellElement(disposed, i.endDatePassed, i.firstName ?? """"));
            $row.append(_");
            // The name, QCI number and cert date cells turn red when endDatePassed is true; the
            // end date cell also turns red on endDateOutOfRange. Null name, number, email and
            // notes fall back to an empty string. The agency cell shows the short name and passes
            // the full name as its tippy option, with the add-tippy-tooltip class.
            WriteLiteral(@"getQciTableCellElement(disposed, i.endDatePassed, i.lastName ?? """"));
            $row.append(_getQciTableCellElement(disposed, i.endDatePassed, i.qciNo ?? """"));
            $row.append(_getQciTableCellElement(disposed, i.endDatePassed, getDateShortString(i.certDate),));
            $row.append(_getQciTableCellElement(disposed, i.endDatePassed || i.endDateOutOfRange, getDateShortString(i.endDate)));
            $row.append(getTableCellElement({
                contents: i.email ?? """",
            }));
            if (model.showAgencyColumn) {
                let $agencyNameCell = $('<td></td>');
                $agencyNameCell.append(getSpanElement({
                    text: i.agencyShortName ?? """",
                    tippy: i.agencyName,
                    cssClass: 'add-tippy-tooltip'
                }));
                $row.append($agencyNameCell);
            }
            $row.append(getTableCellElement({
                contents: i.notes ?? """",
                style: 'max-width: 35");
            // _getQciTableCellElement never colors disposed rows: disposed true with isRed true
            // gives an empty style. saveQci sets qciSaveButtonClicked first, so validateQci shows
            // messages on every invalid field, even untouched ones. Only a valid form is posted,
            // and the done callback closes the popup and reloads both tables. validateQci starts
            // by hiding all error labels, then re-shows those still failing.
            WriteLiteral(@"0px'
            }));

            $tbody.append($row);
        })
    }

    function _getQciTableCellElement(disposed, isRed, contents){
        if (disposed){
            isRed = false;
        }
        let cellStyle = """";
        if (isRed){
            cellStyle = ""color: #EE0000"";
        }

        return getTableCellElement({
            contents: contents,
            style: cellStyle,
        });
    }

    function saveQci() {
        qciSaveButtonClicked = true;
        if (validateQci()) {
            showMasterPageLoadingwheel();
            let requestUrl = ""/QualityControlInspector/SaveQualityControlInspector"";
            let data = getQciDtoFromForm();
            coposApiRequest(""POST"", requestUrl, data, true)
                .done(response => {
                    closeQciPopup();
                    loadQciContent();
                });
        }
    }

    function validateQci() {
        let errorsFound = false;

        $('#QciPopup .error-label'");
            // Any counter marked over-max-length fails validation without a message of its own,
            // since the counter itself is already red. Required checks use falsy tests, so an
            // empty string fails. QciNo must be exactly 7 characters long, so "123456" shows
            // "*Must be 7 digits".
            WriteLiteral(@").hide();

        if ($('#QciPopup .char-count.over-max-length').length) {
            errorsFound = true;
        }

        let i = getQciDtoFromForm();

        if (!i.firstName) {
            errorsFound = true;
            showValidationMessage('QciFirstName', '*Required', qciSaveButtonClicked);
        }

        if (!i.lastName) {
            errorsFound = true;
            showValidationMessage('QciLastName', '*Required', qciSaveButtonClicked);
        }

        if (!i.qciNo) {
            errorsFound = true;
            showValidationMessage('QciNo', '*Required', qciSaveButtonClicked);
        } else if (i.qciNo.length != 7) {
            errorsFound = true;
            showValidationMessage('QciNo', '*Must be 7 digits', qciSaveButtonClicked);
        }

        if (!i.certDate) {
            errorsFound = true;
            showValidationMessage('QciCertDate', '*Required', qciSaveButtonClicked);
        } else {
            //cert date must not be more than 3 years ago");
            // Both dates are cut to the start of day before comparing, so the time of day never
            // decides. A cert date exactly three years before today passes, since isBefore is
            // false for equal dates; one day earlier fails with "*Invalid Date". An empty end date
            // fails as required; otherwise it must be today or later.
            WriteLiteral(@"
            let certMoment = moment(i.certDate, 'YYYY-MM-DD').startOf('day'); // Parse and remove time
            let threeYearsAgo = moment().subtract(3, 'years').startOf('day'); // 3 years ago from today (ignoring time)
            if (certMoment.isBefore(threeYearsAgo)) {
                errorsFound = true;
                showValidationMessage('QciCertDate', '*Invalid Date', qciSaveButtonClicked);
            }
        }

        if (!i.endDate) {
            errorsFound = true;
            showValidationMessage('QciEndDate', '*Required', qciSaveButtonClicked);
        } else {
            //end date must not be in the past
            let endMoment = moment(i.endDate, 'YYYY-MM-DD').startOf('day'); // Parse and reset time to midnight
            let today = moment().startOf('day'); // Get today's date without time

            if (!endMoment.isSameOrAfter(today)) {
                errorsFound = true;
                showValidationMessage('QciEndDate', '*Invalid Date', qciSaveButtonCli");
            // An end date equal to today passes isSameOrAfter. Email must be non-empty and pass
            // validateEmailUsingRegex. The function returns true only when no branch set
            // errorsFound. getQciDtoFromForm sends id 0 when no inspector is selected, reads dates
            // through getDateInputValue with null as the second argument, and always sends
            // disposed false. Disposal goes through setQciDisposed instead. cancelQci starts by
            // counting dirty fields in the popup.
            WriteLiteral(@"cked);
            }
        }

        if (!i.email) {
            errorsFound = true;
            showValidationMessage('QciEmail', '*Required', qciSaveButtonClicked);
        } else if (!validateEmailUsingRegex(i.email)) {
            errorsFound = true;
            showValidationMessage('QciEmail', '*Invalid Email', qciSaveButtonClicked);
        }

        return !errorsFound;
    }

    function getQciDtoFromForm() {
        return {
            id: selectedQciId ?? 0,
            firstName: $('#QciFirstName').val(),
            lastName: $('#QciLastName').val(),
            qciNo: $('#QciNo').val(),
            certDate: getDateInputValue('QciCertDate', null),
            endDate: getDateInputValue('QciEndDate', null),
            email: $('#QciEmail').val(),
            notes: $('#QciNotes').val(),
            disposed: false,
        }
    }

    function cancelQci() {
        //if user has made changes, confirm before close,  O.W. just close
        var hasChanges = $(");
            // Any dirty field makes closing ask for confirmation; with none, the popup closes at
            // once. closeQciPopup resets qciSaveButtonClicked and selectedQciId, so the next
            // opening starts with no forced messages and no carried-over id. setQciDisposed picks
            // dispose or restore wording from the flag and sends nothing until the user confirms.
            WriteLiteral(@"'#QciPopup .dirty').length > 0;
        if (hasChanges) {
            showMasterPageConfirmationPopup(""Are you sure you want to close without saving?"", function () {
                closeQciPopup();
            })
        } else {
            closeQciPopup();
        }
    }

    function closeQciPopup() {
        qciSaveButtonClicked = false;
        selectedQciId = null;
        $('#QciPopupBackground').hide();
        $('#QciPopup').hide();
    }

    function setQciDisposed(qciId, disposed) {
        let message = ""Are you sure you want to dispose this QCI?""
        if (!disposed) {
            message = ""Are you sure you want to restore this QCI?""
        }
        showMasterPageConfirmationPopup(message, function () {
            showMasterPageLoadingwheel();
            let requestUrl = ""/QualityControlInspector/SetQualityControlInspectorDisposed"";
            let data = {
                id: qciId,
                disposed: disposed,
            };
            coposApiRequ");
            // After a successful dispose or restore, the popup state is reset and both tables
            // reload, so the row moves to the other table. addNewQci opens the form through
            // selectQci(null). selectQci looks the id up only in model.qualityControlInspectors;
            // null or 0 leaves i null and every field blank. The notes counter is then refreshed
            // for the loaded text.
            WriteLiteral(@"est(""POST"", requestUrl, data, true)
                .done(response => {
                    closeQciPopup();
                    loadQciContent();
                });
        })
    }

    function addNewQci() {
        selectQci(null);
    }

    function selectQci(qciId) {
        selectedQciId = qciId;
        let i = null;
        if (selectedQciId != null && selectedQciId != 0) {
            i = model.qualityControlInspectors.filter(x => x.id == selectedQciId)[0];
        }
        $('#QciFirstName').val(i != null ? i.firstName : """");
        $('#QciLastName').val(i != null ? i.lastName : """");
        $('#QciEmail').val(i != null ? i.email : """");
        $('#QciNo').val(i != null ? i.qciNo : """");
        setDateInputValue('QciCertDate', i != null ? i.certDate : null);
        setDateInputValue('QciEndDate', i != null ? i.endDate : null);
        $('#QciNotes').val(i != null ? i.notes : """");

        CharLimit($('#QciNotes'))

        $('#QciPopup .dirty').removeClass('dirty');");
            // Dirty classes are cleared before validateQci runs, so with qciSaveButtonClicked
            // false the call hides old labels without showing new ones; pressing Save or editing a
            // field brings them back. The show and hide functions swap which toggle link is
            // visible. CharLimit acts only on inputs with data-maxLength and a char-count element
            // whose targetElementId matches the input id.
            WriteLiteral(@"
        validateQci();

        $('#QciPopupBackground').show();
        $('#QciPopup').show();
    }

    function showDisposedQci() {
        $('#DisposedQciTable').show();
        $('#ShowDisposedQciButton').hide();
        $('#HideDisposedQciButton').show();
    }

    function hideDisposedQci() {
        $('#DisposedQciTable').hide();
        $('#ShowDisposedQciButton').show();
        $('#HideDisposedQciButton').hide();
    }

    function CharLimit($inputElement) {
        if ($inputElement.attr('data-maxLength')) {
            let maxLength = parseInt($inputElement.attr('data-maxLength'));
            let $counter = $('.char-count[targetElementId=""' + $inputElement.attr('id') + '""]')
            if ($counter.length) {
                let len = $inputElement.val().length;
                if (len > maxLength) {
                    $counter.addClass('over-max-length');
                } else {
                    $counter.removeClass('over-max-length');
                }
  ");
            // For Notes, 251 characters against a limit of 250 gives "251/250 Characters Used" and
            // adds over-max-length, which validateQci then counts as an error.
            // showValidationMessage writes a message only after Save was pressed or when the field
            // is dirty, replacing any earlier text in the matching error-label. The markup below
            // starts with masqueradeContainer and the hidden QciContainer that loadQciContent
            // shows.
            WriteLiteral(@"              $counter.text(len + ""/"" + maxLength + "" Characters Used"");
            }
        }
    }

    function showValidationMessage(targetElementId, message, saveButtonClicked) {
        if (saveButtonClicked || $('#' + targetElementId).hasClass('dirty')) {
            let errorLabel = $('.error-label[targetElementId=""' + targetElementId + '""]');
            errorLabel.html('');
            errorLabel.append(message);
            errorLabel.show();
        }
    }
</script>
<h1>
    Manage Quality Control Inspectors
</h1>
<div id=""masqueradeContainer""></div>
<div id=""QciContainer"" style=""display: none"">
    <div>
        <!--QCI table-->
        <table class=""old-formatted-table"" id=""QciTable"">
            <thead>
                <tr>
                    <th colspan=""100"" style=""text-align: center;"">
                        Certified Quality Control Inspectors
                    </th>
                </tr>
                <tr>
                    <th></th>
               ");
            // Header cells must stay in the same order as the cells renderQciTable appends:
            // actions, first name, last name, QCI #, cert date, end date, email, agency, notes.
            // The Agency header id is what renderQciTable hides or shows. The Hide Disposed link
            // starts hidden to match the hidden disposed table.
            WriteLiteral(@"     <th>First Name</th>
                    <th>Last Name</th>
                    <th>QCI #</th>
                    <th>Cert Date</th>
                    <th>End Date</th>
                    <th>Email Address</th>
                    <th id=""AgencyNameTableHeader"">Agency</th>
                    <th>Notes</th>
                </tr>
            </thead>
            <tbody>
            </tbody>
        </table>
        <div style=""display: flex;justify-content: space-between;"">
            <a class=""no-href-link"" onclick=""addNewQci()"">Add New</a>
            <a class=""no-href-link"" onclick=""showDisposedQci()"" id=""ShowDisposedQciButton"">View Disposed</a>
            <a class=""no-href-link"" onclick=""hideDisposedQci()"" id=""HideDisposedQciButton"" style=""display: none"">Hide Disposed</a>
        </div>
        <!--Disposed QCI table-->
        <table class=""old-formatted-table"" id=""DisposedQciTable"" style=""display:none; margin-top: 15px;"">
            <thead>
                <tr>
          ");
            // The disposed table repeats the active columns, with its own Agency header id toggled
            // together with the active one.
            WriteLiteral(@"          <th colspan=""100"" style=""text-align: center;"">
                        Disposed Certified Quality Control Inspectors
                    </th>
                </tr>
                <tr>
                    <th></th>
                    <th>First Name</th>
                    <th>Last Name</th>
                    <th>QCI #</th>
                    <th>Cert Date</th>
                    <th>End Date</th>
                    <th>Email Address</th>
                    <th id=""AgencyNameTableHeaderDisposed"">Agency</th>
                    <th>Notes</th>
                </tr>
            </thead>
            <tbody>
            </tbody>
        </table>
    </div>
</div>
<!--Popup background-->
<div class=""dimBackground fullScreen"" id=""QciPopupBackground""></div>
<!--Edit QCI popup-->
<div class=""centered-popup-container"" id=""QciPopup"" style=""max-height: 85vh"">
    <div class=""popup-close-button"" onclick=""cancelQci()"">
        <i class=""ion-close""></i>
    </div>
    <div>
   ");
            // The popup close icon runs cancelQci, so it also confirms before discarding unsaved
            // changes. Inputs inside QciFieldSet get the dirty bindings. Each error-label span is
            // found through targetElementId, which must equal the input id used in validateQci.
            WriteLiteral(@"     <fieldset id=""QciFieldSet"">
            <table class=""formatted-details-table"">
                <thead>
                    <tr>
                        <th colspan=""12"">
                            QCI Management
                        </th>
                    </tr>
                </thead>
                <tbody>
                    <tr>
                        <!--First Name-->
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""QciFirstName"">First Name</label>
                                <input type=""text"" id=""QciFirstName"" />
                                <span class=""error-label"" targetElementId=""QciFirstName""></span>
                            </div>
                        </td>
                        <!--Last Name-->
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""QciLastName"">");
            // Email is a plain text input; its format is checked only by validateEmailUsingRegex
            // in validateQci.
            WriteLiteral(@"Last Name</label>
                                <input type=""text"" id=""QciLastName"" />
                                <span class=""error-label"" targetElementId=""QciLastName""></span>
                            </div>
                        </td>
                    </tr>
                    <tr>
                        <!--Email-->
                        <td colspan=""12"">
                            <div class=""label-input-group"">
                                <label for=""QciEmail"">Email</label>
                                <input type=""text"" id=""QciEmail"" />
                                <span class=""error-label"" targetElementId=""QciEmail""></span>
                            </div>
                        </td>
                    </tr>
                    <tr>
                        <!--QCI #-->
                        <td colspan=""12"">
                            <div class=""label-input-group"">
                                <label for=""QciNo"">QCI #</label>
              ");
            // Both dates use date inputs, read and written through getDateInputValue and
            // setDateInputValue rather than val().
            WriteLiteral(@"                  <input type=""text"" id=""QciNo"" />
                                <span class=""error-label"" targetElementId=""QciNo""></span>
                            </div>
                        </td>
                    </tr>
                    <tr>
                        <!--Cert Date-->
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""QciCertDate"">Cert Date</label>
                                <input type=""date"" id=""QciCertDate"" />
                                <span class=""error-label"" targetElementId=""QciCertDate""></span>
                            </div>
                        </td>
                        <!--End Date-->
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""QciEndDate"">End Date</label>
                                <input type=""date"" id=""QciEndDate"" />
               ");
            // data-maxLength on Notes sets the 250 limit that CharLimit reads, and the char-count
            // div with the matching targetElementId is where the counter text appears.
            WriteLiteral(@"                 <span class=""error-label"" targetElementId=""QciEndDate""></span>
                            </div>
                        </td>
                    </tr>
                    <tr>
                        <!--Notes-->
                        <td colspan=""12"">
                            <div class=""label-input-group"">
                                <label for=""QciNotes"">Notes</label>
                                <textarea id=""QciNotes"" style=""width: 100%; height: 75px;"" data-maxLength=""250""></textarea>
                                <div targetElementId=""QciNotes"" class=""char-count""></div>
                                <span class=""error-label"" targetElementId=""QciNotes""></span>
                            </div>
                        </td>
                    </tr>
                </tbody>
            </table>
        </fieldset>
        <div style=""padding-top: 15px"">
            <input type=""button"" value=""Save"" id=""SaveQci"" onclick=""saveQci()"" />
            <in");
            // Cancel goes through the same confirm-on-dirty path as the close icon; Save goes
            // through saveQci.
            WriteLiteral("put type=\"button\" value=\"Cancel\" id=\"CancelQci\" onclick=\"cancelQci()\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// RazorInject properties are assigned when the view is activated, before ExecuteAsync
        /// runs; default! only quiets nullable warnings until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
