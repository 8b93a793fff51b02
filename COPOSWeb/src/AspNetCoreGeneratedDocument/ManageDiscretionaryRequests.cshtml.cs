/*
 * Renders the page for managing discretionary requests, which are labelled additional funding
 * requests for the WAP work type. It writes, in order, a script tag for moment.js prefixed with
 * the configured CoposUrl, inline CSS and a client script, the page markup with a live table and a
 * deleted table, and then the "DiscretionaryRequest" view component. When the document is ready,
 * the client script posts the selected report, agency and production plan to
 * GetManageDiscretionaryRequestViewModel. It then splits the returned request models on their
 * disposed flag to fill the two tables. The View, Edit, Delete, Restore and Download links each
 * call back into that script, and after a delete or restore the script reloads both tables.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using COPOSWeb;
    using COPOSWeb.Models;
    using COPOSWeb.Repository.ViewModel.DiscretionaryRequest;
    using Microsoft.Extensions.Configuration;
    /// <summary>
    /// Identifies the view by its path; the page model is dynamic, and the body reads no Model,
    /// only injected services and client-side data.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Auth/ManageDiscretionaryRequests.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_ManageDiscretionaryRequests : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Static and shared by every render; adds type="text/javascript" to the script element as
        /// a plain attribute that the tag helper does not process.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", new global::Microsoft.AspNetCore.Html.HtmlString("text/javascript"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        /// <summary>
        /// The context of the tag helper element being rendered; Begin replaces it and End restores
        /// the enclosing one.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;

        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();

        /// <summary>
        /// Stays null until the __tagHelperScopeManager getter first reads it, so pages with no tag
        /// helpers never allocate a scope manager.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;

        /// <summary>
        /// Holds the text captured between BeginWriteTagHelperAttribute and
        /// EndWriteTagHelperAttribute so it can be assigned to the tag helper property.
        /// </summary>
        private string __tagHelperStringValueBuffer;

        private Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;

        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    // Binds the scope manager to the page's writing-scope methods so tag helper
                    // content is buffered rather than written straight to the response.
                    __backed__tagHelperScopeManager = new Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }

        /// <summary>
        /// Writes the whole page top to bottom; every WriteLiteral and Write call appends to the
        /// response in the order shown, so moving a block moves it in the HTML.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {

            // Read once and used twice, for the moment.js src and the Instructions link; for
            // example, a CoposUrl of /copos gives the src /copos/js/moment.js.
            var baseUrl = Configuration["CoposUrl"];
            // Opens a scope for a script element written with both start and end tags; the body
            // lambda is empty because the element has no child content, and the string only
            // distinguishes this element.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "ec486763c5f9bfee845bb46018723b94bbf5a8adac38729a84b4b9cba54f067c4169", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // Output from here to EndWriteTagHelperAttribute goes into a buffer instead of the
            // page, so the two literals below join into one src string.
            BeginWriteTagHelperAttribute();
#nullable restore
WriteLiteral(baseUrl);

#nullable disable
            WriteLiteral("/js/moment.js");
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("src", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // With AppendVersion set, the script tag helper adds a version query string to the
            // src, derived from the file, so browsers refetch it when it changes.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // Renders the element's own child content only when no tag helper has replaced it;
            // here that content is empty.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End must follow Write, because it pops this element's context and restores the outer
            // one.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The client script holds the selected request id globally and reads
            // discretionaryRequestId from the query string once, at load time. Document ready
            // calls loadDiscretionaryRequests(true), and that initial flag is what allows the
            // query-string auto-selection to run.
            WriteLiteral("\r\n<style type=\"text/css\">\r\n    .discretionary-requests-table {\r\n        width: 1000px;\r\n        margin: 0 auto;\r\n        border-collapse: collapse;\r\n        border: 1px solid #bebebe;\r\n        margin-bottom: 5px;\r\n        margin-top: 5px;\r\n    }\r\n        .discretionary-requests-table thead th {\r\n            color: white;\r\n            background-color: #002664;\r\n        }\r\n    .discretionary-requests-table tbody td{\r\n        border-bottom: 1px solid #bebebe;\r\n        padding: 5px;\r\n    }\r\n</style>\r\n<script type=\"text/javascript\">\r\n    let selectedDiscretionaryRequestId = 0;\r\n    let discretionaryRequestIdQueryParam = getParameterByName(\'discretionaryRequestId\');\r\n    $(document).ready(function () {\r\n        loadDiscretionaryRequests(true);\r\n    });\r\n\r\n    function loadDiscretionaryRequests(initial) {\r\n        let requestUrl = \"/DiscretionaryRequests/GetManageDiscretionaryRequestViewModel\";\r\n        let data = {\r\n            reportId: getCookie(\'selectedReportId");
            // The ?? turns a null or undefined productionPlanId into an empty string. The response
            // handlers set the insert link and both tables before the container is shown.
            // Auto-selection considers only requests that are not disposed: a readonly match opens
            // in view mode, otherwise in edit mode.
            WriteLiteral(@"'),
            agencyId: getCookie('selectedAgencyId'),
            productionPlanId: getParameterByName('productionPlanId') ?? '',
        };
        coposApiRequest(""POST"", requestUrl, data)
            .done(response => {
                showHideInsertDiscretionaryRequestLink(response);
                renderDiscretionaryRequests(response);
                renderDeletedDiscretionaryRequests(response);
                $('#manageDiscretionaryRequestsContainer').show();

                //auto select discretionary request from query string if present
                if (initial && discretionaryRequestIdQueryParam) {
                    let discretionaryRequestModel = response.discretionaryRequestViewModels
                        .filter(d => !d.discretionaryRequest.disposed && d.discretionaryRequest.id == parseInt(discretionaryRequestIdQueryParam))[0];
                    if (discretionaryRequestModel.readonly) {
                        viewDiscretionaryRequest_click(discretionaryRequestModel.discretionaryRequest.id);
                    } else {
                        editDiscretionaryRequest_click(discr");
            // Both insert links are hidden first, so at most one shows afterwards, and neither
            // shows while masquerading. Tooltip example for WAP with reportName "Q3": "Cannot
            // create an Additional Funding Request for Q3 at this time."
            WriteLiteral(@"etionaryRequestModel.discretionaryRequest.id);
                    }
                }
            });
    }

    function showHideInsertDiscretionaryRequestLink(model) {
        $('#insertNewDiscretionaryRequest').hide();
        $('#insertNewDiscretionaryRequestUnavailable').hide();
        if (!isMasquerading()) {
            if (model.canAddNewDiscretionaryRequests) {
                $('#insertNewDiscretionaryRequest').show();
            } else {
                let tooltip = ""Cannot create a Discretionary Request for "";
                if (getSelectedWorkTypeId() == workTypeEnum.WAP){
                    tooltip = ""Cannot create an Additional Funding Request for "";
                }
          
                tooltip += model.reportName + "" at this time."";
                $('#insertNewDiscretionaryRequestUnavailable').attr('data-tooltip', tooltip);
                $('#insertNewDiscretionaryRequestUnavailable').addClass('add-tippy-tooltip');");
            // AddToolTips runs after the data-tooltip attribute and class are set, so the greyed
            // link gets its tooltip. Each live row has six cells to match the six header columns.
            // View and Download PDF appear on every row, while Edit and Delete appear only when
            // the model is not readonly. The name is HTML-escaped by setting it as text on a
            // detached div and reading back its html.
            WriteLiteral(@"
                $('#insertNewDiscretionaryRequestUnavailable').show();
                AddToolTips();
            }
        }
    }

    function renderDiscretionaryRequests(model) {
        let discretionaryRequestModels = model.discretionaryRequestViewModels
            .filter(d => !d.discretionaryRequest.disposed);
        let html = """";
        discretionaryRequestModels.forEach(discretionaryRequestModel => {
            html += ""<tr>"";

            html += ""<td>"";
            html += ""<div class=discretionary-request-links-container>""
            //view link
            html += ""<a class=no-href-link onclick='viewDiscretionaryRequest_click("" + discretionaryRequestModel.discretionaryRequest.id + "")'>View</a>""
            
            if (!discretionaryRequestModel.readonly) {
                //edit link
                html += ""<a class=no-href-link onclick='editDiscretionaryRequest_click("" + discretionaryRequestModel.discretionaryRequest.id + "")'>Edit</a>""
                //delete link
                html += ""<a class=no-href-link onclick='disposeDiscretionaryRequest_click("" + discretionaryRequestModel.discretionaryRequest.id + "")'>Delete</a>""
            }
            //download link
            html += ""<a class=no-href-link onclick='downloadDiscretionaryRequest_click("" + discretionaryRequestModel.discretionaryRequest.id + "")'>Download PDF</a>""
            html += ""</td>"";

            html += ""<td>"" + $('<div>').text(discretionaryRequestModel.discretionaryRequest.name).html() + ""</td>"";
            html += ""<td>"" + discretionaryRequestModel.discretionaryRequest.statusText + ""</td>"";
            html += ""<td>"" + discretionaryRequestModel.discretionaryRequest.dateSubmittedDisplay + ""</td>"";
            html += ""<td>"" + discretionaryRequestModel.discretionaryRequest.amountDisplay + ""</td>"";
            html += ""<td>"" + discretionaryRequestModel.discretionaryRequest.processedAmountDisplay + ""</td>"";

            html += ""</tr>"";
        });
        if (discretionaryReq");
            // An empty list gets a single message cell with colspan 99, which spans every column;
            // work types other than CSBG and WAP get no message. The tbody is replaced wholesale,
            // so a reload never duplicates rows. The download URL always asks for attached
            // discretionary documents and adds productionPlanId only for WAP. It opens in a 1x1
            // window before downloadGeneratedReport runs.
            WriteLiteral(@"uestModels.length == 0) {
            if (getSelectedWorkTypeId() == workTypeEnum.CSBG) {
                html += ""<td colspan=99 style='text-align: center'>(No Discretionary Requests Found)</td>"";
            } else if (getSelectedWorkTypeId() == workTypeEnum.WAP) {
                html += ""<td colspan=99 style='text-align: center'>(No Additional Funding Requests Found)</td>"";
            }  
        }
        $('#discretionaryRequestsTable tbody').html(html);
    }

    function downloadDiscretionaryRequest_click(discretionaryRequestId) {
        let url = GetCoposBaseUrl() + ""/Auth/PrintReport?discretionaryRequestId="" + discretionaryRequestId + ""&attachDiscretionaryDocuments=true"";
        if (getCookie('selectedWorkTypeId') == workTypeEnum.WAP){
            url += ""&productionPlanId="" + getParameterByName('productionPlanId');
        }
        window.open(url, '', 'width=1,height=1');
        downloadGeneratedReport();
    }

    function renderDeletedDiscretionaryRequests(model) {
   ");
            // Deleted rows have four cells to match their header: links, name, status and request
            // amount. Restore appears only when the model is not readonly, while Download PDF
            // appears on every row.
            WriteLiteral(@"     let discretionaryRequestModels = model.discretionaryRequestViewModels
            .filter(d => d.discretionaryRequest.disposed);
        let html = """";
        discretionaryRequestModels.forEach(discretionaryRequestModel => {
            html += ""<tr>"";

            html += ""<td>"";
            html += ""<div class=discretionary-request-links-container>"";
            //restore link
            if (!discretionaryRequestModel.readonly)
                html += ""<a class=no-href-link onclick='restoreDiscretionaryRequest_click("" + discretionaryRequestModel.discretionaryRequest.id + "")'>Restore</a>"";
            //download link
            html += ""<a class=no-href-link onclick='downloadDiscretionaryRequest_click("" + discretionaryRequestModel.discretionaryRequest.id + "")'>Download PDF</a>""
            html += ""</td>"";

            html += ""<td>"" + $('<div>').text(discretionaryRequestModel.discretionaryRequest.name).html() + ""</td>"";
            html += ""<td>"" + discretionaryRequestModel.discretionaryRequest.statusText + ""</td>"";
            html += ""<td>"" + discretionaryRequestModel.discretionaryRequest.amountDisplay + ""</td>"";
");
            // After a confirmed delete or restore, the reload passes false, so the query-string
            // request is not reopened. Insert resets the selected id to 0 before rendering, and
            // view differs from edit only in the last argument passed to
            // renderDiscretionaryRequest, true for view.
            WriteLiteral(@"
            html += ""</tr>"";
        });
        if (discretionaryRequestModels.length == 0) {
            if (getSelectedWorkTypeId() == workTypeEnum.CSBG) {
                html += ""<td colspan=99 style='text-align: center'>(No Deleted Discretionary Requests Found)</td>"";
            } else if (getSelectedWorkTypeId() == workTypeEnum.WAP) {
                html += ""<td colspan=99 style='text-align: center'>(No Deleted Additional Funding Requests Found)</td>"";
            }
        }
        $('#deletedDiscretionaryRequestsTable tbody').html(html);
    }

    function insertNewDiscretionaryRequest_click() {
        selectedDiscretionaryRequestId = 0;
        renderDiscretionaryRequest(selectedDiscretionaryRequestId, false, false, false);
    }

    function viewDiscretionaryRequest_click(discretionaryRequestId) {
        selectedDiscretionaryRequestId = discretionaryRequestId;
        renderDiscretionaryRequest(selectedD");
            WriteLiteral(@"iscretionaryRequestId, false, false, true);
    }

    function editDiscretionaryRequest_click(discretionaryRequestId) {
        selectedDiscretionaryRequestId = discretionaryRequestId;
        renderDiscretionaryRequest(selectedDiscretionaryRequestId, false, false, false);
    }

    function disposeDiscretionaryRequest_click(discretionaryRequestId) {
        let message = 'Are you sure you want to delete this Discretionary Request?';
        if (getSelectedWorkTypeId() == workTypeEnum.WAP){
            message = 'Are you sure you want to delete this Additional Funding Request?';
        }
        if (confirm(message)) {
            let requestUrl = ""/DiscretionaryRequests/DisposeDiscretionaryRequest"";
            let data = {
                discretionaryRequestId: discretionaryRequestId,
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(response => {
                    loadDiscretionaryRequests(false");
            // Restore follows the same confirm, post and reload path as delete, against
            // RestoreDiscretionaryRequest. The view/hide handlers toggle the deleted table and
            // swap which of the two links is visible, so exactly one of them shows.
            WriteLiteral(@");
                });
        }
    }

    function restoreDiscretionaryRequest_click(discretionaryRequestId) {
        let message = 'Are you sure you want to restore this Discretionary Request?';
        if (getSelectedWorkTypeId() == workTypeEnum.WAP) {
            message = 'Are you sure you want to restore this Additional Funding Request?';
        }
        if (confirm(message)) {
            let requestUrl = ""/DiscretionaryRequests/RestoreDiscretionaryRequest"";
            let data = {
                discretionaryRequestId: discretionaryRequestId,
            };
            coposApiRequest(""POST"", requestUrl, data)
                .done(response => {
                    loadDiscretionaryRequests(false);
                });
        }
    }

    function viewDeletedRequests_click() {
        $('#deletedDiscretionaryRequestsTable').show();
        $('#viewDeletedRequests').hide();
        $('#hideDeletedRequests').show();
    }

    function hideDeletedRequests_click() {
    ");
            // Each heading exists in both wording variants, and the remove-for-wap and
            // remove-for-csbg classes select one. The manage container starts hidden and is shown
            // only after the first load succeeds.
            WriteLiteral(@"    $('#deletedDiscretionaryRequestsTable').hide();
        $('#viewDeletedRequests').show();
        $('#hideDeletedRequests').hide();
    }
</script>
<h1 class=""remove-for-wap"">Discretionary Requests</h1>
<h1 class=""remove-for-csbg"">Additional Funding Requests</h1>
<div id=""masqueradeContainer""></div>
<div id=""manageDiscretionaryRequestsContainer"" style=""display: none; width: 1000px; margin: 0 auto;"">
    <div style=""text-align: left"" class=""remove-for-wap"">
        <a");
            // Starts the Instructions link's href; the final 2 is the number of value parts
            // written before EndWriteAttribute.
            BeginWriteAttribute("href", " href=\"", 10955, "\"", 11008, 2);
#nullable restore
// baseUrl is written as a non-literal value, so it is HTML-encoded, while the path that follows is
// literal and written as is.
WriteAttributeValue("", 10962, baseUrl, 10962, 8, false);

#nullable disable
            WriteAttributeValue("", 10970, "/Auth/DiscretionaryRequestInstructions", 10970, 38, true);
            // Closes the href quote after both parts, giving for example
            // href="/copos/Auth/DiscretionaryRequestInstructions".
            EndWriteAttribute();
            // The live table's title cell spans six columns and the deleted table's spans four,
            // matching the cells each client render function writes per row; both tbody elements
            // start empty and are filled by script.
            WriteLiteral(@" target=""_blank"">Instructions</a>
    </div>
    <table class=""discretionary-requests-table"" id=""discretionaryRequestsTable"">
        <thead>
            <tr>
                <th colspan=""6"" style=""padding: 10px;"">
                    <span class=""remove-for-wap"">Discretionary Requests</span>
                    <span class=""remove-for-csbg"">Additional Funding Requests</span>
                </th>
            </tr>
            <tr>
                <th></th>
                <th>Name</th>
                <th>Status</th>
                <th>Date Submitted</th>
                <th>Request<br/>Amount</th>
                <th>Processed<br/>Amount</th>
            </tr>
        </thead>
        <tbody></tbody>
    </table>
    <table class=""discretionary-requests-table"" id=""deletedDiscretionaryRequestsTable"" style=""display: none"">
        <thead>
            <tr>
                <th colspan=""4"" style=""padding: 10px;"">
                    <span class=""remove-for-wap"">Deleted Discretionary Req");
            // Both insert links are in the markup, and script shows at most one of them. The
            // greyed one has no click handler, and the hide link starts hidden because the deleted
            // table does too.
            WriteLiteral(@"uests</span>
                    <span class=""remove-for-csbg"">Deleted Additional Funding Requests</span>
                </th>
            </tr>
            <tr>
                <th></th>
                <th>Name</th>
                <th>Status</th>
                <th>Request<br />Amount</th>
            </tr>
        </thead>
        <tbody></tbody>
    </table>
    <div style=""display: flex; justify-content: space-between"">
        <div>
            <a class=""no-href-link""
               id=""insertNewDiscretionaryRequest""
               onclick=""insertNewDiscretionaryRequest_click()"">
                <span class=""remove-for-wap"">Insert New Discretionary Request</span>
                <span class=""remove-for-csbg"">Insert New Additional Funding Request</span>
            </a>
            <a class=""no-href-link""
               id=""insertNewDiscretionaryRequestUnavailable""
               style=""color: grey;"">
                <span class=""remove-for-wap"">Insert New Discretionary Request");
            WriteLiteral(@"</span>
                <span class=""remove-for-csbg"">Insert New Additional Funding Request</span>
            </a>
        </div>
        <div>
            <a class=""no-href-link""
               id=""viewDeletedRequests"" 
               onclick=""viewDeletedRequests_click()"">
                View Deleted Requests
            </a>
            <a class=""no-href-link"" 
               id=""hideDeletedRequests"" 
               onclick=""hideDeletedRequests_click()""
               style=""display: none"">
                Hide Deleted Requests
            </a>
        </div>
    </div>
</div>
<div style=""margin-top: 35px"">
    ");
#nullable restore
// The view component is invoked with a new, empty view model, and its awaited output is written
// below the manage container.
Write(await Component.InvokeAsync("DiscretionaryRequest", new DiscretionaryRequestViewModel()));

#nullable disable
            WriteLiteral("\r\n</div>\r\n");
        }
        #pragma warning restore 1998
        #nullable restore
        /// <summary>
        /// Injected when the page is activated; it supplies the CoposUrl value read at the start of
        /// ExecuteAsync.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Configuration.IConfiguration Configuration { get; private set; } = null!;

        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;

        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;

        #nullable disable
        #nullable restore
        /// <summary>
        /// The view component helper used to render the "DiscretionaryRequest" component near the
        /// end of the page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;

        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;

        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = null!;
        #nullable disable
    }
}
#pragma warning restore 1591
