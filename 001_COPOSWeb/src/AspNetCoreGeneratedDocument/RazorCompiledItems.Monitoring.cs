// Registers the compiled paragraph list so that the view engine finds it at its path.
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Public_MonitoringParagraphsList), "mvc.1.0.view", "/Views/Public/MonitoringParagraphsList.cshtml")]
