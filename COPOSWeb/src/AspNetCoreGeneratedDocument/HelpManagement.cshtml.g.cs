#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Admin/HelpManagement.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Admin_HelpManagement : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("value", (object)("upload"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("value", (object)("redirect"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.OptionTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper;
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
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("<script type=\"text/javascript\">\r\n    let model = null;\r\n    let selectedHelpLinkId = null;\r\n    let selectedHelpTypeId = null;\r\n    $(document).ready(function () {\r\n        loadHelpManagement();\r\n    });\r\n\r\n    function loadHelpManagement(){\r\n        showMasterPageLoadingwheel();\r\n        coposApiRequest(\"GET\", \"/Help/GetHelpManagementViewModel\", \"json\")\r\n            .done(function (response) {\r\n                model = response;\r\n                $(\'.work-type-name\').text(model.workTypeName);\r\n                renderHelpManagement();\r\n                hideMasterPageLoadingWheel();\r\n            });\r\n    }\r\n\r\n    function renderHelpManagement() {\r\n        $(\'#helpManagementContainer\').html(\'\');\r\n\r\n        let $table = $(\'<table class=\"help-management-table\"></table>\');\r\n        model.helpLinkTypes.forEach(type => {\r\n            let $row = $(\'<tr class=\"help-link-type-row\"></tr>\');\r\n            $table.append($row);\r\n\r\n            //table cell with help category text\r\n            let $helpLinkTypeCell = $(\'<td class=\"help-link-type-cell\"></td>\').text(type.helpLinkType);\r\n            $row.append($helpLinkTypeCell);\r\n\r\n            //table cell with edit button for this category\r\n        ");
            WriteLiteral(@"    let $editButtonCell = $('<td></td>')
            $editButtonCell.append(getLinkElement({
                text: 'Edit',
                cssClass: 'no-href-link',
                onClickEvent: function () {
                    editHelpLinkType(type.helpLinkTypeId)
                },
                title: 'Edit this help link type',
            }));
            $editButtonCell.append(getLinkElement({
                text: 'Delete',
                cssClass: 'no-href-link',
                onClickEvent: function () {
                    deleteHelpLinkType(type.helpLinkTypeId)
                },
                title: 'Delete this help link type',
            }));
            $row.append($editButtonCell);

            //cell with up/down arrows
            let $upDownCell = $('<td></td>');
            let $upDownContainer = $('<div></div>');
            $upDownContainer.append(getIconElement({
                cssClass: 'ion-chevron-up add-tippy-tooltip',
                onClickEvent: function () {
                    moveHelpLinkType(type.helpLinkTypeId, true)
                },
                tippy: 'Move this help category up'
            }));
            $upDownC");
            WriteLiteral(@"ontainer.append(getIconElement({
                cssClass: 'ion-chevron-down add-tippy-tooltip',
                onClickEvent: function () {
                    moveHelpLinkType(type.helpLinkTypeId, false)
                },
                tippy: 'Move this help category down'
            }));
            $upDownCell.append($upDownContainer);
            $row.append($upDownCell);

            //add row for each help link in this category
            type.coposHelpLinkDTOs.forEach(link => {
                $table.append(getHelpLinkManagementRow(link, type.helpLinkTypeId));
            });

            //button to add new link to this category
            let $newLinkRow = $('<tr></tr>');
            let $newLinkCell = $('<td class=""new-help-link-cell"" colspan=3></td>');
            $newLinkCell.append(getInputElement({
                type: 'button',
                value: 'Add New ""' + type.helpLinkType + '"" Help Link',
                ariaLabel: 'Add New ""' + type.helpLinkType + '"" Help Link',
                onClickEvent: function () {
                    editHelpLink(null, type.helpLinkTypeId)
                },
            ")
            ;
            WriteLiteral(@"}));
            $newLinkRow.append($newLinkCell);
            $table.append($newLinkRow)
        });

        $('#helpManagementContainer').append($table);

        AddToolTips();
    }

    function getHelpLinkManagementRow(link, helpLinkTypeId) {
        let $row = $(""<tr class='help-link-row'></tr>"");
        
        //cell with help link text
        let $helpLinkCell = $('<td class=""help-link-cell""></td>');
        $helpLinkCell.append($('<span style=""margin-right: 5px""></span>').text(link.helpLinkText));
        if (link.upload) {
            if (link.documentId){
                $helpLinkCell.append(getLinkElement({
                    text: '(file)',
                    title: link.filename,
                    onClickEvent:function(){
                        downloadOsDocument(link.documentId);
                    },
                    cssClass: 'no-href-link',
                }));
            } else{
                $helpLinkCell.append(getLinkElement({
                    text: '(file)',
                    title: link.destination,
                    href: ""/"" + link.destination,
                    target: '_blank',
           ");
            WriteLiteral(@"     }));
            }
        } else {
            $helpLinkCell.append(getLinkElement({
                text: '(link)',
                title: link.destination,
                href: link.destination,
                target: '_blank',
            }));
        }
        $row.append($helpLinkCell);

        //cell with edit/delete buttons
        let $editButtonCell = $('<td></td>');
        $editButtonCell.append(getLinkElement({
            text: 'Edit',
            cssClass: 'no-href-link',
            onClickEvent: function () {
                editHelpLink(link.helpLinkId, helpLinkTypeId)
            },
            title: 'Edit this help link',
        }));
        $editButtonCell.append(getLinkElement({
            text: 'Delete',
            cssClass: 'no-href-link',
            onClickEvent: function () {
                deleteHelpLink(link.helpLinkId)
            },
            title: 'Delete this help link',
        }));
        $row.append($editButtonCell);

        //cell with up/down arrows
        let $upDownCell = $('<td></td>');
        let $upDownContai");
            WriteLiteral(@"ner = $('<div></div>');
        $upDownContainer.append(getIconElement({
            cssClass: 'ion-chevron-up add-tippy-tooltip',
            onClickEvent: function () { 
                moveHelpLink(link.helpLinkId, true) 
            },
            tippy: 'Move this help link up'
        }));
        $upDownContainer.append(getIconElement({
            cssClass: 'ion-chevron-down add-tippy-tooltip',
            onClickEvent: function () {
                moveHelpLink(link.helpLinkId, false)
            },
            tippy: 'Move this help link down'
        }));
        $upDownCell.append($upDownContainer);
        $row.append($upDownCell);

        return $row;
    }

    function editHelpLinkType(helpLinkTypeId) {
        selectedHelpLinkTypeId = helpLinkTypeId;

        let type = getSelectedHelpLinkType();
        if (type == null){
            type = {
                helpLinkType: """",
            }
        }
        if (selectedHelpLinkTypeId != null) {
            type = model.helpLinkTypes
                .filter(x => x.he");
            WriteLiteral(@"lpLinkTypeId == selectedHelpLinkTypeId)[0];
        } else{
            type = {
                helpLinkType: """",
            }
        }

        $('#HelpLinkTypeName').val(type.helpLinkType);

        $('#HelpLinkTypePopupBackground').show();
        $('#HelpLinkTypePopup').show();
    }

    function getSelectedHelpLinkType(){
        if (selectedHelpLinkTypeId != null) {
            return model.helpLinkTypes
                .filter(x => x.helpLinkTypeId == selectedHelpLinkTypeId)[0];
        } else {
            return null;
        }
    }

    function getSelectedHelpLink(){
        if (selectedHelpLinkId == null) {
            return null;
        }

        let type = getSelectedHelpLinkType();
        if (type == null){
            return null;
        }

        return type.coposHelpLinkDTOs.filter(x => x.helpLinkId == selectedHelpLinkId)[0];

    }

    function editHelpLink(helpLinkId, helpLinkTypeId){
        selectedHelpLinkId = helpLinkId;
        selectedHelpLinkTypeId = helpLinkTypeId;

        var link = getSe");
            WriteLiteral(@"lectedHelpLink();
        if (link == null){
            link = {
                helpLinkText: """",
                destination: """",
                upload: true,
                redirect: false,
            }
        }

        $('#HelpLinkName').val(link.helpLinkText);
        $('#HelpLinkUploadOrRedirect').val(link.upload ? ""upload"" : ""redirect"");
        $('#HelpLinkUploadPreview').html('');
        if (link.upload){
            if (link.destination){
                $('#HelpLinkUploadPreview').append(getLabelElement({
                    text: 'Current File: ',
                }));
                $('#HelpLinkUploadPreview').append(getLinkElement({
                    text: link.destination,
                    href: ""/"" + link.destination,
                    target: ""_blank""
                }));
            }
        } else{
            $('#HelpLinkRedirectDestination').val(link.destination)
        }

        helpLinkUploadOrRedirect_change();

        $('#HelpLinkPopupBackground').show();
        $('#HelpLinkPopup').show();
    }

    function deleteHelpLink(helpLin");
            WriteLiteral(@"kId) {
        let message = ""Are you sure you want to delete this Help Link? This cannot be undone!"";
        showMasterPageConfirmationPopup(message, function () {
            showMasterPageLoadingwheel();
            let requestUrl = ""/Help/DeleteHelpLInk"";
            coposApiRequest(""POST"", requestUrl, helpLinkId, true)
                .done(response => {
                    loadHelpManagement();
                });
        });
    }

    function deleteHelpLinkType(helpLinkTypeId) {
        let message = ""Are you sure you want to delete this Help Category?"";
        message += "" This will delete all Help Links within this Category and cannot be undone!"";
        showMasterPageConfirmationPopup(message, function () {
            showMasterPageLoadingwheel();
            let requestUrl = ""/Help/DeleteHelpLinkType"";
            coposApiRequest(""POST"", requestUrl, helpLinkTypeId, true)
                .done(response => {
                    loadHelpManagement();
                });
        });
    }

    function moveHelpLink(helpLinkId, up){
        showMasterPageLoadingwheel();
        let requestUrl = ""/Help/MoveHelpLink"";
        let data = {
            i");
            WriteLiteral(@"d: helpLinkId,
            up: up,
        };
        coposApiRequest(""POST"", requestUrl, data, true)
            .done(response => {
                loadHelpManagement();
            });
    }

    function moveHelpLinkType(helpLinkTypeId, up) {
        showMasterPageLoadingwheel();
        let requestUrl = ""/Help/MoveHelpLinkType"";
        let data = {
            id: helpLinkTypeId,
            up: up,
        };
        coposApiRequest(""POST"", requestUrl, data, true)
            .done(response => {
                loadHelpManagement();
            });
    }

    function cancelHelpLink(){
        selectedHelpLinkId = null;
        selectedHelpLinkTypeId = null;
        $('#HelpLinkPopupBackground').hide();
        $('#HelpLinkPopup').hide();

        //clear file uploader
        document.getElementById('HelpLinkUpload').value = '';
    }

    function cancelHelpLinkType(){
        selectedHelpLinkTypeId = null;
        $('#HelpLinkTypePopupBackground').hide();
        $('#HelpLinkTypePopup').hide();
    }

    function saveHelpLinkType() {
        let type = {
            helpLinkTypeId: selectedH");
            WriteLiteral(@"elpLinkTypeId ?? 0,
            helpLinkType: $('#HelpLinkTypeName').val(),
        };

        let errorsFound = false;
        if (!type.helpLinkType) {
            errorsFound = true;
            showValidationMessage(""HelpLinkTypeName"", ""*Required"");
        } 

        if (!errorsFound){
            let requestUrl = ""/Help/SaveHelpLinkType"";
            coposApiRequest(""POST"", requestUrl, type, true)
                .done(response => {
                    cancelHelpLinkType();
                    loadHelpManagement();
                });
        }
    }

    function saveHelpLink(){
        let link = getLinkDtoFromForm();
        let fileInput = document.getElementById('HelpLinkUpload');
        let errorsFound = false;

        if (!link.helpLinkText){
            errorsFound = true;
            showValidationMessage(""HelpLinkName"", ""*Required"");
        }

        if (link.upload){
            if (link.helpLinkId == 0 && fileInput.files.length == 0) {
                errorsFound = true;
                showValidationMessage(""HelpLinkUpload"", ""*No File Uploaded"");
            }
        } else{
            if (!link.destination)");
            WriteLiteral(@" {
                errorsFound = true;
                showValidationMessage(""HelpLinkRedirectDestination"", ""*Required"");
            }
            if (!isValidHttpUrl(link.destination)){
                errorsFound = true;
                showValidationMessage(""HelpLinkRedirectDestination"", ""*Invalid URL"");
            }
        }

        if (!errorsFound){
            let formData = new FormData();
            formData.append(""helpLink"", JSON.stringify(link));
            if (link.upload) {
                formData.append(""file"", fileInput.files[0]);
            }

            let requestUrl = ""/Help/SaveHelpLink"";
            coposApiRequestWithAttachedFile(""POST"", requestUrl, formData)
                .done(response => {
                    if (response.success){
                        cancelHelpLink();
                        loadHelpManagement();
                    } else {
                        showMasterPagePopup(response.message);
                    }
                });
        }
    }

    function getLinkDtoFromForm(){
        let isUpload = $('#HelpLinkUploadOrRedirect').val() == 'upload';
        let destination")
            ;
            WriteLiteral(@" = '';
        if (!isUpload){
            destination = $('#HelpLinkRedirectDestination').val()
        }
        let link = {
            helpLinkId: selectedHelpLinkId ?? 0,
            helpLinkType: selectedHelpLinkTypeId,
            helpLinkText: $('#HelpLinkName').val(),
            upload: isUpload,
            redirect: !isUpload,
            destination: destination,
        }

        return link;
    }

    function helpLinkUploadOrRedirect_change(){
        if ($('#HelpLinkUploadOrRedirect').val() == 'upload'){
            $('#helpLinkUploadRow').show();
            $('#helpLinkRedirectRow').hide();
        } else{
            $('#helpLinkUploadRow').hide();
            $('#helpLinkRedirectRow').show();
        }
    }

    function showValidationMessage(targetElementId, message) {
        let errorLabel = $('.error-label[targetElementId=""' + targetElementId + '""]');
        errorLabel.html('');
        errorLabel.append(message);
        errorLabel.show();
    }

    function isValidHttpUrl(string) {
        let url;

        try {
            url = new URL(string);
        } catch (_) {
            return false;
        }

        return url.protocol === ");
            WriteLiteral(@"""http:"" || url.protocol === ""https:"";
    }

</script>
<style type=""text/css"">
    .help-management-table{
        margin: 0 auto;
        border-collapse: collapse
    }
        .help-management-table tr{
            border-bottom: 1px solid #e1e1e1;
        }
        .help-management-table tr:hover{
            background-color: #e6e6e6;
        }
        .help-management-table td{
            padding: 5px;
            text-align: left;
        }
    .help-link-type-cell{
        font-weight: bold;
    }

    .help-link-cell{
        padding-left: 24px !important;
    }

    .new-help-link-cell{
        text-align: center !important;
        border-bottom: 1px solid #bebebe;
    }

    .help-link-type-row .ion-chevron-up, .help-link-type-row .ion-chevron-down{
        font-size: 24px;
    }

    .help-link-row .ion-chevron-up, .help-link-row .ion-chevron-down {
        font-size: 18px;
    }

    .ion-chevron-up, .ion-chevron-down{
        margin: 3px;
        padding: 3px;
        border-radius: 5px;
        cursor: pointer;
    }

    .ion-chevron-up:hover, .ion-chevron-down:hover{
        background-color: #bfbfbf;
    }

    .error-label {
        color: red;
    }
</style>
<h1>
    <span class=""wo");
            WriteLiteral(@"rk-type-name""></span> Help Management
</h1>
<div>
    <input type=""button"" value=""Add New Help Category"" onclick=""editHelpLinkType(null)"" />
</div>
<div id=""helpManagementContainer"">

</div>
<!--Edit help link type popup-->
<div class=""dimBackground fullScreen"" id=""HelpLinkTypePopupBackground""></div>
<div class=""centered-popup-container"" id=""HelpLinkTypePopup"">
    <div class=""popup-close-button"" onclick=""cancelHelpLinkType()"">
        <i class=""ion-close""></i>
    </div>
    <div>
        <table class=""formatted-details-table"">
            <thead>
                <tr>
                    <th colspan=""12"" style=""padding-bottom: 10px;"">
                        Edit Help Category
                    </th>
                </tr>
            </thead>
            <tbody>
                <tr>
                    <td colspan=""12"">
                        <div class=""label-input-group"">
                            <label for=""HelpLinkTypeName");
            WriteLiteral("\">Name: </label>\r\n                            <input type=\"text\" id=\"HelpLinkTypeName\" style=\"width:400px\" />\r\n                        </div>\r\n                        <span class=\"error-label\" targetElementId=\"HelpLinkTypeName\"></span>\r\n                    </td>\r\n                </tr>\r\n            </tbody>\r\n        </table>\r\n    </div>\r\n    <div style=\"padding-top: 15px\">\r\n        <input type=\"button\" value=\"Save\" onclick=\"saveHelpLinkType()\" />\r\n        <input type=\"button\" value=\"Cancel\" onclick=\"cancelHelpLinkType()\" />\r\n    </div>\r\n</div>\r\n<!--Edit help link popup-->\r\n<div class=\"dimBackground fullScreen\" id=\"HelpLinkPopupBackground\"></div>\r\n<div class=\"centered-popup-container\" id=\"HelpLinkPopup\">\r\n    <div class=\"popup-close-button\" onclick=\"cancelHelpLink()\">\r\n        <i class=\"ion-close\"></i>\r\n    </div>\r\n    <div>\r\n        <table class=\"formatted-details-table\">\r\n            <thead>\r\n                <tr>\r\n                    <th colspan=\"12\" style=\"padding-bottom: 10px;\">\r\n    ");
            WriteLiteral("                    Edit Help Link\r\n                    </th>\r\n                </tr>\r\n            </thead>\r\n            <tbody>\r\n                <tr>\r\n                    <td colspan=\"12\" style=\"padding-bottom: 25px;\">\r\n                        <div class=\"label-input-group\">\r\n                            <label for=\"HelpLinkName\">Name: </label>\r\n                            <input type=\"text\" id=\"HelpLinkName\" style=\"width:400px\" />\r\n                        </div>\r\n                        <span class=\"error-label\" targetElementId=\"HelpLinkName\"></span>\r\n                    </td>\r\n                </tr>\r\n                <tr>\r\n                    <td colspan=12>\r\n                        <div class=\"label-input-group\">\r\n                            <label for=\"HelpLinkUploadOrRedirect\">Type: </label>\r\n                            <select id=\"HelpLinkUploadOrRedirect\" onchange=\"helpLinkUploadOrRedirect_change()\">\r\n                        ");
            WriteLiteral("        ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("option", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "8afb8fa5fb0ab9f0c32a89f48141b7c029ff36e6c440b65ade4eb84e7e46de2223897", async() => {
                WriteLiteral("Upload File");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.OptionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper.Value = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n                                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("option", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "8afb8fa5fb0ab9f0c32a89f48141b7c029ff36e6c440b65ade4eb84e7e46de2225118", async() => {
                WriteLiteral("Redirect");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.OptionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_OptionTagHelper.Value = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n                            </select>\r\n                        </div>\r\n                    </td>\r\n                </tr>\r\n                <tr id=\"helpLinkUploadRow\">\r\n                    <td colspan=12>\r\n                        <div id=\"HelpLinkUploadPreview\" style=\"margin-top: 10px; margin-bottom: 5px;\"></div>\r\n                        <div class=\"label-input-group\">\r\n                            <label for=\"HelpLinkUpload\">Upload New File: </label>\r\n                            <input type=\"file\" id=\"HelpLinkUpload\" />\r\n                        </div>\r\n                        <span class=\"error-label\" targetElementId=\"HelpLinkUpload\"></span>\r\n                    </td>\r\n                </tr>\r\n                <tr id=\"helpLinkRedirectRow\">\r\n                    <td colspan=\"12\">\r\n                        <div class=\"label-input-group\">\r\n                            <label for=\"HelpLinkRedirectDestination\">URL: </label>\r\n                            <input type=\"text\" id=\"HelpLinkRedirectDestination\" style=\"width:400px\" />\r\n                        </div>\r\n                        <span class=\"error-label\" targetElementId=\"HelpLinkRedirectDestination\"></span>\r\n                    </td>\r\n                </tr>\r\n            </tbody>\r\n        </table>\r\n    </div>\r\n    <div style=\"padding-top: 15px\">\r\n        <input type=\"button\" value=\"Save\" onclick=\"saveHelpLink()\" />\r\n        <input type=\"button\" value=\"Cancel\" onclick=\"cancelHelpLink()\" />\r\n    </div>\r\n</div>");
        }
        #pragma warning restore 1998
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
#pragma warning restore 1591
