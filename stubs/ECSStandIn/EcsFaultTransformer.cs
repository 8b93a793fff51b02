// Stand-in for the ECS document store: writes its faults as the contract declares them.

namespace ECSStandIn {
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml;
    using System.Xml.Serialization;
    using ECSWebService;
    using SoapCore;
    using SoapCore.Extensibility;

    /// <summary>
    /// Every operation declares the fault ECSException under the XmlSerializer, so its detail is
    /// an ECSException element in the service namespace. SoapCore would write the detail with the
    /// DataContractSerializer instead, which the client can't map to FaultException&lt;ECSException&gt;.
    /// </summary>
    public class EcsFaultTransformer : IFaultExceptionTransformer {

        public Message ProvideFault(Exception exception, MessageVersion messageVersion, Message requestMessage,
            ConcurrentXmlNamespaceLookup xmlNamespaceLookup) {
            ECSException detail = (exception as FaultException<ECSException>)?.Detail
                ?? new ECSException { message = exception.Message };
            return Message.CreateMessage(messageVersion, null, new FaultWriter(detail));
        }

        /// <summary>
        /// A SOAP 1.1 fault (the endpoint speaks SOAP 1.1, as BasicHttpsBinding does).
        /// </summary>
        private class FaultWriter : BodyWriter {

            private const string Envelope = "http://schemas.xmlsoap.org/soap/envelope/";

            private static readonly XmlSerializer DetailXml = new XmlSerializer(typeof(ECSException),
                new XmlRootAttribute("ECSException") { Namespace = "http://services.web.ecs.example/" });

            private readonly ECSException _detail;

            public FaultWriter(ECSException detail) : base(isBuffered: true) {
                _detail = detail;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer) {
                writer.WriteStartElement("s", "Fault", Envelope);
                writer.WriteStartElement("faultcode", "");
                writer.WriteQualifiedName("Server", Envelope);
                writer.WriteEndElement();
                writer.WriteElementString("faultstring", "", _detail.message ?? "ECSException");
                writer.WriteStartElement("detail", "");
                DetailXml.Serialize(writer, _detail);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
