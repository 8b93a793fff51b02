// Stand-in for the ECS document store: a SoapCore host of ECSWebService's ECSWebServiceNM contract that
// keeps the documents in a folder. Serves https only, as the adaptor's BasicHttpsBinding needs.
//
// Settings (environment, appsettings.json or --NAME=value on the command line):
//   ECS_STORE_PATH  folder of the documents (default: ecs-store beside the program)
//   ECS_CERT_PEM    certificate for https, PEM file (default: Kestrel's own certificate settings)
//   ECS_KEY_PEM     its private key, PEM file
// The address comes from --urls, e.g. --urls https://127.0.0.1:5200

ECSStandIn.StandInApp.Create(args).Run();

namespace ECSStandIn {
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel.Channels;
    using System.Xml;
    using ECSWebService;
    using SoapCore;
    using SoapCore.Extensibility;

    public static class StandInApp {

        /// <summary>
        /// Where the contract is served: the path of the service's own address.
        /// </summary>
        public const string ServicePath = "/ECSWebService/ECSWebServiceNM";

        /// <summary>
        /// Builds the stand-in without starting it, so a test can also host it in-process.
        /// </summary>
        public static WebApplication Create(string[] args) {
            var builder = WebApplication.CreateBuilder(args);

            string certPem = builder.Configuration["ECS_CERT_PEM"];
            string keyPem = builder.Configuration["ECS_KEY_PEM"];
            builder.WebHost.ConfigureKestrel(kestrel => {
                // The adaptor allows documents of up to 1 GiB.
                kestrel.Limits.MaxRequestBodySize = 1073741824;
                if (!string.IsNullOrEmpty(certPem)) {
                    kestrel.ConfigureHttpsDefaults(https =>
                        https.ServerCertificate = X509Certificate2.CreateFromPemFile(certPem, keyPem));
                }
            });

            string storePath = builder.Configuration["ECS_STORE_PATH"];
            if (string.IsNullOrEmpty(storePath)) {
                storePath = Path.Combine(AppContext.BaseDirectory, "ecs-store");
            }

            builder.Services.AddSoapCore();
            builder.Services.AddSingleton<IFaultExceptionTransformer, EcsFaultTransformer>();
            builder.Services.AddSingleton<ECSWebServiceNM>(new FolderDocumentStore(storePath));

            var app = builder.Build();
            app.Logger.LogInformation("ECS stand-in keeps documents in {StorePath}", storePath);

            ((IApplicationBuilder)app).UseSoapEndpoint<ECSWebServiceNM>(ServicePath,
                new SoapEncoderOptions { MessageVersion = MessageVersion.Soap11, ReaderQuotas = XmlDictionaryReaderQuotas.Max },
                SoapSerializer.XmlSerializer);

            return app;
        }
    }
}
