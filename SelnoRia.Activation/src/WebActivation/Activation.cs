using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SelnoRia.Activation.WebActivation {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivationSoap", Namespace="http://tempuri.org/")]
    public class Activation : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GenerateProductKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerifyProductKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public Activation() {
            this.Url = global::SelnoRia.Activation.Properties.Settings.Default.SelnoRia_Activation_WebActivation1_Activation;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(this.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GenerateProductKeyCompletedEventHandler GenerateProductKeyCompleted;
        
        public event VerifyProductKeyCompletedEventHandler VerifyProductKeyCompleted;
        
        public event ActivateCompletedEventHandler ActivateCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GenerateProductKey", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GenerateProductKey(int productId, ActivationType activationType) {
            object[] results = this.Invoke("GenerateProductKey", new object[] {
                        productId,
                        activationType});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateProductKey(int productId, ActivationType activationType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateProductKey", new object[] {
                        productId,
                        activationType}, callback, asyncState);
        }
        
        public string EndGenerateProductKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GenerateProductKeyAsync(int productId, ActivationType activationType) {
            this.GenerateProductKeyAsync(productId, activationType, null);
        }
        
        public void GenerateProductKeyAsync(int productId, ActivationType activationType, object userState) {
            if ((this.GenerateProductKeyOperationCompleted == null)) {
                this.GenerateProductKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenerateProductKeyOperationCompleted);
            }
            this.InvokeAsync("GenerateProductKey", new object[] {
                        productId,
                        activationType}, this.GenerateProductKeyOperationCompleted, userState);
        }
        
        private void OnGenerateProductKeyOperationCompleted(object arg) {
            if ((this.GenerateProductKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenerateProductKeyCompleted(this, new GenerateProductKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/VerifyProductKey", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VerifyProductKey(string productKey) {
            object[] results = this.Invoke("VerifyProductKey", new object[] {
                        productKey});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginVerifyProductKey(string productKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VerifyProductKey", new object[] {
                        productKey}, callback, asyncState);
        }
        
        public bool EndVerifyProductKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void VerifyProductKeyAsync(string productKey) {
            this.VerifyProductKeyAsync(productKey, null);
        }
        
        public void VerifyProductKeyAsync(string productKey, object userState) {
            if ((this.VerifyProductKeyOperationCompleted == null)) {
                this.VerifyProductKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerifyProductKeyOperationCompleted);
            }
            this.InvokeAsync("VerifyProductKey", new object[] {
                        productKey}, this.VerifyProductKeyOperationCompleted, userState);
        }
        
        private void OnVerifyProductKeyOperationCompleted(object arg) {
            if ((this.VerifyProductKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerifyProductKeyCompleted(this, new VerifyProductKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Activate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActivateValue Activate(string regCode) {
            object[] results = this.Invoke("Activate", new object[] {
                        regCode});
            return ((ActivateValue)(results[0]));
        }
        
        public System.IAsyncResult BeginActivate(string regCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Activate", new object[] {
                        regCode}, callback, asyncState);
        }
        
        public ActivateValue EndActivate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ActivateValue)(results[0]));
        }
        
        public void ActivateAsync(string regCode) {
            this.ActivateAsync(regCode, null);
        }
        
        public void ActivateAsync(string regCode, object userState) {
            if ((this.ActivateOperationCompleted == null)) {
                this.ActivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateOperationCompleted);
            }
            this.InvokeAsync("Activate", new object[] {
                        regCode}, this.ActivateOperationCompleted, userState);
        }
        
        private void OnActivateOperationCompleted(object arg) {
            if ((this.ActivateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateCompleted(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ActivateValue {
        
        private EActivateRetVal returnValueField;
        
        private string activationCodeField;
        
        public EActivateRetVal ReturnValue {
            get {
                return this.returnValueField;
            }
            set {
                this.returnValueField = value;
            }
        }
        
        public string ActivationCode {
            get {
                return this.activationCodeField;
            }
            set {
                this.activationCodeField = value;
            }
        }
    }
}
