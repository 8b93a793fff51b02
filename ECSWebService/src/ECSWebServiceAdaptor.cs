using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ECSWebService;

public class ECSWebServiceAdaptor
{
    /// <summary>
    /// Property names that can appear in document property lists.
    /// </summary>
    public const string NAME = "cmis:name";
    public const string DOC_TITLE = "DocumentTitle";
    public const string OBJECT_ID = "cmis:objectId";
    public const string OBJECT_TYPE_ID = "cmis:objectTypeId";
    public const string CHECKED_OUT_BY = "cmis:versionSeriesCheckedOutBy";
    public const string FILESTREAM_NAME = "cmis:contentFileStreamName";
    public const string FILE_MIME_TYPE = "cmis:contentStreamMimeType";

    /// <summary>
    /// Replaced with a client for the new address, keeping binding and credentials, whenever
    /// Endpoint is set.
    /// </summary>
    private ECSWebServiceNMClient? _service;

    /// <summary>
    /// Sent as the credential of every request, separate from the HTTP Basic user name and
    /// password.
    /// </summary>
    private Credential _credential;
    private string _endpointName;

    public string ClientName
    {
        get => _credential.clientName;
        set => _credential.clientName = value;
    }

    public string AppUserID
    {
        get => _credential.appUserID;
        set => _credential.appUserID = value;
    }

    public string? UserName
    {
        get => _service?.ClientCredentials.UserName.UserName;
        set
        {
            if (_service is not null)
            {
                _service.ClientCredentials.UserName.UserName = value;
            }
        }
    }

    public string? Password
    {
        get => _service?.ClientCredentials.UserName.Password;
        set
        {
            if (_service is not null)
            {
                _service.ClientCredentials.UserName.Password = value;
            }
        }
    }

    public string RepositoryName
    {
        get => _credential.repoName;
        set => _credential.repoName = value;
    }

    public string? Endpoint
    {
        get => _endpointName;
        set
        {
            _endpointName = "ECSWebServicePort";
            var binding = _service!.Endpoint.Binding;
            string? user = UserName;
            string? pass = Password;
            _service = new ECSWebServiceNMClient(binding, new EndpointAddress(value));
            UserName = user;
            Password = pass;
        }
    }

    public ECSWebServiceAdaptor(string clientName = "", string username = "", string password = "",
        string repoName = "", string endpointAddress = "")
    {
        string endpointName = getClientConnection();
        _endpointName = endpointName;

        // Allows messages of up to 1 GiB (2^30 bytes) and a one-hour send timeout, so large
        // document content can be uploaded or retrieved.
        var basicHttpBinding = new BasicHttpsBinding
        {
            MaxReceivedMessageSize = 1073741824,
            MaxBufferSize = 1073741824,
            SendTimeout = new TimeSpan(1, 0, 0)
        };

        // With no address given, the client's default address for its one endpoint is used.
        _service = new ECSWebServiceNMClient(basicHttpBinding, string.IsNullOrEmpty(endpointAddress)
            ? ECSWebServiceNMClient.GetDefaultEndpointAddress() : new EndpointAddress(endpointAddress));

        // The application user ID starts as the service user name and can be changed later through
        // AppUserID.
        _credential = new Credential
        {
            clientName = clientName,
            repoName = repoName,
            appUserID = username
        };

        // These setters write only when _service is not null, so they must run after the client is
        // created above.
        UserName = username;
        Password = password;
    }


    /// <summary>
    /// Uploads the document along with specified set of properties.
    /// </summary>
    /// <param name="filename">The filename of the document to be checked in.</param>
    /// <param name="path">The file path where the document will be checked-in. Use '/' for the root directory, for example: "/docs/sub_folder".</param>
    /// <param name="docTitle">The document title. Specify value if 'DocumentTitle' property is required. Specify value if 'DocumentTitle' property is required.</param>
    /// <param name="docClass">The name of the document class in ECM store.</param>
    /// <param name="mimetype">The mime-type of the document.</param>
    /// <param name="data">The binary or text stream data of the document.</param>
    /// <param name="properties">The set of properties and values that needs to be attached with the document at check-in.</param>
    /// <returns></returns>        
    public async Task<string> upload(string filename, string path, string docTitle, string docClass, string mimetype,
        byte[] data, IList<Property> properties)
    {
        // A null or empty title falls back to the filename.
        var doc = new Document
        {
            filename = filename,
            docTitle = String.IsNullOrEmpty(docTitle) ? filename : docTitle,
            path = path,
            docClass = docClass,
            mimeType = mimetype,
            content = data,
            properties = properties.ToArray()
        };

        var request = new SubmitRequest
        {
            credential = _credential,
            document = doc
        };

        Task<uploadResponse> response;
        // The header can only be attached while this scope makes OperationContext.Current valid,
        // so the call is started inside it. It is awaited only after the scope is disposed,
        // because a scope must be disposed on the thread that created it.
        using (new OperationContextScope(_service.InnerChannel))
        {
            _ConfigureAuthorizationHeader();
            response = _service.uploadAsync(request);
        }

        // Returns the ID the repository assigned to the stored document.
        return (await response).@return.docID;
    }

    /// <summary>
    /// Deletes the specified document from the repository.
    /// </summary>
    /// <param name="docID">The id of the document to be deleted from the repository.</param>
    /// <returns></returns>
    public async Task delete(string docID)
    {
        var request = new DocumentRequest
        {
            credential = _credential,
            docGUID = docID
        };

        Task<deleteResponse> response;
        using (new OperationContextScope(_service.InnerChannel))
        {
            _ConfigureAuthorizationHeader();
            response = _service.deleteAsync(request);
        }

        await response;
    }

    /// <summary>
    /// Searches the repository for document objects that match the specified SQL predicate.
    /// </summary>
    /// <param name="sqlPredicate">The SQL query to search for document objects</param>
    /// <param name="limit">The maximum no. of search results required.</param>
    /// <returns></returns>
    public async Task<Document[]> search(string sqlPredicate, int limit = -1)
    {
        // A limit of zero or less leaves limitSpecified false, so no limit is sent; the default of
        // -1 does this.
        var request = new QueryRequest
        {
            credential = _credential,
            query = sqlPredicate,
            limit = limit,
            limitSpecified = limit > 0
        };

        Task<searchResponse>? response;

        using (new OperationContextScope(_service.InnerChannel))
        {
            _ConfigureAuthorizationHeader();
            response = _service.searchAsync(request);
        }

        var res = await response;
        // A reply with no results is turned into an empty array, so callers never receive null.
        if (res.@return.queryResults == null)
        {
            res.@return.queryResults = new Document[]{};
        }
        
        return res.@return.queryResults;
    }

    /// <summary>
    /// Retrieves the content of the specified document.
    /// </summary>
    /// <param name="docID">The id of the document to be retrieved.</param>
    /// <returns></returns>
    public async Task<byte[]> retrieve(string docID)
    {
        var request = new DocumentRequest
        {
            credential = _credential,
            docGUID = docID
        };

        Task<retrieveResponse> response;
        using (new OperationContextScope(_service.InnerChannel))
        {
            _ConfigureAuthorizationHeader();
            response = _service.retrieveAsync(request);
        }

        var doc = (await response).@return.document;

        return doc.content;
    }

    private void _ConfigureAuthorizationHeader()
    {
        // The header carries the current UserName and Password as "name:password" in Base64; for
        // example "u:p" becomes "Basic dTpw".
        string credentials = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(
            this.UserName + ":" + this.Password));

        var httpRequestProperty = new HttpRequestMessageProperty();
        httpRequestProperty.Headers["Authorization"] = credentials;

        // OperationContext.Current is set only inside an OperationContextScope, so call this only
        // from within one, before the service call starts.
        OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] =
            httpRequestProperty;
    }

    /// <summary>
    /// Returns the given name, or "ECSWebServicePort" when none is passed.
    /// </summary>
    private string getClientConnection(string? name = null)
    {
        if (name != null)
            return name;

        return "ECSWebServicePort";
    }
}
