/*
 * Renders a standalone help page for the Agency Information part of the agency questionnaire: one
 * stylesheet link, then fixed instruction text and screenshots for sections A through E. The base
 * address is read once from the CoposUrl configuration key and placed in front of the stylesheet
 * path and every image path, so all assets resolve against that one setting. The stylesheet link
 * passes through the ASP.NET Core LinkTagHelper with version appending turned on. That helper runs
 * inside a scope that must be opened and closed in a set order, while everything else is written
 * straight to the output. No model data is read.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    /// <summary>
    /// Binds the class to the view path given so the runtime can locate it; the attribute below
    /// asks hot reload to create a new type on edits.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Auth/AgencyInformationHelp.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_AgencyInformationHelp : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Context of the tag helper element being rendered; Begin sets it and End replaces it, so
        /// it is only valid between those two calls.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Receives the text buffered for the href attribute so it can be handed to the tag helper
        /// as a plain string.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Holds the link tag helper instance created for the one link element on the page.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper;
        /// <summary>
        /// Created on first use rather than in a field initializer, because it takes the instance
        /// methods StartTagHelperWritingScope and EndTagHelperWritingScope as callbacks, and C#
        /// field initializers cannot refer to the instance.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Null only before the first access; later calls reuse the same manager, so every
                // Begin and End pair on this page works on one stack.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Runs the tag helpers added to a context and lets them shape its output; one runner
        /// serves the whole page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        #pragma warning disable 1998
        /// <summary>
        /// Renders in a fixed sequence: read the base address, drop the layout, emit the link
        /// element through its tag helper, then alternate literal help text with base-address
        /// writes that start each img src.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // The IConfiguration indexer returns null when the key is missing. Each path appended
            // after this value starts with a slash, so the setting should not end with one: a
            // value of /copos gives /copos/css/WorkPlanInstructions.css, while /copos/ would give
            // a double slash.
            string baseUrl = Configuration["CoposUrl"];
            
            #nullable restore
#line 2 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
  
    // With no layout the page is sent on its own, without a shared site frame, so its output
    // starts with the HTML comment below and brings in its own stylesheet link.
    Layout = null;

#line default
#line hidden
#nullable disable

            WriteLiteral("<!-- Agency Questionnaire Help Page-->\r\n");
            // Opens a tag helper scope for a self-closing link element; the string argument is the
            // unique id this element is registered under, and the empty lambda is its child
            // content, since the element has none.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("link", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "70a1e8ce71160f65113d643a8ede9f260f5ea0ef421f13345c4e39cc97dbdf4b4387", async() => {
            }
            );
            // A fresh LinkTagHelper is requested from the page and added to the context so the
            // runner will process it.
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper);
            // rel=stylesheet is passed as an ordinary HTML attribute, not a helper property, so it
            // is copied to the output unchanged.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // Redirects writes into a buffer so the href value can be assembled from two pieces
            // before it is given to the helper.
            BeginWriteTagHelperAttribute();
#nullable restore
#line 7 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
                                             // Written with WriteLiteral, so the base address
                                             // enters the href without HTML encoding, unlike the
                                             // image sources below, which use Write.
                                             WriteLiteral(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral("/css/WorkPlanInstructions.css");
            // Closes the buffer opened above and returns its text; the two calls must pair, or
            // later output would keep going into the buffer.
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href = __tagHelperStringValueBuffer;
            // The href is registered with the context as well as set on the helper, so it appears
            // among the element's attributes for the runner.
            __tagHelperExecutionContext.AddTagHelperAttribute("href", __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Turns on asp-append-version, which makes the helper try to add a file version query
            // string to the href so browsers fetch the stylesheet again when it changes.
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the helper, which may rewrite the href and other attributes of the output
            // before it is written.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no helper has set content, the child content is executed to fill it; for this
            // self-closing element that content is empty.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished link element; this has to happen before End pops the context.
            Write(__tagHelperExecutionContext.Output);
            // Ends the scope and restores the enclosing context, which is null here because the
            // link is not nested in another tag helper.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Help text begins here; the img tag is left open at src=" so the next write supplies
            // the base address and the following literal supplies the path.
            WriteLiteral("\r\n<h1>Agency Information</h1>\r\n<p>\r\n    The Agency Information portion of the Community Services Block Grant Agency\r\n    Questionnaire consists of 5 sections:  General Information, Program Information,\r\n    Tripartite Board, Client Files, and Program Operations.  Some of the information\r\n    displayed is pulled from existing agency information, some will be/is pulled from\r\n    the agency’s previous year’s report, and some information must be entered\r\n    (entered or copy/pasted from existing documentation).\r\n</p>\r\n<p>\r\n    Each entry box has a maximum number of characters that can be entered.  This number,\r\n    along with a character count, display at the bottom of each box.  In the lower\r\n    right-hand corner of these boxes are 2 slash marks.  By dragging the corner, the\r\n    box will expand (in order to fully show the text if needed) or get smaller.\r\n</p>\r\n<p>\r\n    <img src=\"");
#nullable restore
#line 27 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          // Write HTML-encodes the base address, so characters such as & in the setting become
          // entities inside the src attribute.
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            // The path continues directly after the base address; this literal closes the first
            // image and carries the Section A text up to the next open src.
            WriteLiteral("/Images/agencyQuestionnaireInstructions/characterCounter.png\" \r\n         alt=\"example of agency questionnaire entry box showing character count, total characters allowed and box expansion corner.\" />\r\n</p>\r\n<p>\r\n    <b>Section A:  General Information</b>\r\n    <br />\r\n    <b>Numbers 1, 2, 3, 6, and 7: </b> Agency name, contract number, MELBENEX Program Specialist,\r\n    Board Chair (or President), and the number of counties served information is located\r\n    in the Admin – Edit Agency Information table and is pulled into the section’s fields.\r\n    It is important to review and update this information on a regular basis.\r\n</p>\r\n<p>\r\n    <b>Numbers 4</b> (Date) <b>and 5</b> (Completed By) are updated when information is entered into\r\n    the questionnaire and when the Save button is selected.  <b>Note:</b>  The Save button can\r\n    be selected at any time before the questionnaire is submitted to MELBENEX.\r\n</p>\r\n<p>\r\n    <b>Number 8</b> (Satellite/Remote Offices) is pulled from the previous questionnaire’s answer\r\n    but can be changed if needed.\r\n</p>\r\n<p>\r\n    <img src=\"");
#nullable restore
#line 44 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral("/Images/agencyQuestionnaireInstructions/importedAnswers.png\"\r\n         alt=\"Agency information section A general information questions 1 through 8.\" />\r\n</p>\r\n<p>\r\n    <b>Number 9a:</b> Pulled from previous questionnaire’s answer but can be changed.\r\n    Provide the addresses of each of the agency’s offices/locations.\r\n</p>\r\n<p>\r\n    <b>Number 9b:</b> Pulled from previous questionnaire’s answer but can be changed.\r\n    Provide a listing of the different services the agency provides.\r\n</p>\r\n<p>\r\n    <img src=\"");
#nullable restore
#line 57 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            // Each literal that starts with a path closes an img tag opened by the literal before
            // it, so splitting or moving one block means moving its matching Write(baseUrl) too.
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/sectionA-9a9b.png""
         alt=""Agency information section a general information questions 9a and 9b.""/>
</p>
<p>
    <b>Number 10-12, 14:</b> Pulled from previous questionnaire’s answer but can be changed.
    <br />
    <br />
    <b>Number 10:</b> Enter the total number of agency staff at all of the offices/locations.
    <br />
    <b>Number 11:</b> Provide the hours of operations at the offices/locations.
    <br />
    <b>Number 12:</b> Provide a description of how supervision is provided to the off-site staff.
    <br />
    <b>Number 13 and 14:</b> Make the appropriate ADA selection and provide Limited English Proficiency (LEP) information.
    <br />
    <br />
    Select the <b>Save</b> button to validate and save the information.
</p>
<p>
    <img src=""");
#nullable restore
#line 81 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            // Section B starts here; its first image is the same character counter screenshot used
            // in Section A.
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/sectionA-10-14.png""
         alt=""Agency information section A general information questions 10 through 14."" />
</p>
<p>
    <b>Section B: Program Information</b>
</p>
<p>
    Each entry box has a maximum number of characters that can be entered.  This number,
    along with a character count, display at the bottom of each box.  In the lower right-hand
    corner of these boxes are 2 slash marks.  By dragging the corner, the box will expand
    (in order to fully show the text if needed) or get smaller.
</p>
<p>
    <img src=""");
#nullable restore
#line 97 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/characterCounter.png""
         alt=""example of agency questionnaire entry box showing character count, total characters allowed and box expansion corner."" />
</p>
<p>
    <b>Number 1:</b> Provide information on who the agency collaborates with, what is collaborated on, and how the collaboration occurs to address area poverty issues.
    <br />
    <b>Number 2:</b> Select all applicable checkboxes for National Goal that are met.
    <br />
    <b>Number 3:</b> Select all applicable checkboxes for the CSBG program operation domains.
    <br />
    <br />
    Select the <b>Save</b> button to validate and save the information.
</p>
<p>
    <img src=""");
#nullable restore
#line 115 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            // Section C text; file names are used exactly as written, and some below begin with a
            // capital S, which matters on servers that treat paths as case-sensitive.
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/sectionB1-3.png""
         alt=""Agency information section b program information questions 1 2 and 3."" />
</p>
<p>
    <b>Section C: Tripartite Board</b>
</p>
<p>
    This section is to provide information regarding the agency’s board and staff.
</p>
<p>
    Each entry box has a maximum number of characters that can be entered.
    This number, along with a character count, display at the bottom of each box.
    In the lower right-hand corner of these boxes are 2 slash marks.
    By dragging the corner, the box will expand (in order to fully show the text if needed) or get smaller.
</p>
<p>
    <img src=""");
#nullable restore
#line 137 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            // The characterCounter.png screenshot and its alt text repeat in every section from A
            // to E, so a change to that image or its description has five places to update.
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/characterCounter.png""
         alt=""example of agency questionnaire entry box showing character count, total characters allowed and box expansion corner."" />
</p>
<p>
    <b>Number 1:</b> Pulled from previous questionnaire’s answer but can be changed.  Provide information on new board member orientation training.
    <br />
    <b>Number 2:</b> Select/Enter the date for the most recent board and agency staff ROMA training.
    <br />
    <b>Number 3a:</b> Provide a list of board members who attended trainings, symposiums, or conferences and what they attended.
    <br />
    <b>Number 3b:</b> Provide information on any plans to send board members to any training, symposium, or conference.
</p>
<p>
    <img src=""");
#nullable restore
#line 155 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/SectionC1-3.png""
         alt=""agency information section c program information questions 1 2 and 3.""/>
</p>
<p>
    <b>Numbers 4 and 5:</b> Select if the agency’s board has a code of ethics and if so, describe where it is published.
    <br />
    <b>Number 6:</b> Select if the board manual contains the agency’s mission statement.
    <br />
    <b>Numbers 7a and 7b</b>(based on type of CAP):  Select if the board approves/reviews the annual budget.
    <br />
    <b>Number 8:</b> Pulled from previous questionnaire’s answer but can be changed.  Provide information on the
    board’s role in organizational standard monitoring and compliance.
    <br />
    <br />
    Select the <b>Save</b> button to validate and save the information.
</p>
<p>
    <img src=""");
#nullable restore
#line 174 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/sectionC4-8.png""
         alt=""agency information section c program information questions 4 through 8.""/>
</p>
<p>
    <b>Section D: Client Files</b>
</p>
<p>
    This section pertains to client files and the information contained in them.
</p>
<p>
    Each entry box has a maximum number of characters that can be entered.  This number,
    along with a character count, display at the bottom of each box.  In the lower
    right-hand corner of these boxes are 2 slash marks.  By dragging the corner, the
    box will expand (in order to fully show the text if needed) or get smaller.
</p>
<p>
    <img src=""");
#nullable restore
#line 193 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/characterCounter.png""
         alt=""example of agency questionnaire entry box showing character count, total characters allowed and box expansion corner."" />
</p>
<p>
    <b>Number 1:</b> Select if client files are retained on site and if MELBENEX staff are able to inspect them.
    <br />
    <b>Number 2:</b> For a through i, select if the particular documents and information are in the client files.
    <br />
    <br />
    Select the <b>Save</b> button to validate and save the information.
</p>
<p>
    <img src=""");
#nullable restore
#line 209 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/sectionD1-2.png""
         alt=""agency information section d client files questions 1 and 2."" />
</p>
<p>
    <b>Section E: Program Operations</b>
</p>
<p>
    This section is to provide agency information regarding denial of services, grievances,
    needs assessments, training, and tracking/analyzing data for COPOS reporting.
    For all questions, information is pulled from previous questionnaire’s answer but can be changed.
</p>
<p>
    Select the <b>Save</b> button to validate and save the information.
</p>
<p>
    Each entry box has a maximum number of characters that can be entered.  This number,
    along with a character count, display at the bottom of each box.  In the lower
    right-hand corner of these boxes are 2 slash marks.  By dragging the corner, the
    box will expand (in order to fully show the text if needed) or get smaller.
</p>
<p>
    <img src=""");
#nullable restore
#line 236 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/characterCounter.png""
         alt=""example of agency questionnaire entry box showing character count, total characters allowed and box expansion corner."" />
</p>
<p>
    <b>Number 1:</b> Provide information on agency procedures for applicant denial of services.
</p>
<p>
    <img src=""");
#nullable restore
#line 246 "C:\Code\copos_netcore8_v2.1\COPOSWeb\Views\Auth\AgencyInformationHelp.cshtml"
          Write(baseUrl);

#line default
#line hidden
#nullable disable
            // Last image; the literal ends the page with no closing html or body tag, matching the
            // bare fragment started without a layout.
            WriteLiteral(@"/Images/agencyQuestionnaireInstructions/SectionE.png""
         alt=""agency information section E program operations question 1."" />
</p>

");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Read at the start of ExecuteAsync for the base address; the runtime sets it after
        /// construction, so it is not available in a constructor.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Configuration.IConfiguration Configuration { get; private set; }
        /// <summary>
        /// Other injected services; the page body here does not use them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
        /// <summary>
        /// Shared by every render of this page; it supplies rel="stylesheet" for the link element
        /// with double-quoted output.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("rel", new global::Microsoft.AspNetCore.Html.HtmlString("stylesheet"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
#pragma warning restore 1591
