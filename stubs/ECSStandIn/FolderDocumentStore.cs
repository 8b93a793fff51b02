// Stand-in for the ECS document store: the ECSWebServiceNM operations over a folder.

namespace ECSStandIn {
    using System.ServiceModel;
    using System.Xml.Serialization;
    using ECSWebService;

    /// <summary>
    /// Each repository (the credential's repoName) is a subfolder of the root; each document in it
    /// is two files named after its id: id.xml (its description and properties, a serialized
    /// Document without content) and id.bin (its content). Every answer that fails is an
    /// ECSException fault.
    /// </summary>
    public class FolderDocumentStore : ECSWebServiceNM {

        private static readonly XmlSerializer DocumentXml = new XmlSerializer(typeof(Document));

        private readonly string _root;

        // One operation at a time, so readers never see a half-written document.
        private readonly object _lock = new object();

        public FolderDocumentStore(string root) {
            _root = Path.GetFullPath(root);
            Directory.CreateDirectory(_root);
        }

        public Task<getRepositoryNamesResponse> getRepositoryNamesAsync(getRepositoryNamesRequest request) {
            return Run(() => new getRepositoryNamesResponse {
                @return = new QueryResponse {
                    names = Directory.GetDirectories(_root).Select(Path.GetFileName).Order(StringComparer.Ordinal).ToArray()
                }
            });
        }

        public Task<uploadResponse> uploadAsync(uploadRequest request) {
            return Run(() => new uploadResponse {
                @return = new SubmitResponse { docID = Store(Repository(request.arg0, create: true), request.arg0.document) }
            });
        }

        public Task<uploadBatchResponse> uploadBatchAsync(uploadBatchRequest request) {
            return Run(() => {
                string folder = Repository(request.arg0, create: true);
                Document[] documents = request.arg0.documents ?? throw Fault("No documents given.");
                return new uploadBatchResponse {
                    @return = new BatchSubmitResponse { docIDs = documents.Select(d => Store(folder, d)).ToArray() }
                };
            });
        }

        public Task<retrieveResponse> retrieveAsync(retrieveRequest request) {
            return Run(() => new retrieveResponse {
                @return = new DocumentResponse { document = Load(Find(request.arg0, request.arg0?.docGUID), withContent: true) }
            });
        }

        public Task<getPropertiesResponse> getPropertiesAsync(getPropertiesRequest request) {
            return Run(() => new getPropertiesResponse {
                @return = new DocumentResponse { document = Load(Find(request.arg0, request.arg0?.docGUID), withContent: false) }
            });
        }

        public Task<deleteResponse> deleteAsync(deleteRequest request) {
            return Run(() => {
                string file = Find(request.arg0, request.arg0?.docGUID);
                Document doc = Load(file, withContent: false);
                File.Delete(file + ".bin");
                File.Delete(file + ".xml");
                return new deleteResponse { @return = new DocumentResponse { document = doc } };
            });
        }

        public Task<updatePropertiesResponse> updatePropertiesAsync(updatePropertiesRequest request) {
            return Run(() => {
                Document changes = request.arg0?.document ?? throw Fault("No document given.");
                string file = Find(request.arg0, changes.docID);
                Document doc = Load(file, withContent: false);
                Merge(doc, changes);
                Save(file, doc, withContent: false);
                return new updatePropertiesResponse { @return = new SubmitResponse { docID = doc.docID } };
            });
        }

        public Task<checkOutResponse> checkOutAsync(checkOutRequest request) {
            return Run(() => {
                string file = Find(request.arg0, request.arg0?.docGUID);
                Document doc = Load(file, withContent: true);
                string user = User(request.arg0);
                string holder = Value(doc, ECSWebServiceAdaptor.CHECKED_OUT_BY);
                if (holder != null && holder != user) {
                    throw Fault($"Document {doc.docID} is checked out by {holder}.");
                }
                SetProperty(doc, new Property { name = ECSWebServiceAdaptor.CHECKED_OUT_BY, type = PropertyType.STRING, value = user });
                Save(file, doc, withContent: false);
                return new checkOutResponse { @return = new DocumentResponse { document = doc } };
            });
        }

        public Task<checkInResponse> checkInAsync(checkInRequest request) {
            return Run(() => {
                Document changes = request.arg0?.document ?? throw Fault("No document given.");
                string file = Find(request.arg0, changes.docID);
                Document doc = Load(file, withContent: false);
                EndCheckOut(doc, User(request.arg0));
                Merge(doc, changes);
                doc.content = changes.content;
                Save(file, doc, withContent: changes.content != null);
                return new checkInResponse { @return = new SubmitResponse { docID = doc.docID } };
            });
        }

        public Task<cancelCheckOutResponse> cancelCheckOutAsync(cancelCheckOutRequest request) {
            return Run(() => {
                string file = Find(request.arg0, request.arg0?.docGUID);
                Document doc = Load(file, withContent: false);
                EndCheckOut(doc, User(request.arg0));
                Save(file, doc, withContent: false);
                return new cancelCheckOutResponse { @return = new DocumentResponse { document = doc } };
            });
        }

        public Task<searchResponse> searchAsync(searchRequest request) {
            return Run(() => new searchResponse {
                @return = new QueryResponse { queryResults = Query(request.arg0, withContent: false).ToArray() }
            });
        }

        public Task<retrieveWhereResponse> retrieveWhereAsync(retrieveWhereRequest request) {
            return Run(() => new retrieveWhereResponse {
                @return = new QueryResponse { queryResults = Query(request.arg0, withContent: true).ToArray() }
            });
        }

        // The name lists and the property definitions are taken from the documents the query
        // matches (all of them when the query is empty).
        public Task<getClassNamesResponse> getClassNamesAsync(getClassNamesRequest request) {
            return Run(() => new getClassNamesResponse {
                @return = new QueryResponse { names = Names(Query(request.arg0, withContent: false).Select(d => d.docClass)) }
            });
        }

        public Task<getFolderNamesResponse> getFolderNamesAsync(getFolderNamesRequest request) {
            return Run(() => new getFolderNamesResponse {
                @return = new QueryResponse { names = Names(Query(request.arg0, withContent: false).Select(d => d.path)) }
            });
        }

        public Task<getPropertyDefinitionsResponse> getPropertyDefinitionsAsync(getPropertyDefinitionsRequest request) {
            return Run(() => new getPropertyDefinitionsResponse {
                @return = new QueryResponse {
                    propertyDefinitions = Query(request.arg0, withContent: false)
                        .SelectMany(d => d.properties ?? Array.Empty<Property>())
                        .GroupBy(p => p.name, StringComparer.OrdinalIgnoreCase)
                        .OrderBy(g => g.Key, StringComparer.Ordinal)
                        .Select(g => new Property { name = g.Key, type = g.First().type })
                        .ToArray()
                }
            });
        }

        /// <summary>
        /// The value of a document's property; the adaptor's cmis:* names and DocumentTitle name
        /// the document's own fields. Null when the document has no such property.
        /// </summary>
        public static string Value(Document doc, string name) {
            switch (name) {
                case ECSWebServiceAdaptor.OBJECT_ID: return doc.docID;
                case ECSWebServiceAdaptor.NAME:
                case ECSWebServiceAdaptor.FILESTREAM_NAME: return doc.filename;
                case ECSWebServiceAdaptor.DOC_TITLE: return doc.docTitle;
                case ECSWebServiceAdaptor.OBJECT_TYPE_ID: return doc.docClass;
                case ECSWebServiceAdaptor.FILE_MIME_TYPE: return doc.mimeType;
            }
            return doc.properties?.FirstOrDefault(p => string.Equals(p.name, name, StringComparison.OrdinalIgnoreCase))?.value;
        }

        private Task<T> Run<T>(Func<T> operation) {
            try {
                lock (_lock) {
                    return Task.FromResult(operation());
                }
            }
            catch (FaultException e) {
                return Task.FromException<T>(e);
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or InvalidOperationException) {
                return Task.FromException<T>(Fault(e.Message));
            }
        }

        private static FaultException<ECSException> Fault(string message) {
            return new FaultException<ECSException>(new ECSException { message = message }, new FaultReason(message));
        }

        /// <summary>
        /// The folder of the request's repository; made when asked to.
        /// </summary>
        private string Repository(abstractRequest request, bool create = false) {
            string name = request?.credential?.repoName;
            if (string.IsNullOrWhiteSpace(name) || name == "." || name == ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) {
                throw Fault($"Invalid repository name '{name}'.");
            }
            string folder = Path.Combine(_root, name);
            if (create) {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        /// <summary>
        /// The path (without extension) of a stored document's files.
        /// </summary>
        private string Find(abstractRequest request, string docID) {
            string folder = Repository(request);
            if (!Guid.TryParse(docID, out Guid id) || !File.Exists(Path.Combine(folder, id.ToString("D") + ".xml"))) {
                throw Fault($"Unknown document '{docID}'.");
            }
            return Path.Combine(folder, id.ToString("D"));
        }

        private string Store(string folder, Document doc) {
            if (doc == null) {
                throw Fault("No document given.");
            }
            doc.docID = Guid.NewGuid().ToString("D");
            doc.content ??= Array.Empty<byte>();
            Save(Path.Combine(folder, doc.docID), doc, withContent: true);
            return doc.docID;
        }

        private static Document Load(string file, bool withContent) {
            Document doc;
            using (var stream = File.OpenRead(file + ".xml")) {
                doc = (Document)DocumentXml.Deserialize(stream);
            }
            if (withContent) {
                doc.content = File.ReadAllBytes(file + ".bin");
            }
            return doc;
        }

        private static void Save(string file, Document doc, bool withContent) {
            byte[] content = doc.content;
            if (withContent) {
                File.WriteAllBytes(file + ".bin", content);
            }
            doc.content = null;
            try {
                using var stream = File.Create(file + ".xml");
                DocumentXml.Serialize(stream, doc);
            }
            finally {
                doc.content = content;
            }
        }

        private IEnumerable<Document> Query(QueryRequest request, bool withContent) {
            string folder = Repository(request);
            Func<Document, bool> matches;
            try {
                matches = PropertyQuery.Parse(request.query);
            }
            catch (FormatException e) {
                throw Fault($"Invalid query '{request.query}': {e.Message}");
            }
            if (!Directory.Exists(folder)) {
                return Enumerable.Empty<Document>();
            }
            var found = Directory.GetFiles(folder, "*.xml")
                .Select(xml => Load(Path.ChangeExtension(xml, null), withContent))
                .Where(matches)
                .OrderBy(d => d.docID, StringComparer.Ordinal);
            return (request.limitSpecified && request.limit > 0 ? found.Take(request.limit) : found).ToList();
        }

        private static string[] Names(IEnumerable<string> names) {
            return names.Where(n => !string.IsNullOrEmpty(n)).Distinct().Order(StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Copies the fields the changes give and sets each of their properties.
        /// </summary>
        private static void Merge(Document doc, Document changes) {
            doc.filename = changes.filename ?? doc.filename;
            doc.docTitle = changes.docTitle ?? doc.docTitle;
            doc.path = changes.path ?? doc.path;
            doc.docClass = changes.docClass ?? doc.docClass;
            doc.mimeType = changes.mimeType ?? doc.mimeType;
            foreach (Property property in changes.properties ?? Array.Empty<Property>()) {
                SetProperty(doc, property);
            }
        }

        private static void SetProperty(Document doc, Property property) {
            doc.properties = (doc.properties ?? Array.Empty<Property>())
                .Where(p => !string.Equals(p.name, property.name, StringComparison.OrdinalIgnoreCase))
                .Append(property)
                .ToArray();
        }

        private static string User(abstractRequest request) {
            string user = request?.credential?.appUserID;
            return string.IsNullOrEmpty(user) ? throw Fault("The credential names no appUserID.") : user;
        }

        private static void EndCheckOut(Document doc, string user) {
            string holder = Value(doc, ECSWebServiceAdaptor.CHECKED_OUT_BY);
            if (holder != user) {
                throw Fault(holder == null
                    ? $"Document {doc.docID} is not checked out."
                    : $"Document {doc.docID} is checked out by {holder}.");
            }
            doc.properties = doc.properties
                .Where(p => !string.Equals(p.name, ECSWebServiceAdaptor.CHECKED_OUT_BY, StringComparison.OrdinalIgnoreCase))
                .ToArray();
        }
    }
}
