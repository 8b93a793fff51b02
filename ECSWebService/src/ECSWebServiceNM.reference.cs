namespace ECSWebService {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    public class ECSWebServiceNMClient : System.ServiceModel.ClientBase<ECSWebServiceNM>, ECSWebServiceNM {
        
        public ECSWebServiceNMClient() : 
                base(GetDefaultBinding(), GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.ECSWebServiceNMPort.ToString();
        }
        
        public ECSWebServiceNMClient(EndpointConfiguration endpointConfiguration) : 
                base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ECSWebServiceNMClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ECSWebServiceNMClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ECSWebServiceNMClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.getRepositoryNamesResponse> ECSWebService.ECSWebServiceNM.getRepositoryNamesAsync(ECSWebService.getRepositoryNamesRequest request) {
            return base.Channel.getRepositoryNamesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.getRepositoryNamesResponse> getRepositoryNamesAsync(ECSWebService.QueryRequest arg0) {
            ECSWebService.getRepositoryNamesRequest inValue = new ECSWebService.getRepositoryNamesRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).getRepositoryNamesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.uploadResponse> ECSWebService.ECSWebServiceNM.uploadAsync(ECSWebService.uploadRequest request) {
            return base.Channel.uploadAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.uploadResponse> uploadAsync(ECSWebService.SubmitRequest arg0) {
            ECSWebService.uploadRequest inValue = new ECSWebService.uploadRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).uploadAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.deleteResponse> ECSWebService.ECSWebServiceNM.deleteAsync(ECSWebService.deleteRequest request) {
            return base.Channel.deleteAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.deleteResponse> deleteAsync(ECSWebService.DocumentRequest arg0) {
            ECSWebService.deleteRequest inValue = new ECSWebService.deleteRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).deleteAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.searchResponse> ECSWebService.ECSWebServiceNM.searchAsync(ECSWebService.searchRequest request) {
            return base.Channel.searchAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.searchResponse> searchAsync(ECSWebService.QueryRequest arg0) {
            ECSWebService.searchRequest inValue = new ECSWebService.searchRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).searchAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.updatePropertiesResponse> ECSWebService.ECSWebServiceNM.updatePropertiesAsync(ECSWebService.updatePropertiesRequest request) {
            return base.Channel.updatePropertiesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.updatePropertiesResponse> updatePropertiesAsync(ECSWebService.SubmitRequest arg0) {
            ECSWebService.updatePropertiesRequest inValue = new ECSWebService.updatePropertiesRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).updatePropertiesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.getClassNamesResponse> ECSWebService.ECSWebServiceNM.getClassNamesAsync(ECSWebService.getClassNamesRequest request) {
            return base.Channel.getClassNamesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.getClassNamesResponse> getClassNamesAsync(ECSWebService.QueryRequest arg0) {
            ECSWebService.getClassNamesRequest inValue = new ECSWebService.getClassNamesRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).getClassNamesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.uploadBatchResponse> ECSWebService.ECSWebServiceNM.uploadBatchAsync(ECSWebService.uploadBatchRequest request) {
            return base.Channel.uploadBatchAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.uploadBatchResponse> uploadBatchAsync(ECSWebService.BatchSubmitRequest arg0) {
            ECSWebService.uploadBatchRequest inValue = new ECSWebService.uploadBatchRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).uploadBatchAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.getPropertiesResponse> ECSWebService.ECSWebServiceNM.getPropertiesAsync(ECSWebService.getPropertiesRequest request) {
            return base.Channel.getPropertiesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.getPropertiesResponse> getPropertiesAsync(ECSWebService.DocumentRequest arg0) {
            ECSWebService.getPropertiesRequest inValue = new ECSWebService.getPropertiesRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).getPropertiesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.retrieveWhereResponse> ECSWebService.ECSWebServiceNM.retrieveWhereAsync(ECSWebService.retrieveWhereRequest request) {
            return base.Channel.retrieveWhereAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.retrieveWhereResponse> retrieveWhereAsync(ECSWebService.QueryRequest arg0) {
            ECSWebService.retrieveWhereRequest inValue = new ECSWebService.retrieveWhereRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).retrieveWhereAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.getPropertyDefinitionsResponse> ECSWebService.ECSWebServiceNM.getPropertyDefinitionsAsync(ECSWebService.getPropertyDefinitionsRequest request) {
            return base.Channel.getPropertyDefinitionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.getPropertyDefinitionsResponse> getPropertyDefinitionsAsync(ECSWebService.QueryRequest arg0) {
            ECSWebService.getPropertyDefinitionsRequest inValue = new ECSWebService.getPropertyDefinitionsRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).getPropertyDefinitionsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.checkInResponse> ECSWebService.ECSWebServiceNM.checkInAsync(ECSWebService.checkInRequest request) {
            return base.Channel.checkInAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.checkInResponse> checkInAsync(ECSWebService.SubmitRequest arg0) {
            ECSWebService.checkInRequest inValue = new ECSWebService.checkInRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).checkInAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.retrieveResponse> ECSWebService.ECSWebServiceNM.retrieveAsync(ECSWebService.retrieveRequest request) {
            return base.Channel.retrieveAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.retrieveResponse> retrieveAsync(ECSWebService.DocumentRequest arg0) {
            ECSWebService.retrieveRequest inValue = new ECSWebService.retrieveRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).retrieveAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.checkOutResponse> ECSWebService.ECSWebServiceNM.checkOutAsync(ECSWebService.checkOutRequest request) {
            return base.Channel.checkOutAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.checkOutResponse> checkOutAsync(ECSWebService.DocumentRequest arg0) {
            ECSWebService.checkOutRequest inValue = new ECSWebService.checkOutRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).checkOutAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.getFolderNamesResponse> ECSWebService.ECSWebServiceNM.getFolderNamesAsync(ECSWebService.getFolderNamesRequest request) {
            return base.Channel.getFolderNamesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.getFolderNamesResponse> getFolderNamesAsync(ECSWebService.QueryRequest arg0) {
            ECSWebService.getFolderNamesRequest inValue = new ECSWebService.getFolderNamesRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).getFolderNamesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ECSWebService.cancelCheckOutResponse> ECSWebService.ECSWebServiceNM.cancelCheckOutAsync(ECSWebService.cancelCheckOutRequest request) {
            return base.Channel.cancelCheckOutAsync(request);
        }
        
        public System.Threading.Tasks.Task<ECSWebService.cancelCheckOutResponse> cancelCheckOutAsync(ECSWebService.DocumentRequest arg0) {
            ECSWebService.cancelCheckOutRequest inValue = new ECSWebService.cancelCheckOutRequest();
            inValue.arg0 = arg0;
            return ((ECSWebService.ECSWebServiceNM)(this)).cancelCheckOutAsync(inValue);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ECSWebServiceNMPort)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ECSWebServiceNMPort)) {
                return new System.ServiceModel.EndpointAddress("https://203.0.113.10:8445/ECSWebService/ECSWebServiceNM");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return GetBindingForEndpoint(EndpointConfiguration.ECSWebServiceNMPort);
        }
        
        internal static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return GetEndpointAddress(EndpointConfiguration.ECSWebServiceNMPort);
        }
        
        public enum EndpointConfiguration {
            
            ECSWebServiceNMPort,
        }
    }
}
