/*
 * Renders the Auth work-plan status page. It reads a base URL from configuration and writes two
 * script elements whose src is that URL plus a script path. It then writes CSS, an inline script
 * and the page markup, including four work plan links prefixed by the same URL. The order of
 * writes in ExecuteAsync is the order of the page, so moving a block moves it in the output. In
 * the browser, a cookie decides whether the work plan or the production plan section is filled,
 * and the agency questionnaire status is always requested but stays hidden when no sections come
 * back.
 */
#pragma warning disable 1591
#region Designer generated code
namespace AspNetCoreGeneratedDocument {
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    
    /// <summary>
    /// Ties this class to the view path /Views/Auth/WorkPlanStatus.cshtml so the Razor runtime can
    /// find it. The next attribute makes hot reload build a new type rather than patch this one.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute(@"Identifier", @"/Views/Auth/WorkPlanStatus.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_WorkPlanStatus : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Context of the tag-helper element being written. Begin sets it and End restores the
        /// enclosing one, which is null here because the two script elements are not nested.
        /// </summary>
        private TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the helpers registered on a context so they can rewrite that element, here adding
        /// the version query to the script src.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Built on first access because its constructor takes the page's own
        /// StartTagHelperWritingScope and EndTagHelperWritingScope methods, which a field
        /// initializer cannot refer to.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Reassigned for each script element by CreateTagHelper, so each element gets a fresh
        /// helper and no Src or AppendVersion value carries over to the second.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        /// <summary>
        /// Static and shared by both script elements. It is added as a plain HTML attribute, not a
        /// helper property, so it reaches the output unchanged as type="text/javascript".
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", new global::Microsoft.AspNetCore.Html.HtmlString("text/javascript"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Receives the text captured between BeginWriteTagHelperAttribute and
        /// EndWriteTagHelperAttribute, that is, the assembled src, before it is handed to the
        /// helper.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        #pragma warning disable 1998
        /// <summary>
        /// Each tag-helper element must go through Begin, add helper and attributes, RunAsync,
        /// write Output and End in that order before the next write.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Read once and reused for both scripts and the four links. With CoposUrl set to
            // "/copos", the first src becomes "/copos/js/WorkPlan.js". If the key is absent the
            // value is null, WriteLiteral writes nothing for it, and the src is "/js/WorkPlan.js".
            var baseUrl = Configuration["CoposUrl"];

            // Opens a script element with both start and end tags. The body delegate is empty
            // because nothing sits between the tags, and the long string only has to differ from
            // the one given to the second script.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "0c27cc78ef34cf96ff98c7b0516c5d0d0d5f2bfc906c1ecf1f595b14d356472e4065", async() => {
            }
            );
            // Adding the helper to the context is what makes RunAsync process it.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // Redirects the next writes into a buffer instead of the response, so the base URL and
            // path join into one string rather than appearing as page text.
            BeginWriteTagHelperAttribute();
            WriteLiteral(baseUrl);
            WriteLiteral("/js/WorkPlan.js");
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            // The value goes to the helper's Src, which the helper reads when building the tag,
            // and to the context's attribute list.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("src", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // With AppendVersion set, ScriptTagHelper adds a v query parameter holding a hash of
            // the file it can resolve, so browsers refetch the file after it changes.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Lets the helper rewrite the element before anything for it reaches the response.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no helper set the content itself, SetOutputContentAsync runs the empty body
            // delegate so the element still has its (empty) content.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Begin and End must stay paired, or later elements would be written into the wrong
            // scope.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            // Same sequence for the questionnaire script, with an identifier distinct from the
            // first element's.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "0c27cc78ef34cf96ff98c7b0516c5d0d0d5f2bfc906c1ecf1f595b14d356472e6315", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            BeginWriteTagHelperAttribute();
            WriteLiteral(baseUrl);
            WriteLiteral("/js/agencyQuestionnaire.js");
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("src", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Static CSS, inline script and opening markup, written without encoding. The ready
            // handler compares the selectedWorkTypeId cookie with workTypeEnum using loose
            // equality, so a string cookie matches a numeric member; a value matching neither
            // loads only the questionnaire. escapeHtml turns null or undefined into an empty
            // string and replaces & first. So "a<b" becomes "a&lt;b", whereas replacing & last
            // would give "a&amp;lt;b". Each doubled quote in this verbatim string is one quote in
            // the output, so that regex matches a plain double quote.
            WriteLiteral(@"
<style type=""text/css"">
    /*css*/
    .page-form {
        min-width: 450px;
        max-width: 850px;
        margin: auto;
    }

    .status-container {
        width: 85%;
        min-width: 450px;
        max-width: 700px;
        margin: auto;
    }

    .group-header {
        width: 100%;
        -webkit-box-sizing: border-box;
        box-sizing: border-box;
        font-weight: bold;
        color: #002664;
        border-bottom: 3px solid #002664;
        margin-top: .5em;
    }

    .group {
        width: 100%;
        min-width: 300px;
    }

    .group-item {
        width: 100%;
        border-bottom: 1px dashed #c2c2c2; /*#EBEBEB - old value*/
    }

        .group-item:hover {
            background: rgba(234, 171, 0, 0.16);
        }

    .group-item-text {
        width: 75%;
        text-align: left;
        display: inline-block;
    }

        .group-item-text a {
            position: relative;
            bottom: -3px;
            background: white;
        }

    .group-item-status {
        width: 22%;
        display: inline-block;
        text-align: right;
    }

    .green {
        color: green;
    }

    .yellow {
        color: #EAAB00;
    }

    .red {
        color: #EE0000;
    }

    .gray {
        color: #5e5e5e;
    }

</style>
<script type=""text/javascript"">
    $(document).ready(function () {
        let workTypeId = getCookie('selectedWorkTypeId');
        if (workTypeId == workTypeEnum.CSBG){
           loadWorkPlanStatus();
        } else if(workTypeId == workTypeEnum.WAP){
           loadProductionPlanStatus();
        }

        loadAgencyQuestionnaireStatus();
    });

    function escapeHtml(value) {
        return String(value == null ? '' : value)
            .replace(/&/g, '&amp;')
            .replace(/</g, '&lt;')
            .replace(/>/g, '&gt;')
            .replace(/""/g, '&quot;')
            .replace(/'/g, '&#39;');
    }

    function loadAgencyQuestionnaireStatus() {
        let requestUrl = ""/AgencyQuestionnaire/GetAgencyQuestionnaireStatusViewModel""
        let data = {
            reportId: getCookie('selectedReportId'),
            agencyId: getCookie('selectedAgencyId'),
        };
        coposApiRequest(""POST"", requestUrl, data)
            .done(response => {
                if (response.sections.length > 0) {
                    let html = ""<div class=group-header>Agency Questionnaire</div>"";
                    html += ""<div class=group>"";
                    response.sections.forEach(s => {
                        html += ""<div class=group-item>"";
                        let href = GetCoposBaseUrl() + ""/Auth/AgencyQuestionnaire?sectionId="" + encodeURIComponent(s.sectionId)
                        html += ""<a href='"" + escapeHtml(href) + ""' class=group-item-text>"" + escapeHtml(s.sectionName) + ""</a>"";
                        if (s.complete) {
                            html += ""<label class='group-item-status green'>Complete</label>""
                        } else {
                            html += ""<label class='group-item-status red'>Incomplete</label>""
                        }
                        html += ""</div>"";
                    });
                    html += ""</div>"";
                    html += ""</div>"";
                    $('#agencyQuestionnaireStatusContainer').html(html);
                    $('#agencyQuestionnaireStatusContainer').show();

                    $('#agencyQuestionnaireSubmissionContainer').html(getAgencyQuestionnaireSubmissionHtml(response, false))
                }
            })
    }

    function loadWorkPlanStatus() {
        let requestUrl = '/WorkPlan/GetWorkPlanStatusViewModel';
        let data = {
            reportId: getCookie('selectedReportId'),
            agencyId: getCookie('selectedAgencyId'),
            userLoginGuid: getCookie('utoken')
        };
        coposApiRequest(""POST"", requestUrl, data)
            .done(response => {
                if (response) {
                    if (response.communityActionPlanComplete) {
                        $('#communityActionPlanStatus').removeClass('red');
                        $('#communityActionPlanStatus').addClass('green');
                        $('#communityActionPlanStatus').html('Complete');
                    }
                    if (response.budgetComplete) {
                        $('#budgetStatus').removeClass('red');
                        $('#budgetStatus').addClass('green');
                        $('#budgetStatus').html('Complete');
                    }
                    if (response.enrollmentGoalsComplete) {
                        $('#enrollmentGoalsStatus').removeClass('red');
                        $('#enrollmentGoalsStatus').addClass('green');
                        $('#enrollmentGoalsStatus').html('Complete');
                    }
                    if (response.subContractorsComplete) {
                        $('#subContractorsStatus').removeClass('red');
                        $('#subContractorsStatus').addClass('green');
                        $('#subContractorsStatus').html('Complete');
                    }

                    if (response.hasSubmitPermissions) {
                        $('#workPlanSubmissionContainer').html(getWorkPlanSubmissionHtml(response, false))
                    }

                    $('#workPlanStatusContainer').show();
                }
            })
    }

    function loadProductionPlanStatus(){
        let requestUrl = '/ProductionPlan/GetProductionPlansStatusViewModel';
        coposApiRequest(""GET"", requestUrl, null)
            .done(response => {
                let html = """";
                response.productionPlans.forEach(plan =>{
                    html += ""<div class='group-header'>"" + escapeHtml(plan.name) + ""</div>"";
                    html += ""<div class='group'>"";

                    //budget group item
                    html += ""<div class='group-item'>"";
                    let budgetUrl = GetCoposBaseUrl() + '/Auth/WapBudgetEntry?productionPlanId=' + encodeURIComponent(plan.id)
                    html += ""<a href='"" + escapeHtml(budgetUrl) + ""' class='group-item-text'>Production Plan</a>"";
                    if (plan.budgetComplete){
                        html += '<label class=""group-item-status green"">Complete</label>'
                    } else{
                        html += '<label class=""group-item-status red"">Incomplete</label>'
                    }
                    html += ""</div>"";

                    html += ""</div>"";

                    html += ""</br>"";
                    //submission unavaliable reason
                    if (!plan.submissionAvailable){
                        html += ""<b>Submission Unavailable: </b>"" + escapeHtml(plan.submissionUnavailableReason);
                    }
                    html += ""</br></br>"";
                    //submission button
                    html += ""<input type=button"";
                    html += "" class=submit-button"";
                    html += "" data-production-plan-name='"" + escapeHtml(plan.name) + ""'""
                    html += "" data-production-plan-id='"" + escapeHtml(plan.id) + ""'""
                    html += "" onclick='submitProductionPlan(this)'""
                    html += "" value='Submit "" + escapeHtml(plan.name) + ""'""
                    if (!plan.submissionAvailable){
                       html += "" disabled"";
                    }
                    html += "" />""
                });
                $('#productionPlanStatusContainer').html(html);
                $('#productionPlanStatusContainer').show();
            });
    }

    function submitProductionPlan(sender){
        let planName = sender.getAttribute('data-production-plan-name');
        let planId = sender.getAttribute('data-production-plan-id');
        let confirmMessage = 'Are you sure you want to Submit the ' + planName + '?'
        if (showMasterPageConfirmationPopup(confirmMessage, function(){
            showMasterPageLoadingwheel();
            let requestUrl = '/ProductionPlan/SubmitWapBudget';
            requestUrl += ""?productionPlanId="" + planId
            coposApiRequest(""POST"", requestUrl, null)
                .done(response => {
                    hideMasterPageLoadingWheel();
                    showMasterPagePopup(planName + "" Submitted Successfully"", '', true);
                });
        }));
    }
</script>
<div class=""page-form"">
    <div id=""masqueradeContainer""></div>
    <br />
    <div id=""agencyQuestionnaireStatusContainer"" style=""display: none"">
        <div class=""group-header"">Agency Questionnaire</div>
    </div>
    <div id=""agencyQuestionnaireSubmissionContainer"">
        <!--
    <br />
    <div>
        <label for=""agencyQuestionnaireApprovalInitials"">Approval Initials:&nbsp;</label>
        <input type=""text"" disabled id=""agencyQuestionnaireApprovalInitials"" style=""width: 50px"" />
    </div>
    <div>
        By entering my initials and clicking 'Submit Agency Questionnaire', I verify
        this infromation is current and accurate for my agency.
    </div>
    <div>
        <br />
        <input type=""button"" class=""disabled submit-button"" disabled id=""btnSubmitAgencyQuestionnaire"" onclick=""submitAgencyQuestionnaire()"" value=""Submit Agency Questionnaire"" />
    </div>
        -->
    </div>
    <br/>
    <br/>
    <div id=""workPlanStatusContainer"" style=""display: none"">
        <div class=""group-header"">Work Plan</div>
        <div class=""group"">
            <div class=""group-item"">
                <a");
            // Builds the Community Action Plan href from two values, as the count 2 says. The
            // other numbers are source positions and lengths and do not change the output.
            BeginWriteAttribute("href", " href=\"", 9732, "\"", 9772, 2);
            // isLiteral is false, so the configured base URL is HTML-encoded as it is written into
            // the attribute.
            WriteAttributeValue("", 9739, baseUrl, 9739, 8, false);
            // isLiteral is true, so the path is written as is. With a base URL of "/copos" the
            // href is "/copos/Auth/CommunityActionPlan".
            WriteAttributeValue("", 9747, "/Auth/CommunityActionPlan", 9747, 25, true);
            EndWriteAttribute();
            // Each label starts red and reads Incomplete. loadWorkPlanStatus swaps red for green
            // and sets Complete only for flags that are true, so a false flag leaves the label as
            // it is. The whole block stays hidden unless the response is truthy.
            WriteLiteral(" class=\"group-item-text\">Community Action Plan</a>\r\n                <label class=\"group-item-status red\" id=\"communityActionPlanStatus\">Incomplete</label>\r\n            </div>\r\n            <div class=\"group-item\">\r\n                <a");
            BeginWriteAttribute("href", " href=\"", 10005, "\"", 10032, 2);
            WriteAttributeValue("", 10012, baseUrl, 10012, 8, false);
            WriteAttributeValue("", 10020, "/Auth/Budget", 10020, 12, true);
            EndWriteAttribute();
            WriteLiteral(" class=\"group-item-text\">Budget</a>\r\n                <label class=\"group-item-status red\" id=\"budgetStatus\">Incomplete</label>\r\n            </div>\r\n            <div class=\"group-item\">\r\n                <a");
            BeginWriteAttribute("href", " href=\"", 10237, "\"", 10273, 2);
            WriteAttributeValue("", 10244, baseUrl, 10244, 8, false);
            WriteAttributeValue("", 10252, "/Auth/EnrollmentGoals", 10252, 21, true);
            EndWriteAttribute();
            WriteLiteral(" class=\"group-item-text\">Enrollment Goals</a>\r\n                <label class=\"group-item-status red\" id=\"enrollmentGoalsStatus\">Incomplete</label>\r\n            </div>\r\n            <div class=\"group-item\">\r\n                <a");
            BeginWriteAttribute("href", " href=\"", 10497, "\"", 10532, 2);
            WriteAttributeValue("", 10504, baseUrl, 10504, 8, false);
            WriteAttributeValue("", 10512, "/Auth/Subcontractors", 10512, 20, true);
            EndWriteAttribute();
            // Closes the work plan list and adds the two containers the script fills.
            // workPlanSubmissionContainer is replaced only when the response grants submit
            // permissions. productionPlanStatusContainer gets one block per plan, with a link, a
            // status label and a submit button that is disabled when submissionAvailable is false.
            // The plan's name and id are escaped into data attributes and read back by
            // submitProductionPlan, which posts only inside the confirmation popup's callback. An
            // empty plan list shows an empty container.
            WriteLiteral(" class=\"group-item-text\">Subcontractors</a>\r\n                <label class=\"group-item-status red\" id=\"subContractorsStatus\">Incomplete</label>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div id=\"workPlanSubmissionContainer\">\r\n        <!--\r\n    <br/>\r\n    <div>\r\n        <label for=\"approvalInitials\">Approval Initials:&nbsp;</label>\r\n        <input type=\"text\" disabled id=\"workPlanApprovalInitials\" style=\"width: 50px\" />\r\n    </div>\r\n    <div>\r\n        By entering my initials and clicking \'Submit Work Plan to MELBENEX\', I verify\r\n        the current agency funding amounts are complete and accurate.\r\n    </div>\r\n    <div>\r\n        <br />\r\n        <input type=\"button\" class=\"disabled submit-button\" disabled id=\"btnSubmitWorkPlanToMelbenex\" onclick=\"submitWorkPlan()\" value=\"Submit Work Plan to MELBENEX\" />\r\n    </div>\r\n        -->\r\n    </div>\r\n    <div id=\"productionPlanStatusContainer\" style=\"display: none\">\r\n\r\n    </div>\r\n</div>\r\n\r\n\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Set by the Razor runtime before ExecuteAsync runs. Configuration is the only injected
        /// property this page reads, and default! only silences the nullable warning until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Configuration.IConfiguration Configuration { get; private set; } = default!;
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
#endregion
#pragma warning restore 1591
