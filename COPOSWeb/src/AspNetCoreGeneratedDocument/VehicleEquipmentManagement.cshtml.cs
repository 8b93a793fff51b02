#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "/home/runner/work/COPOS/COPOS/CoposWeb/Views/Auth/VehicleEquipmentManagement.cshtml"
using Microsoft.Extensions.Configuration;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "/home/runner/work/COPOS/COPOS/CoposWeb/Views/Auth/VehicleEquipmentManagement.cshtml"

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Auth/VehicleEquipmentManagement.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Auth_VehicleEquipmentManagement : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", new global::Microsoft.AspNetCore.Html.HtmlString("text/javascript"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", "~/js/moment.js", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", "~/js/tableUtilities.js", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("rel", new global::Microsoft.AspNetCore.Html.HtmlString("stylesheet"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_4 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("href", "~/css/table-formatting.css", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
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
        private global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 4 "/home/runner/work/COPOS/COPOS/CoposWeb/Views/Auth/VehicleEquipmentManagement.cshtml"
  
    var baseUrl = Configuration["CoposUrl"];

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "fb141ab739d44bedd4f4ee96d71b7fb8de69beb51f4665af08d8445ec272e0715532", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "fb141ab739d44bedd4f4ee96d71b7fb8de69beb51f4665af08d8445ec272e0717574", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Src = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-append-version", __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.AppendVersion, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("link", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "fb141ab739d44bedd4f4ee96d71b7fb8de69beb51f4665af08d8445ec272e0719616", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.LinkTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_3);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.Href = (string)__tagHelperAttribute_4.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_4);
            __Microsoft_AspNetCore_Mvc_TagHelpers_LinkTagHelper.AppendVersion = true;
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
    #vehicleEquipmentContainer {
        margin: 0 auto;
        width: 90%;
    }

    .old-formatted-table {
        width: 100%;
    }

    #PendingDisposalTable {
        width: auto;
        min-width: 600px;
        margin: 0 auto;
        margin-bottom: 15px;
    }

        #PendingDisposalTable td {
            text-align: center;
            padding: 5px;
        }

    #VehiclePopup, #EquipmentPopup {
        padding: 2em;
    }

    #EquipmentPopup .formatted-details-table{
        table-layout: fixed;
        width: 100%;
        min-width: 585px;
    }

    #VehiclePopup .formatted-details-table{
        table-layout: fixed;
        width: 100%;
        min-width: 585px;
    }

    .error-label {
        color: red;
    }
    .char-count.over-max-length {
        color: #EE0000;
    }

    #EquipmentFieldset, #VehicleFieldset {
        border: none;
        padding: 0;
    }

        #EquipmentFieldset td, #VehicleFieldse");
            WriteLiteral(@"t td {
            vertical-align: top;
        }



</style>
<script type=""text/javascript"">
    let selectedEquipmentId = null;
    let selectedVehicleId = null;
    let equipmentSaveButtonClicked = false;
    let disposedEquipmentVisible = false;
    let vehicleSaveButtonClicked = false;
    let disposedVehiclesVisible = false;
    let model = null;
    $(document).ready(function () {
        loadVehicleEquipmentManagementContent(true);

        //masking for equipment form
        MaskTextBoxForAlphaNumericWithHyphenAndSpaces('EquipmentMelbenexSticker', false, null);
        MaskTextBoxForAlphaNumericWithHyphenAndSpaces('EquipmentMfgSerial', false, null);
        MaxTextBoxForDecimalNumber('EquipmentAcquisitionCost', true, 6, 2);
        MaxTextBoxForDecimalNumber('EquipmentSalePrice', true, 6, 2);

        //masking for vehicle form
        MaskTextBoxForAlphaNumericWithHyphenAndSpaces('VehicleTitle');
        MaskTextBoxForAlphaNumericWithHyphenAndSpaces('VehicleVin');
        Mas");
            WriteLiteral(@"kTextBoxForNumbersOnly('VehicleYear', false, 4);
        MaxTextBoxForDecimalNumber('VehicleCost', true, 6, 2);
        MaskTextBoxForAlphaNumericWithHyphenAndSpaces('VehicleDoeAwardNumber')

        //validate and add 'dirty' class to form inputs/dropdowns when they are modified
        $('#EquipmentFieldset input, #EquipmentFieldset textarea').bind('input', function () {
            $(this).addClass('dirty');
            validateEquipment();
        })
        $('#EquipmentFieldset select').bind('change', function () {
            $(this).addClass('dirty');
            validateEquipment();
        })
        $('#VehicleFieldset input, #VehicleFieldset textarea').bind('input', function () {
            $(this).addClass('dirty');
            validateVehicle();
        })
        $('#VehicleFieldset select').bind('change', function () {
            $(this).addClass('dirty');
            validateVehicle();
        });

        //bind char limit for textareas
        $('#EquipmentPopup tex");
            WriteLiteral(@"tarea, #VehiclePopup textarea').bind('keyup', function () {
            CharLimit($(this));
        });
        $('#EquipmentPopup textarea, #VehiclePopup textarea').bind('change', function () {
            CharLimit($(this));
        });
        $('#EquipmentPopup textarea, #VehiclePopup textarea').bind('paste', function () {
            CharLimit($(this));
        });
    });


    function loadVehicleEquipmentManagementContent(initial) {
        showMasterPageLoadingwheel();
        let requestUrl = ""/VehicleEquipmentManagement/GetVehicleEquipmentManagementViewModel"";
        let data = {
            equipmentSortColumn: tableUtilities_getSortColumn('EquipmentTable'),
            equipmentSortDirection: tableUtilities_getSortDirection('EquipmentTable'),
            disposedEquipmentSortColumn: tableUtilities_getSortColumn('DisposedEquipmentTable'),
            disposedEquipmentSortDirection: tableUtilities_getSortDirection('DisposedEquipmentTable'),
            disposedEquipmentVisible:");
            WriteLiteral(@" disposedEquipmentVisible,
            vehicleSortColumn: tableUtilities_getSortColumn('VehicleTable'),
            vehicleSortDirection: tableUtilities_getSortDirection('VehicleTable'),
            disposedVehicleSortColumn: tableUtilities_getSortColumn('DisposedVehicleTable'),
            disposedVehicleSortDirection: tableUtilities_getSortDirection('DisposedVehicleTable'),
            disposedVehiclesVisible: disposedVehiclesVisible,
        };
        coposApiRequest(""POST"", requestUrl, data)
            .done(response => {
                model = response;

                if (model.defaultEquipmentSortColumn) {
                    tableUtilities_setSortColumn('EquipmentTable', model.defaultEquipmentSortColumn)
                    tableUtilities_setSortColumn('DisposedEquipmentTable', model.defaultEquipmentSortColumn)
                }
                if (model.defaultVehicleSortColumn) {
                    tableUtilities_setSortColumn('VehicleTable', model.defaultVehicleSortColumn)
   ");
            WriteLiteral(@"                 tableUtilities_setSortColumn('DisposedVehicleTable', model.defaultVehicleSortColumn)
                }

                tableUtilities_renderSortIcons();

                //forms are readonly when masquerading
                if (model.isMasquerading || model.allAgencies) {
                    $('#NewEquipment').hide();
                    $('#EquipmentFieldset').attr('disabled', 'disabled');
                    $('#SaveEquipment').attr('disabled', 'disabled');

                    $('#NewVehicle').hide();
                    $('#VehicleFieldset').attr('disabled', 'disabled');
                    $('#SaveVehicle').attr('disabled', 'disabled');
                } else {
                    $('#NewEquipment').show();
                    $('#EquipmentFieldset').removeAttr('disabled');
                    $('#SaveEquipment').removeAttr('disabled');

                    $('#NewVehicle').show();
                    $('#VehicleFieldset').removeAttr('disabled');
                ");
            WriteLiteral(@"    $('#SaveVehicle').removeAttr('disabled');
                }

                $('.work-type-label').text(model.workTypeName)
                hideMasterPageLoadingWheel();

                if (model.allAgencies) {
                    $('#EquipmentAgencyHeader').show();
                    $('#DisposedEquipmentAgencyHeader').show();
                    $('#VehicleAgencyHeader').show();
                    $('#DisposedVehicleAgencyHeader').show();
                    $('#PendingDisposalAgencyHeader').show();
                } else {
                    $('#EquipmentAgencyHeader').hide();
                    $('#DisposedEquipmentAgencyHeader').hide();
                    $('#VehicleAgencyHeader').hide();
                    $('#DisposedVehicleAgencyHeader').hide();
                    $('#PendingDisposalAgencyHeader').hide();
                }

                if (model.isSystemAdmin) {
                    $('#PendingDisposalActionsHeader').show();
                } else {
              ");
            WriteLiteral(@"      $('#PendingDisposalActionsHeader').hide();
                }

                if (initial) {
                    $('#btnEquipmentPanel').trigger('click');
                    $('#vehicleEquipmentContainer').show();
                }

                renderEquipmentTable(false);
                $('#DisposedEquipmentTable').hide();
                if (disposedEquipmentVisible) {
                    renderEquipmentTable(true);
                    $('#DisposedEquipmentTable').show();
                }

                renderVehicleTable(false);
                $('#DisposedVehicleTable').hide();
                if (disposedVehiclesVisible){
                    renderVehicleTable(true);
                    $('#DisposedVehicleTable').show();
                }

                renderPendingDisposalTable();
                AddToolTips();
            });
    }
    function renderPendingDisposalTable() {
        $('#PendingDisposalTable tbody').html('');
        $('#PendingDisposalTable");
            WriteLiteral(@"').show();

        if (model.pendingDisposalRecords.length == 0) {
            if (model.isSystemAdmin) {
                //system admin logged in, show table with (none)
                let $row = $(""<tr></tr>"");
                $row.append($(""<td colspan=100 style='text-align: center'>(none)</td>""));
                $('#PendingDisposalTable tbody').append($row);
            } else {
                //agency user logged in, just hide table
                $('#PendingDisposalTable').hide();
            }
        }
        model.pendingDisposalRecords.forEach(function (record) {
            let $row = $(""<tr></tr>"");

            //row actions (select, dispose)
            if (model.isSystemAdmin) {
                let $actionsContainer = $(""<div></div>"");
                $actionsContainer.append(getLinkElement({
                    text: 'Approve/Deny',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        if (record.vehic");
            WriteLiteral(@"leId) {
                            selectVehicle(record.vehicleId, false, true);
                        } else if (record.equipmentId) {
                            selectEquipment(record.equipmentId, false, true);
                        }
                    }
                }));
                let $actionsCell = $('<td></td>');
                $actionsCell.append($actionsContainer);
                $row.append($actionsCell);
            }


            //agency name (if viewing all agencies)
            if (model.allAgencies) {
                $row.append(getTableCellElement({
                    contents: record.agencyShortName,
                    cssClass: 'add-tippy-tooltip',
                    tippy: record.agencyName,
                }))
            }

            //remaining table cells
            $row.append(getTableCellElement({
                contents: getDateShortString(record.disposalDate),
            }));
            $row.append(getTableCellElement({
        ");
            WriteLiteral(@"        contents: record.type ?? """",
            }));
            $row.append(getTableCellElement({
                contents: record.description ?? """",
            }));
            $row.append(getTableCellElement({
                contents: record.disposalReason ?? """",
            }));

            $('#PendingDisposalTable tbody').append($row);
        });
    }

    function toggleDisposedVehicles(sender) {
        if (disposedVehiclesVisible) {
            disposedVehiclesVisible = false;
            $(sender).text('View Disposed');
        } else {
            disposedVehiclesVisible = true;
            $(sender).text('Hide Disposed');
        }
        loadVehicleEquipmentManagementContent(false);
    }

    function toggleDisposedEquipment(sender) {
        if (disposedEquipmentVisible) {
            disposedEquipmentVisible = false;
            $(sender).text('View Disposed');
        } else {
            disposedEquipmentVisible = true;
            $(sender).text('Hide Dis");
            WriteLiteral(@"posed');
        }
        loadVehicleEquipmentManagementContent(false);
    }

    function restoreEquipment_click(equipmentId) {
        showMasterPageConfirmationPopup('Are you sure you want to restore this Equipment?', function () {
            showMasterPageLoadingwheel();
            let requestUrl = ""/VehicleEquipmentManagement/RestoreEquipment"";
            let data = {
                equipmentId: equipmentId
            };
            coposApiRequest(""POST"", requestUrl, data, true)
                .done(response => {
                    loadVehicleEquipmentManagementContent(false);
                });
        });
    }

    function restoreVehicle_click(vehicleId){
        showMasterPageConfirmationPopup('Are you sure you want to restore this Vehicle?', function () {
            showMasterPageLoadingwheel();
            let requestUrl = ""/VehicleEquipmentManagement/RestoreVehicle"";
            let data = {
                vehicleId: vehicleId
            };
            copo");
            WriteLiteral(@"sApiRequest(""POST"", requestUrl, data, true)
                .done(response => {
                    loadVehicleEquipmentManagementContent(false);
                });
        });
    }

    function renderEquipmentTable(disposed) {
        let table = disposed ? $('#DisposedEquipmentTable') : $('#EquipmentTable');
        let tbody = table.find('tbody');
        let equipment = disposed ? model.disposedEquipment : model.equipment;
        tbody.html('');
        renderEquipmentTableRows(tbody, equipment, disposed);
    }

    function renderEquipmentTableRows(tbody, equipment, disposed) {
        if (equipment.length == 0) {
            let $row = $(""<tr></tr>"");
            $row.append($(""<td colspan=100 style='text-align: center'>(none)</td>""));
            tbody.append($row);
        }
        equipment.forEach(function (equipment) {
            let $row = $(""<tr></tr>"");

            //row actions (select, dispose, restore)
            let $actionsContainer = $(""<div></div>"");

 ");
            WriteLiteral(@"           if (disposed) {
                $actionsContainer.append(getLinkElement({
                    text: 'Restore',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        restoreEquipment_click(equipment.id);
                    }
                }));
            } else {
                $actionsContainer.append(getLinkElement({
                    text: 'Select',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        selectEquipment(equipment.id, false, false);
                    }
                }));
                if (!model.isMasquerading && !model.allAgencies) {
                    $actionsContainer.append(getLinkElement({
                        text: 'Dispose',
                        cssClass: 'no-href-link',
                        onClickEvent: function () {
                            selectEquipment(equipment.id, true, false);
                ");
            WriteLiteral(@"        }
                    }));
                }
            }

            let $actionsCell = $('<td></td>');
            $actionsCell.append($actionsContainer);
            $row.append($actionsCell);

            //agency name (if viewing all agencies)
            if (model.allAgencies) {
                $row.append(getTableCellElement({
                    contents: equipment.agencyShortName,
                    cssClass: 'add-tippy-tooltip',
                    tippy: equipment.agencyName,
                }))
            }

            //remaining table cells
            $row.append(getTableCellElement({
                contents: getDateShortString(equipment.dateAquired),
            }));
            $row.append(getTableCellElement({
                contents: equipment.contractNumber ?? """",
            }));
            $row.append(getTableCellElement({
                contents: equipment.description ?? """",
            }));
            $row.append(getTableCellElement({
    ");
            WriteLiteral(@"            contents: equipment.melbenexSticker ?? """",
            }));
            $row.append(getTableCellElement({
                contents: equipment.conditionDisplay ?? """",
            }));
            $row.append(getTableCellElement({
                contents: equipment.fundingSourceDisplay ?? """",
            }));
            let costDisplay = """";
            if (equipment.acquisitionCost) {
                costDisplay = ""$"" + numberWithCommas(equipment.acquisitionCost);
            }
            $row.append(getTableCellElement({
                contents: costDisplay,
            }));
            $row.append(getTableCellElement({
                contents: equipment.comments ?? """",
            }));
            if (disposed) {
                $row.append(getTableCellElement({
                    contents: getDateShortString(equipment.disposalDate),
                }));
                $row.append(getTableCellElement({
                    contents: equipment.disposalReasonDisplay ?? """",
                ");
            WriteLiteral(@"}));
                let priceDisplay = """";
                if (equipment.salePrice) {
                    priceDisplay = ""$"" + numberWithCommas(equipment.salePrice);
                }
                $row.append(getTableCellElement({
                    contents: priceDisplay,
                }));
            }
            tbody.append($row);
        });
    }



    function addNewEquipment() {
        selectEquipment(null, false);
    }

    function selectEquipment(equipmentId, forDisposal, forProcessingDisposal) {
        selectedEquipmentId = equipmentId;

        $('#EquipmentProcessDisposalFieldset').hide();
        $('#EquipmentDisposalFieldset').hide();

        $('#SaveEquipmentButtonContainer').hide();
        $('#DisposeEquipmentButtonContainer').hide();
        $('#ProcessEquipmentDisposalButtonContainer').hide();


        if (forDisposal || forProcessingDisposal) {
            //we are disposing equipment, disable the form and show the dispose bu");
            WriteLiteral(@"tton
            $('#EquipmentFieldset').attr('disabled', 'disabled');
            //populate disposal reasons
            $('#EquipmentDisposalReason').html('');
            $('#EquipmentDisposalReason').append(getDropdownOptionElement({
                text: '--Select--',
                value: '',
            }));
            model.equipmentDisposalReasons.forEach(r => {
                $('#EquipmentDisposalReason').append(getDropdownOptionElement({
                    text: r.name,
                    value: r.id,
                }));
            });
            $('#EquipmentDisposalFieldset').show();

            if (forDisposal) {
                $('#DisposeEquipmentButtonContainer').show();
                $('#EquipmentDisposalFieldset').removeAttr('disabled');
            }

            if (forProcessingDisposal) {
                //processing disposal, show the comments box and disabled the disposal reason elements
                $('#EquipmentProcessDisposalFieldset').show();
                ");
            WriteLiteral(@"$('#EquipmentDisposalFieldset').attr('disabled', 'disabled');
                $('#ProcessEquipmentDisposalButtonContainer').show();
            }

        } else {
            //we are editing equipment, enable the form and show the 'Save' button
            if (!model.isMasquerading && !model.allAgencies) {
                $('#EquipmentFieldset').removeAttr('disabled');
            }
            $('#SaveEquipmentButtonContainer').show();
        }

        let equipment = null;
        if (equipmentId) {
            if (forProcessingDisposal) {
                equipment = model.pendingDisposalEquipment.filter(e => e.id == equipmentId)[0];
            } else {
                equipment = model.equipment.filter(e => e.id == equipmentId)[0];
            }
        } else {
            equipment = {
                workTypeId: getCookie('selectedWorkTypeId'),
                dateAquired: null,
                melbenexSticker: """",
                mfgSerial: """",
               ");
            WriteLiteral(@" contractNumber: """",
                doeAward: """",
                fundingSourceIds: [],
                acquisitionCost: """",
                description: """",
                conditionId: null,
                comments: """",
                disposalReasonId: null,
                salePrice: """",
                disposalDate: null,
            }
        }

        //bind to form
        $('#EquipmentWorkType').val(model.workTypeName);
        setDateInputValue('EquipmentDateAquired', equipment.dateAquired);
        $('#EquipmentMelbenexSticker').val(equipment.melbenexSticker);
        $('#EquipmentMfgSerial').val(equipment.mfgSerial);
        $('#EquipmentContractNumber').val(equipment.contractNumber);
        $('#EquipmentDoeAward').val(equipment.doeAward);

        //funding source dropdown
        $('#EquipmentFundingSource').html('');
        $('#EquipmentFundingSource').append(getDropdownOptionElement({
            value: '',
            text: '--Select--',
        }));
        model.fund");
            WriteLiteral(@"ingSources.forEach(f => {
            $('#EquipmentFundingSource').append(getDropdownOptionElement({
                value: f.id,
                text: f.name,
            }))
        });
        if (equipment.fundingSourceIds.length > 0){
            $('#EquipmentFundingSource').val(equipment.fundingSourceIds[0]);
        }

        $('#EquipmentAcquisitionCost').val(numberWithCommas(equipment.acquisitionCost ?? """"));
        $('#EquipmentDescription').val(equipment.description);
        //populate condition dropdown
        $('#EquipmentCondition').html('')
        $('#EquipmentCondition').append(getDropdownOptionElement({
            value: '',
            text: '--Select--',
        }));
        model.conditions.forEach(c => {
            $('#EquipmentCondition').append(getDropdownOptionElement({
                value: c.id,
                text: c.name,
            }))
        });
        if (equipment.conditionId) {
            $('#EquipmentCondition').val(equipment.conditionId)");
            WriteLiteral(@";
        }

        $('#EquipmentComments').val(equipment.comments);
        CharLimit($('#EquipmentComments')); //initialize character count

        $('#EquipmentSalePrice').val(numberWithCommas(equipment.salePrice ?? """"));

        setDateInputValue('EquipmentDisposalDate', equipment.disposalDate);
        $('#EquipmentDisposalReason').val(equipment.disposalReasonId);

        //remove validation
        $('#EquipmentPopup .dirty').removeClass('dirty');
        validateEquipment();

        //show popup
        $('#VehicleEquipmentPopupBackground').show();
        $('#EquipmentPopup').show();

        if (forDisposal || forProcessingDisposal) {
            //scroll to bottom of popup to display disposal elements
            $('#EquipmentPopup').animate({
                scrollTop: $('#EquipmentPopup').get(0).scrollHeight
            }, 800);
        }
    }

    function saveEquipment() {
        equipmentSaveButtonClicked = true;
        if (validateEquipment()) {
          ");
            WriteLiteral(@"  showMasterPageLoadingwheel();
            let requestUrl = ""/VehicleEquipmentManagement/SaveEquipment"";
            let data = getEquipmentDtoFromForm();
            coposApiRequest(""POST"", requestUrl, data, true)
                .done(response => {
                    closeEquipmentPopup();
                    loadVehicleEquipmentManagementContent();
                });
        }
    }


    function disposeEquipment() {
        if (validateEquipmentDisposal()) {
            showMasterPageConfirmationPopup('Are you sure you want to Request Disposal for this Equipment?', function () {
                showMasterPageLoadingwheel();
                let requestUrl = ""/VehicleEquipmentManagement/RequestEquipmentDisposal"";
                let data = getEquipmentDtoFromForm();
                coposApiRequest(""POST"", requestUrl, data, true)
                    .done(response => {
                        closeEquipmentPopup();
                        loadVehicleEquipmentManagementContent();
   ");
            WriteLiteral(@"                 });
            })
        }
    }

    function validateEquipmentDisposal() {
        let errorsFound = false;
        $('#EquipmentPopup .error-label').hide();

        let equipment = getEquipmentDtoFromForm();

        if (!equipment.disposalDate) {
            errorsFound = true;
            showValidationMessage('EquipmentDisposalDate', '*Required', true);
        } else{
            var disposalDate = moment(equipment.disposalDate);
            var currentDate = moment();
            if (disposalDate.isAfter(currentDate)) {
                errorsFound = true;
                showValidationMessage('EquipmentDisposalDate', '*Disposal Date cannot be a future date', true);
            }
            if (disposalDate.isBefore('2000-01-01')) {
                errorsFound = true;
                showValidationMessage('EquipmentDisposalDate', '*Invalid', true);
            }
        }

        if (!equipment.disposalReasonId) {
            errorsFound = true;
      ");
            WriteLiteral(@"      showValidationMessage('EquipmentDisposalReason', '*Required', true)
        }

        // if (!equipment.salePrice) {
        //     errorsFound = true;
        //     showValidationMessage('EquipmentSalePrice', '*Required', true)
        // }

        return !errorsFound;
    }

    function getEquipmentDtoFromForm() {
        let conditionId = $('#EquipmentCondition').val();
        if (conditionId == '')
            conditionId = null;
        return {
            id: selectedEquipmentId ?? 0,
            dateAquired: getDateInputValue('EquipmentDateAquired', null),
            melbenexSticker: $('#EquipmentMelbenexSticker').val(),
            mfgSerial: $('#EquipmentMfgSerial').val(),
            contractNumber: $('#EquipmentContractNumber').val(),
            doeAward: $('#EquipmentDoeAward').val(),
            fundingSourceIds: getSelectedEquipmentFundingSourceIds(),
            acquisitionCost: $('#EquipmentAcquisitionCost').val(),
            description: $('#EquipmentDescription");
            WriteLiteral(@"').val(),
            conditionId: conditionId,
            comments: $('#EquipmentComments').val(),
            disposalDate: getDateInputValue('EquipmentDisposalDate', null),
            disposalReasonId: $('#EquipmentDisposalReason').val(),
            salePrice: $('#EquipmentSalePrice').val(),
        };
    }

    function getSelectedEquipmentFundingSourceIds() {
        let fundingSourceIds = [];
        let selectedVal = $('#EquipmentFundingSource').val();
        if (selectedVal)
            fundingSourceIds.push(selectedVal);
        return fundingSourceIds;
    }

    function cancelEquipment() {
        //if user has made changes, confirm before close,  O.W. just close
        var hasChanges = $('#EquipmentPopup .dirty').length > 0;
        if (hasChanges) {
            showMasterPageConfirmationPopup(""Are you sure you want to close without saving?"", function () {
                closeEquipmentPopup();
            })
        } else {
            closeEquipmentPopup();
    ");
            WriteLiteral(@"    }
    }

    function closeEquipmentPopup() {
        selectedEquipmentId = null;
        equipmentSaveButtonClicked = false;
        $('#VehicleEquipmentPopupBackground').hide();
        $('#EquipmentPopup').hide();
    }


    function validateEquipment() {
        let errorsFound = false;

        $('#EquipmentPopup .error-label').hide();

        let equipment = getEquipmentDtoFromForm();

        if ($('#EquipmentPopup .char-count.over-max-length').length) {
            errorsFound = true;
        }

        if (!equipment.dateAquired) {
            errorsFound = true;
            showValidationMessage('EquipmentDateAquired', '*Required', equipmentSaveButtonClicked);
        } else {
            var dateAquired = moment(equipment.dateAquired);
            var currentDate = moment();
            if (dateAquired.isAfter(currentDate)) {
                errorsFound = true;
                showValidationMessage('EquipmentDateAquired', '*Date Aquired cannot be a future date', ");
            WriteLiteral(@"equipmentSaveButtonClicked);
            }
            if (dateAquired.isBefore('2000-01-01')) {
                errorsFound = true;
                showValidationMessage('EquipmentDateAquired', '*Invalid', equipmentSaveButtonClicked);
            }
        }

        if (!equipment.melbenexSticker) {
            errorsFound = true;
            showValidationMessage('EquipmentMelbenexSticker', '*Required', equipmentSaveButtonClicked);
        }

        if (!equipment.mfgSerial) {
            errorsFound = true;
            showValidationMessage('EquipmentMfgSerial', '*Required', equipmentSaveButtonClicked);
        }

        if (!equipment.contractNumber) {
            errorsFound = true;
            showValidationMessage('EquipmentContractNumber', '*Required', equipmentSaveButtonClicked);
        }

        if (!equipment.doeAward) {
            errorsFound = true;
            showValidationMessage('EquipmentDoeAward', '*Required', equipmentSaveButtonClicked);
        }

        if (equ");
            WriteLiteral(@"ipment.fundingSourceIds.length == 0) {
            errorsFound = true;
            showValidationMessage('EquipmentFundingSource', '*Required', equipmentSaveButtonClicked);
        }

        if (!equipment.acquisitionCost) {
            errorsFound = true;
            showValidationMessage('EquipmentAcquisitionCost', '*Required', equipmentSaveButtonClicked);
        }

        if (!equipment.description) {
            errorsFound = true;
            showValidationMessage('EquipmentDescription', '*Required', equipmentSaveButtonClicked);
        }

        if (!equipment.conditionId) {
            errorsFound = true;
            showValidationMessage('EquipmentCondition', '*Required', equipmentSaveButtonClicked);
        }

        return !errorsFound;
    }

    function approveEquipmentDisposal() {
        showMasterPageConfirmationPopup('Are you sure you want to Approve this Equipment Disposal Request?', function () {
            processEquipmentDisposal(true);
        });

    }");
            WriteLiteral(@"

    function denyEquipmentDisposal() {
        if (!$('#EquipmentMelbenexComments').val()) {
            showMasterPagePopup('Comments are required to Send Back Equipment Disposal Request');
        } else {
            showMasterPageConfirmationPopup('Are you sure you want to Deny this Equipment Disposal Request?', function () {
                processEquipmentDisposal(false);
            });
        }
    }

    function processEquipmentDisposal(approve) {
        showMasterPageLoadingwheel();
        let requestUrl = ""/VehicleEquipmentManagement/ProcessEquipmentDisposal"";
        let data = {
            equipmentId: selectedEquipmentId,
            approve: approve,
            comments: $('#EquipmentMelbenexComments').val(),
        };
        coposApiRequest(""POST"", requestUrl, data, true)
            .done(response => {
                closeEquipmentPopup();
                loadVehicleEquipmentManagementContent();
            });
    }

    function renderVehicleTable(disposed){
 ");
            WriteLiteral(@"       let table = disposed ? $('#DisposedVehicleTable') : $('#VehicleTable');
        let tbody = table.find('tbody');
        let vehicles = disposed ? model.disposedVehicles : model.vehicles;
        tbody.html('');
        renderVehicleTableRows(tbody, vehicles, disposed);
    }

    function renderVehicleTableRows(tbody, vehicles, disposed) {
        if (vehicles.length == 0) {
            let $row = $(""<tr></tr>"");
            $row.append($(""<td colspan=100 style='text-align: center'>(none)</td>""));
            tbody.append($row);
        }
       vehicles.forEach(function (vehicle) {
            let $row = $(""<tr></tr>"");

            //row actions (select, dispose,restore)
            let $actionsContainer = $(""<div></div>"");
            if (disposed){
                $actionsContainer.append(getLinkElement({
                    text: 'Restore',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        restoreVehicle_cl");
            WriteLiteral(@"ick(vehicle.id);
                    }
                }));
            } else{
                $actionsContainer.append(getLinkElement({
                    text: 'Select',
                    cssClass: 'no-href-link',
                    onClickEvent: function () {
                        selectVehicle(vehicle.id, false, false);
                    }
                }));
                if (!model.isMasquerading && !model.allAgencies) {
                    $actionsContainer.append(getLinkElement({
                        text: 'Dispose',
                        cssClass: 'no-href-link',
                        onClickEvent: function () {
                            selectVehicle(vehicle.id, true, false);
                        }
                    }));
                }
            }
            let $actionsCell = $('<td></td>');
            $actionsCell.append($actionsContainer);
            $row.append($actionsCell);

            //agency name (if viewing all agencies)
        ");
            WriteLiteral(@"    if (model.allAgencies) {
                $row.append(getTableCellElement({
                    contents: vehicle.agencyShortName,
                    cssClass: 'add-tippy-tooltip',
                    tippy: vehicle.agencyName,
                }))
            }

            //remaining table cells
            $row.append(getTableCellElement({
                contents: getDateShortString(vehicle.approvalDate),
            }));
            $row.append(getTableCellElement({
                contents: getDateShortString(vehicle.purchaseDate),
            }));
            $row.append(getTableCellElement({
                contents: getDateShortString(vehicle.leaseDate),
            }));
            $row.append(getTableCellElement({
                contents: vehicle.title ?? """",
            }));
            $row.append(getTableCellElement({
                contents: vehicle.vin ?? """",
            }));
            $row.append(getTableCellElement({
                contents: vehicle.make ?? ");
            WriteLiteral(@""""",
            }));
            $row.append(getTableCellElement({
                contents: vehicle.year ?? """",
            }));
            $row.append(getTableCellElement({
                contents: vehicle.typeDisplay ?? """",
            }));
            $row.append(getTableCellElement({
                contents: vehicle.dealer ?? """",
            }));
            $row.append(getTableCellElement({
                contents: vehicle.comments,
            }));
            if (disposed){
                $row.append(getTableCellElement({
                    contents: getDateShortString(vehicle.disposalDate),
                }));
                $row.append(getTableCellElement({
                    contents: vehicle.disposalReasonDisplay ?? """",
                }));
            }
            tbody.append($row);
        });
    }

    function addNewVehicle() {
        selectVehicle(null, false, false);
    }

    function selectVehicle(vehicleId, forDisposal, forProcessingDisposal) {
        ");
            WriteLiteral(@"selectedVehicleId = vehicleId;
        $('#VehicleProcessDisposalFieldset').hide();
        $('#VehicleDisposalFieldset').hide();


        $('#SaveVehicleButtonContainer').hide();
        $('#DisposeVehicleButtonContainer').hide();
        $('#ProcessVehicleDisposalButtonContainer').hide();

        if (forDisposal || forProcessingDisposal) {
            //we are disposing vehicle, disable the form and show the dispose button
            $('#VehicleFieldset').attr('disabled', 'disabled');
            //populate disposal reasons
            $('#VehicleDisposalReason').html('');
            $('#VehicleDisposalReason').append(getDropdownOptionElement({
                text: '--Select--',
                value: '',
            }));
            model.vehicleDisposalReasons.forEach(r => {
                $('#VehicleDisposalReason').append(getDropdownOptionElement({
                    text: r.name,
                    value: r.id,
                }));
            });
            //");
            WriteLiteral(@"show elements to dispose vehicle
            $('#VehicleDisposalFieldset').show();

            if (forDisposal) {
                $('#DisposeVehicleButtonContainer').show();
                $('#VehicleDisposalFieldset').removeAttr('disabled');
            }

            if (forProcessingDisposal) {
                //processing disposal, show the comments box and disabled the disposal reason elements
                $('#VehicleProcessDisposalFieldset').show();
                $('#VehicleDisposalFieldset').attr('disabled', 'disabled');
                $('#ProcessVehicleDisposalButtonContainer').show();
            }

        } else {
            //we are editing equipment, enable the form and show the 'Save' button
            if (!model.isMasquerading && !model.allAgencies) {
                $('#VehicleFieldset').removeAttr('disabled');
            }
            $('#SaveVehicleButtonContainer').show();
        }

        let vehicle = null;
        if (vehicleId) {
            if (for");
            WriteLiteral(@"ProcessingDisposal) {
                vehicle = model.pendingDisposalVehicles.filter(v => v.id == vehicleId)[0]
            } else {
                vehicle = model.vehicles.filter(v => v.id == vehicleId)[0]
            }
        } else {
            vehicle = {
                workTypeId: getCookie('selectedWorkTypeId'),
                approvalDate: null,
                purchaseDate: null,
                leaseDate: null,
                title: """",
                vin: """",
                make: """",
                year: """",
                currentFundingSourceIds: [],
                originalFundingSourceIds: [],
                dealer: """",
                melbenexLien: null,
                melbenexTitle: null,
                conditionId: """",
                vehicleTypeId: """",
                cost: """",
                doeAwardNumber: """",
                costars: null,
                bid: null,
                programVehicleUse: """",
                comments: """",
                dispos");
            WriteLiteral(@"alReasonId: null,
            }
        }

        //bind to form
        $('#VehicleWorkType').val(model.workTypeName);
        setDateInputValue('VehicleApprovalDate', vehicle.approvalDate);
        setDateInputValue('VehiclePurchaseDate', vehicle.purchaseDate);
        setDateInputValue('VehicleLeaseDate', vehicle.leaseDate);

        //current funding source
        $('#VehicleCurrentFundingSource').html('');
        $('#VehicleCurrentFundingSource').append(getDropdownOptionElement({
            value: '',
            text: '--Select--',
        }));
        model.fundingSources.forEach(f => {
            $('#VehicleCurrentFundingSource').append(getDropdownOptionElement({
                value: f.id,
                text: f.name,
            }))
        });
        if (vehicle.currentFundingSourceIds.length > 0) {
            $('#VehicleCurrentFundingSource').val(vehicle.currentFundingSourceIds[0]);
        }
        //original funding source
        $('#VehicleOriginalFundingSou");
            WriteLiteral(@"rce').html('');
        $('#VehicleOriginalFundingSource').append(getDropdownOptionElement({
            value: '',
            text: '--Select--',
        }));
        model.fundingSources.forEach(f => {
            $('#VehicleOriginalFundingSource').append(getDropdownOptionElement({
                value: f.id,
                text: f.name,
            }))
        });
        if (vehicle.originalFundingSourceIds.length > 0) {
            $('#VehicleOriginalFundingSource').val(vehicle.originalFundingSourceIds[0]);
        }
        
        $('#VehicleCost').val(numberWithCommas(vehicle.cost ?? """"));
        renderYesNoDropdown('VehicleCostars', vehicle.costars);
        renderYesNoDropdown('VehicleBid', vehicle.bid);
        $('#VehicleProgramVehicleUse').val(vehicle.programVehicleUse);
        $('#VehicleDoeAwardNumber').val(vehicle.doeAwardNumber);
        $('#VehicleTitle').val(vehicle.title);
        $('#VehicleVin').val(vehicle.vin);
        $('#VehicleMake').val(vehicle.make);
 ");
            WriteLiteral(@"       $('#VehicleYear').val(vehicle.year);

        //populate type dropdown
        $('#VehicleType').html('');
        $('#VehicleType').append(getDropdownOptionElement({
            value: '',
            text: '--Select--',
        }));
        model.vehicleTypes.forEach(t => {
            $('#VehicleType').append(getDropdownOptionElement({
                value: t.id,
                text: t.name,
            }))
        })
        if (vehicle.vehicleTypeId) {
            $('#VehicleType').val(vehicle.vehicleTypeId);
        }

        $('#VehicleDealer').val(vehicle.dealer);
        renderYesNoDropdown('VehicleMelbenexLien', vehicle.melbenexLien);
        renderYesNoDropdown('VehicleMelbenexTitle', vehicle.melbenexTitle);
        //populate condition dropdown
        $('#VehicleCondition').html('')
        $('#VehicleCondition').append(getDropdownOptionElement({
            value: '',
            text: '--Select--',
        }));
        model.conditions.forEach(c => {
            $('#Vehicl");
            WriteLiteral(@"eCondition').append(getDropdownOptionElement({
                value: c.id,
                text: c.name,
            }))
        });
        if (vehicle.conditionId) {
            $('#VehicleCondition').val(vehicle.conditionId);
        }

        $('#VehicleComments').val(vehicle.comments);
        CharLimit($('#VehicleComments')); //initialize character count

        setDateInputValue('VehicleDisposalDate', vehicle.disposalDate);
        $('#VehicleDisposalReason').val(vehicle.disposalReasonId);
        $('#VehicleDisposalReason').trigger('change'); //trigger change to show/hide 'agency receiving transfer'

        $('#VehicleAgencyReceivingTransfer').val(vehicle.agencyReceivingTransfer);

        //remove validation
        $('#VehiclePopup .dirty').removeClass('dirty');
        validateVehicle();

        //show popup
        $('#VehicleEquipmentPopupBackground').show();
        $('#VehiclePopup').show();

        if (forDisposal || forProcessingDisposal) {
            //scrol");
            WriteLiteral(@"l to bottom of popup to display disposal elements
            $('#VehiclePopup').animate({
                scrollTop: $('#VehiclePopup').get(0).scrollHeight
            }, 800);
        }
    }

    function vehicleDisposalReason_change(sender) {
        var reason = model.vehicleDisposalReasons.filter(r => r.id == $(sender).val())[0];
        if (reason && reason.transferredToAnotherAgency) {
            $('#VehicleTransferredToAnotherAgencyRow').show();
        } else {
            $('#VehicleTransferredToAnotherAgencyRow').hide();
        }
    }

    function renderYesNoDropdown(dropdownElementId, value) {
        let $dropdown = $('#' + dropdownElementId);
        $dropdown.html('');
        $dropdown.append(getDropdownOptionElement({
            value: '',
            text: '',
        }));
        $dropdown.append(getDropdownOptionElement({
            value: 'Yes',
            text: 'Yes',
        }));
        $dropdown.append(getDropdownOptionElement({
            value: '");
            WriteLiteral(@"No',
            text: 'No',
        }));
        if (value != null) {
            if (value == true)
                $dropdown.val('Yes');
            if (value == false)
                $dropdown.val('No');
        }
    }

    function getBooleanValueFromYesNoDropdown(dropdownElementId) {
        let val = $('#' + dropdownElementId).val();
        if (val == '') {
            return null;
        }
        if (val == 'Yes') {
            return true;
        }
        if (val == 'No') {
            return false;
        }
        return null;
    }

    function saveVehicle() {
        vehicleSaveButtonClicked = true;
        if (validateVehicle()) {
            showMasterPageLoadingwheel();
            let requestUrl = ""/VehicleEquipmentManagement/SaveVehicle"";
            let data = getVehicleDtoFromForm();
            coposApiRequest(""POST"", requestUrl, data, true)
                .done(response => {
                    closeVehiclePopup();
                    loadVehic");
            WriteLiteral(@"leEquipmentManagementContent();
                });
        }
    }

    function disposeVehicle() {
        if (validateVehicleDisposal()) {
            showMasterPageConfirmationPopup('Are you sure you want to Request Disposal for this Vehicle?', function () {
                showMasterPageLoadingwheel();
                let requestUrl = ""/VehicleEquipmentManagement/RequestVehicleDisposal"";
                let data = getVehicleDtoFromForm();
                coposApiRequest(""POST"", requestUrl, data, true)
                    .done(response => {
                        closeVehiclePopup();
                        loadVehicleEquipmentManagementContent();
                    });
            })
        }
    }

    function getVehicleDtoFromForm() {
        let conditionId = $('#VehicleCondition').val();
        if (conditionId == '')
            conditionId = null;
        let typeId = $('#VehicleType').val();
        if (typeId == '')
            typeId = null;
        return {
    ");
            WriteLiteral(@"        id: selectedVehicleId ?? 0,
            approvalDate: getDateInputValue('VehicleApprovalDate', null),
            purchaseDate: getDateInputValue('VehiclePurchaseDate', null),
            leaseDate: getDateInputValue('VehicleLeaseDate', null),
            title: $('#VehicleTitle').val(),
            vin: $('#VehicleVin').val(),
            make: $('#VehicleMake').val(),
            year: $('#VehicleYear').val(),
            currentFundingSourceIds: getSelectedVehicleFundingSourceIds(true),
            originalFundingSourceIds: getSelectedVehicleFundingSourceIds(false),
            dealer: $('#VehicleDealer').val(),
            melbenexLien: getBooleanValueFromYesNoDropdown('VehicleMelbenexLien'),
            melbenexTitle: getBooleanValueFromYesNoDropdown('VehicleMelbenexTitle'),
            conditionId: conditionId,
            vehicleTypeId: typeId,
            cost: $('#VehicleCost').val(),
            doeAwardNumber: $('#VehicleDoeAwardNumber').val(),
            costars: getBooleanValueFromYesNo");
            WriteLiteral(@"Dropdown('VehicleCostars'),
            bid: getBooleanValueFromYesNoDropdown('VehicleBid'),
            programVehicleUse: $('#VehicleProgramVehicleUse').val(),
            comments: $('#VehicleComments').val(),
            disposalDate: getDateInputValue('VehicleDisposalDate', null),
            disposalReasonId: $('#VehicleDisposalReason').val(),
            agencyReceivingTransfer: $('#VehicleAgencyReceivingTransfer').val(),
        };
    }


    function getSelectedVehicleFundingSourceIds(isCurrent) {
        let fundingSourceIds = [];
        let dropdownElementId = isCurrent ? 'VehicleCurrentFundingSource' : 'VehicleOriginalFundingSource';
        let selectedVal = $('#' + dropdownElementId).val();
        if (selectedVal){
            fundingSourceIds.push(selectedVal);
        }
        return fundingSourceIds;
    }

    function cancelVehicle() {
        //if user has made changes, confirm before close,  O.W. just close
        var hasChanges = $('#VehiclePopup .dirty').leng");
            WriteLiteral(@"th > 0;
        if (hasChanges) {
            showMasterPageConfirmationPopup(""Are you sure you want to close without saving?"", function () {
                closeVehiclePopup();
            })
        } else {
            closeVehiclePopup();
        }
    }

    function closeVehiclePopup() {
        selectedVehicleId = null;
        vehicleSaveButtonClicked = false;
        $('#VehicleEquipmentPopupBackground').hide();
        $('#VehiclePopup').hide();
    }

    function validateVehicleDisposal() {
        let errorsFound = false;
        $('#VehiclePopup .error-label').hide();

        let vehicle = getVehicleDtoFromForm();

        if (!vehicle.disposalDate) {
            errorsFound = true;
            showValidationMessage('VehicleDisposalDate', '*Required', true);
        } else {
            var disposalDate = moment(vehicle.disposalDate);
            var currentDate = moment();
            if (disposalDate.isAfter(currentDate)) {
                errorsFound = true;
 ");
            WriteLiteral(@"               showValidationMessage('VehicleDisposalDate', '*Disposal Date cannot be a future date', true);
            }
            if (disposalDate.isBefore('2000-01-01')) {
                errorsFound = true;
                showValidationMessage('VehicleDisposalDate', '*Invalid', true);
            }
        }

        if (!vehicle.disposalReasonId) {
            errorsFound = true;
            showValidationMessage('VehicleDisposalReason', '*Required', true)
        } else {
            var reason = model.vehicleDisposalReasons.filter(r => r.id == vehicle.disposalReasonId)[0];
            if (reason && reason.transferredToAnotherAgency) {
                //'Agency Receiving Transfer' is required
                if (!vehicle.agencyReceivingTransfer) {
                    errorsFound = true;
                    showValidationMessage('VehicleAgencyReceivingTransfer', '*Required', true);
                }
            }
        }

        return !errorsFound;
    }

    function val");
            WriteLiteral(@"idateVehicle() {
        let errorsFound = false;

        $('#VehiclePopup .error-label').hide();

        let vehicle = getVehicleDtoFromForm();

        if ($('#VehiclePopup .char-count.over-max-length').length) {
            errorsFound = true;
        }

        if (!vehicle.approvalDate) {
            errorsFound = true;
            showValidationMessage('VehicleApprovalDate', '*Required', vehicleSaveButtonClicked);
        } else {
            var approvalDate = moment(vehicle.approvalDate);
            var currentDate = moment();
            if (approvalDate.isAfter(currentDate)) {
                errorsFound = true;
                showValidationMessage('VehicleApprovalDate', '*Approval Date cannot be a future date', vehicleSaveButtonClicked);
            }
            if (approvalDate.isBefore('2000-01-01')) {
                errorsFound = true;
                showValidationMessage('VehicleApprovalDate', '*Invalid', vehicleSaveButtonClicked);
            }
        }

    ");
            WriteLiteral(@"    if (vehicle.purchaseDate) {
            var purchaseDate = moment(vehicle.purchaseDate);
            var currentDate = moment();
            if (purchaseDate.isAfter(currentDate)) {
                errorsFound = true;
                showValidationMessage('VehiclePurchaseDate', '*Purchase Date cannot be a future date', vehicleSaveButtonClicked);
            }
            if (purchaseDate.isBefore('2000-01-01')) {
                errorsFound = true;
                showValidationMessage('VehiclePurchaseDate', '*Invalid', vehicleSaveButtonClicked);
            }
        }

        if (vehicle.leaseDate) {
            var leaseDate = moment(vehicle.leaseDate);
            var currentDate = moment();
            if (leaseDate.isAfter(currentDate)) {
                errorsFound = true;
                showValidationMessage('VehicleLeaseDate', '*Lease Date cannot be a future date', vehicleSaveButtonClicked);
            }
            if (leaseDate.isBefore('2000-01-01')) {
                e");
            WriteLiteral(@"rrorsFound = true;
                showValidationMessage('VehicleLeaseDate', '*Invalid', vehicleSaveButtonClicked);
            }
        }

        if (!vehicle.purchaseDate && !vehicle.leaseDate) {
            //neither purchase nor lease date entered
            errorsFound = true;
            showValidationMessage('VehiclePurchaseDate', '*Purchase or Lease date Required', vehicleSaveButtonClicked);
            showValidationMessage('VehicleLeaseDate', '*Purchase or Lease date Required', vehicleSaveButtonClicked);
        }


        if (vehicle.currentFundingSourceIds.length == 0) {
            errorsFound = true;
            showValidationMessage('VehicleCurrentFundingSource', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.title) {
            errorsFound = true;
            showValidationMessage('VehicleTitle', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.vin) {
            errorsFound = true;
            showValidationMessage(");
            WriteLiteral(@"'VehicleVin', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.make) {
            errorsFound = true;
            showValidationMessage('VehicleMake', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.year) {
            errorsFound = true;
            showValidationMessage('VehicleYear', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.vehicleTypeId) {
            errorsFound = true;
            showValidationMessage('VehicleType', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.dealer) {
            errorsFound = true;
            showValidationMessage('VehicleDealer', '*Required', vehicleSaveButtonClicked);
        }

        if (vehicle.melbenexLien == null) {
            errorsFound = true;
            showValidationMessage('VehicleMelbenexLien', '*Required', vehicleSaveButtonClicked);
        }

        if (vehicle.melbenexTitle == null) {
            errorsFound = true;
            showValidat");
            WriteLiteral(@"ionMessage('VehicleMelbenexTitle', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.conditionId) {
            errorsFound = true;
            showValidationMessage('VehicleCondition', '*Required', vehicleSaveButtonClicked);
        }
        if (vehicle.conditionId == vehicleEquipmentConditionEnum.Other && !vehicle.comments) {
            errorsFound = true;
            showValidationMessage('VehicleComments', '*Required (""Other"" selected for ""Condition"")', vehicleSaveButtonClicked);
        }

        if (!vehicle.cost) {
            errorsFound = true;
            showValidationMessage('VehicleCost', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.doeAwardNumber) {
            errorsFound = true;
            showValidationMessage('VehicleDoeAwardNumber', '*Required', vehicleSaveButtonClicked)
        }

        if (vehicle.costars == null) {
            errorsFound = true;
            showValidationMessage('VehicleCostars', '*Required', vehicleSaveButtonClicked);
        ");
            WriteLiteral(@"}

        if (vehicle.bid == null) {
            errorsFound = true;
            showValidationMessage('VehicleBid', '*Required', vehicleSaveButtonClicked);
        }

        if (!vehicle.programVehicleUse) {
            errorsFound = true;
            showValidationMessage('VehicleProgramVehicleUse', '*Required', vehicleSaveButtonClicked)
        }

        return !errorsFound;
    }

    function approveVehicleDisposal() {
        showMasterPageConfirmationPopup('Are you sure you want to Approve this Vehicle Disposal Request?', function () {
            processVehicleDisposal(true);
        });

    }

    function denyVehicleDisposal() {
        if (!$('#VehicleMelbenexComments').val()) {
            showMasterPagePopup('Comments are required to Send Back Vehicle Disposal Request');
        } else {
            showMasterPageConfirmationPopup('Are you sure you want to Deny this Vehicle Disposal Request?', function () {
                processVehicleDisposal(false);
            });");
            WriteLiteral(@"
        }
    }

    function processVehicleDisposal(approve) {
        showMasterPageLoadingwheel();
        let requestUrl = ""/VehicleEquipmentManagement/ProcessVehicleDisposal"";
        let data = {
            vehicleId: selectedVehicleId,
            approve: approve,
            comments: $('#VehicleMelbenexComments').val(),
        };
        coposApiRequest(""POST"", requestUrl, data, true)
            .done(response => {
                closeVehiclePopup();
                loadVehicleEquipmentManagementContent();
            });
    }


    function CharLimit($inputElement) {
        if ($inputElement.attr('data-maxLength')) {
            let maxLength = parseInt($inputElement.attr('data-maxLength'));
            let $counter = $('.char-count[targetElementId=""' + $inputElement.attr('id') + '""]')
            if ($counter.length) {
                let len = $inputElement.val().length;
                if (len > maxLength) {
                    $counter.addClass('over-max-length');
");
            WriteLiteral(@"                } else {
                    $counter.removeClass('over-max-length');
                }
                $counter.text(len + ""/"" + maxLength + "" Characters Used"");
            }
        }
    }

    function showValidationMessage(targetElementId, message, saveButtonClicked) {
        if (saveButtonClicked || $('#' + targetElementId).hasClass('dirty')) {
            let errorLabel = $('.error-label[targetElementId=""' + targetElementId + '""]');
            errorLabel.html('');
            errorLabel.append(message);
            errorLabel.show();
        }
    }

</script>
<h1>
    Manage <span class=""work-type-label""></span> Equipment and Vehicles
</h1>
<div id=""masqueradeContainer""></div>
<div id=""vehicleEquipmentContainer"" style=""display: none"">
    <div>
        <table class=""old-formatted-table"" id=""PendingDisposalTable"">
            <thead>
                <tr>
                    <td colspan=100>
                        Equipment/Vehicle Disposal Request Awaiti");
            WriteLiteral(@"ng Approval
                    </td>
                </tr>
                <tr>
                    <td id=""PendingDisposalActionsHeader""><span style=""display: none"">Actions</span></td>
                    <td id=""PendingDisposalAgencyHeader"">Agency</td>
                    <td>Request Date</td>
                    <td>Type</td>
                    <td>Description</td>
                    <td>Disposal Reason</td>
                </tr>
            </thead>
            <tbody>
            </tbody>
        </table>
    </div>
    <div>
        <div class=""panel-button-container"">
            <input type=""button"" id=""btnEquipmentPanel"" value=""Equipment Management"" class=""panel-button"" onclick=""showPanel('EquipmentPanel', this)"" />
            <input type=""button"" value=""Vehicle Management"" class=""panel-button"" onclick=""showPanel('VehiclePanel', this)"" />
        </div>
        <div class=""panel"" id=""EquipmentPanel"">
            <table class=""old-formatted-table sortable-table"" id=""Equipment");
            WriteLiteral(@"Table"" data-sortColumn="""" data-sortDirection=""asc"">
                <thead>
                    <tr>
                        <th><span style=""display: none"">Actions</span></th>
                        <th data-columnName=""Agency"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"" id=""EquipmentAgencyHeader"">Agency</th>
                        <th data-columnName=""DateAquired"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Date Acquired</th>
                        <th data-columnName=""ContractNumber"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Purchased Under <br /> Contract #</th>
                        <th data-columnName=""Description"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Equipment Descrip");
            WriteLiteral(@"tion</th>
                        <th data-columnName=""MelbenexSticker"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">MELBENEX <br /> Sticker #</th>
                        <th data-columnName=""Condition"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Condition</th>
                        <th data-columnName=""FundingSource"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Funding <br />Source</th>
                        <th data-columnName=""AcquisitionCost"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Acquisition <br /> Cost</th>
                        <th data-columnName=""Comments"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">C");
            WriteLiteral(@"omments</th>
                    </tr>
                </thead>
                <tbody></tbody>
            </table>
            <div>
                <a class=""no-href-link"" onclick=""addNewEquipment()"" id=""NewEquipment"">New</a>
                <a class=""no-href-link"" onclick=""toggleDisposedEquipment(this)"">View Disposed</a>
            </div>
            <table class=""old-formatted-table sortable-table"" style=""margin-top: 10px;"" id=""DisposedEquipmentTable"" data-sortColumn="""" data-sortDirection=""asc"">
                <thead>
                    <tr>
                        <th colspan=""100"" style=""text-align: center;"">
                            Disposed Equipment
                        </th>
                    </tr>
                    <tr>
                        <th><span style=""display: none"">Actions</span></th>
                        <th data-columnName=""Agency"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})");
            WriteLiteral(@""" id=""DisposedEquipmentAgencyHeader"">Agency</th>
                        <th data-columnName=""DateAquired"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Date Acquired</th>
                        <th data-columnName=""ContractNumber"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Purchased Under <br /> Contract #</th>
                        <th data-columnName=""Description"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Equipment Description</th>
                        <th data-columnName=""MelbenexSticker"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">MELBENEX <br /> Sticker #</th>
                        <th data-columnName=""Condition"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, functio");
            WriteLiteral(@"n() {loadVehicleEquipmentManagementContent(false)})"">Condition</th>
                        <th data-columnName=""FundingSource"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Funding <br />Source</th>
                        <th data-columnName=""AcquisitionCost"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Acquisition <br /> Cost</th>
                        <th data-columnName=""Comments"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Comments</th>
                        <th data-columnName=""DisposalDate"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Disposal <br/> Date</th>
                        <th data-columnName=""DisposalReason"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, ");
            WriteLiteral(@"function() {loadVehicleEquipmentManagementContent(false)})"">Disposal Reason</th>
                        <th data-columnName=""SalePrice"" class=""sortable"" onclick=""tableUtilities_changeSortColumn(this, function() {loadVehicleEquipmentManagementContent(false)})"">Sale Price /<br />Fair Market Value</th>
                    </tr>
                </thead>
                <tbody></tbody>
            </table>
        </div>
        <div class=""panel"" id=""VehiclePanel"">
            <table class=""old-formatted-table sortable-table"" id=""VehicleTable"" data-sortColumn="""" data-sortDirection=""asc"">
                <thead>
                    <tr>
                        <th><span style=""display: none"">Actions</span></th>
                        <th data-columnName=""Agency"" class=""sortable"" onclick=""changeSortColumn(this)"" id=""VehicleAgencyHeader"">Agency</th>
                        <th data-columnName=""ApprovalDate"" class=""sortable"" onclick=""changeSortColumn(this)"">DOE/MELBENEX<br />Approval Date</th>
           ");
            WriteLiteral(@"             <th data-columnName=""PurchaseDate"" class=""sortable"" onclick=""changeSortColumn(this)"">Purchase <br /> Date</th>
                        <th data-columnName=""LeaseDate"" class=""sortable"" onclick=""changeSortColumn(this)"">Lease <br /> Date</th>
                        <th data-columnName=""Title"" class=""sortable"" onclick=""changeSortColumn(this)"">Title #</th>
                        <th data-columnName=""Vin"" class=""sortable"" onclick=""changeSortColumn(this)"">VIN</th>
                        <th data-columnName=""Make"" class=""sortable"" onclick=""changeSortColumn(this)"">Make</th>
                        <th data-columnName=""Year"" class=""sortable"" onclick=""changeSortColumn(this)"">Year</th>
                        <th data-columnName=""Type"" class=""sortable"" onclick=""changeSortColumn(this)"">Type</th>
                        <th data-columnName=""Dealer"" class=""sortable"" onclick=""changeSortColumn(this)"">Dealer</th>
                        <th data-columnName=""Comments"" class=""sortable"" onclick=""changeSort");
            WriteLiteral(@"Column(this)"">Comments</th>
                    </tr>
                </thead>
                <tbody></tbody>
            </table>
            <div>
                <a class=""no-href-link"" onclick=""addNewVehicle()"" id=""NewVehicle"">New</a>
                <a class=""no-href-link"" onclick=""toggleDisposedVehicles(this)"">View Disposed</a>
            </div>
            <table class=""old-formatted-table sortable-table"" style=""margin-top: 10px;"" id=""DisposedVehicleTable"" data-sortColumn="""" data-sortDirection=""asc"">
                <thead>
                    <tr>
                        <th colspan=""100"" style=""text-align: center;"">
                            Disposed Vehicles
                        </th>
                    </tr>
                    <tr>
                        <th><span style=""display: none"">Actions</span></th>
                        <th data-columnName=""Agency"" class=""sortable"" onclick=""changeSortColumn(this)"" id=""DisposedVehicleAgencyHeader"">Agency</th>
                        <th");
            WriteLiteral(@" data-columnName=""ApprovalDate"" class=""sortable"" onclick=""changeSortColumn(this)"">DOE/MELBENEX<br />Approval Date</th>
                        <th data-columnName=""PurchaseDate"" class=""sortable"" onclick=""changeSortColumn(this)"">Purchase <br /> Date</th>
                        <th data-columnName=""LeaseDate"" class=""sortable"" onclick=""changeSortColumn(this)"">Lease <br /> Date</th>
                        <th data-columnName=""Title"" class=""sortable"" onclick=""changeSortColumn(this)"">Title #</th>
                        <th data-columnName=""Vin"" class=""sortable"" onclick=""changeSortColumn(this)"">VIN</th>
                        <th data-columnName=""Make"" class=""sortable"" onclick=""changeSortColumn(this)"">Make</th>
                        <th data-columnName=""Year"" class=""sortable"" onclick=""changeSortColumn(this)"">Year</th>
                        <th data-columnName=""Type"" class=""sortable"" onclick=""changeSortColumn(this)"">Type</th>
                        <th data-columnName=""Dealer"" class=""sortable"" onclick=""c");
            WriteLiteral(@"hangeSortColumn(this)"">Dealer</th>
                        <th data-columnName=""Comments"" class=""sortable"" onclick=""changeSortColumn(this)"">Comments</th>
                        <th data-columnName=""DisposalDate"" class=""sortable"" onclick=""changeSortColumn(this)"">Disposal <br /> Date</th>
                        <th data-columnName=""DisposalReason"" class=""sortable"" onclick=""changeSortColumn(this)"">Disposal Reason</th>
                    </tr>
                </thead>
                <tbody></tbody>
            </table>
        </div>
    </div>
</div>
<!--Popup background-->
<div class=""dimBackground fullScreen"" id=""VehicleEquipmentPopupBackground""></div>
<div class=""centered-popup-container"" id=""EquipmentPopup"" style=""max-height: 85vh"">
    <div class=""popup-close-button"" onclick=""cancelEquipment()"">
        <i class=""ion-close""></i>
    </div>
    <div>
        <fieldset id=""EquipmentFieldset"">
            <table class=""formatted-details-table"">
                <thead>
                 ");
            WriteLiteral(@"   <tr>
                        <th colspan=""12"">
                            Equipment Management
                        </th>
                    </tr>
                </thead>
                <tbody>
                    <tr>
                        <!--
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentWorkType"">MELBENEX Program</label>
                                <input type=""text"" id=""EquipmentWorkType"" disabled />
                            </div>
                        </td>
                        -->
                        <td colspan=""4"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentDateAquired"">Date Acquired</label>
                                <input type=""date"" id=""EquipmentDateAquired"" />
                            </div>
                            <span class=""error-label"" targetElementId=""Equipm");
            WriteLiteral(@"entDateAquired""></span>
                        </td>
                        <td colspan=""8"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentContractNumber"">Purchased Under Contract #</label>
                                <input type=""text"" id=""EquipmentContractNumber"" />
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentContractNumber""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentDoeAward"" style=""text-wrap: unset"">DOE Award # (Transfers must be Transferred to Current DOE Contract)</label>
                                <input type=""text"" id=""EquipmentDoeAward"" />
                            </div>
                            <span class=""error-label"" targetElementId");
            WriteLiteral(@"=""EquipmentDoeAward""></span>
                        </td>
                        <td colspan=""6"" style=""vertical-align: bottom"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentMelbenexSticker"">MELBENEX Sticker #</label>
                                <input type=""text"" id=""EquipmentMelbenexSticker"" />
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentMelbenexSticker""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentMfgSerial"">Mfg. Serial #</label>
                                <input type=""text"" id=""EquipmentMfgSerial"" />
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentMfgSerial""></span>
                        </td>
");
            WriteLiteral(@"                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentCondition"">Condition</label>
                                <select id=""EquipmentCondition""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentCondition""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""8"">
                            <div class=""label-input-group"">
                                <label for=""EquipmentDescription"">Description</label>
                                <input type=""text"" id=""EquipmentDescription""/>
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentDescription""></span>
                        </td>
                        <td colspan=""4"">
                            <div class=""label-input-group"">
 ");
            WriteLiteral(@"                               <label for=""EquipmentAcquisitionCost"">Acquisition Cost</label>
                                <input type=""text"" id=""EquipmentAcquisitionCost"" />
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentAcquisitionCost""></span>
                        </td>
                    </tr>

                    <tr>
                        <td colspan=""8"">
                            <div class=""label-input-group"">
                                <label>Funding Source</label>
                                <select id=""EquipmentFundingSource""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""EquipmentFundingSource""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""12"">
                            <div class=""label-input-group"">
                                <label for=");
            WriteLiteral(@"""EquipmentComments"">Comments</label>
                                <textarea id=""EquipmentComments"" style=""width: 100%; height: 75px;"" data-maxLength=""750""></textarea>
                            </div>
                            <div targetElementId=""EquipmentComments"" class=""char-count""></div>
                        </td>
                    </tr>
                </tbody>
            </table>
        </fieldset>
        <fieldset id=""EquipmentDisposalFieldset"" style=""border: none"">
            <table class=""formatted-details-table"" style=""margin-top: 10px;"">
                <tr>
                    <td colspan=""4"" style=""vertical-align: bottom"">
                        <div class=""label-input-group"">
                            <label for=""EquipmentDisposalDate"">Disposal Date</label>
                            <input type=""date"" id=""EquipmentDisposalDate"" />
                        </div>
                        <span class=""error-label"" targetElementId=""EquipmentDisposalDate""></span>
");
            WriteLiteral(@"                    </td>
                    <td colspan=""5"" style=""vertical-align: bottom"">
                        <div class=""label-input-group"">
                            <label for=""EquipmentDisposalReason"">Disposal Reason</label>
                            <select id=""EquipmentDisposalReason""></select>
                        </div>
                        <span class=""error-label"" targetElementId=""EquipmentDisposalReason""></span>
                    </td>
                    <td colspan=""3"">
                        <div class=""label-input-group"">
                            <label for=""EquipmentSalePrice"">
                                Sale Price /<br/>Fair Market Value
                                <img style=""height: 15px; width:15px;""
                                     class=""add-tippy-tooltip""
                                     data-tooltip=""Fair Market Value or Price when Sold at time of disposal, if known""");
            BeginWriteAttribute("src", "\r\n                                     src=\"", 76116, "\"", 76198, 2);
#nullable restore
#line 1162 "/home/runner/work/COPOS/COPOS/CoposWeb/Views/Auth/VehicleEquipmentManagement.cshtml"
WriteAttributeValue("", 76160, baseUrl, 76160, 8, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 76168, "/Images/copos_tooltip_icon.png", 76168, 30, true);
            EndWriteAttribute();
            WriteLiteral(@"
                                     alt=""Hover For Help"" />
                            </label>
                            <input type=""text"" id=""EquipmentSalePrice"" />
                        </div>
                        <span class=""error-label"" targetElementId=""EquipmentSalePrice""></span>
                    </td>
                </tr>
            </table>
        </fieldset>
        <fieldset id=""EquipmentProcessDisposalFieldset"" style=""border: none"">
            <label for=""EquipmentMelbenexComments"">
                Add comments to include with send back.  Otherwise, if section is OK, select Approve Disposal Request.
            </label>
            <textarea id=""EquipmentMelbenexComments"" style=""width: 100%; height: 80px;""></textarea>
        </fieldset>
        <div style=""padding-top: 15px"">
            <div id=""SaveEquipmentButtonContainer"">
                <input type=""button"" value=""Save"" id=""SaveEquipment"" onclick=""saveEquipment()"" />
                <input type=""button"" value=""C");
            WriteLiteral(@"ancel"" onclick=""cancelEquipment()"" />
            </div>
            <div id=""DisposeEquipmentButtonContainer"">
                <input type=""button"" value=""Dispose"" id=""DisposeEquipment"" onclick=""disposeEquipment()"" />
                <input type=""button"" value=""Cancel"" onclick=""cancelEquipment()"" />
            </div>
            <div id=""ProcessEquipmentDisposalButtonContainer"">
                <input type=""button"" value=""Send Back to Agency"" onclick=""denyEquipmentDisposal()"" />
                <input type=""button"" value=""Approve Disposal Request"" onclick=""approveEquipmentDisposal()"" />
                <input type=""button"" value=""Cancel"" onclick=""cancelEquipment()"" />
            </div>
        </div>
    </div>
</div>
<div class=""centered-popup-container"" id=""VehiclePopup"" style=""max-height: 85vh"">
    <div class=""popup-close-button"" onclick=""cancelVehicle()"">
        <i class=""ion-close""></i>
    </div>
    <div>
        <fieldset id=""VehicleFieldset"">
            <table class=""formatt");
            WriteLiteral(@"ed-details-table"">
                <thead>
                    <tr>
                        <th colspan=""12"">
                            Vehicle Management
                        </th>
                    </tr>
                </thead>
                <tbody>
                    <tr>
                        <!--
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""VehicleWorkType"">MELBENEX Program</label>
                                <input type=""text"" id=""VehicleWorkType"" disabled />
                            </div>
                        </td>
                        -->
                        <td colspan=""4"">
                            <div class=""label-input-group"">
                                <label for=""VehicleApprovalDate"">DOE/MELBENEX Approval Date</label>
                                <input type=""date"" id=""VehicleApprovalDate"" />
                            </div>
              ");
            WriteLiteral(@"              <span class=""error-label"" targetElementId=""VehicleApprovalDate""></span>
                        </td>
                        <td colspan=""4"">
                            <div class=""label-input-group"">
                                <label for=""VehiclePurchaseDate"">Date Acquired</label>
                                <input type=""date"" id=""VehiclePurchaseDate"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehiclePurchaseDate""></span>
                        </td>
                        <td colspan=""4"">
                            <div class=""label-input-group"">
                                <label for=""VehicleLeaseDate"">Lease Date</label>
                                <input type=""date"" id=""VehicleLeaseDate"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleLeaseDate""></span>
                        </td>
                    </tr>
             ");
            WriteLiteral(@"       <tr>
                        <td colspan=""3"">
                            <div class=""label-input-group"">
                                <label for=""VehicleTitle"">Title #</label>
                                <input type=""text"" id=""VehicleTitle"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleTitle""></span>
                        </td>
                        <td colspan=""4"">
                            <div class=""label-input-group"">
                                <label for=""VehicleVin"">Vin #</label>
                                <input type=""text"" id=""VehicleVin"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleVin""></span>
                        </td>
                        <td colspan=""3"">
                            <div class=""label-input-group"">
                                <label for=""VehicleMake"">Make</label>
                     ");
            WriteLiteral(@"           <input type=""text"" id=""VehicleMake"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleMake""></span>
                        </td>
                        <td colspan=""2"">
                            <div class=""label-input-group"">
                                <label for=""VehicleYear"">Year</label>
                                <input type=""text"" id=""VehicleYear"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleYear""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""4"">
                            <div class=""label-input-group"">
                                <label for=""VehicleType"">Type</label>
                                <select id=""VehicleType""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""Vehic");
            WriteLiteral(@"leType""></span>
                        </td>
                        <td colspan=""8"">
                            <div class=""label-input-group"">
                                <label for=""VehicleDealer"">Dealer</label>
                                <input type=""text"" id=""VehicleDealer"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleDealer""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""3"">
                            <div class=""label-input-group"">
                                <label for=""VehicleMelbenexLien"">MELBENEX Lien</label>
                                <select id=""VehicleMelbenexLien""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleMelbenexLien""></span>
                        </td>
                        <td colspan=""3"">
                            <div class=""label-in");
            WriteLiteral(@"put-group"">
                                <label for=""VehicleMelbenexTitle"">MELBENEX Title</label>
                                <select id=""VehicleMelbenexTitle""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleMelbenexTitle""></span>
                        </td>
                        <td colspan=""6"">
                            <div class=""label-input-group"">
                                <label for=""VehicleCost"">Original Cost</label>
                                <input type=""text"" id=""VehicleCost"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleCost""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""5"">
                            <div class=""label-input-group"">
                                <label for=""VehicleCondition"">Condition</label>
                                <select");
            WriteLiteral(@" id=""VehicleCondition""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleCondition""></span>
                        </td>
                        <td colspan=""7"">
                            <div class=""label-input-group"">
                                <label for=""VehicleDoeAwardNumber"">Doe Award # (Transfers to Current DOE Contract)</label>
                                <input type=""text"" id=""VehicleDoeAwardNumber"" />
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleDoeAwardNumber""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""8"">
                            <div class=""label-input-group"">
                                <label for=""VehicleProgramVehicleUse"">Program Vehicle Use</label>
                                <input type=""text"" id=""VehicleProgramVehicleUse"" />
      ");
            WriteLiteral(@"                      </div>
                            <span class=""error-label"" targetElementId=""VehicleProgramVehicleUse""></span>
                        </td>
                        <td colspan=""2"">
                            <div class=""label-input-group"">
                                <label for=""VehicleCostars"">COSTARS</label>
                                <select id=""VehicleCostars""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleCostars""></span>
                        </td>
                        <td colspan=""2"">
                            <div class=""label-input-group"">
                                <label for=""VehicleBid"">Bid</label>
                                <select id=""VehicleBid""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleBid""></span>
                        </td>
                    </tr>
                  ");
            WriteLiteral(@"  <tr>
                        <td colspan=""12"">
                            <div class=""label-input-group"">
                                <label>Original Funding Source</label>
                                <select id=""VehicleOriginalFundingSource""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleOriginalFundingSource""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""12"">
                            <div class=""label-input-group"">
                                <label>Current Funding Source</label>
                                <select id=""VehicleCurrentFundingSource""></select>
                            </div>
                            <span class=""error-label"" targetElementId=""VehicleCurrentFundingSource""></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan=""");
            WriteLiteral(@"12"">
                            <div class=""label-input-group"">
                                <label for=""VehicleComments"">Comments</label>
                                <textarea id=""VehicleComments"" style=""width: 100%; height: 75px;"" data-maxLength=""750""></textarea>
                            </div>
                            <div targetElementId=""VehicleComments"" class=""char-count""></div>
                            <span class=""error-label"" targetElementId=""VehicleComments""></span>
                        </td>
                    </tr>
                </tbody>
            </table>
        </fieldset>
        <fieldset id=""VehicleDisposalFieldset"" style=""border: none"">
            <table class=""formatted-details-table"" style=""margin-top: 10px;"">
                <tr>
                    <td colspan=4>
                        <div class=""label-input-group"">
                            <label for=""VehicleDisposalDate"">Disposal Date</label>
                            <input type=""dat");
            WriteLiteral(@"e"" id=""VehicleDisposalDate"" />
                        </div>
                        <span class=""error-label"" targetElementId=""VehicleDisposalDate""></span>
                    </td>
                    <td colspan=8>
                        <div class=""label-input-group"">
                            <label for=""VehicleDisposalReason"">Disposal Reason</label>
                            <select id=""VehicleDisposalReason"" onchange=""vehicleDisposalReason_change(this)""></select>
                        </div>
                        <span class=""error-label"" targetElementId=""VehicleDisposalReason""></span>
                    </td>
                </tr>
                <tr id=""VehicleTransferredToAnotherAgencyRow"">
                    <td colspan=12>
                        <div class=""label-input-group"">
                            <label for=""VehicleAgencyReceivingTransfer"">Agency Receiving Transfer</label>
                            <input type=""text"" id=""VehicleAgencyReceivingTransfer"" />
  ");
            WriteLiteral(@"                      </div>
                        <span class=""error-label"" targetElementId=""VehicleAgencyReceivingTransfer""></span>
                    </td>
                </tr>
            </table>
        </fieldset>
        <fieldset id=""VehicleProcessDisposalFieldset"" style=""border: none"">
            <label for=""VehicleMelbenexComments"">
                Add comments to include with send back.  Otherwise, if section is OK, select Approve Disposal Request.
            </label>
            <textarea id=""VehicleMelbenexComments"" style=""width: 100%; height: 80px;""></textarea>
        </fieldset>
        <div style=""padding-top: 15px"">
            <div id=""SaveVehicleButtonContainer"">
                <input type=""button"" value=""Save"" id=""SaveVehicle"" onclick=""saveVehicle()"" />
                <input type=""button"" value=""Cancel"" onclick=""cancelVehicle()"" />
            </div>
            <div id=""DisposeVehicleButtonContainer"">
                <input type=""button"" value=""Dispose"" id=""DisposeVehi");
            WriteLiteral(@"cle"" onclick=""disposeVehicle()"" />
                <input type=""button"" value=""Cancel"" onclick=""cancelVehicle()"" />
            </div>
            <div id=""ProcessVehicleDisposalButtonContainer"">
                <input type=""button"" value=""Send Back to Agency"" onclick=""denyVehicleDisposal()"" />
                <input type=""button"" value=""Approve Disposal Request"" onclick=""approveVehicleDisposal()"" />
                <input type=""button"" value=""Cancel"" onclick=""cancelVehicle()"" />
            </div>
        </div>
    </div>
</div>


");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.Extensions.Configuration.IConfiguration Configuration { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
