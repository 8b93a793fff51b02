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
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Public/Logout.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Public_Logout : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<
#nullable restore
dynamic
#nullable disable
    >
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            #nullable restore
    string? baseUrl = Configuration["CoposUrl"];
            #nullable disable

            WriteLiteral("<script type=\"text/javascript\">\r\n        $(document).ready(function () {\r\n            if (getCookie(\'utoken\')) {\r\n                let requestUrl = \"/Login/Logout\";\r\n                let data = {\r\n                    \'userLoginGuid\': getCookie(\'utoken\')\r\n                }\r\n                coposApiRequest(\"POST\", requestUrl, data);\r\n                KillSession();\r\n            }\r\n        });\r\n</script>\r\n<div align=\"center\">\r\n    <h1>Logged Out</h1>\r\n    You have been logged out of the system. Click <a");
            BeginWriteAttribute("href", " href=\"", 636, "\"", 651, 1);
            WriteAttributeValue("", 643, 
#nullable restore
#line (114,54)-(114,61) 2 "C:\code\src\tfs\pc\projects\COPOS\Code\API\Public\COPOSWeb\Views\Public\Logout.cshtml"
baseUrl

#line default
#line hidden
#nullable disable
            , 643, 8, false);
            EndWriteAttribute();
            WriteLiteral(">here</a> to log back in.\r\n</div>");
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
