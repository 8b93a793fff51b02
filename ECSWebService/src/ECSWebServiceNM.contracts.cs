/*
 * Defines the XML that a client exchanges with a document repository service over WCF. It has
 * plain data types (Credential, Property, Document), request types that all inherit the credential
 * from abstractRequest, response types, and one pair of wrapped message contracts per operation. A
 * caller fills a request object and places it in the operation's message as arg0. The
 * XmlSerializer writes its members in their Order values, base class members before derived ones,
 * and the answer is read back out of the response message's return field. Several operations share
 * one request and response type, so on the wire only the wrapper element tells them apart.
 */
namespace ECSWebService {
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    // Data and message contracts of ECSWebServiceNM. The operations use the XmlSerializer
    // (XmlSerializerFormat), so the types carry System.Xml.Serialization attributes in the
    // service namespace, with unqualified child elements; the messages are wrapped, named after
    // the operation, with the single part "arg0" in and "return" out.

    /// <summary>
    /// Who is calling and which repository the request works on.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class Credential {

        /// <summary>
        /// Order is set on every serialized member of these types because the XmlSerializer
        /// requires it on all or none of a class's elements once it is used. The values fix the
        /// element sequence the service expects, so inserting or moving a member means renumbering
        /// the ones after it.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string clientName { get; set; }

        /// <summary>
        /// clientName, appUserID and repoName travel as plain strings in every request. A null one
        /// is left out of the XML rather than sent empty, because the XmlSerializer omits null
        /// reference members that are not marked nullable.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string appUserID { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string repoName { get; set; }
    }

    /// <summary>
    /// A named, typed value attached to a document; a property definition leaves value empty.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class Property {

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string name { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=1)]
        public PropertyType type { get; set; }

        /// <summary>
        /// value is always text on the wire, whatever type says. These contracts do no conversion,
        /// so turning it into or out of a typed value is up to the code that fills or reads the
        /// Property.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string value { get; set; }
    }

    /// <summary>
    /// A stored document: its id, where and as what it is filed, its content and its properties.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class Document {

        /// <summary>
        /// Every member here is a string or an array and none is checked on the way out. An empty
        /// docID is sent as an empty element, while a null one is not written at all.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string docID { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string filename { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string docTitle { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=3)]
        public string path { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=4)]
        public string docClass { get; set; }

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=5)]
        public string mimeType { get; set; }

        /// <summary>
        /// DataType base64Binary makes the serializer write the bytes as base64 text inside the
        /// element, so the payload grows by about a third over the raw size. A null array writes no
        /// content element, and reading a document without one leaves content null.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, DataType="base64Binary", Order=6)]
        public byte[] content { get; set; }

        /// <summary>
        /// The array is unwrapped: each Property becomes its own repeated properties element
        /// directly inside the document, with no container element around them. Items keep their
        /// array order.
        /// </summary>
        [XmlElement("properties", Form=XmlSchemaForm.Unqualified, Order=7)]
        public Property[] properties { get; set; }
    }

    /// <summary>
    /// Base of every request: each one carries the caller's credential.
    /// </summary>
    [XmlInclude(typeof(SubmitRequest))]
    [XmlInclude(typeof(QueryRequest))]
    [XmlInclude(typeof(DocumentRequest))]
    [XmlInclude(typeof(BatchSubmitRequest))]
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public abstract class abstractRequest {

        /// <summary>
        /// credential is written first in every request, and each subclass numbers its own members
        /// from 1 because base class members are serialized before derived ones. The XmlInclude
        /// list on this class names each subclass. A new request type must be added there, or the
        /// serializer rejects it when it is written through an abstractRequest-typed member.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public Credential credential { get; set; }
    }

    /// <summary>
    /// One document to store (upload, checkIn) or whose properties change (updateProperties).
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class SubmitRequest : abstractRequest {

        /// <summary>
        /// The same SubmitRequest is sent by upload, updateProperties and checkIn. Nothing inside
        /// the request says which of them runs; only the message class it is placed in decides
        /// that.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=1)]
        public Document document { get; set; }
    }

    /// <summary>
    /// Several documents to store at once.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class BatchSubmitRequest : abstractRequest {

        /// <summary>
        /// As with Document.properties, each document becomes a repeated documents element with no
        /// wrapper, in array order.
        /// </summary>
        [XmlElement("documents", Form=XmlSchemaForm.Unqualified, Order=1)]
        public Document[] documents { get; set; }
    }

    /// <summary>
    /// A query (a predicate over document properties) and an optional limit on the results; the
    /// limit is sent only when limitSpecified is true.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class QueryRequest : abstractRequest {

        /// <summary>
        /// query is sent as free text. These types apply no parsing or checking, only the XML
        /// escaping that the serializer gives any string. The same QueryRequest type serves all six
        /// query-style operations.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string query { get; set; }

        /// <summary>
        /// Because limit is an int, its default 0 cannot be told apart from a real zero, so it is
        /// written only when limitSpecified is true. For example, limit = 50 with limitSpecified =
        /// true sends 50, while limit = 50 alone sends no limit element.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=2)]
        public int limit { get; set; }

        /// <summary>
        /// XmlIgnore keeps the flag itself off the wire. The serializer recognises the
        /// memberSpecified name pattern, checks the flag before writing limit, and sets it to true
        /// when a limit element is read.
        /// </summary>
        [XmlIgnore]
        public bool limitSpecified { get; set; }
    }

    /// <summary>
    /// Names one stored document by its id.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class DocumentRequest : abstractRequest {

        /// <summary>
        /// docGUID is a plain string with no format check here. The same DocumentRequest is sent by
        /// delete, getProperties, retrieve, checkOut and cancelCheckOut.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string docGUID { get; set; }
    }

    /// <summary>
    /// Answer to upload, updateProperties and checkIn: the id of the stored document.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class SubmitResponse {

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string docID { get; set; }
    }

    /// <summary>
    /// Answer to uploadBatch: the ids of the stored documents, in the order they were sent.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class BatchSubmitResponse {

        /// <summary>
        /// Each id is its own repeated docIDs element with no container, so an answer with no ids
        /// carries no docIDs elements at all.
        /// </summary>
        [XmlElement("docIDs", Form=XmlSchemaForm.Unqualified, Order=0)]
        public string[] docIDs { get; set; }
    }

    /// <summary>
    /// Answer about one document: with its content for retrieve and checkOut, without it for
    /// getProperties, delete and cancelCheckOut.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class DocumentResponse {

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public Document document { get; set; }
    }

    /// <summary>
    /// Answer to a query: the matching documents (search, retrieveWhere), or names
    /// (getRepositoryNames, getClassNames, getFolderNames), or property definitions
    /// (getPropertyDefinitions).
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class QueryResponse {

        /// <summary>
        /// All three arrays sit on one type, each unwrapped like Document.properties. A caller
        /// should read the one that matches the operation it called and not assume the others are
        /// filled.
        /// </summary>
        [XmlElement("queryResults", Form=XmlSchemaForm.Unqualified, Order=0)]
        public Document[] queryResults { get; set; }

        [XmlElement("names", Form=XmlSchemaForm.Unqualified, Order=1)]
        public string[] names { get; set; }

        [XmlElement("propertyDefinitions", Form=XmlSchemaForm.Unqualified, Order=2)]
        public Property[] propertyDefinitions { get; set; }
    }

    /// <summary>
    /// Detail of the ECSException fault every operation may answer with.
    /// </summary>
    [XmlType(Namespace="http://services.web.ecs.example/")]
    public class ECSException {

        [XmlElement(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string message { get; set; }
    }

    [MessageContract(WrapperName="getRepositoryNames", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getRepositoryNamesRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryRequest arg0;
    }

    [MessageContract(WrapperName="getRepositoryNamesResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getRepositoryNamesResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryResponse @return;
    }

    /// <summary>
    /// upload, updateProperties and checkIn all carry a SubmitRequest and answer with a
    /// SubmitResponse. Picking the wrong message class sends the same document to a different
    /// operation without any type error.
    /// </summary>
    [MessageContract(WrapperName="upload", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class uploadRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubmitRequest arg0;
    }

    [MessageContract(WrapperName="uploadResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class uploadResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubmitResponse @return;
    }

    /// <summary>
    /// delete takes the same DocumentRequest as retrieve, getProperties, checkOut and
    /// cancelCheckOut. Choosing this message class rather than one of those is what decides that
    /// the document is removed rather than read.
    /// </summary>
    [MessageContract(WrapperName="delete", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class deleteRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentRequest arg0;
    }

    [MessageContract(WrapperName="deleteResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class deleteResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentResponse @return;
    }

    /// <summary>
    /// search and retrieveWhere take the same QueryRequest and return the same QueryResponse, so
    /// the limit and limitSpecified rules apply to both.
    /// </summary>
    [MessageContract(WrapperName="search", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class searchRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryRequest arg0;
    }

    [MessageContract(WrapperName="searchResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class searchResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryResponse @return;
    }

    [MessageContract(WrapperName="updateProperties", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class updatePropertiesRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubmitRequest arg0;
    }

    [MessageContract(WrapperName="updatePropertiesResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class updatePropertiesResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubmitResponse @return;
    }

    [MessageContract(WrapperName="getClassNames", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getClassNamesRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryRequest arg0;
    }

    [MessageContract(WrapperName="getClassNamesResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getClassNamesResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryResponse @return;
    }

    /// <summary>
    /// uploadBatch is the only operation that takes a BatchSubmitRequest. Both its documents array
    /// and the docIDs array it returns are unwrapped repeated elements.
    /// </summary>
    [MessageContract(WrapperName="uploadBatch", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class uploadBatchRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public BatchSubmitRequest arg0;
    }

    [MessageContract(WrapperName="uploadBatchResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class uploadBatchResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public BatchSubmitResponse @return;
    }

    [MessageContract(WrapperName="getProperties", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getPropertiesRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentRequest arg0;
    }

    [MessageContract(WrapperName="getPropertiesResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getPropertiesResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentResponse @return;
    }

    [MessageContract(WrapperName="retrieveWhere", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class retrieveWhereRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryRequest arg0;
    }

    [MessageContract(WrapperName="retrieveWhereResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class retrieveWhereResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryResponse @return;
    }

    [MessageContract(WrapperName="getPropertyDefinitions", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getPropertyDefinitionsRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryRequest arg0;
    }

    [MessageContract(WrapperName="getPropertyDefinitionsResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getPropertyDefinitionsResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryResponse @return;
    }

    /// <summary>
    /// checkIn takes a SubmitRequest, while checkOut and cancelCheckOut take a DocumentRequest. Of
    /// the three, only checkIn sends a document, whereas the other two name one by id.
    /// </summary>
    [MessageContract(WrapperName="checkIn", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class checkInRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubmitRequest arg0;
    }

    [MessageContract(WrapperName="checkInResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class checkInResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public SubmitResponse @return;
    }

    [MessageContract(WrapperName="retrieve", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class retrieveRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentRequest arg0;
    }

    [MessageContract(WrapperName="retrieveResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class retrieveResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentResponse @return;
    }

    [MessageContract(WrapperName="checkOut", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class checkOutRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentRequest arg0;
    }

    [MessageContract(WrapperName="checkOutResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class checkOutResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentResponse @return;
    }

    [MessageContract(WrapperName="getFolderNames", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getFolderNamesRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryRequest arg0;
    }

    [MessageContract(WrapperName="getFolderNamesResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class getFolderNamesResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public QueryResponse @return;
    }

    /// <summary>
    /// cancelCheckOut has exactly the same request and response shapes as checkOut. As everywhere
    /// in this namespace, WrapperName is the only thing that separates the two on the wire.
    /// </summary>
    [MessageContract(WrapperName="cancelCheckOut", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class cancelCheckOutRequest {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentRequest arg0;
    }

    [MessageContract(WrapperName="cancelCheckOutResponse", WrapperNamespace="http://services.web.ecs.example/", IsWrapped=true)]
    public class cancelCheckOutResponse {
        [MessageBodyMember(Namespace="http://services.web.ecs.example/", Order=0)]
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DocumentResponse @return;
    }
}
