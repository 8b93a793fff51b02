namespace ECSWebService {
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://services.web.ecs.example/", ConfigurationName="ECSWebService.ECSWebServiceNM")]
    public interface ECSWebServiceNM {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/getRepositoryNamesRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/getRepositoryNamesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/getRepositoryNames/Fault/ECSExceptio" +
            "n", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.getRepositoryNamesResponse> getRepositoryNamesAsync(ECSWebService.getRepositoryNamesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/uploadRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/uploadResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/upload/Fault/ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.uploadResponse> uploadAsync(ECSWebService.uploadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/deleteRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/deleteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/delete/Fault/ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.deleteResponse> deleteAsync(ECSWebService.deleteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/searchRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/searchResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/search/Fault/ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.searchResponse> searchAsync(ECSWebService.searchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/updatePropertiesRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/updatePropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/updateProperties/Fault/ECSExcepti" +
            "on", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.updatePropertiesResponse> updatePropertiesAsync(ECSWebService.updatePropertiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/getClassNamesRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/getClassNamesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/getClassNames/Fault/ECSExceptio" +
            "n", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.getClassNamesResponse> getClassNamesAsync(ECSWebService.getClassNamesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/uploadBatchRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/uploadBatchResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/uploadBatch/Fault/ECSException" +
            "", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.uploadBatchResponse> uploadBatchAsync(ECSWebService.uploadBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/getPropertiesRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/getPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/getProperties/Fault/ECSExceptio" +
            "n", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.getPropertiesResponse> getPropertiesAsync(ECSWebService.getPropertiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/retrieveWhereRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/retrieveWhereResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/retrieveWhere/Fault/ECSException" +
            "", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.retrieveWhereResponse> retrieveWhereAsync(ECSWebService.retrieveWhereRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/getPropertyDefinitionsRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/getPropertyDefinitionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/getPropertyDefinitions/Fault/" +
            "ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.getPropertyDefinitionsResponse> getPropertyDefinitionsAsync(ECSWebService.getPropertyDefinitionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/checkInRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/checkInResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/checkIn/Fault/ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.checkInResponse> checkInAsync(ECSWebService.checkInRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/retrieveRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/retrieveResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/retrieve/Fault/ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.retrieveResponse> retrieveAsync(ECSWebService.retrieveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/checkOutRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/checkOutResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/checkOut/Fault/ECSException", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.checkOutResponse> checkOutAsync(ECSWebService.checkOutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/getFolderNamesRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/getFolderNamesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/getFolderNames/Fault/ECSExceptio" +
            "n", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.getFolderNamesResponse> getFolderNamesAsync(ECSWebService.getFolderNamesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.web.ecs.example/ECSWebServiceNM/cancelCheckOutRequest", ReplyAction="http://services.web.ecs.example/ECSWebServiceNM/cancelCheckOutResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ECSException), Action="http://services.web.ecs.example/ECSWebServiceNM/cancelCheckOut/Fault/ECSExcepti" +
            "on", Name="ECSException")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(abstractRequest))]
        System.Threading.Tasks.Task<ECSWebService.cancelCheckOutResponse> cancelCheckOutAsync(ECSWebService.cancelCheckOutRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.web.ecs.example/")]
    public enum PropertyType {
        
        STRING,
        
        INTEGER,
        
        DECIMAL,
        
        BOOLEAN,
        
        DATETIME,
    }
}
