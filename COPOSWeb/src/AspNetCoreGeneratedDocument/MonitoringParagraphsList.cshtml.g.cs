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
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Public/MonitoringParagraphsList.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Public_MonitoringParagraphsList : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<
#nullable restore
COPOSWeb.Repository.ViewModel.AgencyMonitoring.MonitoringParagraphManagementViewModel
#nullable disable
    >
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            #nullable restore
#line (1,4)-(1,25) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
  
    Layout = null;

#line default
#line hidden
#nullable disable

            WriteLiteral("<style type=\"text/css\">\r\n    body {\r\n        max-width: 1200px;\r\n        font-family: Arial;\r\n    }\r\n    h1{\r\n        text-align: center;\r\n        font-size: 20pt;\r\n    }\r\n\r\n    .paragraph-header {\r\n        margin-top: 20px;\r\n    }\r\n\r\n    .paragraph-body {\r\n        border: 1px solid #bebebe;\r\n        margin-top: 5px;\r\n    }\r\n\r\n    .marker {\r\n        background-color: yellow;\r\n    }\r\n</style>\r\n<h1>Available Paragraphs Table of Contents</h1>\r\n");
            #nullable restore
#line (38,5)-(43,6) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
foreach (var paragraph in Model.MonitoringParagraphs){

#line default
#line hidden
#nullable disable

            WriteLiteral("    <div>\r\n        <a");
            BeginWriteAttribute("href", " href=\"", 646, "\"", 684, 2);
            WriteAttributeValue("", 653, "#", 653, 1, true);
#nullable restore
#line (40,23)-(40,73) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
WriteAttributeValue("", 654, "paragraph_" + paragraph.Id.ToString(), 654, 30, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
            #nullable restore
#line (40,76)-(40,96) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
Write(paragraph.OrderText);

#line default
#line hidden
#nullable disable
            WriteLiteral(" - ");
            #nullable restore
#line (40,104)-(40,121) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
Write(paragraph.Title);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a>\r\n    </div>\r\n");
            #nullable restore
#line 42 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
}

#line default
#line hidden
#nullable disable

            WriteLiteral("<br />\r\n<hr />\r\n");
            #nullable restore
#line (46,5)-(50,6) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
foreach (var paragraph in Model.MonitoringParagraphs){

#line default
#line hidden
#nullable disable

            WriteLiteral("    <div class=\"paragraph-header\"");
            BeginWriteAttribute("id", " id=\"", 854, "\"", 889, 1);
#nullable restore
#line (47,52)-(47,102) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
WriteAttributeValue("", 859, "paragraph_" + paragraph.Id.ToString(), 859, 30, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n        <u>");
            #nullable restore
#line (48,13)-(48,33) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
Write(paragraph.OrderText);

#line default
#line hidden
#nullable disable
            WriteLiteral(" - ");
            #nullable restore
#line (48,41)-(48,58) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
Write(paragraph.Title);

#line default
#line hidden
#nullable disable
            WriteLiteral("</u>\r\n    </div>\r\n    <div class=\"paragraph-body\">\r\n        ");
            #nullable restore
#line 50 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
   Write(Html.Raw(paragraph.Text));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n");
            #nullable restore
#line (52,1)-(55,2) 1 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\MonitoringParagraphsList.cshtml"
}

#line default
#line hidden
#nullable disable

        }
        #pragma warning restore 1998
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<COPOSWeb.Repository.ViewModel.AgencyMonitoring.MonitoringParagraphManagementViewModel> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
