#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using Microsoft.AspNetCore.Mvc;

    #line default
    #line hidden
    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable

    #nullable restore

    #nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Admin/ReviewAgencyDiscretionaryRequests.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Admin_ReviewAgencyDiscretionaryRequests : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n        let reque" +
                "stUrl = \"/DiscretionaryRequests/GetReviewDiscretionaryRequestsViewModel\";\r\n        let " +
                "data = {\r\n            reportId: getCookie(\'selectedReportId\'),\r\n            produc" +
                "tionPlanId: getParameterByName(\'productionPlanId\') ?? \'\',\r\n        };\r\n        coposA" +
                "piRequest(\"POST\", requestUrl, data)\r\n            .done(response => {\r\n              " +
                "  renderSubmittedRequests(response.submittedDiscretionaryRequests);\r\n                r" +
                "enderProcessedRequests(response.processedDiscretionaryRequests);\r\n                rend" +
                "erInProgressRequests(response.inProgressDiscretionaryRequests);\r\n                rend" +
                "erDeletedRequests(response.deletedDiscretionaryRequests);\r\n            });\r\n\r\n        " +
                "if (getSelectedWorkTypeId() == workTypeEnum.WAP) {\r\n            $(\'.remove-for-wap\').r" +
                "emove();\r\n        }\r\n        if (getSelectedWorkTypeId() == workTypeEnum.CSBG) {\r\n" +
                "            $(\'.remove-for-csbg\').remove();\r\n        }\r\n    });\r\n\r\n    function renderSu" +
                "bmittedRequests(discretionaryRequests) {\r\n        let html = \"\";\r\n        if (discr" +
                "etionaryRequests.length == 0) {\r\n            html += \"<tr><td style=\'text-align: center" +
                "\' colspan=8>(None)</td></tr>\";\r\n        } else {\r\n            let amountTotal = 0;\r\n" +
                "            let processedAmountTotal = 0;\r\n            discretionaryRequests.forEach(d" +
                "r => {\r\n                html += \"<tr>\";\r\n                html += \"<td>\" + encodeHtml(dr.agencyS" +
                "hortName) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.programSpecialistName) + \"<" +
                "/td>\";\r\n                html += \"<td>\" + getDiscretionaryRequestLinkHtml(dr) + \"</td" +
                ">\";\r\n\r\n                html += \"<td>\";\r\n\r\n                if (getCookie(\'selectedWorkTy" +
                "peId\') == workTypeEnum.CSBG){\r\n                    html += getDownloadDiscretionaryRequ" +
                "estLinkHtml(dr);\r\n                    html += getDownloadNarrativeLinkHtml(dr);\r\n       " +
                "             html += getDownloadBudgetLinkHtml(dr, false);\r\n                    html += " +
                "getDownloadEsaBudgetLinkHtml(dr, true);\r\n                } else if (getCookie(\'selectedW" +
                "orkTypeId\') == workTypeEnum.WAP){\r\n                    html += getDownloadAdditionalFun" +
                "dingRequestLinkHtml(getParameterByName(\'productionPlanId\'), dr.discretionaryRequest.id, " +
                "false)\r\n                    html += getDownloadAdditionalFundingRequestLinkHtml(getPa" +
                "rameterByName(\'productionPlanId\'), dr.discretionaryRequest.id, true)\r\n                }" +
                "\r\n\r\n                html += \"</td>\";\r\n\r\n                html += \"<td>\" + encodeHtml(dr.discretionar" +
                "yRequest.statusText) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest." +
                "dateSubmittedDisplay) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest." +
                "amountDisplay) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest.proc" +
                "essedAmountDisplay) + \"</td>\";\r\n\r\n                html += \"</tr>\";\r\n                amount" +
                "Total += (dr.discretionaryRequest.amount ?? 0);\r\n                processedAmountTotal +=" +
                " (dr.discretionaryRequest.processedAmount ?? 0);\r\n            });\r\n            html +=" +
                " \"<tr>\";\r\n            html += \"<td colspan=6 style=\'text-align: center\'><b>Totals</b>" +
                "</td>\";\r\n            html += \"<td><b>$\" + numberWithCommas(amountTotal) + \"</b></td" +
                ">\" \r\n            html += \"<td><b>$\" + numberWithCommas(processedAmountTotal) + \"</b></" +
                "td>\" \r\n            html += \"</tr>\"\r\n        }\r\n        $(\'#tbodySubmitted\').html(h" +
                "tml);\r\n    }\r\n\r\n    function renderProcessedRequests(discretionaryRequests) {\r\n     " +
                "   let html = \"\";\r\n        if (discretionaryRequests.length == 0) {\r\n            htm" +
                "l += \"<tr><td style=\'text-align: center\' colspan=6>(None)</td></tr>\";\r\n        } else " +
                "{\r\n            let amountTotal = 0;\r\n            let processedAmountTotal = 0;\r\n     " +
                "       discretionaryRequests.forEach(dr => {\r\n                html += \"<tr>\";\r\n       " +
                "         html += \"<td>\" + encodeHtml(dr.agencyShortName) + \"</td>\";\r\n                html += \"<td>" +
                "\" + getDiscretionaryRequestLinkHtml(dr) + \"</td>\";\r\n\r\n                html += \"<td>\";\r\n" +
                "                \r\n                if (getCookie(\'selectedWorkTypeId\') == workTypeEnum" +
                ".CSBG){\r\n                    html += getDownloadDiscretionaryRequestLinkHtml(dr);\r\n  " +
                "                  html += getDownloadNarrativeLinkHtml(dr);\r\n                    html += " +
                "getDownloadBudgetLinkHtml(dr, false);\r\n                    html += getDownloadEsaBudgetL" +
                "inkHtml(dr, true);\r\n                } else if (getCookie(\'selectedWorkTypeId\') == work" +
                "TypeEnum.WAP){\r\n                    html += getDownloadAdditionalFundingRequestLinkHtml(g" +
                "etParameterByName(\'productionPlanId\'), dr.discretionaryRequest.id, false)\r\n            " +
                "        html += getDownloadAdditionalFundingRequestLinkHtml(getParameterByName(\'producti" +
                "onPlanId\'), dr.discretionaryRequest.id, true)\r\n                }\r\n                html +" +
                "= \"</td>\";\r\n\r\n                html += \"<td>\" + encodeHtml(dr.processorName) + \"</td>\";\r\n                h" +
                "tml += \"<td>\" + encodeHtml(dr.discretionaryRequest.amountDisplay) + \"</td>\";\r\n                html +" +
                "= \"<td>\" + encodeHtml(dr.discretionaryRequest.processedAmountDisplay) + \"</td>\";\r\n\r\n               " +
                " html += \"</tr>\";\r\n                amountTotal += (dr.discretionaryRequest.amount ?? 0)" +
                ";\r\n                processedAmountTotal += (dr.discretionaryRequest.processedAmount " +
                "?? 0);\r\n            });\r\n            html += \"<tr>\";\r\n            html += \"<td colsp" +
                "an=4 style=\'text-align: center\'><b>Totals</b></td>\";\r\n            html += \"<td><b>$\" +" +
                " numberWithCommas(amountTotal) + \"</b></td>\"\r\n            html += \"<td><b>$\" + numberW" +
                "ithCommas(processedAmountTotal) + \"</b></td>\"\r\n            html += \"</tr>\"\r\n        }" +
                "\r\n        $(\'#tbodyProcessed\').html(html);\r\n    }\r\n\r\n    function renderInProgress" +
                "Requests(discretionaryRequests) {\r\n        let html = \"\";\r\n        if (discretionary" +
                "Requests.length == 0) {\r\n            html += \"<tr><td style=\'text-align: center\' colspan" +
                "=6>(None)</td></tr>\";\r\n        } else {\r\n            let amountTotal = 0;\r\n           " +
                " let processedAmountTotal = 0;\r\n            discretionaryRequests.forEach(dr => {\r\n    " +
                "            html += \"<tr>\";\r\n                html += \"<td>\" + encodeHtml(dr.agencyShortName) + \"</td" +
                ">\";\r\n                html += \"<td>\" + getDiscretionaryRequestLinkHtml(dr) + \"</td>\";\r\n\r\n" +
                "                html += \"<td>\";\r\n                if (getCookie(\'selectedWorkTypeId\') =" +
                "= workTypeEnum.CSBG){\r\n                    html += getDownloadDiscretionaryRequestLinkHtml" +
                "(dr);\r\n                } else if (getCookie(\'selectedWorkTypeId\') == workTypeEnum.WAP)" +
                "{\r\n                    html += getDownloadAdditionalFundingRequestLinkHtml(getParameter" +
                "ByName(\'productionPlanId\'), dr.discretionaryRequest.id, false)\r\n                }\r\n    " +
                "            html += \"</td>\";\r\n\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryReques" +
                "t.statusText) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest.amount" +
                "Display) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest.processe" +
                "dAmountDisplay) + \"</td>\";\r\n\r\n                html += \"</tr>\";\r\n                amountTo" +
                "tal += (dr.discretionaryRequest.amount ?? 0);\r\n                processedAmountTotal += (" +
                "dr.discretionaryRequest.processedAmount ?? 0);\r\n            });\r\n            html += \"" +
                "<tr>\";\r\n            html += \"<td colspan=4 style=\'text-align: center\'><b>Totals</b></t" +
                "d>\";\r\n            html += \"<td><b>$\" + numberWithCommas(amountTotal) + \"</b></td>\"\r\n      " +
                "      html += \"<td><b>$0</b></td>\"\r\n            html += \"</tr>\"\r\n        }\r\n        $(\'" +
                "#tbodyInProgress\').html(html);\r\n    }\r\n\r\n    function renderDeletedRequests(discreti" +
                "onaryRequests) {\r\n        let html = \"\";\r\n        if (discretionaryRequests.length " +
                "== 0) {\r\n            html += \"<tr><td style=\'text-align: center\' colspan=6>(None)</td>" +
                "</tr>\";\r\n        } else {\r\n            let amountTotal = 0;\r\n            let processedA" +
                "mountTotal = 0;\r\n            discretionaryRequests.forEach(dr => {\r\n                htm" +
                "l += \"<tr>\";\r\n                html += \"<td>\" + encodeHtml(dr.agencyShortName) + \"</td>\";\r\n           " +
                "     html += \"<td>\" + getDiscretionaryRequestLinkHtml(dr) + \"</td>\";\r\n\r\n              " +
                "  html += \"<td>\";\r\n                if (getCookie(\'selectedWorkTypeId\') == workTypeE" +
                "num.CSBG){\r\n                    html += getDownloadDiscretionaryRequestLinkHtml(dr);\r\n" +
                "                } else if (getCookie(\'selectedWorkTypeId\') == workTypeEnum.WAP){\r\n        " +
                "            html += getDownloadAdditionalFundingRequestLinkHtml(getParameterByName(\'pro" +
                "ductionPlanId\'), dr.discretionaryRequest.id, false)\r\n                }\r\n                " +
                "html += \"</td>\";\r\n\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest.statusTex" +
                "t) + \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest.amountDisplay) " +
                "+ \"</td>\";\r\n                html += \"<td>\" + encodeHtml(dr.discretionaryRequest.processedAmount" +
                "Display) + \"</td>\";\r\n\r\n                html += \"</tr>\";\r\n                amountTotal " +
                "+= (dr.discretionaryRequest.amount ?? 0);\r\n                processedAmountTotal += (dr." +
                "discretionaryRequest.processedAmount ?? 0);\r\n            });\r\n            html += \"<tr" +
                ">\";\r\n            html += \"<td colspan=4 style=\'text-align: center\'><b>Totals</b></td>" +
                "\";\r\n            html += \"<td><b>$\" + numberWithCommas(amountTotal) + \"</b></td>\"\r\n    " +
                "        html += \"<td><b>$\" + numberWithCommas(processedAmountTotal) + \"</b></td>\"\r\n    " +
                "        html += \"</tr>\"\r\n        }\r\n        $(\'#tbodyDeleted\').html(html);\r\n    }\r" +
                "\n\r\n    function encodeHtml(value) {\r\n        return String(value).replace(/&/g, \"&amp;\").replace(/</g, \"&lt;\").replace(/>/g, \"&gt;\").replace(/\"/g, \"&quot;\").replace(/\'/g, \"&#39;\");\r\n    }\r\n\r\n    function getDownloadAdditionalFundingRequestLinkHtml(productionPlanId, discret" +
                "ionaryRequestId, budgetOnly){\r\n        let clickEvent = \"requestAdditionalFundingReport" +
                "(\" + JSON.stringify(String(productionPlanId)) + \", \" + JSON.stringify(String(discretionaryRequestId)) + \", false,\" + budgetOnly + " +
                "\", false)\";\r\n        let html = \'<a class=no-href-link onclick=\"\' + encodeHtml(clickEvent) + \'\"" +
                ">\';\r\n        if (budgetOnly){\r\n            html += \"Budget Only\"\r\n        } else{\r\n " +
                "           html += \"Download PDF\"\r\n        }\r\n        html += \"</a>\";\r\n        re" +
                "turn  html;\r\n    }\r\n\r\n    function getDownloadDiscretionaryRequestLinkHtml(discreti" +
                "onaryRequest) {\r\n        let html = \"<a class=no-href-link onclick=\'downloadDiscretionar" +
                "yRequest(\" + discretionaryRequest.discretionaryRequest.id + \")\' >\";\r\n        html += " +
                "\"Download PDF\";\r\n        html += \"</a>\";\r\n        return html;\r\n    }\r\n\r\n    functi" +
                "on getDownloadNarrativeLinkHtml(discretionaryRequest) {\r\n        let html = \"<a class=" +
                "no-href-link onclick=\'downloadDiscretionaryRequestNarrative(\" + discretionaryRequest.disc" +
                "retionaryRequest.id + \")\' >\";\r\n        html += \"Narrative Only\";\r\n        html += \"<" +
                "/a>\";\r\n        return html;\r\n    }\r\n\r\n    function getDownloadBudgetLinkHtml(discre" +
                "tionaryRequest) {\r\n        let html = \"<a class=no-href-link onclick=\'downloadDiscretion" +
                "aryRequestBudget(\" + discretionaryRequest.discretionaryRequest.id + \")\' >\";\r\n        htm" +
                "l += \"Budget Only\"\r\n        html += \"</a>\";\r\n        return html;\r\n    }\r\n\r\n    funct" +
                "ion getDownloadEsaBudgetLinkHtml(discretionaryRequest) {\r\n        let html = \"<a class=" +
                "no-href-link onclick=\'downloadDiscretionaryRequestEsaBudget(\" + discretionaryRequest.disc" +
                "retionaryRequest.id + \")\' >\";\r\n        html += \"ESA Budget\"\r\n        html += \"</a>\";" +
                "\r\n        return html;\r\n    }\r\n\r\n    function downloadDiscretionaryRequest(discret" +
                "ionaryRequestId) {\r\n        let url = GetCoposBaseUrl() + \"/Auth/PrintReport?discretion" +
                "aryRequestId=\" + discretionaryRequestId + \"&attachDiscretionaryDocuments=true\";\r\n       " +
                " window.open(url, \'\', \'width=1,height=1\');\r\n        downloadGeneratedReport();\r\n    }" +
                "\r\n\r\n    function downloadDiscretionaryRequestNarrative(discretionaryRequestId) {\r\n    " +
                "    let url = GetCoposBaseUrl() + \"/Auth/PrintReport?discretionaryRequestId=\" + discret" +
                "ionaryRequestId + \"&discretionaryRequestReportType=narrative\";\r\n        window.open(u" +
                "rl, \'\', \'width=1,height=1\');\r\n        downloadGeneratedReport();\r\n    }\r\n\r\n    functi" +
                "on downloadDiscretionaryRequestBudget(discretionaryRequestId) {\r\n        let url = Get" +
                "CoposBaseUrl() + \"/Auth/PrintReport?discretionaryRequestId=\" + discretionaryRequestId + " +
                "\"&discretionaryRequestReportType=budget\";\r\n        window.open(url, \'\', \'width=1,heig" +
                "ht=1\');\r\n        downloadGeneratedReport();\r\n    }\r\n\r\n    function downloadDiscretio" +
                "naryRequestEsaBudget(discretionaryRequestId) {\r\n        let url = GetCoposBaseUrl() + \"" +
                "/Auth/PrintReport?discretionaryRequestId=\" + discretionaryRequestId + \"&discretionaryR" +
                "equestReportType=esaBudget\";\r\n        window.open(url, \'\', \'width=1,height=1\');\r\n    " +
                "    downloadGeneratedReport();\r\n    }\r\n\r\n    function getDiscretionaryRequestLinkHtml(" +
                "discretionaryRequest) {\r\n        //link (visible in browser)\r\n        let html = \"" +
                "<a class=discretionary-link href=\'\" + GetCoposBaseUrl() + \"/Auth/ManageDiscretionaryReq" +
                "uests?MasqueradeAgencyId=\" + discretionaryRequest.agencyId + \"&discretionaryRequestId=\"" +
                " + discretionaryRequest.discretionaryRequest.id + \"\'>\";\r\n        html += encodeHtml(discretionar" +
                "yRequest.discretionaryRequest.name);\r\n        html += \"</a>\";\r\n        //name (visible" +
                " when printed)\r\n        html += \"<span class=discretionary-request-name>\"\r\n        h" +
                "tml += encodeHtml(discretionaryRequest.discretionaryRequest.name);\r\n        html += \"</span>\"\r\n  " +
                "      return html;\r\n    }\r\n\r\n    function viewInProgress() {\r\n        $(\'#divInProgre" +
                "ss\').show();\r\n        $(\'#divSubmitted\').hide();\r\n        $(\'#viewInProgress\').hide();" +
                "\r\n        $(\'#viewSubmitted\').show();\r\n    }\r\n\r\n    function viewSubmitted() {\r\n   " +
                "     $(\'#divSubmitted\').show();\r\n        $(\'#divInProgress\').hide();\r\n        $(\'#viewS" +
                "ubmitted\').hide();\r\n        $(\'#viewInProgress\').show();\r\n    }\r\n\r\n</script>\r\n<div>\r" +
                "\n    <br />\r\n    <div class=\"review-discretionary-links-container\">\r\n        <a id=\"view" +
                "InProgress\" onclick=\"viewInProgress()\" class=\"no-href-link\">View In Progress & Deleted " +
                "Requests</a>\r\n        <a id=\"viewSubmitted\" onclick=\"viewSubmitted()\" class=\"no-href-link" +
                "\" style=\"display: none\">View Pending & Processed Requests</a>\r\n        <a id=\"downloa" +
                "dPage\" onclick=\"downloadReviewAgencyDiscretionaryRequestsPage()\" class=\"no-href-link\">Dow" +
                "nload PDF Full Page</a>\r\n    </div>\r\n    <br />\r\n    <br />\r\n    <div id=\"divDiscretio" +
                "naryRequests\">\r\n        <!--css here so its included in downloaded report-->\r\n        <sty" +
                "le type=\"text/css\">\r\n            .review-discretionary-links-container {\r\n            " +
                "    display: flex;\r\n                max-width: 1000px;\r\n                justify-content: s" +
                "pace-evenly;\r\n                margin: 0 auto;\r\n            }\r\n\r\n            .discretionar" +
                "y-link {\r\n                display: inline;\r\n            }\r\n\r\n            .discretionary" +
                "-request-name {\r\n                display: none;\r\n            }\r\n\r\n            .discretion" +
                "ary-table {\r\n                margin: 0 auto;\r\n                border-collapse: collapse;" +
                "\r\n                border: 1px solid black;\r\n                width: 1000px;\r\n            }" +
                "\r\n\r\n                .discretionary-table thead {\r\n                    color: white;\r\n    " +
                "                background-color: #2f7ec3;\r\n                }\r\n\r\n                .discret" +
                "ionary-table tbody td {\r\n                    border-bottom: 1px solid black;\r\n              " +
                "      padding: 5px;\r\n                }\r\n\r\n            .printed-discretionary-tables .disc" +
                "retionary-link {\r\n                display: none;\r\n            }\r\n\r\n            .printed-" +
                "discretionary-tables .discretionary-request-name {\r\n                display: inline;\r\n    " +
                "        }\r\n        </style>\r\n        <div id=\"divSubmitted\">\r\n            <table class=" +
                "\"discretionary-table\">\r\n                <thead>\r\n                    <tr>\r\n            " +
                "            <th colspan=\"8\">\r\n                            <span class=\"remove-for-wap\">\r\n   " +
                "                             Discretionary Funds Pending Review\r\n                            </span>\r\n                            <span class=\"remove-for-csbg\">\r\n          " +
                "                      Additional Funds Pending Review\r\n                            </span" +
                ">\r\n                        </th>\r\n                    </tr>\r\n                    <tr>\r" +
                "\n                        <th>Agency</th>\r\n                        <th>\r\n                       " +
                "     <span class=\"remove-for-wap\">PgmSpec</span>\r\n                            <span clas" +
                "s=\"remove-for-csbg\">Wx Program Manager</span>\r\n                        </th>\r\n            " +
                "            <th>Name</th>\r\n                        <th>PDF Versions</th>\r\n                 " +
                "       <th>Status</th>\r\n                        <th>Date<br/>Submitted</th>\r\n            " +
                "            <th>Request <br />Amount</th>\r\n                        <th>Processed<br /> Amount</t" +
                "h>\r\n                    </tr>\r\n                </thead>\r\n                <tbody id=\"tbodySu" +
                "bmitted\">\r\n                </tbody>\r\n            </table>\r\n            <br />\r\n       " +
                "     <br />\r\n            <table class=\"discretionary-table\">\r\n                <thead>\r\n  " +
                "                  <tr>\r\n                        <th colspan=\"6\">\r\n                           " +
                " <span class=\"remove-for-wap\">\r\n                                Discretionary Funds Process" +
                "ed\r\n                            </span>\r\n                            <span class=\"remov" +
                "e-for-csbg\">\r\n                                Additional Funds Processed\r\n                   " +
                "         </span>\r\n                        </th>\r\n                    </tr>\r\n               " +
                "     <tr>\r\n                        <th>Agency</th>\r\n                        <th>Name</th>" +
                "\r\n                        <th>PDF Versions</th>\r\n                        <th>Processor</t" +
                "h>\r\n                        <th>Request Amount</th>\r\n                        <th>Processed" +
                " Amount</th>\r\n                    </tr>\r\n                </thead>\r\n                <tbody i" +
                "d=\"tbodyProcessed\">\r\n                </tbody>\r\n            </table>\r\n        </div>" +
                "\r\n        <div id=\"divInProgress\" style=\"display: none\">\r\n            <table class=\"d" +
                "iscretionary-table\">\r\n                <thead>\r\n                    <tr>\r\n              " +
                "          <th colspan=\"6\">\r\n                            <span class=\"remove-for-wap\">\r\n  " +
                "                              Discretionary Funds - In Progress\r\n                           " +
                " </span>\r\n                            <span class=\"remove-for-csbg\">\r\n                   " +
                "             Additional Funds - In Progress\r\n                            </span>\r\n        " +
                "                </th>\r\n                    </tr>\r\n                    <tr>\r\n            " +
                "            <th>Agency</th>\r\n                        <th>Name</th>\r\n                       " +
                " <th>PDF Version</th>\r\n                        <th>Status</th>\r\n                        <th" +
                ">Request Amount</th>\r\n                        <th>Processed Amount</th>\r\n                 " +
                "   </tr>\r\n                </thead>\r\n                <tbody id=\"tbodyInProgress\">\r\n     " +
                "           </tbody>\r\n            </table>\r\n            <br />\r\n            <br />\r\n   " +
                "         <table class=\"discretionary-table\">\r\n                <thead>\r\n                   " +
                " <tr>\r\n                        <th colspan=\"6\">\r\n                            <span class=\"" +
                "remove-for-wap\">\r\n                                Discretionary DELETED\r\n                 " +
                "           </span>\r\n                            <span class=\"remove-for-csbg\">\r\n        " +
                "                        Additional Funds DELETED\r\n                            </span>\r\n   " +
                "                     </th>\r\n                    </tr>\r\n                    <tr>\r\n         " +
                "               <th>Agency</th>\r\n                        <th>Name</th>\r\n                    " +
                "    <th>PDF Version</th>\r\n                        <th>Status</th>\r\n                        " +
                "<th>Request Amount</th>\r\n                        <th>Processed Amount</th>\r\n              " +
                "      </tr>\r\n                </thead>\r\n                <tbody id=\"tbodyDeleted\">\r\n      " +
                "          </tbody>\r\n            </table>\r\n        </div>\r\n    </div>\r\n</div>\r\n");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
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
