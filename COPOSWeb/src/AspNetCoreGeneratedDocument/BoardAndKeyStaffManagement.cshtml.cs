/*
 * Renders a three-tab organization page for board members, key staff and subcontractors. It writes
 * two versioned script tags, a style block, one large inline script and static markup, and uses no
 * server-side model data. Tab clicks call script functions that request view models from the
 * BoardManagement, KeyStaffManagement and SubContractorManagement endpoints, passing agency,
 * report and login ids read from cookies, and rebuild the tables as HTML strings. Script variables
 * hold the page state: per tab a selected id (null hides details, 0 starts an insert, other values
 * edit that record) and a deleted-rows flag. Select, save, delete, restore and form-cancel actions
 * update that state and then reload the tab.
 */
namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
using COPOSWeb;
using COPOSWeb.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
    /// <summary>
    /// The identifier metadata ties this page class to the Auth board-and-key-staff view path. The
    /// page is typed to a dynamic model, but its body never reads the model; everything it shows
    /// arrives through client-side requests.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Auth/BoardAndKeyStaffManagement.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_BoardAndKeyStaffManagement : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Shared type attribute. It is added to both script tags as a plain HTML attribute, so it
        /// passes through to the output unchanged.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", new global::Microsoft.AspNetCore.Html.HtmlString("text/javascript"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Source path for the first script tag. The leading tilde is application-relative and is
        /// resolved by the tag helpers when the tag is processed.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", "~/js/boardHistoryTable.js", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Source path for the second script tag, handled the same way as the first.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", "~/js/moment.js", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 0649
        /// <summary>
        /// Context of the script tag being processed. Begin and End on the scope manager replace
        /// it, so after each tag it returns to the enclosing context, which is none at top level.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0649
        /// <summary>
        /// Runs every tag helper attached to a context in one pass; this one instance serves both
        /// script tags.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Backing field for the lazily created scope manager below; it stays null until the first
        /// tag is rendered.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Creates the scope manager on first use and returns that same instance for the rest of
        /// the render.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    // The manager receives the page's start and end writing-scope callbacks, so
                    // any child content of a tag is buffered instead of being written straight to
                    // the response.
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Holds the URL resolution helper for the tag in progress. A fresh instance replaces it
        /// for each script tag, so no state carries over between tags.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
        /// <summary>
        /// Holds the script tag helper for the tag in progress, replaced for each tag in the same
        /// way.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page top to bottom in a single pass: first the two script tags through tag
        /// helpers, then the literal style, script and markup chunks in order. The order of writes
        /// here is the order of the response, so both library scripts come before the inline
        /// script.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Opens a scope for a script element written with start and end tags. The string is
            // the tag's unique id within this page, and the empty callback means the element has
            // no child content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "3e5ffb9df2f6f467ea5c0ed93264eb215b61dc7e96163bc8c061b27e7dedf8074305", async() => {
            }
            );
            // The URL resolution helper turns the tilde path into an application-relative URL.
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            // The script tag helper owns the src value and handles the version query string
            // requested below.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // Copies the shared type attribute into the output unchanged.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // Binds src on the helper from the shared attribute's value. The cast is needed
            // because the attribute value is typed as object.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)__tagHelperAttribute_1.Value;
            // Also records src as a bound attribute on the context, so the helpers see it among
            // the tag's attributes.
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // With AppendVersion on, the script tag helper adds a version query string derived
            // from the file's contents to the src URL. Browsers therefore fetch the file again
            // after it changes.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs both helpers against the context; they may rewrite the attributes and content
            // of the output.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no helper set the content, the tag's own child content is rendered, which here is
            // empty.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished script element, with its resolved and versioned src, into the
            // page.
            Write(__tagHelperExecutionContext.Output);
            // Closes the scope and restores the enclosing context, so the next tag starts clean.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            // Second script tag, for moment.js. It is built with the same steps as the first, but
            // with new helper instances and a different tag id.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "3e5ffb9df2f6f467ea5c0ed93264eb215b61dc7e96163bc8c061b27e7dedf8076347", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // The only step that differs from the first tag: src comes from the second shared
            // attribute.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the freshly created helpers for the second tag, with the same content fallback
            // and write as before.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Style rules for the tab strip. Tab buttons sit 2 pixels lower than their normal
            // place, so they overlap the panel border. The selected button drops its bottom border
            // and gets a coloured top border; unselected ones get an inset shadow and a hover
            // colour. All of this depends only on the selected class, which toggleTab adds and
            // removes.
            WriteLiteral(@"
<style type=""text/css"">
    .tab-buttons-container {
        display: flex;
    }

    .tab-button {
        padding-left: 5px;
        padding-right: 5px;
        border: 1px solid grey;
        border-top-right-radius: 5px;
        border-top-left-radius: 5px;
        margin-right: 1px;
        cursor: pointer;
        top: 2px;
        position: relative;
        background-color: white;
    }

        .tab-button.selected {
            border-bottom: none;
            border-top: 2px solid #f9af54;
        }

        .tab-button:not(.selected) {
            box-shadow: inset 0px -1px 4px 0px #5c5f80;
        }

            .tab-button:not(.selected):hover {
                background-color: #e8e8e8;
            }

    .tab-panels-container {
        border: 1px s");
            // A tab panel is hidden unless it also has the selected class, so the class alone
            // decides which panel shows, and toggleTab leaves exactly one panel selected. The
            // sector radio group is drawn as a bordered box with its caption shifted onto the top
            // border. Old-style tables, history tables and detail views are 95% wide and centred,
            // and read-only board tables split their three columns evenly.
            WriteLiteral(@"olid black;
    }

    .tab-panel {
        display: none;
        padding: 15px;
    }

        .tab-panel.selected {
            display: block;
        }

    .sector-radio-container {
        margin-top: .75em;
        margin-bottom: 1.75em;
        width: auto;
        display: inline-block;
    }

        .sector-radio-container .sector-radio-label {
            position: relative;
            top: 0px;
            right: 0px;
            position: relative;
            top: 9px;
            right: 42%;
            background-color: white;
            display: inline-block;
        }

        .sector-radio-container .sector-radio-buttons {
            border: 2px solid #9c9c9c;
            padding: 15px;
        }

    .old-formatted-table, .history, .old-formatted-details-view {
        width: 95%;
        margin: 1.5em auto;
    }

    .readonly-board-members-table td ");
            // Board vacancy history table rules. Their class names match the values in the class
            // map that renderAllSectorManagement passes to renderBoardHistoryTable, so renaming a
            // class here means renaming it in that map too. The table, its rows and its cells
            // share collapsed one-pixel borders, and the last body row gets a heavier top border.
            WriteLiteral(@"{
        width: 33%;
    }
    /* Board Vacancy History Table Classes */
    .history {
        height: auto;
        font-family: Arial;
        font-size: 12pt;
    }

        .history, .history td, .history tr {
            border: 1px solid black;
            border-collapse: collapse;
        }

    .history-header {
        background-color: #002664;
        color: white;
        text-align: center;
        padding: 1px;
        width: 20px;
    }

    .history-caption {
        background-color: #002664;
        font-size: 16pt;
        color: white;
    }

    .history-aside {
        width: 200px;
        background-color: white;
    }

    .history-cell {
        height: 20px;
        font-weight: bold;
        text-align: center;
    }

    .history > tbody > tr:last-child {
        border-top: 3px solid !important;
    }

    .green {
        background-color: green;
    }

    .yellow {
        background-color: yellow;
    }

    .red");
            // Colour classes for history cells come first. Next is the restore popup: hidden by
            // default, fixed in the centre of the viewport by shifting it back by half its own
            // size, above other content at z-index 999, and scrollable beyond 400 pixels of
            // height. Funding-source checkboxes wrap four to a row because each child div is 25%
            // wide. Each HIC number block spaces its parts evenly across a row.
            WriteLiteral(@" {
        background-color: red;
    }

    .na {
        background-color: gray;
        content: 'N/A';
    }
    /* End Board Vacancy History Table Classes */

    .restore-board-member-popup {
        display: none;
        background-color: white;
        align-items: center;
        position: fixed;
        padding: 20px;
        z-index: 999;
        border: solid 1px #C0C0C0;
        overflow-y: auto;
        max-height: 400px;
        top: 50%;
        left: 50%;
        transform: translate(-50%, -50%);
        width: 550px;
    }

    .old-formatted-details-view .error {
        color: red;
    }

    #fundingSourcesFormContainer{
        display: flex;
        flex-wrap: wrap;
    }

    #fundingSourcesFormContainer > div{
        width: 25%;
    }

    .hic-number-container{
        display: flex;
        justify-content: space-evenly;
        margin-bottom: 10px;
    }

    .hic-number-container label");
            // HIC blocks in the subcontractor list are separated by a dashed top border, which is
            // removed from the first block. Then comes the script state. selectedBoardMemberId,
            // selectedKeyStaffId and selectedSubContractorId are null while no details show, 0
            // while a new record is being inserted, and the record's id otherwise. The three
            // deleted-visible flags survive tab reloads. subContractorsModel keeps the last
            // subcontractor response for reading funding sources at save time. On ready, date
            // boxes get a date picker, phone boxes get a mask, and the work type cookie is read.
            WriteLiteral(@"{
        margin-right: 20px;
    }
    .subcontractors-table-hic-number-container{
        display: flex;
        justify-content: space-evenly;
        max-width: 520px;
        padding: 5px;
        margin: 0 auto;
        border-top: 1px dashed #787878;
    }
    .subcontractors-table-hic-number-container:first-of-type{
        border-top: none;
    }
</style>
<script type=""text/javascript"">
    let selectedBoardMemberId = null;
    let deletedBoardMembersVisible = false;
    let selectedKeyStaffId = null;
    let deletedKeyStaffVislble = false;
    let selectedSubContractorId = null;
    let deletedSubContractorsVisible = false;
    let subContractorsModel = null;
    $(document).ready(function () {
        $('.date-textbox').datepicker();
        MaskTextBoxesWithCssClassForPhoneNumber('phone-textbox');

        let workTypeId = getCookie('selectedWorkTypeId');
        if (workTypeId == workTypeEnum.CSBG) {
            //CSBG work type, show board by default
            $('#boardTabButton').trigger('click');
            //remove HIC");
            // For CSBG, the board tab opens first. The HIC, email and funding-source rows and
            // their column headers are removed from the page outright, not hidden, so later
            // lookups of those ids find nothing. For WAP, the board tab button is hidden, key
            // staff opens and the approval box is hidden. A truthy subcontractors query parameter
            // then opens the subcontractor tab; it runs last and so wins. toggleTab clears
            // selected from every button and panel in the container before marking the one at the
            // given index.
            WriteLiteral(@" number/expiration elements
            $('#hicNumberRow').remove();
            $('#emailRow').remove();
            $('#fundingSourcesRow').remove();
            $('#subContractorEmailHeader').remove();
            $('#subContractorFundingSourcesHeader').remove();
        } else if (workTypeId == workTypeEnum.WAP) {
            //WAP work type, show key staff by default, hide board tab and approval initials
            $('#boardTabButton').hide();
            $('#keyStaffTabButton').trigger('click');
            $('.approval-items-container').hide();
        }

        if (getBooleanParameterByName('subcontractors')){
            $('#subContractorsTabButton').trigger('click');
        }
    });
    function toggleTab(index, containerElementId) {
        //remove 'selected' class from all tab buttons and tab panels
        $('#' + containerElementId + ' .tab-button').removeClass('selected');
        $('#' + containerElementId + ' .tab-panel').removeClass('selected');

 ");
            // Buttons and panels are matched by position, so the index picks the same place in
            // both lists: 0 board, 1 key staff, 2 subcontractors, in markup order. Changing sector
            // clears the selected board member, so no details from the previous sector stay open.
            // loadBoardManagementContent fetches the board view model for the agency and report
            // ids in the cookies. Without permission it sends the browser to the dashboard;
            // otherwise it shows the container and fills in the bylaws and current member counts.
            WriteLiteral(@"       //add 'selected' class to tab button of this index
        $($('#' + containerElementId + ' .tab-button')[index]).addClass('selected');
        //add 'selected' class to tab panel of this index
        $($('#' + containerElementId + ' .tab-panel')[index]).addClass('selected');
    }

    function sector_change() {
        selectedBoardMemberId = null;
        loadBoardManagementContent();
    }

    function loadBoardManagementContent() {
        let requestUrl = ""/BoardManagement/GetBoardManagementViewModel""
        requestUrl += ""?agencyId="" + getCookie('selectedAgencyId');
        requestUrl += ""&reportId="" + getCookie('selectedReportId');
        coposApiRequest(""GET"", requestUrl, null)
            .done(function (response) {
                if (!response.userHasPermissions) {
                    window.location.href = GetCoposBaseUrl() + '/Auth/Dashboard';
                } else {
                    $('#boardAndKeyStaffManagementContainer').show();

                    $('#boardMembersEstablishedInBylaws').html(res");
            // The checked sector radio chooses between the read-only all-sector summary and the
            // editable single-sector view. The approval area is redrawn on every load either way.
            // The approve panel is hidden while masquerading or when the model says the user
            // cannot approve. An approved model produces a status line built from the approval
            // date, time and approver.
            WriteLiteral(@"ponse.boardMembersEstablishedInBylaws);
                    $('#currentNumberBoardMembers').html(response.currentNumberBoardMembers);
                    let selectedSector = $('input[name=""sector""]:checked').val();
                    if (selectedSector == 'allSectors') {
                        renderAllSectorManagement(response);
                    } else {
                        renderSingleSectorManagment(selectedSector, response);
                    }
                    renderBoardAndKeyStaffApproval(response);
                }
            });
    }

    function renderBoardAndKeyStaffApproval(viewModel) {
        if (isMasquerading() || !viewModel.canApproveBoardAndKeyStaff) {
            $('#divApproveBoardAndKeyStaff').hide();
        } else {
            $('#divApproveBoardAndKeyStaff').show();
        }

        if (viewModel.boardAndKeyStaffApproved) {
            let message = ""Board Member and Key Staff Information last approved on "";
            message += getDateShortString(viewModel.boardAndKeyStaffApprovedOn) + "" "";");
            // Only the approver's name goes through htmlEncode; the date and time come from the
            // shared formatting helpers. Without approval, the status shows a red Approval Needed
            // note. renderAllSectorManagement swaps in the summary for the single-sector editor.
            // It then hands the target id boardVacancyHistory, the history data, two flags and
            // this class map to renderBoardHistoryTable. Each key names a role in that table, and
            // each value is a class defined in the style block above.
            WriteLiteral(@"
            message += getTimeString(viewModel.boardAndKeyStaffApprovedOn);
            message += "" by "" + htmlEncode(viewModel.boardAndKeyStaffApprovedBy);
            $('#divBoardApprovalStatusMessage').html(message)
        } else {
            $('#divBoardApprovalStatusMessage').html('<span style=""color:red"">Approval Needed</span>')
        }
    }

    function renderAllSectorManagement(viewModel) {
        $('#allSectorManagement').show();
        $('#singleSectorManagement').hide();

        //board history
        let boardHistoryCssClasses = {
            table: ""history"",
            titleCell: ""history-caption"",
            headerCell: ""history-header"",
            firstColumnCell: ""history-aside"",
            cell: ""history-cell"",
            headerRow: """",
            row: ""history-row"",
            greenCell: ""green"",
            yellowCell: ""yellow"",
            redCell: ""red"",
            naCell: ""na""
        };
        renderBoardHistoryTable('boardVacancyHistory', viewModel.boardHistories, true, false, boardHistoryCssClasses");
            // Each sector's read-only table lists only members whose disposed flag is falsy. First
            // name, last name and position are encoded, and null or empty values show as blank. An
            // empty list replaces all rows with one cell spanning the three columns. Example: two
            // public members, one of them disposed, give a single row in tbodyPublicReadonly.
            // renderSingleSectorManagment begins by hiding the summary.
            WriteLiteral(@");

        //readonly listing of each sector's board members
        renderReadonlyBoardMemberTable(""tbodyPublicReadonly"", viewModel.publicBoardMembers);
        renderReadonlyBoardMemberTable(""tbodyPrivateReadonly"", viewModel.privateBoardMembers);
        renderReadonlyBoardMemberTable(""tbodyLowIncomeReadonly"", viewModel.lowIncomeBoardMembers);
    }

    function renderReadonlyBoardMemberTable(tbodyId, boardMembers) {
        boardMembers = boardMembers.filter(bm => !bm.disposed);
        let html = """";
        boardMembers.forEach(function (boardMember) {
            html += ""<tr>"";
            html += ""<td>"" + htmlEncode(boardMember.fname ? boardMember.fname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.lname ? boardMember.lname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.position ? boardMember.position : """") + ""</td>"";
            html += ""</tr>"";
        });
        if (boardMembers.length == 0) {
            html = ""<td colspan=3>No Board Members</td>""
        }
        $('#' + tbodyId).html(html);
    }

    function renderSingleSectorManagment(sector, viewModel) {
 ");
            // The radio value picks one of the three sector lists in the view model. That list is
            // split into active members (disposed falsy) and deleted ones (disposed truthy), and
            // the table heading text is chosen. Any value other than public, private or lowIncome
            // raises an alert.
            WriteLiteral(@"       $('#allSectorManagement').hide();
        let boardMembers = [];
        let disposedBoardMembers = [];
        let tableHeaderText = """";
        if (sector == 'public') {
            boardMembers = viewModel.publicBoardMembers.filter(bm => !bm.disposed);
            disposedBoardMembers = viewModel.publicBoardMembers.filter(bm => bm.disposed);
            tableHeaderText = ""Public Official Board Members"";
        } else if (sector == 'private') {
            boardMembers = viewModel.privateBoardMembers.filter(bm => !bm.disposed);
            disposedBoardMembers = viewModel.privateBoardMembers.filter(bm => bm.disposed);
            tableHeaderText = ""Private Sector Board Members"";
        } else if (sector == 'lowIncome') {
            boardMembers = viewModel.lowIncomeBoardMembers.filter(bm => !bm.disposed);
            disposedBoardMembers = viewModel.lowIncomeBoardMembers.filter(bm => bm.disposed);
            tableHeaderText = ""Low Income Board Members""
        } else {
            alert('invalid sector se");
            // In the active rows, the row matching selectedBoardMemberId gets the selected class.
            // Each row gets a Select link, plus a Delete link unless masquerading. The id goes
            // straight into the onclick text, so for boardMemberId 12 the link calls
            // selectBoardMember_click(12). Name and position cells are encoded, and null values
            // show as blank.
            WriteLiteral(@"lection');
            renderAllSectorManagement();
        }

        //populate table with active board members
        let html = """";
        boardMembers.forEach(function (boardMember) {
            if (boardMember.boardMemberId == selectedBoardMemberId) {
                html += ""<tr class='selected'>"";
            } else {
                html += ""<tr>"";
            }

            html += ""<td>"";
            //select button
            html += ""<a onclick='selectBoardMember_click("" + boardMember.boardMemberId + "");'>Select</a>""
            //delete button
            if (!isMasquerading()) {
                html += ""<a onclick='deleteBoardMember_click("" + boardMember.boardMemberId + "");'>Delete</a>""
            }
            html += ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.fname ? boardMember.fname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.lname ? boardMember.lname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(board");
            // An empty active list becomes a single No Board Members cell across the four columns.
            // The heading cell receives the sector text. Deleted rows have the same columns but
            // only a Restore link, which is also left out while masquerading.
            WriteLiteral(@"Member.position ? boardMember.position : """") + ""</td>"";
            html += ""</tr>"";
        });
        if (boardMembers.length == 0) {
            html = ""<td colspan=4>No Board Members</td>"";
        }
        $('#tableBoardMembers tbody').html(html);
        $('#tableBoardMembers .main-header-cell').html(tableHeaderText);

        //popuplate table with deleted board members
        html = """";
        disposedBoardMembers.forEach(function (boardMember) {
            html += ""<tr>"";
            html += ""<td>"";
            //restore button
            if (!isMasquerading()) {
                html += ""<a onclick='restoreBoardMember_click("" + boardMember.boardMemberId + "");'>Restore</a>""
            }
            html += ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.fname ? boardMember.fname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.lname ? boardMember.lname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(boardMember.position ? boardMember.position : """") + ""</td>"";
            html += ""</tr>"";
        });
        if (disposedBoardMembers.length =");
            // The deleted table and its toggle label follow deletedBoardMembersVisible on every
            // render, so the choice holds across reloads. The New link has three states. Both
            // versions are hidden when masquerading; the working link shows when the model allows
            // a new member; otherwise the greyed link with its no-vacancy tooltip shows. Any
            // non-null selected id, including 0 for a new member, loads the details form.
            WriteLiteral(@"= 0) {
            html = ""<td colspan=4>No Deleted Board Members</td>"";
        }
        $('#tableDisposedBoardMembers tbody').html(html);

        $('#singleSectorManagement').show();

        if (deletedBoardMembersVisible) {
            $('#tableDisposedBoardMembers').show();
            $('#btnToggleDeletedBoardMembers').html('Hide Deleted');
        } else {
            $('#tableDisposedBoardMembers').hide();
            $('#btnToggleDeletedBoardMembers').html('View Deleted');
        }

        if (isMasquerading()) {
            $('#addNewBoardMember').hide();
            $('#addNewBoardMemberDisabled').hide();
        } else if (viewModel.canAddNewBoardMember) {
            $('#addNewBoardMember').show();
            $('#addNewBoardMemberDisabled').hide();
        } else {
            $('#addNewBoardMember').hide();
            $('#addNewBoardMemberDisabled').show();
        }

        if (selectedBoardMemberId != null) {
            //popul");
            // Details come from a second request keyed by the member id, the agency and the login
            // cookie. The callback fills the form using this render's sector list from the outer
            // view model. With no selection, the details table is hidden. The restore popup's
            // sector list starts with a --Select-- entry valued 0, and sectors without a vacancy
            // are disabled. Example: sectors 1 (vacancy) and 2 (full) give --Select--, an enabled
            // 1 and a disabled 2.
            WriteLiteral(@"ate board member details
            var requestUrl = ""/BoardManagement/GetBoardMemberDetailsViewModel"";
            requestUrl += ""?boardMemberId="" + selectedBoardMemberId;
            requestUrl += ""&agencyId="" + getCookie('selectedAgencyId');
            requestUrl += ""&userLoginGuid="" + getCookie('utoken');
            coposApiRequest(""GET"", requestUrl, null)
                .done(function (response) {
                    populateBoardDetails(response.boardMember, viewModel.sectors);
                    $('#tableBoardMemberDetails').show();
                });
        } else {
            $('#tableBoardMemberDetails').hide();
        }

        //fill sectors dropdown in restore board member popup
        let sectorOptions = ""<option value='0'>--Select--</option>"";
        viewModel.sectors.forEach(function (s) {
            sectorOptions += ""<option value='"" + s.boardSectorId + ""'"";
            if (!s.hasVacancy) {
                sectorOptions += "" disabled "";
            }
            sectorOptions += "">"";
            sectorOptions += s.sectorShortName;
            ");
            // populateBoardDetails copies each field of the fetched member into its input. Board
            // start, term start and term end dates are shown through getDateShortString.
            WriteLiteral(@"sectorOptions += ""</option>"";
        });
        $('#restoreBoardMemberSector').html(sectorOptions);
    }

    function populateBoardDetails(boardMember, sectors) {
        $('#boardMemberFirstName').val(boardMember.fname);
        $('#boardMemberMiddleInitial').val(boardMember.middleInitial);
        $('#boardMemberLastName').val(boardMember.lname);
        $('#boardMemberSuffix').val(boardMember.suffix);
        $('#boardMemberStartDate').val(getDateShortString(boardMember.boardStartDate));
        $('#boardMemberTitle').val(boardMember.title);
        $('#boardMemberPosition').val(boardMember.position);
        $('#boardMemberCommittees').val(boardMember.committees);
        $('#boardMemberPhone').val(boardMember.phone);
        $('#boardMemberEmail').val(boardMember.email);
        $('#boardMemberStartTerm').val(getDateShortString(boardMember.startTerm));
        $('#boardMemberEndTerm').val(getDateShortString(boardMember.endTerm));

        //populate sector dropdown
        let html = """";
        sectors.forEach(function (sector) {
            html += ""<opt");
            // The member's own sector is always selected and enabled, even when full, while every
            // other full sector is disabled. In this form a member can therefore move only into a
            // sector with a vacancy. Example: a member in sector 1, with sectors 1 and 2 full and
            // sector 3 open, gives 1 selected, 2 disabled and 3 enabled. Unlike the restore list,
            // this list has no --Select-- entry. Edit shows unless masquerading; Update and Cancel
            // start hidden.
            WriteLiteral(@"ion value="" + sector.boardSectorId;
            if (sector.boardSectorId == boardMember.sectorId) {
                html += ' selected '
            } else {
                //if not selected member's sector, and no vacancies, disable option
                if (!sector.hasVacancy) {
                    html += ' disabled '
                }
            }
            html += "">"";
            html += sector.sectorShortName;
            html += ""</option>"";
        });
        $('#boardMemberSector').html(html);

        $('#boardMemberRepresentativeFirstName').val(boardMember.representativeFname);
        $('#boardMemberRepresentativeLastName').val(boardMember.representativeLname);
        $('#boardMemberGeographic').val(boardMember.geographic);
        $('#boardMemberOrganization').val(boardMember.organization);

        if (isMasquerading()) {
            $('#editBoardMember').hide();
        } else {
            $('#editBoardMember').show();
        }
        $('#updateBoardMember').hide();
        $('#cancelBoardMember').hide();

  ");
            // All inputs and selects start disabled, so the form is read-only until Edit. A member
            // with id 0 is new: edit mode opens at once and the save link reads Insert. Clearing
            // the dirty marks and validating with null hides any error left from a previous
            // member, because errors show only for dirty fields. validateBoardDetailsForm marks
            // the changed field dirty. Then, for each field, it hides the error and shows it again
            // only if the field is dirty and fails its rule.
            WriteLiteral(@"      $('#tableBoardMemberDetails input').attr('disabled', 'disabled');
        $('#tableBoardMemberDetails select').attr('disabled', 'disabled');

        if (boardMember.boardMemberId == 0) {
            //new board member
            editBoardMember_click();
            $('#updateBoardMember').html('Insert');
        } else {
            $('#updateBoardMember').html('Update');
        }

        //remove 'dirty' class from all elements in form
        $('#tableBoardMemberDetails .dirty').removeClass('dirty');

        //validate form (to hide error messages)
        validateBoardDetailsForm(null);
    }

    function validateBoardDetailsForm(changedElem) {
        if (changedElem) {
            $(changedElem).addClass('dirty');
        }

        let isValid = true;

        $('#boardMemberFirstNameError').hide();
        if ($('#boardMemberFirstName').hasClass('dirty')) {
            if (!$('#boardMemberFirstName').val()) {
                $('#boardMemberFirstNameError').show();
");
            // Last name is required. The start date must be present and pass
            // validateDateUsingRegex. Email and phone become required when the position matches a
            // president or chair variant after every space is removed and the text is lowercased.
            // Example: 'Board Chair Person' becomes 'boardchairperson', which matches.
            WriteLiteral(@"                isValid = false;
            }
        }

        $('#boardMemberLastNameError').hide();
        if ($('#boardMemberLastName').hasClass('dirty')) {
            if (!$('#boardMemberLastName').val()) {
                $('#boardMemberLastNameError').show();
                isValid = false;
            }
        }

        $('#boardMemberStartDateError').hide();
        if ($('#boardMemberStartDate').hasClass('dirty')) {
            if (!$('#boardMemberStartDate').val() || !validateDateUsingRegex($('#boardMemberStartDate').val())) {
                $('#boardMemberStartDateError').show();
                isValid = false;
            }
        }

        //email/phone required if position is president/chair
        let emailAndPhoneRequired = false;
        let position = $('#boardMemberPosition').val().replace(new RegExp(' ', 'g'), '').toLowerCase();
        if (position == 'president'
            || position == 'boardpresident'
            || position == 'chair'");
            // Phone is checked with validatePhoneUsingRegex when it is required or when something
            // was typed, so an empty phone passes for other positions. The position is read fresh
            // on each call. The position box has no validation handler of its own, so a changed
            // position takes effect at the next phone or email blur, or at Update.
            WriteLiteral(@"
            || position == 'chairperson'
            || position == 'boardchair'
            || position == 'chairman'
            || position == 'boardchairperson'
            || position == 'boardchairman') {
            emailAndPhoneRequired = true;
        }

        $('#boardMemberPhoneError').hide();
        if ($('#boardMemberPhone').hasClass('dirty')) {
            //validate if required, or if there is a value present
            if (emailAndPhoneRequired || $('#boardMemberPhone').val()) {
                if (!validatePhoneUsingRegex($('#boardMemberPhone').val())) {
                    $('#boardMemberPhoneError').show();
                    isValid = false;
                }
            }
        }

        $('#boardMemberEmailError').hide();
        if ($('#boardMemberEmail').hasClass('dirty')) {
            //validate if required, or if there is a value present
            if (emailAndPhoneRequired || $('#boardMemberEmail').val()) {
         ");
            // Email follows the same rule, using validateEmailUsingRegex. Term start and end dates
            // are optional: an empty value passes, and a typed value must pass
            // validateDateUsingRegex.
            WriteLiteral(@"       if (!validateEmailUsingRegex($('#boardMemberEmail').val())) {
                    $('#boardMemberEmailError').show();
                    isValid = false;
                }
            }
        }

        $('#boardMemberStartTermError').hide();
        if ($('#boardMemberStartTerm').hasClass('dirty')) {
            //validate if value is present
            if ($('#boardMemberStartTerm').val()) {
                if (!validateDateUsingRegex($('#boardMemberStartTerm').val())) {
                    $('#boardMemberStartTermError').show();
                    isValid = false;
                }
            }

        }

        $('#boardMemberEndTermError').hide();
        if ($('#boardMemberEndTerm').hasClass('dirty')) {
            //validate if value is present
            if ($('#boardMemberEndTerm').val()) {
                if (!validateDateUsingRegex($('#boardMemb");
            // The result is true whenever no dirty field failed, so a call with nothing dirty
            // returns true. Edit swaps the Edit link for Update and Cancel and enables every input
            // and select. Cancel during an insert resets the selection to null so the form closes.
            // For an existing member, the reload refills the form from the server and discards the
            // edits. Update marks every input and select dirty first, so untouched required fields
            // are checked too.
            WriteLiteral(@"erEndTerm').val())) {
                    $('#boardMemberEndTermError').show();
                    isValid = false;
                }
            }

        }

        return isValid;
    }


    function editBoardMember_click() {
        $('#editBoardMember').hide();
        $('#updateBoardMember').show();
        $('#cancelBoardMember').show();

        $('#tableBoardMemberDetails input').removeAttr('disabled');
        $('#tableBoardMemberDetails select').removeAttr('disabled');
    }

    function cancelBoardMember_click() {
        if (selectedBoardMemberId == 0) {
            //cancelling insert of new board member, unset selectedBoardMemberId
            selectedBoardMemberId = null;
        }
        loadBoardManagementContent();
    }

    function updateBoardMember_click() {
        //add 'dirty' class to all inputs in form
        $('#tableBoardMemberDetails input').addClass('dirty');
        $('#tableBoardMemberDetails select').addClass('dirty');
        if (validateBoardDetailsForm(");
            // Only a valid form is posted to SaveBoardMember, with the login cookie beside the
            // DTO. After an insert, the selection is cleared, since the callback does not read a
            // new id. After an update, the same member stays selected and is shown again from the
            // reload. getBoardMemberDTOFromForm turns a null selection into id 0.
            WriteLiteral(@"null)) {
            let requestUrl = '/BoardManagement/SaveBoardMember'
            let data = {
                boardMemberDTO: getBoardMemberDTOFromForm(),
                userLoginGuid: getCookie('utoken')
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    //unset selectedBoardMemberID if new board member was inserted
                    if (selectedBoardMemberId == 0) {
                        selectedBoardMemberId = null;
                    }
                    loadBoardManagementContent();
                });
        }
    }

    function getBoardMemberDTOFromForm() {
        return {
            boardMemberId: selectedBoardMemberId == null ? 0 : selectedBoardMemberId,
            fname: $('#boardMemberFirstName').val(),
            middleInitial: $('#boardMemberMiddleInitial').val(),
            lname: $('#boardMemberLastName').val(),
            suffix: $('#boardMemberSuffix').val(),
            boardStartDate: $('#boardMemberSt");
            // Dates are sent as the typed text. Only the sector is parsed to a number, taken from
            // the selected option's value. newBoardMember_click sets the selection to 0;
            // populateBoardDetails then opens edit mode because the returned member's id is 0. The
            // deleted toggle flips its flag and reloads, instead of just showing or hiding the
            // table.
            WriteLiteral(@"artDate').val(),
            title: $('#boardMemberTitle').val(),
            position: $('#boardMemberPosition').val(),
            committees: $('#boardMemberCommittees').val(),
            phone: $('#boardMemberPhone').val(),
            email: $('#boardMemberEmail').val(),
            startTerm: $('#boardMemberStartTerm').val(),
            endTerm: $('#boardMemberEndTerm').val(),
            sectorId: parseInt($('#boardMemberSector').val()),
            representativeFname: $('#boardMemberRepresentativeFirstName').val(),
            representativeLname: $('#boardMemberRepresentativeLastName').val(),
            geographic: $('#boardMemberGeographic').val(),
            organization: $('#boardMemberOrganization').val()
        }
    }

    function newBoardMember_click() {
        selectedBoardMemberId = 0;
        loadBoardManagementContent();
    }
    function toggleDeletedBoardMember_click() {
        deletedBoardMembersVisible = !deletedBoardMembersVisible;
        loadBoardManagementContent();
");
            // Selecting a member reloads the whole board view rather than only the details, so the
            // lists and counts are refreshed as well. Deleting asks for confirmation, posts to
            // DisposeBoardMember, and clears the selection before reloading.
            // boardMemberToBeRestoredId carries the chosen member from the Restore link to the
            // popup's confirm button. The link itself only opens the popup and its dimmed
            // background.
            WriteLiteral(@"    }

    function selectBoardMember_click(boardMemberId) {
        selectedBoardMemberId = boardMemberId;
        loadBoardManagementContent();
    }

    function deleteBoardMember_click(boardMemberId) {
        if (confirm('Are you sure you want to delete this Board Member?')) {
            let requestUrl = ""/BoardManagement/DisposeBoardMember"";
            let data = {
                boardMemberId: boardMemberId,
                userLoginGuid: getCookie('utoken')
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    selectedBoardMemberId = null;
                    loadBoardManagementContent();
                });
        }
    }

    let boardMemberToBeRestoredId = 0;
    function restoreBoardMember_click(boardMemberId) {
        $('.restore-board-member-popup').show();
        $('.dimBackground').show();
        boardMemberToBeRestoredId = boardMemberId;
    }

    function restoreBoardMemberConfirm_click() {
        let selectedSectorId = parseIn");
            // A sector value of 0, the --Select-- entry, makes the confirm do nothing. Otherwise
            // the member and sector are posted to RestoreBoardMember. On success the dropdown
            // returns to --Select--, the popup and dimming are hidden, the selection is cleared,
            // and the board reloads. Cancel only hides the popup; the stored id is overwritten
            // when the popup next opens.
            WriteLiteral(@"t($('#restoreBoardMemberSector').val());
        if (selectedSectorId != 0) {
            let requestUrl = ""/BoardManagement/RestoreBoardMember"";
            let data = {
                boardMemberId: boardMemberToBeRestoredId,
                sectorId: selectedSectorId,
                userLoginGuid: getCookie('utoken')
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    $('#restoreBoardMemberSector').val('0');
                    $('.restore-board-member-popup').hide();
                    $('.dimBackground').hide();
                    selectedBoardMemberId = null;
                    loadBoardManagementContent();
                });
        }
    }

    function cancelBoardMemberRestore_click() {
        $('.restore-board-member-popup').hide();
        $('.dimBackground').hide();
    }

    // Used to remove punctuation from a texbox as it is added.
    // Add oninput to textbox and add allowed characters as string.
    // Issues: ca");
            // The allowed characters go into a regex character class without escaping. Underscore
            // counts as a word character (\w), so it is stripped separately unless allowed
            // contains it. For example, with allowed ',' the text 'a_b, c!' becomes 'ab, c'.
            // htmlEncode replaces & first, because doing it later would turn the &lt; made from
            // '<' into &amp;lt;. null and undefined both give ''. Subcontractor data is fetched
            // per agency only, and the whole response is cached before rendering.
            WriteLiteral(@"nnot use conbination '-%' as allowed characters because it breaks the regex. '%-' works fine.
    //         apostrophe and quotes can not be allowed characters.
    function RemovePunctuation(txt, allowed) {
        if (allowed && allowed.includes('_')) {
            txt.value = txt.value.replace(new RegExp('[^\\w\\s' + allowed + ']', 'g'), '');
        } else if (allowed) {
            txt.value = txt.value.replace(new RegExp('[^\\w\\s' + allowed + ']|_', 'g'), '');
        } else {
            txt.value = txt.value.replace(new RegExp('[^\\w\\s]|_', 'g'), '');
        }
    }

    function htmlEncode(value) {
        if (value == null) {
            return '';
        }
        return String(value)
            .replace(/&/g, '&amp;')
            .replace(/</g, '&lt;')
            .replace(/>/g, '&gt;')
            .replace(/""/g, '&quot;')
            .replace(/'/g, '&#39;');
    }

    function loadSubContractorContent() {
        setWorkTypeLabels();
        let requestUrl = ""/SubContractorManagement/GetSubContractorManagementViewModel""
        requestUrl += ""?agencyId="" + getCookie('selectedAgencyId');
        coposApiRequest(""GET"", requestUrl, null)
            .done(function (response) {
                subContractorsModel = response;
               ");
            // Active subcontractors are those whose disposed equals false. Rows alternate by
            // position, and the selected row also adds selected, so a selected second row gets the
            // class string ' alternating selected'. The work type cookie decides whether the
            // WAP-only cells are added. Select is present on every row, while Delete is left out
            // when masquerading.
            WriteLiteral(@" renderSubContractorContent(response);
            });
    }

    function renderSubContractorContent(model) {
        //populate table with active sub contractors
        let html = """";
        let subContractors = model.subContractors.filter(s => s.disposed == false)
        let workTypeId = getCookie('selectedWorkTypeId');
        let index = 0;
        subContractors.forEach(function (contractor) {
            let rowClass = """";
            if (index % 2 == 1){
                rowClass += "" alternating""
            }
            if (contractor.id == selectedSubContractorId) {
                rowClass += "" selected""
            } 
            html += ""<tr class='"" + rowClass + ""' >"";
            html += ""<td>"";
            //select button
            html += ""<a onclick='selectSubContractor_click("" + contractor.id + "");'>Select</a>""
            //delete button
            if (!isMasquerading()) {
                html += ""<a onclick='deleteSubContractor_click("" + cont");
            // WAP rows list funding source names joined with commas, each looked up by id in the
            // model's fundingSources. For example, ids [2, 5] whose names are A and B give 'A, B'.
            // The minority-owned flag shows as Yes or No, and the WAP email is encoded.
            WriteLiteral(@"ractor.id + "");'>Delete</a>""
            }
            html += ""</td>"";
            //name
            html += ""<td>"" + htmlEncode(contractor.name ? contractor.name : """") + ""</td>"";
            //services
            html += ""<td>"" + htmlEncode(contractor.servicesProvided ? contractor.servicesProvided : """") + ""</td>"";
            //funding sources (WAP only)
            if (workTypeId == workTypeEnum.WAP){
                html += ""<td>"";
                let firstFundingSource = true;
                contractor.fundingSourceIds.forEach(fundingSourceId => {
                    if (!firstFundingSource){
                        html += ', '
                    }
                    html += htmlEncode(model.fundingSources.filter(x => x.id == fundingSourceId)[0].name);
                    firstFundingSource = false;
                });
                html += ""</td>"";
            }
            //minority/woman owned
            html += ""<td>"" + (contractor.minorityOwned ? ""Yes"" : ""No"") + ""</td>"";
            //email (WAP only)
            if (workTypeId == workTypeEnum.WAP){
              ");
            // Under WAP, each contractor gets a second row of HIC numbers with the same class
            // string, so both rows share striping and the selection highlight. The empty-list cell
            // spans 99 columns, so it covers the table whatever the work type leaves in it.
            // Deleted subcontractors are those whose disposed equals true.
            WriteLiteral(@"  html += ""<td>"" + htmlEncode(contractor.email) + ""</td>""
            }
            html += ""</tr>"";

            //secondary row for HIC numbers (WAP only)
            if (workTypeId == workTypeEnum.WAP){
                //funding sources row
                html += getHicNumberRowHtml(contractor, model, rowClass);
            }
            index += 1;
        });
        if (subContractors.length == 0) {
            html = ""<td style='text-align: center' colspan=99>No Subcontractors</td>"";
        }
        $('#tableSubContractors tbody').html(html);
        //populate table with disposed sub contractors
        html = """";
        let disposedSubContractors = model.subContractors.filter(s => s.disposed == true);
        disposedSubContractors.forEach(function (contractor) {
            html += ""<tr>"";
            html += ""<td>"";
            //restore button
            if (!isMasquerading()) {
                var clickEvent = 'restoreSubContractor_click(' + contractor.id + ')';
   ");
            // Restore has no limit check here, unlike key staff. The deleted table and its toggle
            // label follow deletedSubContractorsVisible. New is hidden only when masquerading;
            // there is no disabled variant.
            WriteLiteral(@"             html += ""<a onclick='"" + clickEvent + ""'>Restore</a>""
            }
            html += ""</td>"";
            html += ""<td>"" + htmlEncode(contractor.name ? contractor.name : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(contractor.servicesProvided ? contractor.servicesProvided : """") + ""</td>"";
            html += ""</tr>"";
        });
        if (disposedSubContractors.length == 0) {
            html = ""<td style='text-align: center' colspan=3>No Deleted Subcontractors</td>"";
        }
        $('#tableDisposedSubContractors tbody').html(html);

        if (deletedSubContractorsVisible) {
            $('#tableDisposedSubContractors').show();
            $('#btnToggleDisposedSubContractors').html('Hide Deleted');
        } else {
            $('#tableDisposedSubContractors').hide();
            $('#btnToggleDisposedSubContractors').html('View Deleted');
        }

        if (isMasquerading()) {
            $('#addNewSu");
            // A non-null selection opens the details. Selection 0 uses a blank contractor; any
            // other id is found in the model already loaded, with no extra request. A contractor
            // without HIC entries gets one blank entry, so under WAP the form shows at least one
            // HIC pair. The blank entry is set on the model's own object.
            WriteLiteral(@"bContractor').hide();
        } else {
            $('#addNewSubContractor').show();
        }

        if (selectedSubContractorId != null) {
            //new sub contractor dto
            let contractor = {
                id: 0,
                name: """",
                servicesProvided: """",
                minorityOwned: false,
                fundingSourceIds: [],
                hics: [],
            };

            //existing subcontractor, get record from model
            if (selectedSubContractorId != 0)
                contractor = model.subContractors.filter(c => c.id == selectedSubContractorId)[0];

            if (!contractor.hics || contractor.hics.length == 0){
                //no hic records on this contractors, add a single blank one
                let hics = [];
                hics.push({
                    hicNumber: '',
        ");
            // The details form is filled and shown, or hidden when nothing is selected.
            // getHicNumberRowHtml writes one block per HIC with the display number and expiration
            // date, and logs each date and its day count to the console. A date with fewer than 7
            // days left, including past dates with negative counts, is shown in bold red: 6 days
            // is red, 7 is plain.
            WriteLiteral(@"            hicExpiration: '',
                });
                contractor.hics = hics;
            }

            //populate subContractor details
            populateSubContractorDetails(contractor, model);
            $('#tableSubContractorDetails').show();
        } else {
            $('#tableSubContractorDetails').hide();
        }
    }

    function getHicNumberRowHtml(contractor, model, rowCssClass){
        let html = ""<tr class='"" + rowCssClass + ""'>"";
        html += ""<td colspan=99>"";


        contractor.hics.forEach(h => {
            console.log(getDateShortString(h.hicExpiration) + ""   :   "" + h.daysUntilHicExpiration + "" day(s)"");
            html += ""<div class='subcontractors-table-hic-number-container'>"";
            html += ""<div><b>HIC #: </b>"" + htmlEncode(h.hicNumberDisplay) + ""</div>"";

            let hicDateDisplay = getDateShortString(h.hicExpiration);
            html += ""<div><b>HIC Expiration Date: </b>"";
            if (h.daysUntilHicExpiration < 7){
                html += ""<b style='color: red'>"" + hicDateDisplay + ""</b>"";
    ");
            // subContractorHasFundingSource parses both ids, so '3' and 3 match. removeHicNumber
            // deletes a block only when more than one exists, so one block always remains, and
            // then updates the Remove links. appendHicNumberElements numbers each new block one
            // past the last block's index, or 0 when there are no blocks.
            WriteLiteral(@"        } else{
                html += hicDateDisplay;
            }
            html += ""</div>"";

            html += ""</div>"";
        });


        html += ""</td>"";
        html += ""</tr>"";
        return html;
    }


    function subContractorHasFundingSource(contractor, fundingSourceId){
        let hasFundingSource =  false;
        contractor.fundingSourceIds.forEach(id => {
            if (parseInt(id) == parseInt(fundingSourceId)){
                hasFundingSource = true;
            }
        });
        return hasFundingSource;
    }

    function addNewHicNumber(){
        appendHicNumberElements({
            hicNumber: '',
            hicExpiration: '',
        });
    }

    function removeHicNumber(sender){
        let hicNumberCount = $('.hic-number-container').length;
        if (hicNumberCount > 1){
            $(sender).closest('.hic-number-container').remove();
        }
        showHideHicNumberRemoveButtons();
    }

    function appendHicNumberElements(hic){
        let hicNumberIndex = 0;
        if ($('.hic-number-containe");
            // Using the last index rather than the count keeps element ids unique after removals.
            // With blocks 0, 1 and 2, removing 1 leaves two blocks: a count would reuse hicDate_2,
            // while last-plus-one gives 3. The number input follows a fixed PA- prefix, gets its
            // encoded value inside single quotes, and validates on blur.
            WriteLiteral(@"r').length){
            let lastHicIndex = $('.hic-number-container').last().attr('data-hicNumberIndex');
            hicNumberIndex = parseInt(lastHicIndex) + 1;
        }

        let html = """";
        html += ""<div class='hic-number-container' data-hicNumberIndex="" + hicNumberIndex + "">""

        //HIC # ***************************************
        let hicNumberElementId = getHicNumberElementId(hicNumberIndex);
        html += ""<div>"";
        //label and input element
        html += ""<div>"";
        html += ""<label for='"" + hicNumberElementId + ""'>HIC #</label>"";
        html += ""<span>PA-</span>""
        html += ""<input type=text"";
        html += "" id='"" + hicNumberElementId + ""'""
        html += "" value='"" + htmlEncode(hic.hicNumber) + ""'""
        html += "" onblur='validateSubContractorDetailsForm(this)'""
        html += ""/>""
        html += ""<br/>"";
        html += ""</div>"";
        //error label for hic number
        html += ""<div style='text-align: center'");
            // Each part has its own empty error div, which validateSubContractorDetailsForm finds
            // by class within the block and fills with text. The expiration uses a native date
            // input that validates on change.
            WriteLiteral(@" class='error hic-number-error'>"";
        html += ""</div>""
        html += ""</div>"";
        //********************************************


        //HIC Expiration ****************************
        let hicDateElementId = getHicDateElementId(hicNumberIndex);
        html += ""<div>"";
        //label and input element
        html += ""<div>"";
        html += ""<label for='"" + hicDateElementId + ""'>HIC Expiration Date</label>"";
        html += ""<input type=date"";
        html += "" id='"" + hicDateElementId + ""'""
        html += "" onchange='validateSubContractorDetailsForm(this)'""
        html += ""/>""
        html += ""</div>"";
        //error label for date
        html += ""<div style='text-align: center' class='error hic-date-error'>"";
        html += ""</div>""
        html += ""</div>"";
        //********************************************


        //Remove HIC number button ********************
        html += ""<div>"";
        html += ""<a class='no-href-link hic-remove-button");
            // The date value and the six-digit numeric mask are applied only after the block is
            // appended, because both calls take the element id. Element ids are hicNumber_ and
            // hicDate_ plus the block index, and getHicNumbersAndExpirations rebuilds them from
            // each block's data attribute. The Remove links hide when exactly one block is left.
            WriteLiteral(@"' onclick='removeHicNumber(this)'>Remove</a>"";
        html += ""</div>"";
        //********************************************


        //close hic-number-container-div
        html += ""</div>"";

        $('#hicNumbersContainer').append(html);

        showHideHicNumberRemoveButtons();

        //set hic date value
        setDateInputValue(hicDateElementId, hic.hicExpiration);

        //mask hic number
        MaskTextBoxForNumbersOnly(hicNumberElementId, false, 6);
    }

    function getHicNumberElementId(hicNumberIndex){
        return ""hicNumber_"" + hicNumberIndex;
    }

    function getHicDateElementId(hicNumberIndex){
       return ""hicDate_"" + hicNumberIndex;
    }

    function showHideHicNumberRemoveButtons(){
        let hicNumberCount = $('.hic-number-container').length;
        if (hicNumberCount == 1){
            //hide 'Remove' button
            $('.hic-remove-button').hide();
        } else{
            //show 'Remove' button
            $('.hic-remove-button').show();
        }
    }

    function populateSubCon");
            // Fills the subcontractor form. Under WAP, the email is set and the HIC area is
            // emptied and rebuilt from the contractor's entries, so blocks from a previously shown
            // contractor are gone. Minority ownership sets the checkbox directly, and the
            // funding-source checkboxes are redrawn. Edit shows unless masquerading, and then
            // every input and select is disabled.
            WriteLiteral(@"tractorDetails(contractor, model) {
        $('#subContractorName').val(contractor.name);
        $('#subContractorServicesProvided').val(contractor.servicesProvided);

        let workTypeId = getCookie('selectedWorkTypeId');
        if (workTypeId == workTypeEnum.WAP) {
            //set email
            $('#subContractorEmail').val(contractor.email)
            //render hic numbers/expirations
            $('#hicNumbersContainer').html('');
            contractor.hics.forEach(h => {
                appendHicNumberElements(h);
            });
        }

        $('#minorityOwned')[0].checked = contractor.minorityOwned;

        renderFundingSourceCheckboxesSubcontractorForm(contractor, model);

        if (isMasquerading()) {
            $('#editSubContractor').hide();
        } else {
            $('#editSubContractor').show();
        }
        $('#updateSubContractor').hide();
        $('#cancelSubContractor').hide();

        $('#tableSubContractorDetails input').attr('disabled', 'disabled');
        $('#tableSubContractor");
            // In read-only mode, the Add HIC link and the Remove links are hidden too. Id 0 opens
            // edit mode at once with an Insert label. Dirty marks are cleared and a null
            // validation hides old messages. The funding-source container is emptied and given one
            // labelled checkbox per funding source in the model, checked when the contractor
            // already has that id.
            WriteLiteral(@"Details select').attr('disabled', 'disabled');

        $('#addAdditionalHicNumber').hide();
        $('.hic-remove-button').hide();

        if (contractor.id == 0) {
            //new sub contractor
            editSubContractor_click();
            $('#updateSubContractor').html('Insert');
        } else {
            $('#updateSubContractor').html('Update');
        }

        //remove 'dirty' class from all elements in form
        $('#tableSubContractorDetails .dirty').removeClass('dirty');

        //validate form (to hide error messages)
        validateSubContractorDetailsForm(null);
    }

    function renderFundingSourceCheckboxesSubcontractorForm(contractor, model){
        $('#fundingSourcesFormContainer').html('');

        let html = """";
        model.fundingSources.forEach(f => {
            let elementId = getSubContractorFormFundingSourceCheckboxId(f.id);
            html += ""<div>"";
            html += ""<label for='"" + elementId + ""'>"" + htmlEncode(f.name) + ""</label>"";
            html += ""<input type=checkbox "";
            html += "" id='"" + el");
            // The checkbox id is FundingSource_ plus the source id, the same form
            // getSelectedFundingSourceIds uses to read it back. Selecting a subcontractor reloads
            // the whole model. Edit enables the form, shows the Add HIC link, and applies the
            // one-block rule to the Remove links. Update marks every input and select dirty before
            // validating.
            WriteLiteral(@"ementId + ""'"";
            if (subContractorHasFundingSource(contractor, f.id)) {
                html += "" checked"";
            }
            html += "" />"";
            html += ""</div>"";
        });

        $('#fundingSourcesFormContainer').append(html);
    }

    function getSubContractorFormFundingSourceCheckboxId(fundingSourceId){
        return ""FundingSource_"" + fundingSourceId;
    }

    function selectSubContractor_click(subContractorId) {
        selectedSubContractorId = subContractorId;
        loadSubContractorContent();
    }

    function editSubContractor_click() {
        $('#editSubContractor').hide();
        $('#updateSubContractor').show();
        $('#cancelSubContractor').show();

        $('#tableSubContractorDetails input').removeAttr('disabled');
        $('#tableSubContractorDetails select').removeAttr('disabled');

        $('#addAdditionalHicNumber').show();
        showHideHicNumberRemoveButtons();
    }

    function updateSubContractor_click() {
        //add 'dirty' class to all inputs in form
        $('#tableSubContractorDetails input').add");
            // A valid form is posted to SaveSubContractor as the DTO itself, with no login cookie
            // field, plus a fourth argument of true. After an insert, the selection returns to
            // null. Funding source ids are collected only under WAP; other work types send an
            // empty list.
            WriteLiteral(@"Class('dirty');
        $('#tableSubContractorDetails select').addClass('dirty');
        if (validateSubContractorDetailsForm(null)) {
            let requestUrl = '/SubContractorManagement/SaveSubContractor'
            let data = getSubContractorDTOFromForm();
            coposApiRequest(""POST"", requestUrl, data, true)
                .done(function () {
                    //unset selectedSubContractorId if new subcontractor was inserted
                    if (selectedSubContractorId == 0) {
                        selectedSubContractorId = null;
                    }
                    loadSubContractorContent();
                });
        }
    }

    function getSubContractorDTOFromForm() {
        let workTypeId = getCookie('selectedWorkTypeId');
        let fundingSourceIds = [];
        if (workTypeId == workTypeEnum.WAP) {
            fundingSourceIds = getSelectedFundingSourceIds();
        }
        return {
            id: selectedSubContractorId,
            name: $('#subContractorName').val(),
            serv");
            // The DTO keeps the selection as its id, so 0 marks an insert, and HICs are read from
            // the blocks on the page, not from the model. getSelectedFundingSourceIds walks the
            // cached subContractorsModel, so it depends on loadSubContractorContent having run,
            // and it collects the ids whose checkbox is checked. Each HIC pair is found through
            // the index stored on its block, with '' passed to getDateInputValue as the fallback.
            WriteLiteral(@"icesProvided: $('#subContractorServicesProvided').val(),
            minorityOwned: $('#minorityOwned')[0].checked,
            email: $('#subContractorEmail').val(),
            fundingSourceIds: fundingSourceIds,
            hics: getHicNumbersAndExpirations(),
        };
    }

    function getSelectedFundingSourceIds(){
        let fundingSourceIds = [];
        subContractorsModel.fundingSources.forEach(f =>{
            let checkbox = $('#' + getSubContractorFormFundingSourceCheckboxId(f.id));
            if (checkbox[0].checked){
                fundingSourceIds.push(f.id);
            }
        });
        return fundingSourceIds;
    }

    function getHicNumbersAndExpirations(){
        let hics = [];
        $('.hic-number-container').each(function(){
            let index = parseInt($(this).attr('data-hicNumberIndex'));
            let hicNumberElement = $('#' + getHicNumberElementId(index));
            let hicDateElementId = getHicDateElementId(index)
            hics.push({
                hicNumber: hicNumberElement.val(),
                hicExpiration: getDateInputValue(hicDateElementId, ''),
");
            // Cancel during an insert returns the selection to null so the form closes.
            // Subcontractor validation uses the same dirty-field pattern, starting with a required
            // name.
            WriteLiteral(@"            });
        });
        return hics;
    }

    function cancelSubContractor_click() {
        if (selectedSubContractorId == 0) {
            //cancelling insert of new subContractor, unset selectedSubContractorId
            selectedSubContractorId = null;
        }
        loadSubContractorContent();
    }

    function validateSubContractorDetailsForm(changedElem) {
        if (changedElem) {
            $(changedElem).addClass('dirty');
        }

        let isValid = true;

        $('#subContractorNameError').hide();
        if ($('#subContractorName').hasClass('dirty')) {
            if (!$('#subContractorName').val()) {
                $('#subContractorNameError').show();
                isValid = false;
            }
        }


        $('#subContractorServicesProvidedError').hide();
        if ($('#subContractorServicesProvided').hasClass('dirty')) {
            if (!$('#subContractorServicesProvided').val()) {
         ");
            // Services are required. Under WAP, the email has one error span whose text changes:
            // *Required when empty, *Invalid Email when validateEmailUsingRegex fails. HIC errors
            // are cleared by emptying their divs rather than by hiding them.
            WriteLiteral(@"       $('#subContractorServicesProvidedError').show();
                isValid = false;
            }
        }

        let workTypeId = getCookie('selectedWorkTypeId');
        if (workTypeId == workTypeEnum.WAP){
            //validate email
            $('#subContractorEmailError').hide();
            if ($('#subContractorEmail').hasClass('dirty')) {
                if (!$('#subContractorEmail').val()) {
                    $('#subContractorEmailError').html('*Required');
                    $('#subContractorEmailError').show();
                    isValid = false;
                } else if(!validateEmailUsingRegex($('#subContractorEmail').val())){
                    $('#subContractorEmailError').html('*Invalid Email');
                    $('#subContractorEmailError').show();
                    isValid = false;
                }
            }

            //validate each HIC
            $('.hic-number-container').each(function(){
                let hicNumberElement = $(this).find('input[type=text]');
       ");
            // A dirty HIC number must pass isValidHicNumber, and a dirty expiration must be
            // non-empty; the date's value is not otherwise checked. Each block is judged on its
            // own dirty marks, so an untouched new block passes until Update marks it dirty.
            WriteLiteral(@"         let hicNumberErrorElement = $(this).find('.hic-number-error');
                hicNumberErrorElement.html('');

                //validate HIC number
                if (hicNumberElement.hasClass('dirty')){
                    if (!isValidHicNumber(hicNumberElement.val())){
                        hicNumberErrorElement.html('*Required (format PA999999)');
                        isValid = false;
                    }
                }

                let hicDateElement = $(this).find('input[type=date]');
                let hicDateErrorElement = $(this).find('.hic-date-error');
                hicDateErrorElement.html('');

                //validate HIC date
                if (hicDateElement.hasClass('dirty')){
                    if (!hicDateElement.val()){
                        hicDateErrorElement.html('*Required');
                        isValid = false;
                    }
                }
            })
        }

        return isValid;
    }

    function isValidHicNumber(hicNumber){
        if (hicNumber == null)");
            // isValidHicNumber needs exactly six characters and a number that parseInt can read
            // from the start: '123456' passes, and '12345' fails on length. Restoring a
            // subcontractor asks for confirmation, posts only the id to RestoreSubContractor, and
            // clears the selection before reloading. Deletion follows the same steps with
            // DisposeSubContractor.
            WriteLiteral(@"
            return false;

        //must be 6 characters
        if (hicNumber.length != 6) {
            return false;
        }

        //must be a number
        if (isNaN(parseInt(hicNumber))) {
            return false;
        }

        return true;
    }

    function restoreSubContractor_click(subContractorId) {
        if (confirm(""Are you sure you want to restore this Subcontractor?"")) {
            let requestUrl = ""/SubContractorManagement/RestoreSubContractor"";
            let data = {
                subContractorId: subContractorId,
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    selectedSubContractorId = null;
                    loadSubContractorContent();
                });
        }
    }

    function deleteSubContractor_click(subContractorId) {
        if (confirm('Are you sure you want to delete this Subcontractor?')) {
            let requestUrl = ""/SubContractorManagement/DisposeSubContractor"";
            let data = {
                subContractorId: subContractorId,
            };
            coposApiRequest(""POST"", requestUrl, data)
           ");
            // New sets the selection to 0 and the toggle flips the deleted flag; each then
            // reloads. loadKeyStaffContent sets the work type labels and fetches the key staff
            // model using only the agency cookie. Without permission it redirects to the
            // dashboard; otherwise it shows the container and renders.
            WriteLiteral(@"     .done(function () {
                    selectedSubContractorId = null;
                    loadSubContractorContent();
                });
        }
    }

    function newSubContractor_click() {
        selectedSubContractorId = 0;
        loadSubContractorContent();
    }

    function toggleDisposedSubContractors_click() {
        deletedSubContractorsVisible = !deletedSubContractorsVisible;
        loadSubContractorContent();
    }

    function loadKeyStaffContent() {
        setWorkTypeLabels()

        let requestUrl = ""/KeyStaffManagement/GetKeyStaffManagementViewModel""
        requestUrl += ""?agencyId="" + getCookie('selectedAgencyId');
        coposApiRequest(""GET"", requestUrl, null)
            .done(function (response) {
                if (!response.userHasPermissions) {
                    window.location.href = '/Auth/Dashboard';
                } else {
                    $('#boardAndKeyStaffManagementContainer').show();
                    renderKeyStaffContent(response);
              ");
            // Every work-type-label span gets CSBG, WAP, or an empty string for any other work
            // type. A new key staff member can be added only while the active count is below
            // maxKeyStaffPerAgency: with a maximum of 5, four members allow it and five do not.
            // The active list comes straight from keyStaff and the deleted list from
            // disposedKeyStaff, both already split by the server response.
            WriteLiteral(@"  }
            });
    }

    function setWorkTypeLabels() {
        let workTypeId = getCookie('selectedWorkTypeId');
        let workTypeName = """";
        if (workTypeId == workTypeEnum.CSBG) {
            workTypeName = ""CSBG"";
        } else if (workTypeId == workTypeEnum.WAP) {
            workTypeName = ""WAP"";
        }
        $('.work-type-label').html(workTypeName);
    }

    function renderKeyStaffContent(viewModel) {
        let canAddNewKeyStaff = viewModel.maxKeyStaffPerAgency > viewModel.keyStaff.length;
        //populate table with active key staff
        let html = """";
        viewModel.keyStaff.forEach(function (staff) {
            if (staff.keyStaffId == selectedKeyStaffId) {
                html += ""<tr class='selected'>"";
            } else {
                html += ""<tr>"";
            }
            html += ""<td>"";
            //select button
            html += ""<a onclick='selectKeyStaff_click("" + staff.keyStaffId + "");'>Select</a>""
            //delete button
            if (!isMasquerading()) {
  ");
            // The phone column uses the display form with a ?? fallback, so only null or undefined
            // becomes blank, while the other columns blank any falsy value. An empty active list
            // gives one No Key Staff cell spanning six columns.
            WriteLiteral(@"              html += ""<a onclick='deleteKeyStaff_click("" + staff.keyStaffId + "");'>Delete</a>""
            }
            html += ""</td>"";
            html += ""<td>"" + htmlEncode(staff.fname ? staff.fname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.lname ? staff.lname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.jobTitle ? staff.jobTitle : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.csbgRole ? staff.csbgRole : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.phoneDisplay ?? """") + ""</td>"";
            html += ""</tr>"";
        });
        if (viewModel.keyStaff.length == 0) {
            html = ""<td colspan=6>No Key Staff</td>"";
        }
        $('#tableKeyStaff tbody').html(html);

        //populate table with disposed key staff
        html = """";
        viewModel.disposedKeyStaff.forEach(function (staff) {
            html += ""<tr>"";
            html += ""<td>"";
            //restore button
            if (!isMasquerading()) {
        ");
            // At the limit, the Restore link stays, but its click shows an alert instead of
            // restoring, since a restore would take the count past the maximum. The deleted table
            // and its toggle label follow deletedKeyStaffVislble.
            WriteLiteral(@"        var clickEvent = 'restoreKeyStaff_click(' + staff.keyStaffId + ')';
                if (!canAddNewKeyStaff) {
                    clickEvent = 'alert(""Max Key Staff Members reached, cannot restore"")';
                }
                html += ""<a onclick='"" + clickEvent + ""'>Restore</a>""
            }
            html += ""</td>"";
            html += ""<td>"" + htmlEncode(staff.fname ? staff.fname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.lname ? staff.lname : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.jobTitle ? staff.jobTitle : """") + ""</td>"";
            html += ""<td>"" + htmlEncode(staff.csbgRole ? staff.csbgRole : """") + ""</td>"";
            html += ""</tr>"";
        });
        if (viewModel.disposedKeyStaff.length == 0) {
            html = ""<td colspan=6>No Deleted Key Staff</td>"";
        }
        $('#tableDisposedKeyStaff tbody').html(html);

        if (deletedKeyStaffVislble) {
            $('#tableDisposedKeyStaff').show();
            $('#btnToggleDispos");
            // The New link uses the same three states as on the board tab, with canAddNewKeyStaff
            // in place of the model flag. A non-null selection, 0 included, requests details for
            // that id with the agency and login cookies.
            WriteLiteral(@"edKeyStaff').html('Hide Deleted');
        } else {
            $('#tableDisposedKeyStaff').hide();
            $('#btnToggleDisposedKeyStaff').html('View Deleted');
        }

        if (isMasquerading()) {
            $('#addNewKeyStaff').hide();
            $('#addNewKeyStaffDisabled').hide();
        } else if (canAddNewKeyStaff) {
            $('#addNewKeyStaff').show();
            $('#addNewKeyStaffDisabled').hide();
        } else {
            $('#addNewKeyStaff').hide();
            $('#addNewKeyStaffDisabled').show();
        }

        if (selectedKeyStaffId != null) {
            //populate board member details
            var requestUrl = ""/KeyStaffManagement/GetKeyStaffDetailsViewModel"";
            requestUrl += ""?keyStaffId="" + selectedKeyStaffId;
            requestUrl += ""&agencyId="" + getCookie('selectedAgencyId');
            requestUrl += ""&userLoginGuid="" + getCookie('utoken');
            coposApiRequest(""GET""");
            // The response's keyStaff fills the form, including the extension, which has no
            // validation. Edit shows unless masquerading; Update and Cancel start hidden and the
            // inputs are disabled.
            WriteLiteral(@", requestUrl, null)
                .done(function (response) {
                    populateKeyStaffDetails(response.keyStaff);
                    $('#tableKeyStaffDetails').show();
                });
        } else {
            $('#tableKeyStaffDetails').hide();
        }
    }

    function populateKeyStaffDetails(staff) {
        $('#keyStaffFirstName').val(staff.fname);
        $('#keyStaffLastName').val(staff.lname);
        $('#keyStaffJobTitle').val(staff.jobTitle);
        $('#keyStaffCsbgRole').val(staff.csbgRole);
        $('#keyStaffPhone').val(staff.phone);
        $('#keyStaffEmail').val(staff.email);
        $('#keyStaffExtension').val(staff.extension);


        if (isMasquerading()) {
            $('#editKeyStaff').hide();
        } else {
            $('#editKeyStaff').show();
        }
        $('#updateKeyStaff').hide();
        $('#cancelKeyStaff').hide();

        $('#tableKeyStaffDetails input').attr('disabled', 'disabled');
        $('#tableKeyStaffDetails select').attr(");
            // Id 0 opens edit mode with an Insert label. Dirty marks are cleared and a null
            // validation hides old errors. New, toggle and select each change the state and reload
            // the tab. Deletion needs confirmation.
            WriteLiteral(@"'disabled', 'disabled');

        if (staff.keyStaffId == 0) {
            //new key staff
            editKeyStaff_click();
            $('#updateKeyStaff').html('Insert');
        } else {
            $('#updateKeyStaff').html('Update');
        }

        //remove 'dirty' class from all elements in form
        $('#tableKeyStaffDetails .dirty').removeClass('dirty');

        //validate form (to hide error messages)
        validateKeyStaffDetailsForm(null);
    }

    function newKeyStaff_click() {
        selectedKeyStaffId = 0;
        loadKeyStaffContent();
    }

    function toggleDisposedKeyStaff_click() {
        deletedKeyStaffVislble = !deletedKeyStaffVislble;
        loadKeyStaffContent();
    }

    function selectKeyStaff_click(keyStaffId) {
        selectedKeyStaffId = keyStaffId;
        loadKeyStaffContent();
    }

    function deleteKeyStaff_click(keyStaffId) {
        if (confirm('Are you sure you want to delete this Key Staff?')) {
            let requestUrl = ""/KeyStaffManagement/DisposeKeyStaff"";");
            // Delete and restore post the id with the login cookie, then clear the selection and
            // reload. Edit swaps the links and enables the form.
            WriteLiteral(@"
            let data = {
                keyStaffId: keyStaffId,
                userLoginGuid: getCookie('utoken')
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    selectedKeyStaffId = null;
                    loadKeyStaffContent();
                });
        }
    }

    function restoreKeyStaff_click(keyStaffId) {
        if (confirm(""Are you sure you want to restore this Key Staff?"")) {
            let requestUrl = ""/KeyStaffManagement/RestoreKeyStaff"";
            let data = {
                keyStaffId: keyStaffId,
                userLoginGuid: getCookie('utoken')
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    selectedKeyStaffId = null;
                    loadKeyStaffContent();
                });
        }
    }

    function editKeyStaff_click() {
        $('#editKeyStaff').hide();
        $('#updateKeyStaff').show();
        $('#cancelKeyStaff').show();

        $('#tableKeyStaffDetails in");
            // Update marks all fields dirty, validates, then posts the DTO with the login cookie
            // to SaveKeyStaff. An insert clears the selection afterwards.
            WriteLiteral(@"put').removeAttr('disabled');
        $('#tableKeyStaffDetails select').removeAttr('disabled');
    }

    function updateKeyStaff_click() {
        //add 'dirty' class to all inputs in form
        $('#tableKeyStaffDetails input').addClass('dirty');
        $('#tableKeyStaffDetails select').addClass('dirty');
        if (validateKeyStaffDetailsForm(null)) {
            let requestUrl = '/KeyStaffManagement/SaveKeyStaff'
            let data = {
                keyStaffDTO: getKeyStaffDTOFromForm(),
                userLoginGuid: getCookie('utoken')
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    //unset selectedBoardMemberID if new board member was inserted
                    if (selectedKeyStaffId == 0) {
                        selectedKeyStaffId = null;
                    }
                    loadKeyStaffContent();
                });
        }
    }

    function getKeyStaffDTOFromForm() {
        return {
            keyStaffId: selectedKeyStaffId == n");
            // A null selection becomes id 0, and workTypeId is sent exactly as getCookie returns
            // it. Cancel during an insert clears the selection. In validateKeyStaffDetailsForm,
            // every field except the extension is required once dirty.
            WriteLiteral(@"ull ? 0 : selectedKeyStaffId,
            fname: $('#keyStaffFirstName').val(),
            lname: $('#keyStaffLastName').val(),
            jobTitle: $('#keyStaffJobTitle').val(),
            csbgRole: $('#keyStaffCsbgRole').val(),
            phone: $('#keyStaffPhone').val(),
            email: $('#keyStaffEmail').val(),
            extension: $('#keyStaffExtension').val(),
            workTypeId: getCookie('selectedWorkTypeId'),
        }
    }

    function cancelKeyStaff_click() {
        if (selectedKeyStaffId == 0) {
            //cancelling insert of new key staff, unset selectedBoardMemberId
            selectedKeyStaffId = null;
        }
        loadKeyStaffContent();
    }

    function validateKeyStaffDetailsForm(changedElem) {
        if (changedElem) {
            $(changedElem).addClass('dirty');
        }

        let isValid = true;

        $('#keyStaffFirstNameError').hide();
        if ($('#keyStaffFirstName').hasClass('dirty')) {
            if (!$('#keyStaffFirstName').val()) {
           ");
            // First name, last name, job title and role are required, and each error appears only
            // for a dirty field.
            WriteLiteral(@"     $('#keyStaffFirstNameError').show();
                isValid = false;
            }
        }

        $('#keyStaffLastNameError').hide();
        if ($('#keyStaffLastName').hasClass('dirty')) {
            if (!$('#keyStaffLastName').val()) {
                $('#keyStaffLastNameError').show();
                isValid = false;
            }
        }

        $('#keyStaffJobTitleError').hide();
        if ($('#keyStaffJobTitle').hasClass('dirty')) {
            if (!$('#keyStaffJobTitle').val()) {
                $('#keyStaffJobTitleError').show();
                isValid = false;
            }
        }

        $('#keyStaffCsbgRoleError').hide();
        if ($('#keyStaffCsbgRole').hasClass('dirty')) {
            if (!$('#keyStaffCsbgRole').val()) {
                $('#keyStaffCsbgRoleError').show();
                isValid = false;
            }
        }

        $('#keyStaffPhoneError').hide();
        if ($('#keyStaffPhone').hasClass('dirty')) {
            if (!$('#keyStaffPhone').val()) {
      ");
            // Phone and email each use one span for both messages: *Required when empty, *Invalid
            // when the regex check fails. For approval, an empty initials box shows the
            // missing-initials note and sends nothing.
            WriteLiteral(@"          $('#keyStaffPhoneError').show();
                $('#keyStaffPhoneError').html('*Required');
                isValid = false;
            } else if (!validatePhoneUsingRegex($('#keyStaffPhone').val())) {
                $('#keyStaffPhoneError').show();
                $('#keyStaffPhoneError').html('*Invalid');
                isValid = false;
            }
        }

        $('#keyStaffEmailError').hide();
        if ($('#keyStaffEmail').hasClass('dirty')) {
            if (!$('#keyStaffEmail').val()) {
                $('#keyStaffEmailError').show();
                $('#keyStaffEmailError').html('*Required');
                isValid = false;
            } else if (!validateEmailUsingRegex($('#keyStaffEmail').val())) {
                $('#keyStaffEmailError').show();
                $('#keyStaffEmailError').html('*Invalid');
                isValid = false;
            }
        }

        return isValid;
    }

    function approveBoardAndKeyStaff_click() {
        if ($('#txtApprovalInitials').val().replace(' ', ''");
            // Approval posts the agency, report and initials, then reloads the board view so the
            // status line shows the new approval. Markup follows. The whole area starts hidden
            // until a board or key staff load confirms permission, and the masquerade container is
            // left empty here.
            WriteLiteral(@") == """") {
            $('#divApprovalInitialsMissing').show();
        } else {
            $('#divApprovalInitialsMissing').hide();
            let requestUrl = ""/BoardManagement/ApproveBoardAndKeyStaff"";
            let data = {
                agencyId: getCookie('selectedAgencyId'),
                reportId: getCookie('selectedReportId'),
                initials: $('#txtApprovalInitials').val(),
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(function () {
                    loadBoardManagementContent();
                })
        }
    }
</script>
<div style=""margin-top: 1em; margin-left: 1em; margin-right: 1em; display: none;"" id=""boardAndKeyStaffManagementContainer"">
    <h1>Edit Organization Information</h1>
    <hr />
    <div id=""masqueradeContainer""></div>
    <div id=""organizationManagementTabsContainer"">
        <div class=""tab-buttons-container"">
            <div class=""tab-button"" id=""boardTabButton"" onclick=");
            // Each tab button passes its position to toggleTab and then loads its own data, so the
            // positions must match the panel order below: board, key staff, subcontractors. The
            // board panel carries selected in the markup, though no button does until a tab is
            // clicked.
            WriteLiteral(@"""toggleTab(0, 'organizationManagementTabsContainer');loadBoardManagementContent();"">
                Board Management
            </div>
            <div class=""tab-button"" id=""keyStaffTabButton"" onclick=""toggleTab(1, 'organizationManagementTabsContainer');loadKeyStaffContent();"">
                Key Staff Management
            </div>
            <div class=""tab-button"" id=""subContractorsTabButton"" onclick=""toggleTab(2, 'organizationManagementTabsContainer'); loadSubContractorContent();"">
                Subcontractor Management
            </div>
        </div>
        <div class=""tab-panels-container"">
            <!--Board Management-->
            <div class=""tab-panel selected"">
                <div>
                    <div>
                        Number Of Board Members Established in bylaws:
                        <label id=""boardMembersEstablishedInBylaws""></label>
                    </div>
       ");
            // All four sector radios share the name sector and call sector_change. allSectors is
            // checked by default, so the first board load shows the read-only summary. The radio
            // values are the strings renderSingleSectorManagment compares against.
            WriteLiteral(@"             <div>
                        Current Number of Board Members
                        <label id=""currentNumberBoardMembers""></label>
                    </div>
                    <div class=""sector-radio-container"">
                        <div class=""sector-radio-label"">
                            Sector
                        </div>
                        <div class=""sector-radio-buttons"">
                            <input type=""radio"" name=""sector"" id=""allSectors"" value=""allSectors"" checked=""checked"" onclick=""sector_change();"" />
                            <label for=""allSectors"">All Sectors</label>
                            <input type=""radio"" name=""sector"" id=""public"" value=""public"" onclick=""sector_change();"" />
                            <label for=""public"">Public Sector</label>
                            <input type=""radio"" name=""sector"" id=""private"" value=""private"" onclick=""sector_change();"" />
                 ");
            // The summary holds the vacancy history target and three read-only tables, whose tbody
            // ids match the calls in renderAllSectorManagement.
            WriteLiteral(@"           <label for=""private"">Private Sector</label>
                            <input type=""radio"" name=""sector"" id=""lowIncome"" value=""lowIncome"" onclick=""sector_change();"" />
                            <label for=""lowIncome"">Low Income Sector</label>
                        </div>
                    </div>
                    <div>
                        <div id=""allSectorManagement"">
                            <b>This view is a read-only summary. To make changes, select a board sector above.</b>
                            <div id=""boardVacancyHistory"">
                            </div>
                            <div>
                                <table class=""old-formatted-table readonly-board-members-table"">
                                    <thead>
                                        <tr>
                                            <th colspa");
            // Public sector read-only table, with three columns to match the colspan of its empty
            // message.
            WriteLiteral(@"n=""3"" class=""main-header-cell"">Public Official Board Members</th>
                                        </tr>
                                        <tr>
                                            <th>First Name</th>
                                            <th>Last Name</th>
                                            <th>Board Position</th>
                                        </tr>
                                    </thead>
                                    <tbody id=""tbodyPublicReadonly"">
                                    </tbody>
                                </table>
                            </div>
                            <div>
                                <table class=""old-formatted-table readonly-board-members-table"">
                                    <thead>
                                        <tr>
                                   ");
            // Private sector read-only table, laid out the same way.
            WriteLiteral(@"         <th colspan=""3"" class=""main-header-cell"">Private Sector Board Members</th>
                                        </tr>
                                        <tr>
                                            <th>First Name</th>
                                            <th>Last Name</th>
                                            <th>Board Position</th>
                                        </tr>
                                    </thead>
                                    <tbody id=""tbodyPrivateReadonly"">
                                    </tbody>
                                </table>
                            </div>
                            <div>
                                <table class=""old-formatted-table readonly-board-members-table"">
  ");
            WriteLiteral(@"                                  <thead>
                                        <tr>
                                            <th colspan=""3"" class=""main-header-cell"">Low Income Board Members</th>
                                        </tr>
                                        <tr>
                                            <th>First Name</th>
                                            <th>Last Name</th>
                                            <th>Board Position</th>
                                        </tr>
                                    </thead>
                                    <tbody id=""tbodyLowIncomeReadonly"">
                                    </tbody>
                                </table>
                            </div>
                        </div>
                        <div id=""singleSectorManagement"">
         ");
            // Editable single-sector table. Its empty heading cell receives the sector text, and
            // its four columns match the colspan-4 empty messages.
            WriteLiteral(@"                   <table class=""old-formatted-table"" id=""tableBoardMembers"">
                                <thead>
                                    <tr>
                                        <th colspan=""4"" class=""main-header-cell""></th>
                                    </tr>
                                    <tr>
                                        <th></th>
                                        <th>First Name</th>
                                        <th>Last Name</th>
                                        <th>Board Position</th>
                                    </tr>
                                </thead>
                                <tbody>
                                </tbody>
");
            // The working New link starts hidden and the disabled one visible; both are set again
            // on every render, and the disabled one only carries the tooltip text. The toggle's
            // label is rewritten to View or Hide Deleted on each render.
            WriteLiteral(@"                            </table>
                            <div>
                                <a class=""no-href-link"" id=""addNewBoardMember"" onclick=""newBoardMember_click()"" style=""display: none"">New</a>
                                <a class=""add-tippy-tooltip"" id=""addNewBoardMemberDisabled"" data-tooltip=""No Board Vacancies, cant add New Board Member"" style=""color: grey; text-decoration: underline;"">New</a>
                                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;
                                <a class=""no-href-link"" id=""btnToggleDeletedBoardMembers"" onclick=""toggleDeletedBoardMember_click()"">View Deleted</a>
                            </div>
                            <table class=""old-formatted-table"" id=""tableDisposedBoardMembers"">
                                <thead>
                                    <tr>
                                        <th colspan=""4"" class=""main-header-cell"">
                                        ");
            // Deleted members table, followed by a dimming layer and the restore popup. The popup
            // stays hidden by the style block until a Restore link is clicked.
            WriteLiteral(@"    Deleted Board Members
                                        </th>
                                    </tr>
                                    <tr>
                                        <th></th>
                                        <th>First Name</th>
                                        <th>Last Name</th>
                                        <th>Board Position</th>
                                    </tr>
                                </thead>
                                <tbody>
                                </tbody>
                            </table>
                            <div class=""dimBackground fullScreen""></div>
                            <div class=""restore-board-member-popup"">
                                Please choose the sector to restore this board member. A board member may only be restored to a sector with a vacant position.
        ");
            // The popup's sector list is refilled on each single-sector render. The details table
            // follows; populateBoardDetails drives its fields and links.
            WriteLiteral(@"                        <br />
                                <br />
                                <div style=""height: 20px;"">
                                    <label for=""restoreBoardMemberSector"">Sector:</label>
                                    <select id=""restoreBoardMemberSector""></select>
                                </div>
                                <br />
                                <br />
                                <input type=""button"" onclick=""restoreBoardMemberConfirm_click()"" value=""Restore"" />
                                <input type=""button"" onclick=""cancelBoardMemberRestore_click()"" value=""Cancel"" />
                            </div>
                            <table class=""old-formatted-details-view"" id=""tableBoardMemberDetails"" style=""max-width: 1200px"">
                                <thead>
                                    <tr>
        ");
            // First name validates on blur and, with no allowed characters, keeps only letters,
            // digits and whitespace while typing, removing underscores too.
            WriteLiteral(@"                                <th colspan=""2"">
                                            Board Member Details
                                        </th>
                                    </tr>
                                </thead>
                                <tbody>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberFirstName"">First Name:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberFirstName"" onblur=""validateBoardDetailsForm(this)"" oninput=""RemovePunctuation(this)"" />
                                            <span class=""error"" id=""boardMemberFirstNameError"">*Required</span>
                                        </td>
                                    </tr>
                              ");
            // The middle initial takes one character and is not validated. The last name also
            // allows hyphens and periods, so typing O'Neil-Smith leaves ONeil-Smith.
            WriteLiteral(@"      <tr>
                                        <td>
                                            <label for=""boardMemberMiddleInitial"">Middle Initial:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberMiddleInitial"" style=""width: 1em;"" maxlength=""1"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberLastName"">Last Name:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberLastName"" onblur=""validateBoardDetailsForm(this)"" oninput=""RemovePunctuation(this, '-.')"" />
                                            <span class=""error"" id=""boardMemberLastNameError"">*Required</span>
                     ");
            // The board start date uses the date picker and validates on change. Its keypress
            // handler returns the result of dateKeypress, so that function can block a key.
            WriteLiteral(@"                   </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberSuffix"">Suffix:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberSuffix"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberStartDate"">Board Start Date:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberStartDate"" class=""date-textbox"" onchange=""validateBoardDetailsForm(this)"" onkeypress=""return dateKeypress(this,");
            // Title keeps only letters, digits and whitespace.
            WriteLiteral(@" event);"" />
                                            <span class=""error"" id=""boardMemberStartDateError"">Invalid Date</span>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberTitle"">Title:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberTitle"" oninput=""RemovePunctuation(this)"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
         ");
            // Position feeds the chair check in validation. Committees also allow commas.
            WriteLiteral(@"                                   <label for=""boardMemberPosition"">Position:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberPosition"" oninput=""RemovePunctuation(this)"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberCommittees"">Committees:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberCommittees"" style=""width: 350px"" oninput=""RemovePunctuation(this, ',')"" />
                                        </td>
                                    </tr>
                                    <t");
            // The phone box is masked at page load through its phone-textbox class. It is optional
            // except for president or chair positions.
            WriteLiteral(@"r>
                                        <td>
                                            <label for=""boardMemberPhone"">Phone Number:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberPhone"" class=""phone-textbox"" onblur=""validateBoardDetailsForm(this)"" />
                                            <span>*Required for President/Chair</span>
                                            <span class=""error"" id=""boardMemberPhoneError"">Invalid</span>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberEmail"">Email</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id="""); 
            // Term dates are optional and are validated on blur.
            WriteLiteral(@"boardMemberEmail"" style=""width: 350px"" onblur=""validateBoardDetailsForm(this)"" />
                                            <span>*Required for President/Chair</span>
                                            <span class=""error"" id=""boardMemberEmailError"">Invalid</span>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>Term Length</td>
                                        <td>
                                            <div style=""margin-bottom: 3px;"">
                                                <label style=""width: 190px; display: inline-block;"" for=""boardMemberStartTerm"">Start Date (MM/DD/YYY):</label>
                                                <input type=""text"" id=""boardMemberStartTerm"" class=""date-textbox"" onblur=""validateBoardDetailsForm(this)"" onkeypress=""dateKeypress(this, event)");
            // The sector select is filled by populateBoardDetails.
            WriteLiteral(@""" />
                                                <span class=""error"" id=""boardMemberStartTermError"">Invalid Date</span>
                                            </div>
                                            <div>
                                                <label style=""width: 190px; display: inline-block;"" for=""boardMemberEndTerm"">End Date (MM/DD/YYY):</label>
                                                <input type=""text"" id=""boardMemberEndTerm"" class=""date-textbox"" onblur=""validateBoardDetailsForm(this)"" onkeypress=""dateKeypress(this, event)"" />
                                                <span class=""error"" id=""boardMemberEndTermError"">Invalid Date</span>
                                            </div>
                                        </td>
                                    </tr>
                                    <tr>
          ");
            WriteLiteral(@"                              <td>
                                            <label for=""boardMemberSector"">Sector:</label>
                                        </td>
                                        <td>
                                            <select id=""boardMemberSector"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberRepresentativeFirstName"">Representative First Name:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberRepresentativeFirstName"" oninput=""RemovePunctuation(this)"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                ");
            // The representative's last name allows hyphens and periods, like the member's last
            // name.
            WriteLiteral(@"                            <label for=""boardMemberRepresentativeLastName"">Representative Last Name:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberRepresentativeLastName"" oninput=""RemovePunctuation(this, '-.')"" />
                                        </td>
                                    </tr>
                                    <tr>
                                        <td>
                                            <label for=""boardMemberGeographic"">Geographic Area Represented:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberGeographic"" oninput=""RemovePunctuation(this)"" />
                                        </td>
                                    </tr>
                                    <tr");
            // The last body holds Edit, Update and Cancel; populateBoardDetails and the edit
            // handler decide which of them show.
            WriteLiteral(@">
                                        <td>
                                            <label for=""boardMemberOrganization"">Organization:</label>
                                        </td>
                                        <td>
                                            <input type=""text"" id=""boardMemberOrganization"" oninput=""RemovePunctuation(this)"" />
                                        </td>
                                    </tr>
                                </tbody>
                                <tbody>
                                    <tr>
                                        <td colspan=""2"">
                                            <a id=""editBoardMember"" onclick=""editBoardMember_click()"">Edit</a>
                                            <a id=""updateBoardMember"" onclick=""updateBoardMember_click()"">Update</a>
                                            <a id=""cancelBoardMember"" onclick=""cancelBoardMember_click()"">Cancel</a>
                    ");
            // Key staff panel. Every work-type-label span here is filled by setWorkTypeLabels when
            // the tab loads.
            WriteLiteral(@"                    </td>
                                    </tr>
                                </tbody>
                            </table>
                        </div>
                    </div>
                </div>
            </div>
            <!--Key Staff Management-->
            <div class=""tab-panel"">
                <table class=""old-formatted-table"" id=""tableKeyStaff"">
                    <thead>
                        <tr>
                            <th colspan=""6"" class=""main-header-cell""><span class='work-type-label'></span> Key Staff</th>
                        </tr>
                        <tr>
                            <th></th>
                            <th>First Name</th>
                            <th>Last Name</th>
                            <th>Job Title</th>
                            <th><span class='work-type-label'></span> Role</th>
                            <th>Phone</th>
                        </tr>
                    </thead>
               ");
            // New links and toggle, as on the board tab; the disabled New shows the key staff
            // limit tooltip.
            WriteLiteral(@"     <tbody>
                    </tbody>
                </table>
                <div>
                    <a class=""no-href-link"" id=""addNewKeyStaff"" onclick=""newKeyStaff_click()"" style=""display: none"">New</a>
                    <a class=""add-tippy-tooltip"" id=""addNewKeyStaffDisabled"" data-tooltip=""Max Key Staff Members reached, cannot add New Key Staff"" style=""color: grey; text-decoration: underline;"">New</a>
                    &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;
                    <a class=""no-href-link"" id=""btnToggleDisposedKeyStaff"" onclick=""toggleDisposedKeyStaff_click()"">View Deleted</a>
                </div>
                <table class=""old-formatted-table"" id=""tableDisposedKeyStaff"">
                    <thead>
                        <tr>
                            <th colspan=""6"" class=""main-header-cell"">
                                <span class='work-type-label'></span> Deleted Key Staff
     ");
            // Details form for one key staff member, shown or hidden by renderKeyStaffContent.
            WriteLiteral(@"                       </th>
                        </tr>
                        <tr>
                            <th></th>
                            <th>First Name</th>
                            <th>Last Name</th>
                            <th>Job Title</th>
                            <th><span class='work-type-label'></span> Role</th>
                        </tr>
                    </thead>
                    <tbody>
                    </tbody>
                </table>
                <table class=""old-formatted-details-view"" id=""tableKeyStaffDetails"" style=""max-width: 1200px"">
                    <thead>
                        <tr>
                            <th colspan=""2"">Staff Details</th>
                        </tr>
                    </thead>
                    <tbody>
                        <tr>
                            <td>
                         ");
            // Names validate on blur and keep only letters, digits and whitespace.
            WriteLiteral(@"       <label for=""keyStaffFirstName"">First Name:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""keyStaffFirstName"" onblur=""validateKeyStaffDetailsForm(this)"" oninput=""RemovePunctuation(this)"" />
                                <span class=""error"" id=""keyStaffFirstNameError"">*Required</span>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""keyStaffLastName"">Last Name:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""keyStaffLastName"" onblur=""validateKeyStaffDetailsForm(this)"" oninput=""RemovePunctuation(this)"" />
                                <span class=""error"" id=""keyStaffLastNameError"">*Required</span>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""keyStaffJobTi");
            // Job title and role are required once dirty.
            WriteLiteral(@"tle"">Job Title:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""keyStaffJobTitle"" onblur=""validateKeyStaffDetailsForm(this)"" oninput=""RemovePunctuation(this)"" />
                                <span class=""error"" id=""keyStaffJobTitleError"">*Required</span>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""keyStaffCsbgRole""><span class='work-type-label'></span> Role:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""keyStaffCsbgRole"" onblur=""validateKeyStaffDetailsForm(this)"" oninput=""RemovePunctuation(this)"" />
                                <span class=""error"" id=""keyStaffCsbgRoleError"">*Required</span>
                            </td>
                        </tr>
                        <tr>
                            <td>
                   ");
            // Phone is masked at load and is required; the extension has no rules.
            WriteLiteral(@"             <label for=""keyStaffPhone"">Phone:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""keyStaffPhone"" class=""phone-textbox"" onblur=""validateKeyStaffDetailsForm(this)"" />
                                <span class=""error"" id=""keyStaffPhoneError"">*Required</span>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""keyStaffExtension"">Extension:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""keyStaffExtension"" style=""width: 100px"" />
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""keyStaffEmail"">Email:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""");
            // Email closes the key staff form. The subcontractor table relies on the alternating
            // class that renderSubContractorContent sets on odd rows.
            WriteLiteral(@"keyStaffEmail"" onblur=""validateKeyStaffDetailsForm(this)"" />
                                <span class=""error"" id=""keyStaffEmailError"">*Required</span>
                            </td>
                        </tr>
                    </tbody>
                    <tbody>
                        <tr>
                            <td colspan=""2"">
                                <a id=""editKeyStaff"" onclick=""editKeyStaff_click()"">Edit</a>
                                <a id=""updateKeyStaff"" onclick=""updateKeyStaff_click()"">Update</a>
                                <a id=""cancelKeyStaff"" onclick=""cancelKeyStaff_click()"">Cancel</a>
                            </td>
                        </tr>
                    </tbody>
                </table>
            </div>
            <!--Subcontractor Management-->
            <div class=""tab-panel"">
                <table class=""old-formatted-table manual-alternating"" id=""tableSu");
            // The funding-source and email headers carry ids so the CSBG setup can remove them,
            // which leaves four columns to match the row cells.
            WriteLiteral(@"bContractors"">
                    <thead>
                        <tr>
                            <th colspan=""6"" class=""main-header-cell""><span class=""work-type-label""></span> Subcontractors</th>
                        </tr>
                        <tr>
                            <th></th>
                            <th>Name</th>
                            <th>Services/Programs <br/>Provided</th>
                            <th id=""subContractorFundingSourcesHeader"">Funding Sources</th>
                            <th>Minority, Woman <br/>or Veteran Owned</th>
                            <th id=""subContractorEmailHeader"">Email</th>
                        </tr>
                    </thead>
                    <tbody>
                    </tbody>
                </table>
                <div>
                    <a class=""no-href-link"" id=""addNewSubContractor"" onclick=""newSubContractor_click()"" style=""display: none"">New</a>
          ");
            // The deleted subcontractor table starts hidden and has three columns.
            WriteLiteral(@"          &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;
                    <a class=""no-href-link"" id=""btnToggleDisposedSubContractors"" onclick=""toggleDisposedSubContractors_click()"">View Deleted</a>
                </div>
                <table class=""old-formatted-table"" id=""tableDisposedSubContractors"" style=""display: none"">
                    <thead>
                        <tr>
                            <th colspan=""3"" class=""main-header-cell"">
                                Deleted <span class=""work-type-label""></span> Sub Contractors
                            </th>
                        </tr>
                        <tr>
                            <th></th>
                            <th>Name</th>
                            <th>Services/Speciality Work/Programs Provided</th>
                        </tr>
                    </thead>
                    <tbody>
                    </tbody>
                </table>
                <table class=""old-formatted-details-view"" id=""tableSubContractorDetai");
            // The details form starts hidden. emailRow is removed for CSBG.
            WriteLiteral(@"ls"" style=""max-width: 1200px; display: none"">
                    <thead>
                        <tr>
                            <th colspan=""2"">Subcontractor Details</th>
                        </tr>
                    </thead>
                    <tbody>
                        <tr>
                            <td>
                                <label for=""subContractorName"">Name:</label>
                            </td>
                            <td>
                                <input type=""text"" id=""subContractorName"" onblur=""validateSubContractorDetailsForm(this)"" />
                                <span class=""error"" id=""subContractorNameError"">*Required</span>
                            </td>
                        </tr>
                        <tr id=""emailRow"">
                            <td>
                                <label for=""subContractorEmail"">Email</label>
                            </td>
                            <td>
                        ");
            // The email error span starts empty because validation writes its text.
            WriteLiteral(@"        <input style=""width: 300px"" type=""text"" id=""subContractorEmail"" onblur=""validateSubContractorDetailsForm(this)"" />
                                <span class=""error"" id=""subContractorEmailError""></span>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""subContractorServicesProvided"">Services/Speciality Work/Programs Provided:</label>
                            </td>
                            <td>
                                <input style=""width: 450px"" type=""text"" id=""subContractorServicesProvided"" onblur=""validateSubContractorDetailsForm(this)"" />
                                <span class=""error"" id=""subContractorServicesProvidedError"">*Required</span>
                                <br />
                      ");
            // hicNumberRow, removed for CSBG, holds the HIC blocks and the Add link that appends a
            // blank block.
            WriteLiteral(@"          <span>Speciality Work (list all that apply): General Contractor, Electrical, HVAC, Plumbing, Carpenty, Lead, Asbestos, etc.</span>
                            </td>
                        </tr>
                        <tr id=""hicNumberRow"">
                            <td colspan=""2"">
                                <div id=""hicNumbersContainer"">
                                    <!--HIC Number/Expiration elements rendered here-->
                                </div>
                                <div style=""text-align: center"" id=""addAdditionalHicNumber"">
                                    <a class=""no-href-link"" onclick=""addNewHicNumber()"">Add Additional HIC #</a>
                                </div>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                <label for=""minorityOwned"">Minority, Woman, or Veteran Owned</label>
              ");
            // fundingSourcesRow is removed for CSBG. Its container gets checkboxes from
            // renderFundingSourceCheckboxesSubcontractorForm.
            WriteLiteral(@"              </td>
                            <td>
                                <input type=""checkbox"" id=""minorityOwned"" />
                            </td>
                        </tr>
                        <tr id=""fundingSourcesRow"">
                            <td>
                                Funding Sources:
                            </td>
                            <td>
                                <div id=""fundingSourcesFormContainer"">

                                </div>
                            </td>
                        </tr>
                    </tbody>
                    <tbody>
                        <tr>
                            <td colspan=""2"">
                                <a id=""editSubContractor"" onclick=""editSubContractor_click()"">Edit</a>
                                <a id=""updateSubContractor"" onclick=""updateSubContractor_click()"">Update</a>
                                <a id=""cancelSubContractor"" onclick=""cancelSubContractor_click()"">Cancel</a>
                            </td>
                        </tr>
                    </tbody>
                </table>
   ");
            // Approval area, hidden for WAP. renderBoardAndKeyStaffApproval shows or hides the
            // approve controls and writes the status message.
            WriteLiteral(@"         </div>
        </div>
    </div>
    <br />
    <div class=""approval-items-container"">
        <div id=""divApproveBoardAndKeyStaff"">
            <div>
                <label for='txtApprovalInitials'>Approval Initials: </label>
                <input type=""text"" id=""txtApprovalInitials"" style=""width: 56px"" />
            </div>
            <div>
                By entering my initials and clicking the 'Approve' button I verify that my Organization's Board Members and Key Staff have been verified.
            </div>
            <div>
                <input type=""button"" value=""Approve"" onclick=""approveBoardAndKeyStaff_click()"" />
            </div>
            <div id=""divApprovalInitialsMissing"" style=""color: red; display: none;"">
                You must enter Approval Initials first.
            </div>
        </div>
        <div id=""divBoardApprovalStatusMessage"">
        </div>
    </div>
</div>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are filled by property injection, as the inject attribute marks. The
        /// default! initial value only silences null warnings until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// HTML helper typed to the page's dynamic model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
