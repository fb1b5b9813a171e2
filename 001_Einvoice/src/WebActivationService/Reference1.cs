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
}
