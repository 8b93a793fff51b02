#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    #nullable restore
    #line (1,2)-(1,41) "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\_ViewImports.cshtml"
using COPOSWeb

    #line default
    #line hidden
    ;
    #nullable disable
    #nullable restore
    #line (3,2)-(3,43) "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\_ViewImports.cshtml"
using Newtonsoft.Json

    #line default
    #line hidden
    ;
    #nullable disable
    #nullable restore
    #line (2,2)-(2,34) "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\_ViewImports.cshtml"
using System.Text

    #line default
    #line hidden
    ;
    #nullable disable
    #line default
    #line hidden
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Public/Login.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Public_Login : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<
#nullable restore
dynamic
#nullable disable
    >
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("loginForm"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("login-form"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            #nullable restore
#line (1,4)-(1,73) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
  
    string? baseUrl = Configuration["CoposUrl"];

#line default
#line hidden
#nullable disable

            WriteLiteral("<style type=\"text/css\">\r\n    #dimBackground {\r\n        width: 100%;\r\n        height: 100%;\r\n        background: rgba(1,1,1,.25);\r\n        z-index: 98;\r\n        position: fixed;\r\n        top: 0;\r\n        left: 0;\r\n    }\r\n\r\n    .non-production-warning {\r\n        color: #EE0000;\r\n        font-size: 24pt;\r\n        font-weight: bold\r\n    }\r\n\r\n    .login-textbox {\r\n        height: 30px;\r\n        width: 355px;\r\n        border: 1px solid #c1c1c1;\r\n        border-radius: 3px;\r\n        margin-left: 50px;\r\n    }\r\n\r\n    .client-login-button {\r\n        width: 72px;\r\n        height: 38px;\r\n        background-color: #007BFF;\r\n        color: white;\r\n        border-radius: 3px;\r\n        border: none;\r\n        outline: none;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .web-forms-login-button {\r\n        display: none;\r\n    }\r\n\r\n    .login-loading-wheel {\r\n        display: none;\r\n        margin: 0 auto;\r\n        height: 50px;\r\n    }\r\n\r\n    .login-label {\r\n        text-align: left;\r\n        padding-right: 20px;\r\n    }\r\n\r\n        .login-label:before {\r\n            content: '* ';\r\n            color: red;\r\n        }\r\n\r\n    .login-form td {\r\n        padding-bottom: 13px;\r\n    }\r\n\r\n    .red {\r\n        color: red;\r\n    }\r\n\r\n\r\n    .flex-container {\r\n        display: flex;\r\n        flex-wrap: nowrap;\r\n        justify-content: center;\r\n        border-bottom: 1px solid #bbb9b9;\r\n        width: 700px;\r\n        margin: 0 auto;\r\n    }\r\n\r\n    .login-table {\r\n        white-space: nowrap;\r\n        margin: 0 auto;\r\n        margin-top: 35px;\r\n    }\r\n\r\n        .login-table .login-table-left-cell {\r\n            padding-bottom: 10px;\r\n            padding-right: 60px;\r\n        }\r\n\r\n        .login-table .login-table-right-cell {\r\n            border-left: 1px solid #c1c1c1;\r\n            padding-left: 60px;\r\n            text-align: left;\r\n            line-height: 1.5em;\r\n            width: 335px;\r\n        }\r\n\r\n        .login-table a {\r\n            text-decoration: none;\r\n            color: #3333FF;\r\n        }\r\n\r\n    .agency-login {\r\n        margin: 0 auto;\r\n    }\r\n\r\n    .login-failure-message {\r\n        color: red;\r\n        display: none;\r\n        margin-bottom: 10px;\r\n    }\r\n\r\n    .keystone-logo {\r\n        width: 265px;\r\n        margin-left: auto;\r\n        margin-right: auto;\r\n        margin-top: 50px;\r\n        margin-bottom: 20px;\r\n        display: block;\r\n    }\r\n\r\n    .keystone-links-container a {\r\n        display: block;\r\n        height: 35px;\r\n    }\r\n    .login-email-warning{\r\n        color: red;\r\n        font-weight: bold;\r\n        padding-top: 40px;\r\n    }\r\n</style>\r\n<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n        if (getCookie('utoken')) {\r\n            window.location.replace('");
            Write(
#nullable restore
#line (141,36)-(141,43) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            );
            WriteLiteral("/Auth/Dashboard\');\r\n        } else {\r\n            eraseCookies();\r\n        }\r\n\r\n        \r\n        //focus on username textbox\r\n        $(\'#txtUsername\')[0].focus();\r\n        \r\n        //catch enter key on username/pw textboxes\r\n        $(\'#txtUsername, #txtPassword\').keyup(function (e) {\r\n            if (e.keyCode == 13) {\r\n                $(\'.client-login-button\').trigger(\'click\');\r\n            }\r\n        });\r\n\r\n        getEnvironmentName();\r\n        getKeystoneResources();\r\n\r\n        //click event for client login button\r\n        $(\'.client-login-button\').click(function () {\r\n            $(\'.client-login-button\').hide();\r\n            $(\'.login-loading-wheel\').css(\'display\', \'block\');\r\n            let username = $(\'input[type=\"text\"].login-textbox\').val();\r\n            let password = $(\'input[type=\"password\"].login-textbox\').val();\r\n            let requestUrl = \"/Login/Login\";\r\n            let data = {\r\n                \'username\': username,\r\n                \'password\': password,\r\n                \'browser\': getBrowserAndVersion()\r\n            }\r\n            coposApiRe" +
                "quest(\"POST\", requestUrl, data)\r\n                .done(function (response) {\r\n                    if (response.loginSuccess) {\r\n                        if (!response.coposAccessApproved) {\r\n                            //unapproved keystone login, set keystoneGuid cookie and redirect to requestSystemAccess view\r\n                            window.location.href = \'");
            Write(
#nullable restore
#line (179,52)-(179,59) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            );
            WriteLiteral("/Public/RequestSystemAccess\'\r\n                        } else {\r\n                            if (!response.userAgreementSigned) {\r\n                                //user needs to sign agreement before accessing copos\r\n                                window.location.href = \'");
            Write(
#nullable restore
#line (184,57)-(184,64) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            );
            WriteLiteral("/Auth/Terms\'\r\n                            } else {\r\n                                window.location.href = \'");
            Write(
#nullable restore
#line (186,57)-(186,64) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            );
            WriteLiteral("/Auth/SelectReportingPeriod\'\r\n                            }\r\n                        }\r\n                       \r\n                    } else {\r\n                        $(\'.login-failure-message\').show();\r\n                        $(\'.login-failure-message\').html(response.loginFailedMessage);\r\n                        $(\'.login-loading-wheel\').hide();\r\n                        $(\'.client-login-button\').show();\r\n                    }\r\n                })\r\n                .fail(function () {\r\n                    $(\'.login-failure-message\').show();\r\n                    $(\'.login-failure-message\').html(\'Login Failed\');\r\n                    $(\'.login-loading-wheel\').hide();\r\n                    $(\'.client-login-button\').show();\r\n                });\r\n        });\r\n    });\r\n\r\n    function getEnvironmentName() {\r\n        //log environment name from api\r\n        let requestUrl = \"/Login/GetEnvironmentName\";\r\n        coposApiRequest(\"GET\", requestUrl, null)\r\n            .done(function (response) {\r\n                if (response != \"PROD\") {\r\n                    $(\'.non-production-warning\').show();\r\n                    $(\'.non-" +
                "production-warning\').html(\'NON-PRODUCTION VERSION (\' + response + \')\');\r\n                } \r\n            });\r\n    }\r\n\r\n    function getKeystoneResources() {\r\n        let requestUrl = \"/Login/GetKeystoneResources\";\r\n        coposApiRequest(\"GET\", requestUrl, null)\r\n            .done(function (response) {\r\n                $(\'#keystoneLoginPhoneNumberLink\').html(response.keystoneLoginHelpDeskPhoneNumber)\r\n                $(\'#keystoneLoginPhoneNumberLink\').attr(\'href\', \'tel:\' + response.keystoneLoginHelpDeskPhoneNumber)\r\n\r\n                $(\'#keystoneLoginEmailLink\').html(response.keystoneLoginHelpDeskEmail)\r\n                $(\'#keystoneLoginEmailLink\').attr(\'href\', \'mailto:\' + response.keystoneLoginHelpDeskEmail);\r\n\r\n                $(\'#keystoneLoginWebsiteLink\').attr(\'href\', response.keystoneLoginWebsiteUrl)\r\n                $(\'#keystoneLoginRegistrationLink\').attr(\'href\', response.keystoneLoginRegistrationUrl)\r\n                $(\'#keystoneLoginLearnMoreLink\').att" +
                "r(\'href\', response.keystoneLoginWebsiteUrl)\r\n                $(\'#keystoneLoginForgotUsernameLink\').attr(\'href\', response.keystoneLoginForgotUserNameUrl)\r\n                $(\'#keystoneLoginForgotPasswordLink\').attr(\'href\', response.keystoneLoginForgotPasswordUrl)\r\n                $(\'#keystoneLoginHavingTroubleLink\').attr(\'href\', response.keystoneLoginHavingTroubleUrl)\r\n            });\r\n    }\r\n\r\n</script>\r\n<div class=\"non-production-warning\" style=\"display: none\"></div>\r\n<div style=\"margin-top: 1em\">\r\n    <a target=\"_blank\"");
            BeginWriteAttribute("href", " href=\"", 7338, "\"", 7395, 2);
            WriteAttributeValue("", 7345, 
#nullable restore
#line (329,34)-(329,41) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            , 7345, 8, false);
            WriteAttributeValue("", 7353, "/documents/Manuals/How-To-Access-COPOS.pdf", 7353, 42, true);
            EndWriteAttribute();
            WriteLiteral(">How to Access COPOS</a>\r\n</div>\r\n<table role=\"presentation\" class=\"login-table\">\r\n    <tbody>\r\n        <tr>\r\n            <td colspan=\"2\" style=\"padding-bottom: 30px\">\r\n                <span class=\"red\">*</span> Enter your Keystone Login username and password.\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td class=\"login-table-left-cell\">\r\n                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "5cd464015fbea2bdc0aa63fc2bf2e1b9112df36f0505ba9684d1079bfd8571dd13610", async() => {
                WriteLiteral(@"
                    <table role=""presentation"" cellpadding=""0"">
                        <tbody>
                            <tr>
                                <td class=""login-label"" align=""right"">
                                    <label for=""txtUsername"">Username:</label>
                                </td>
                                <td>
                                    <input type=""text"" class=""login-textbox"" id=""txtUsername"" />
                                </td>
                            </tr>
                            <tr>
                                <td class=""login-label"" align=""right"">
                                    <label for=""txtPassword"">Password:</label>
                                </td>
                                <td>
                                    <input type=""password"" class=""login-textbox"" id=""txtPassword"" />
                                </td>
                            </tr>
                        </tbody>
                    </table>
                    <div class=""login-failure-message"">
                    </div>
                    <input type=""button"" class=""client-login-butt" +
                    "on\" value=\"Log In\" />\r\n                    <img");
                BeginWriteAttribute("src", " src=\"", 9045, "\"", 9087, 2);
                WriteAttributeValue("", 9051, 
#nullable restore
#line (373,84)-(373,91) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
                , 9051, 8, false);
                WriteAttributeValue("", 9059, "/Images/Spinner-1s-200px.gif", 9059, 28, true);
                EndWriteAttribute();
                WriteLiteral(" alt=\"loading\" class=\"login-loading-wheel\" />\r\n                ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n                <div>\r\n                    <img class=\"keystone-logo\"");
            BeginWriteAttribute("src", " src=\"", 9229, "\"", 9294, 4);
            WriteAttributeValue("", 9235, 
#nullable restore
#line (389,69)-(389,76) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Login.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            , 9235, 8, false);
            WriteAttributeValue("", 9243, "/Images/20171127-keystone-login-logo", 9243, 36, true);
            WriteAttributeValue(" ", 9279, "powered", 9280, 8, true);
            WriteAttributeValue(" ", 9287, "by.png", 9288, 7, true);
            EndWriteAttribute();
            WriteLiteral(" alt=\"Keystone Login Logo.\" />\r\n                    <a");
            BeginWriteAttribute("href", " href=\"", 9349, "\"", 9356, 0);
            EndWriteAttribute();
            WriteLiteral(" id=\"keystoneLoginLearnMoreLink\" target=\"_blank\" title=\"Keystone Login Website\">Learn more about Keystone Login\r\n                    </a>\r\n                </div>\r\n            </td>\r\n            <td class=\"login-table-right-cell\">\r\n                <div class=\"keystone-links-container\">\r\n                    <a");
            BeginWriteAttribute("href", " href=\"", 9666, "\"", 9673, 0);
            EndWriteAttribute();
            WriteLiteral(" id=\"keystoneLoginForgotUsernameLink\" target=\"_blank\" title=\"Forgot Keystone Login Username\">Forgot Username\r\n                    </a>\r\n                    <a");
            BeginWriteAttribute("href", " href=\"", 9832, "\"", 9839, 0);
            EndWriteAttribute();
            WriteLiteral(" id=\"keystoneLoginForgotPasswordLink\" target=\"_blank\" title=\"Forgot Keystone Login Password\">Forgot Password\r\n                    </a>\r\n                </div>\r\n                <div>\r\n                    Keystone Login Help Desk\r\n                    <div style=\"padding-left: 30px;\">\r\n                        <div>\r\n                            <div style=\"padding-top: 5px;\">\r\n                                <i>Phone:</i>\r\n                                <a");
            BeginWriteAttribute("href", " href=\"", 10297, "\"", 10304, 0);
            EndWriteAttribute();
            WriteLiteral(@" 
                                   target=""_blank""
                                   id=""keystoneLoginPhoneNumberLink""
                                   title=""Keystone Login Help Desk Phone Number"">
                                </a>
                            </div>
                            <div style=""padding-top: 5px;"">
                                <i>Email:</i>
                                <a");
            BeginWriteAttribute("href", " href=\"", 10729, "\"", 10736, 0);
            EndWriteAttribute();
            WriteLiteral(@"
                                   target=""_blank""
                                   id=""keystoneLoginEmailLink""
                                   title=""Email the Keystone Login Help Desk"">
                                </a>
                            </div>
                            <div style=""padding-top: 5px;white-space: normal"">
                                <i>Now available:</i> Unlock your Keystone Login account with a one-time passcode. Go to the
                                <a");
            BeginWriteAttribute("href", " href=\"", 11249, "\"", 11256, 0);
            EndWriteAttribute();
            WriteLiteral(@"
                                   target=""_blank""
                                   id=""keystoneLoginWebsiteLink""
                                   title=""Keystone Login Website"">Keystone Login portal</a>, log in, and select Edit Account to add an email address.
                            </div>
                        </div>
                    </div>
                </div>
                <div class=""keystone-links-container"" style=""margin-top: 10px;"">
                    <a");
            BeginWriteAttribute("href", " href=\"", 11752, "\"", 11759, 0);
            EndWriteAttribute();
            WriteLiteral(@"
                       id=""keystoneLoginRegistrationLink""
                       target=""_blank""
                       title=""Register to create a Keystone Login account"">Register
                    </a>
                    <a");
            BeginWriteAttribute("href", " href=\"", 11994, "\"", 12001, 0);
            EndWriteAttribute();
            WriteLiteral(@"
                       id=""keystoneLoginHavingTroubleLink""
                       target=""_blank""
                       title=""Having trouble registering with Keystone Login"">Having trouble registering?
                    </a>
                </div>
            </td>
        </tr>
    </tbody>
</table>
<div class=""login-email-warning"">
        NOTE: All users MUST register with their Agency e-mail address.
</div>");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Configuration.IConfiguration Configuration { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
