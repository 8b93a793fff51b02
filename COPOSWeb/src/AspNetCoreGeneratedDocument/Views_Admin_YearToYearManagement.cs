/*
 * Renders the Year-To-Year Management admin page: a section dropdown, a ten-column table, and
 * browser script that fills both from one JSON endpoint. When the page loads, the script requests
 * the year-to-year view model for the report named in the selectedReportId cookie. The request
 * also passes the user token from the utoken cookie and the current section id. The first
 * response, sent with an empty section id, fills the dropdown, and every response replaces the
 * table body. Changing the dropdown stores the new id in selectedSectionId and repeats the
 * request, so that variable is the only state the script functions share.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    /// <summary>
    /// Registers this class under the view path given, which is how the Razor runtime finds it when
    /// a controller returns that view; the second attribute makes hot reload build a fresh type
    /// instead of patching this one.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Admin/YearToYearManagement.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Admin_YearToYearManagement : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole page as two fixed literals with nothing awaited and no model read, so
        /// the output is the same for every request; warning 1998, for an async method without
        /// await, is silenced around it.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Whether the dropdown is refilled depends on selectedSectionId being empty. On load
            // the id is '', so the request carries sectionId= with no value and the returned
            // sections fill #ddlSections. After the user picks section 7, the request carries
            // sectionId=7 and only the table is redrawn, which keeps the choice. Picking the blank
            // first option sets the id back to '', so the next response rebuilds the dropdown as
            // well and the selection returns to blank.
            WriteLiteral("<script type=\"text/javascript\">\r\n    let selectedSectionId = \'\';\r\n    $" +
                "(document).ready(function () {\r\n        loadYearToYearMaps();\r\n    });\r\n\r\n    f" +
                "unction loadYearToYearMaps() {\r\n        let requestUrl = \"/ContentManagement/G" +
                "etYearToYearManagementViewModel\";\r\n        requestUrl += \"?reportId=\" + getCo" +
                "okie(\'selectedReportId\');\r\n        requestUrl += \"&sectionId=\" + selectedSecti" +
                "onId;\r\n        requestUrl += \"&userLoginGuid=\" + getCookie(\'utoken\');\r\n        " +
                "coposApiRequest(\"GET\", requestUrl, null)\r\n            .done(response => {" +
                "\r\n                if (selectedSectionId == \'\') {\r\n                    fillSe" +
                "ctionsDropdown(response.sections);\r\n                }\r\n                renderYea" +
                "rToYearMaps(response.yearToYearMaps)\r\n            });\r\n    }\r\n\r\n    function fill" +
                "SectionsDropdown(sections) {\r\n        let html = \"<option value=\'\'></option>\";\r\n        sections.forEach" +
                "(section => {\r\n            html += \"<option value=\'\" + encodeHtml(section.sectionId) + \"\'>" +
                "\" + encodeHtml(section.linkName) + \"</option>\"\r\n        });\r\n        $(\'#ddlSections\').htm" +
                "l(html);\r\n    }\r\n");
            // Ampersands are replaced first. Replacing them later would turn the entities made for
            // the other characters into &amp;lt; and the like. Both quote kinds are escaped
            // because section ids are placed inside a quoted value attribute. The (none) row spans
            // 10 columns to match the ten header cells, so a change to the columns must change
            // both.
            WriteLiteral(@"
    function encodeHtml(value) {
        return String(value)
            .replace(/&/g, '&amp;')
            .replace(/</g, '&lt;')
            .replace(/>/g, '&gt;')
            .replace(/""/g, '&quot;')
            .replace(/'/g, '&#39;');
    }

    function renderYearToYearMaps(yearToYearMaps) {
        let html = """";
        yearToYearMaps.forEach(map => {
            html += ""<tr>"";
            html += ""<td><a class=no-href-link>Delete</a></td>"";
            html += ""<td>"" + encodeHtml(map.lastQuestionText) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.thisQuestionText) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.lastHeadingText) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.thisHeadingText) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.lastReportId) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.thisReportId) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.lowerVariance) + ""</td>"";
            html += ""<td>"" + encodeHtml(map.upperVariance) + ""</td>"";
            html += ""<td>"" + (map.requiresNote ? ""Yes"" : ""No"") + ""</td>"";
            html += ""</tr>"";
        });
        if (yearToYearMaps.length == 0) {
            html += ""<tr><td colspan=10 style='text-align: center'>(none)</td></tr>""
        }
        $('#tbodyYearToYearMaps').html(html);
    }

    function ddlSections_change() {
        selectedSectionId = $('#ddlSections').val();
        loadYearToYearMaps();
    }
</script>
<style type=""text/css"">
    .grid {
        margin: 0 auto;
        min-width: 1400px;
    }

        .grid thead tr {
            background-color: #002664;
            color: white;
            text-align: center;
        }

        .grid tbody tr:nth-child(2n) {
            background-color: #BEBEBE;
        }

</style>
<div style=""text-align: center;"">
    <h1>Year-To-Year Management</h1>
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
                    <td colspan=""10"" style=""font-size: 16pt; text-align: center;"">
                        Year To Year Maps for Selected Section
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>Last Question</td>
                    <td>This Question</td>
                    <td>Last Heading</td>
                    <td>This Heading</td>
                    <td>Last ReportId</td>
                    <td>This ReportId</td>
                    <td>Lower Variance</td>
                    <td>Upper Variance</td>
                    <td>Requires Note</td>
                </tr>
            </thead>
            <tbody id=""tbodyYearToYearMaps"">
            </tbody>
        </table>
    </div>
</div>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Services the Razor runtime assigns after constructing the page, through the private
        /// setters; the markup written above reads none of them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// JSON helper slot filled at activation; the script above builds its markup by joining
        /// strings in the browser rather than serializing server data through it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
