#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.AspNetCore.Mvc.Razor;
    using global::Microsoft.AspNetCore.Http;
#nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Auth/WAPQuestionnaireInstructions.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_WAPQuestionnaireInstructions : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #line hidden
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("rel", new global::Microsoft.AspNetCore.Html.HtmlString("stylesheet"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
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
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Configuration.IConfiguration Configuration { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = null!;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 5 "C:\DataFiles\CO-WAP-Project-Files\Source\COPOS.Web\Views\Auth\WAPQuestionnaireInstructions.cshtml"
  
    var baseUrl = Configuration["CoposUrl"];
    Layout = null;

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("link", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "4b52069e80057bec7d2babe686095014177306f04542ca775a6b34e3aa3828f14377", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            BeginWriteTagHelperAttribute();
#nullable restore
#line 11 "C:\DataFiles\CO-WAP-Project-Files\Source\COPOS.Web\Views\Auth\WAPQuestionnaireInstructions.cshtml"
WriteLiteral(baseUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral("/css/WorkPlanInstructions.css");
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
#nullable restore
#line 11 "C:\DataFiles\CO-WAP-Project-Files\Source\COPOS.Web\Views\Auth\WAPQuestionnaireInstructions.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href = __tagHelperStringValueBuffer;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("href", __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
#nullable restore
#line 11 "C:\DataFiles\CO-WAP-Project-Files\Source\COPOS.Web\Views\Auth\WAPQuestionnaireInstructions.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion = (bool)(System.Boolean)Convert.ChangeType("true", typeof(System.Boolean));

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"
<style type=""text/css"">
    ul {
        margin-top: 0;
        margin-bottom: 0;
    }
    .wap-section-instructions > ul > li{
        margin-top: 10px;
    }
    .wap-section-instructions-header-text{
        font-size: 14pt;
    }
</style>
<h1>WAP Annual Questionnaire Instructions</h1>
<p>Once each fiscal year each Weatherization Agency is asked to complete a questionnaire.</p>
<div>
    This WAP Annual Questionnaire consists of five groups of questions:
    <ul>
        <li>Agency Policy & Procedures</li>
        <li>Program</li>
        <li>Contracting & Procurement</li>
        <li>Attachments</li>
        <li>Fuel Prices</li>
    </ul>
</div>
<br/>

<div>
    Each question has an entry area specific to that question:
    <ul>
        <li>
            <div>
                If a text response is needed, the answer box will display the maximum characters with
                a count of the number already entered. In the lower right-hand corner of these boxes are 2
     ");
            WriteLiteral("           slash marks. By dragging the corner, the box can expand to fully show the entered text.\r\n            </div>\r\n            <img");
            BeginWriteAttribute("src", " src=\"", 1419, "\"", 1489, 2);
            WriteAttributeValue("", 1425, baseUrl, 1425, 8, false);
#nullable restore
#line 34 "C:\DataFiles\CO-WAP-Project-Files\Source\COPOS.Web\Views\Auth\WAPQuestionnaireInstructions.cshtml"
WriteAttributeValue("", 1433, "/Images/WapQuestionnaireInstructions/TextareaExample.png", 1433, 56, true);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@"
                 alt=""Example of a textarea input for the WAP questionnaire"" />
        </li>
        <li>
            If a number, or date, or ‘yes’/’no’ response is needed, the response area will be appropriately formatted.
        </li>
    </ul>
 </div>
 <br/>


<div>
    In each section the user should provide their responses. When they are ready to move onto the next section of the
    questionnaire or to attempt to submit the questionnaire for review by MELBENEX, COPOS-WAP will check the responses 
    for completeness and correctness. The user will then have the chance to add or correct their responses and have
    the system recheck them.
</div>
<br/>
<div>
    MELBENEX Admin will not be able to view any agency’s questionnaire until the agency submits it to them for review.
</div>
<br/>
<h1>Agency Policy & Procedures</h1>
<div class=""wap-section-instructions"">
    <ul>
        <li>
            <span class=""wap-section-instructions-header-text"">Policy (13 Questions)</span>
        ");
            WriteLiteral(@"    <ul>
                <li>Indicate with your Yes/No response whether your agency has the documents detailing the requested policies. </li>
                <li>You will be reminded to provide copies of these policies at the end of the questionnaire. Copies of these documents can be uploaded into COPOS at that time.</li>
                <li>Please provide your Agency’s Unique Entity Identifier (UEI) and its expiration date in question 12, if you are registered as a UEI. </li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">Personnel / Staffing (11 questions)</span>
            <ul>
                <li>
                    The questions in this section focus on the people working at your agency.
                    <ul>
                        <li>What significant process or people changes have occurred?</li>
                        <li>How does your agency communicate Weatherization rule or funding changes to its staff? </li>
         ");
            WriteLiteral(@"               <li>Note: Staff includes subcontractors. </li>
                    </ul>
                </li>
                <li>How often is staff performance evaluated?</li>
                <li>What other community groups or utilities do you work with?</li>
                <li>What vehicles and equipment do you LEASE? What do you OWN?</li>
                <li>What vehicle and equipment expenses do you share? What payroll expenses?</li>
                <li>The questionnaire also asks about the De Minimis option, and asks you to provide names and position title for thirteen functional areas.</li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">Hancock Cloud Software (5 questions)</span>
            <ul>
                <li>About the Hancock system: 
                    <ul>
                        <li>Are there any functional areas where your staff needs training? </li>
                        <li>Does your staff use Hancock MINT?</l");
            WriteLiteral(@"i>
                        <li>Is Hancock the only data management system you use to track DOE and LIHEAP work?</li>
                    </ul>
                </li>
                <li>Also, please keep your <b>user records</b> in Hancock up to date. Who needs to be added? Removed? </li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">Compliance (5 questions)</span>
            <ul>
                <li>These questions focus on special rules that affect the following:
                    <ul>
                        <li>Historic preservation.</li>
                        <li>Re-Weatherization (a repeating of some work previously done).</li>
                        <li>Any performance findings affecting your agency.</li>
                        <li>Policies and findings on Fraud, Waste and Abuse.</li>
                    </ul>
                </li>
            </ul>
        </li>
    </ul>
</div>
<br/>
<h1>Program</h1>
<div clas");
            WriteLiteral(@"s=""wap-section-instructions"">
    <ul>
        <li>
            <span class=""wap-section-instructions-header-text"">Weatherization Training (8 questions)</span>
            <ul>
                <li>MELBENEX needs to know how many direct-hire and subcontractor personnel your agency works with,
                    as well as understanding their training needs and how you plan to meet those needs. </li>
                <li>You will be asked to list your uncertified and untrained workers and document your
                    plans for giving them the needed training and certifications. This includes direct-hires, 
                    subcontractors, and Quality Control Inspectors (QCIs)</li>
            </ul>
        </li>
        <li>
            
            <span class=""wap-section-instructions-header-text"">Weatherization Service List (7 questions)</span>
            <ul>
                <li>
                    The seven questions here are focused on the list your agency uses to show all potential");
            WriteLiteral(@" clients who have requested weatherization.
                    <ul>
                        <li>What happens if they fail to qualify for service or are deferred?</li>
                        <li>How do you track qualified clients from the Weatherization Service List through to completion? </li>
                        <li>How many qualified clients are on your <b>Wx Service List</b> for WAP work expected to be done in the next fiscal year? </li>
                        <li>How many are on your <b>Request for Service Inquiry</b> list?</li>
                    </ul>
                </li>
                <li>
                    If you have <b>more</b> requests for service than your agency can normally expect to handle in the next fiscal year:
                    <ul>
                        <li>What plans are you making for working as many of these requests as possible?</li>
                    </ul>
                </li>
                <li>
                    If you have <b>fewer</b> requests");
            WriteLiteral(@" for service and expect to complete them all in less than six months:
                    <ul>
                        <li>What plans are you making for soliciting your community for additional weatherization needs? </li>
                    </ul>
                </li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">LIHEAP Crisis (5 questions)</span>
            <ul>
                <li>This section focuses on CRISIS jobs within the LIHEAP program.</li>
            </ul>
        </li>
    </ul>
</div>

<br />
<h1>Contracting & Procurement</h1>
<div class=""wap-section-instructions"">
    <ul>
        <li>
            <span class=""wap-section-instructions-header-text"">Procurement / Sub-Contracting (11 questions)</span>
            <ul>
                <li>This section focuses on the specifics of your contracts for materials and for subcontractor work. </li>
                <li>Is your agency registered with the Commonwealth of Pe");
            WriteLiteral(@"nnsylvania as a HIC (Home Improvement Contractor)?</li>
                <li>Has your agency made any purchases this fiscal year which individually were valued more than $10,000 – the value at which items must be reported to the Federal government. </li>
                <li>Subcontractors: 
                    <ul>
                        <li>Have any subcontractors been debarred at the State or Federal level? </li>
                        <li>Any in the past six months? </li>
                        <li>How do you track this?</li>
                    </ul>
                </li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">WAP Supplies/ Materials / Equipment / Inventory (5 questions)</span>
            <ul>
                <li>This section asks about the purchase and control of materials purchased specifically for WAP work.</li>
            </ul>
        </li>
    </ul>
</div>

<br />
<h1>Attachments</h1>
<div class=""wap-secti");
            WriteLiteral(@"on-instructions"">
    <ul>
        <li>
            <span class=""wap-section-instructions-header-text"">There are thirteen categories of required/requested documents.</span>
            <ul>
                <li>These documents should be uploaded in this section.</li>
                <li>Please:
                    <ul>
                        <li>Check-mark each document that you upload. </li>
                        <li>Confirm the list of files that shows the name of each uploaded file. </li>
                    </ul>
                </li>
                <li>Note: Questionnaires will be returned so that any needed files can be added.</li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">A focus on “Success Stories”</span>
            <ul>
                <li>
                    The Attachments Section should include one or more uploaded documents detailing any “thank you” notes or “stories” of the weatherization services you prov");
            WriteLiteral(@"ided to specific clients.
                    <ul>
                        <li>Please include any photos, especially showing the “before” and “after” versions of the same areas. </li>
                        <li>Each success story should be in a separate file, and each should include as much of the content as possible: thank you note, summary story, and photos, especially “before” and “after”. </li>
                        <li>Please review the guidelines in this section of the questionnaire to provide detail, photos, while protecting the privacy of the clients who are involved, and their families. </li>
                    </ul>
                </li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-instructions-header-text"">List of uploaded files</span>
            <ul>
                <li>Review the list of uploaded files to be sure all required files  have been included.</li>
            </ul>
        </li>
        <li>
            <span class=""wap-section-i");
            WriteLiteral(@"nstructions-header-text"">Other Important Reminders</span>
            <ul>
                <li>Review your Agency’s <u>Contact List</u> in COPOS-WAP and make any necessary updates using the <u>Hancock User Request Form</u>(s)
                    <ul>
                        <li>Send all needed User Request Forms to the WAP Help Desk, documenting all user changes, including removing and deactivating Users, as needed. </li>
                        <li>Address: <u>support-desk@helpdesk.example.</u></li>
                    </ul>
                </li>
                <li>Be sure to review and modify your agency’s list of <u>Agency Sub-Contractors</u> in COPOS and make any necessary changes.</li>
                <li>Submit your agency’s <u>Staff/Subcontractor PA WAP Training Plan</u> directly to the <u>Clean Energy Center</u> via your Agency’s TEAMs Channel. </li>
            </ul>
        </li>
    </ul>
</div>

<br />
<h1>Fuel Prices</h1>
<div class=""wap-section-instructions"">
    <ul>
        <li>
");
            WriteLiteral(@"            <span class=""wap-section-instructions-header-text"">Fuel Prices</span>
            <ul>
                <li>
                    You are being asked for your expected fuel-type prices for eight fuel-types (all but electricity and natural gas). These include:
                    <ul>
                        <li>Coal (anthracitic)</li>
                        <li>Coal (bituminous)</li>
                        <li>Fuel Oil</li>
                        <li>Kerosene</li>
                        <li>Pellets (corn)</li>
                        <li>Pellets (wood)</li>
                        <li>Propane</li>
                        <li>Wood</li>
                    </ul>
                </li>
                <li>
                    Electricity and Natural Gas prices are not requested, because those prices are provided by the PA-PUC.
                </li>
                <li>
                    The prices in this list are used in Hancock to calculate project costs and savings.
       ");
            WriteLiteral(@"         </li>
            </ul>
        </li>
    </ul>
</div>
<br/>
<br/>
<br/>
<br/>
<br/>
<br/>
<br/>




");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
