namespace Einvoice.WebActivationService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EActivateRetVal", Namespace="http://tempuri.org/")]
    public enum EActivateRetVal {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ok,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServerError,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotParseRegistrationCode,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidProductKey,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProductKeyAlreadyUsed,
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivationType", Namespace="http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ActivationType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unlimited,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PC,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PTTAddress,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IMEI,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IMSI,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Certificate,
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivateValue", Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public partial class ActivateValue : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private Einvoice.WebActivationService.EActivateRetVal ReturnValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActivationCodeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public Einvoice.WebActivationService.EActivateRetVal ReturnValue {
            get {
                return this.ReturnValueField;
            }
            set {
                this.ReturnValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string ActivationCode {
            get {
                return this.ActivationCodeField;
            }
            set {
                this.ActivationCodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebActivationService.ActivationSoap")]
    public interface ActivationSoap {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GenerateProductKey", ReplyAction="*")]
        Einvoice.WebActivationService.GenerateProductKeyResponse GenerateProductKey(Einvoice.WebActivationService.GenerateProductKeyRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerifyProductKey", ReplyAction="*")]
        Einvoice.WebActivationService.VerifyProductKeyResponse VerifyProductKey(Einvoice.WebActivationService.VerifyProductKeyRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Activate", ReplyAction="*")]
        Einvoice.WebActivationService.ActivateResponse Activate(Einvoice.WebActivationService.ActivateRequest request);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class VerifyProductKeyRequestBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string productKey;
        
        /// <remarks/>
        public VerifyProductKeyRequestBody() {
        }
        
        /// <remarks/>
        public VerifyProductKeyRequestBody(string productKey) {
            this.productKey = productKey;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class VerifyProductKeyResponseBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool VerifyProductKeyResult;
        
        /// <remarks/>
        public VerifyProductKeyResponseBody() {
        }
        
        /// <remarks/>
        public VerifyProductKeyResponseBody(bool VerifyProductKeyResult) {
            this.VerifyProductKeyResult = VerifyProductKeyResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ActivateRequestBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string regCode;
        
        /// <remarks/>
        public ActivateRequestBody() {
        }
        
        /// <remarks/>
        public ActivateRequestBody(string regCode) {
            this.regCode = regCode;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ActivateResponseBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Einvoice.WebActivationService.ActivateValue ActivateResult;
        
        /// <remarks/>
        public ActivateResponseBody() {
        }
        
        /// <remarks/>
        public ActivateResponseBody(Einvoice.WebActivationService.ActivateValue ActivateResult) {
            this.ActivateResult = ActivateResult;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GenerateProductKeyRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerateProductKey", Namespace="http://tempuri.org/", Order=0)]
        public Einvoice.WebActivationService.GenerateProductKeyRequestBody Body;
        
        /// <remarks/>
        public GenerateProductKeyRequest() {
        }
        
        /// <remarks/>
        public GenerateProductKeyRequest(Einvoice.WebActivationService.GenerateProductKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GenerateProductKeyRequestBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int productId;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public Einvoice.WebActivationService.ActivationType activationType;
        
        /// <remarks/>
        public GenerateProductKeyRequestBody() {
        }
        
        /// <remarks/>
        public GenerateProductKeyRequestBody(int productId, Einvoice.WebActivationService.ActivationType activationType) {
            this.productId = productId;
            this.activationType = activationType;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GenerateProductKeyResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerateProductKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public Einvoice.WebActivationService.GenerateProductKeyResponseBody Body;
        
        /// <remarks/>
        public GenerateProductKeyResponse() {
        }
        
        /// <remarks/>
        public GenerateProductKeyResponse(Einvoice.WebActivationService.GenerateProductKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GenerateProductKeyResponseBody {
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GenerateProductKeyResult;
        
        /// <remarks/>
        public GenerateProductKeyResponseBody() {
        }
        
        /// <remarks/>
        public GenerateProductKeyResponseBody(string GenerateProductKeyResult) {
            this.GenerateProductKeyResult = GenerateProductKeyResult;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class VerifyProductKeyRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="VerifyProductKey", Namespace="http://tempuri.org/", Order=0)]
        public Einvoice.WebActivationService.VerifyProductKeyRequestBody Body;
        
        /// <remarks/>
        public VerifyProductKeyRequest() {
        }
        
        /// <remarks/>
        public VerifyProductKeyRequest(Einvoice.WebActivationService.VerifyProductKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class VerifyProductKeyResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="VerifyProductKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public Einvoice.WebActivationService.VerifyProductKeyResponseBody Body;
        
        /// <remarks/>
        public VerifyProductKeyResponse() {
        }
        
        /// <remarks/>
        public VerifyProductKeyResponse(Einvoice.WebActivationService.VerifyProductKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ActivateRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Activate", Namespace="http://tempuri.org/", Order=0)]
        public Einvoice.WebActivationService.ActivateRequestBody Body;
        
        /// <remarks/>
        public ActivateRequest() {
        }
        
        /// <remarks/>
        public ActivateRequest(Einvoice.WebActivationService.ActivateRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ActivateResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActivateResponse", Namespace="http://tempuri.org/", Order=0)]
        public Einvoice.WebActivationService.ActivateResponseBody Body;
        
        /// <remarks/>
        public ActivateResponse() {
        }
        
        /// <remarks/>
        public ActivateResponse(Einvoice.WebActivationService.ActivateResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ActivationSoapChannel : Einvoice.WebActivationService.ActivationSoap, System.ServiceModel.IClientChannel {
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ActivationSoapClient : System.ServiceModel.ClientBase<Einvoice.WebActivationService.ActivationSoap>, Einvoice.WebActivationService.ActivationSoap {
        
        /// <remarks/>
        public ActivationSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Einvoice.WebActivationService.GenerateProductKeyResponse Einvoice.WebActivationService.ActivationSoap.GenerateProductKey(Einvoice.WebActivationService.GenerateProductKeyRequest request) {
            return base.Channel.GenerateProductKey(request);
        }
        
        /// <remarks/>
        public string GenerateProductKey(int productId, Einvoice.WebActivationService.ActivationType activationType) {
            Einvoice.WebActivationService.GenerateProductKeyRequest inValue = new Einvoice.WebActivationService.GenerateProductKeyRequest();
            inValue.Body = new Einvoice.WebActivationService.GenerateProductKeyRequestBody();
            inValue.Body.productId = productId;
            inValue.Body.activationType = activationType;
            Einvoice.WebActivationService.GenerateProductKeyResponse retVal = ((Einvoice.WebActivationService.ActivationSoap)(this)).GenerateProductKey(inValue);
            return retVal.Body.GenerateProductKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Einvoice.WebActivationService.VerifyProductKeyResponse Einvoice.WebActivationService.ActivationSoap.VerifyProductKey(Einvoice.WebActivationService.VerifyProductKeyRequest request) {
            return base.Channel.VerifyProductKey(request);
        }
        
        /// <remarks/>
        public bool VerifyProductKey(string productKey) {
            Einvoice.WebActivationService.VerifyProductKeyRequest inValue = new Einvoice.WebActivationService.VerifyProductKeyRequest();
            inValue.Body = new Einvoice.WebActivationService.VerifyProductKeyRequestBody();
            inValue.Body.productKey = productKey;
            Einvoice.WebActivationService.VerifyProductKeyResponse retVal = ((Einvoice.WebActivationService.ActivationSoap)(this)).VerifyProductKey(inValue);
            return retVal.Body.VerifyProductKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Einvoice.WebActivationService.ActivateResponse Einvoice.WebActivationService.ActivationSoap.Activate(Einvoice.WebActivationService.ActivateRequest request) {
            return base.Channel.Activate(request);
        }
        
        /// <remarks/>
        public Einvoice.WebActivationService.ActivateValue Activate(string regCode) {
            Einvoice.WebActivationService.ActivateRequest inValue = new Einvoice.WebActivationService.ActivateRequest();
            inValue.Body = new Einvoice.WebActivationService.ActivateRequestBody();
            inValue.Body.regCode = regCode;
            Einvoice.WebActivationService.ActivateResponse retVal = ((Einvoice.WebActivationService.ActivationSoap)(this)).Activate(inValue);
            return retVal.Body.ActivateResult;
        }
    }
}
