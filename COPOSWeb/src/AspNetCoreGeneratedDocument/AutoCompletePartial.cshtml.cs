/*
 * Serves a static page for managing auto-complete rules: a section dropdown, an empty seven-column
 * table, and inline script and styles that fill both in the browser. When the document is ready,
 * the script calls loadAutoCompletes. It builds a GET URL from the selectedReportId and utoken
 * cookies plus the shared selectedSectionId, sends it through coposApiRequest, and renders the
 * returned rules into the table in its done callback. The dropdown is filled only while
 * selectedSectionId is still empty, which is the first load; each later dropdown change stores the
 * new id and reloads the rules.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    /// <summary>
    /// The Identifier metadata ties this class to the view path
    /// /Views/Admin/AutoCompleteManagement.cshtml, and lookup of the view by path matches against
    /// that value rather than the class name.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Admin/AutoCompleteManagement.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Admin_AutoCompleteManagement : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #line hidden
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole page as fixed literal text and uses no model, helper or request data,
        /// so every response is identical and all report-specific content arrives later through the
        /// browser script. The method awaits nothing, which is why warning 1998 is turned off
        /// around it.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
// Setting the dropdown's html shows the first option as chosen but fires no change event, so
// selectedSectionId stays empty after the first load. Only a real user change updates it, and
// re-picking the option already shown fires no change, so loading that first section means
// choosing another section and then coming back to it.
WriteLiteral("<script type=\"text/javascript\">\r\n    let selectedSectionId = \'\';\r\n    $(document).ready(function () {\r\n        loadAutoCompletes();        \r\n    });\r\n\r\n    function loadAutoCompletes() {\r\n        let requestUrl = \"/ContentManagement/GetAutoCompleteManagementViewModel\";\r\n        requestUrl += \"?reportId=\" + getCookie(\'selectedReportId\');\r\n        requestUrl += \"&sectionId=\" + selectedSectionId;\r\n        requestUrl += \"&userLoginGuid=\" + getCookie(\'utoken\');\r\n        coposApiRequest(\"GET\", requestUrl, null)\r\n            .done(response => {\r\n                if (selectedSectionId == \'\') {\r\n                    fillSectionsDropdown(response.sections);\r\n                }\r\n                renderAutoCompletes(response.autoCompleteRules)\r\n            });\r\n    }\r\n\r\n    function fillSectionsDropdown(sections) {\r\n        let html = \"\";\r\n        sections.forEach(section => {\r\n            html += \"<option value=\'\" + htmlEncode(section.sectionId) + \"\'>\" + htmlEncode(section.linkName) + \"</option>\"\r\n        });\r\n        $(\'#ddlSections\').html(html);");
// htmlEncode replaces & first, so the entities made by later replaces are not encoded twice. For
// example, "<" becomes "&lt;" and stays that way. Quotes are encoded too, because section ids go
// inside single-quoted option values. The "(none)" row spans 7 columns to match the seven header
// cells.
WriteLiteral("\r\n    }\r\n\r\n    function htmlEncode(value) {\r\n        return String(value)\r\n            .replace(/&/g, \"&amp;\")\r\n            .replace(/</g, \"&lt;\")\r\n            .replace(/>/g, \"&gt;\")\r\n            .replace(/\"/g, \"&quot;\")\r\n            .replace(/\'/g, \"&#39;\");\r\n    }\r\n\r\n    function renderAutoCompletes(autoCompleteRules) {\r\n        let html = \"\";\r\n        autoCompleteRules.forEach(autoComplete => {\r\n            html += \"<tr>\";\r\n            html += \"<td><a class=no-href-link>Delete</a></td>\";\r\n            html += \"<td>\" + htmlEncode(autoComplete.sectionName) + \"</td>\";\r\n            html += \"<td>\" + getGroupItemsHtml(autoComplete.leftGroupItems) + \"</td>\";\r\n            html += \"<td>=</td>\";\r\n            html += \"<td>\" + getGroupItemsHtml(autoComplete.rightGroupItems) + \"</td>\";\r\n            html += \"<td style=\'text-align: center\'>\" + htmlEncode(autoComplete.rightGroupOperator) + \"</td>\";\r\n            html += \"<td></td>\";\r\n            html += \"</tr>\";\r\n        });\r\n        if (autoCompleteRules.length == 0) {\r\n            html += \"<tr><td colspan=7 style=\'text-align: center\'>(none)</td></tr>\"\r\n        }\r\n        $(\'#tbodyAutoCompletes\').html(html);\r\n    }\r\n\r\n    function getGroupItemsHtml(groupItems) {\r\n        let html = \"\";\r\n        html += \"<table class=question-heading-table>\";\r\n       ");
// getGroupItemsHtml always emits the Question and Heading header row, so a rule with an empty
// group still shows a header-only inner table. In the styles, nth-child(2n) shades every second
// body row gray, counting from the first row as row 1.
WriteLiteral(" html += \"<tr>\";\r\n        html += \"<th>Question</th>\";\r\n        html += \"<th>Heading</th>\";\r\n        html += \"</tr>\";\r\n        groupItems.forEach(groupItem => {\r\n            html += \"<tr>\"\r\n            html += \"<td>\" + htmlEncode(groupItem.questionText) + \"</td>\";\r\n            html += \"<td>\" + htmlEncode(groupItem.headingText) + \"</td>\";\r\n            html += \"</tr>\";\r\n        });\r\n        html += \"</table>\";\r\n        return html;\r\n    }\r\n\r\n    function ddlSections_change() {\r\n        selectedSectionId = $(\'#ddlSections\').val();\r\n        loadAutoCompletes();\r\n    }\r\n</script>\r\n<style type=\"text/css\">\r\n    .grid{\r\n        margin: 0 auto;\r\n    }\r\n    .grid thead tr{\r\n        background-color: #002664;\r\n        color: white;\r\n        text-align: center;\r\n    }\r\n\r\n    .grid tbody tr:nth-child(2n){\r\n        background-color: #BEBEBE;\r\n    }\r\n\r\n    .grid .question-heading-table{\r\n        border-collapse: collapse;\r\n    }\r\n    .grid .question-heading-table th{\r\n        font-weight: bold;\r\n        text-align: center;\r\n    }\r\n    .grid .quest");
// Inner-table cells get a white background and black borders so nested tables stay readable on the
// gray rows. The select and the tbody start empty and are filled only by the script.
WriteLiteral(@"ion-heading-table td, .grid .question-heading-table th {
        background-color: white;
        border: 1px solid black;
    }
</style>
<div style=""text-align: center;"">
    <h1>Auto-Complete Management</h1>
    <hr />
    <div>
        <label for=""ddlSections"">Select Section:</label>
        <select id=""ddlSections"" onchange=""ddlSections_change();"">
        </select>
    </div>
    <br />
    <div>
        <table class=""grid"" cellpadding=""0"" cellspacing=""0"" rules=""all"" border=""1"" style=""border-collapse: collapse"">
            <thead>
                <tr>
                    <td colspan=""7"" style=""font-size: 16pt; text-align: center;"">
                        Auto-Completes for Selected Section
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>Section</td>
                    <td>Left Group</td>
                    <td>=</td>
                    <td>Right Group</td>
                    <td>Right Group Operat");
// The seven header cells line up with the seven cells that renderAutoCompletes writes for each
// rule: the Delete link, section, left group, equals sign, right group, operator and a blank cell.
// Adding a column means changing both places and both colspan=7 values.
WriteLiteral(@"or</td>
                    <td></td>
                </tr>
            </thead>
            <tbody id=""tbodyAutoCompletes"">
            </tbody>
        </table>
    </div>
</div>");
        }
        #pragma warning restore 1998
        #nullable restore
        /// <summary>
        /// Each RazorInject property is assigned by the view activator before ExecuteAsync runs;
        /// the default! initializer only quiets nullable warnings until then.
        /// </summary>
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
