namespace SelnoRia.Activation.WebActivation {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ActivationType {
        
        /// <remarks/>
        Unlimited,
        
        /// <remarks/>
        PC,
        
        /// <remarks/>
        PTTAddress,
        
        /// <remarks/>
        IMEI,
        
        /// <remarks/>
        IMSI,
        
        /// <remarks/>
        Certificate,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum EActivateRetVal {
        
        /// <remarks/>
        Ok,
        
        /// <remarks/>
        UnknownError,
        
        /// <remarks/>
        ServerError,
        
        /// <remarks/>
        CannotParseRegistrationCode,
        
        /// <remarks/>
        InvalidProductKey,
        
        /// <remarks/>
        ProductKeyAlreadyUsed,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ActivateCompletedEventHandler(object sender, ActivateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GenerateProductKeyCompletedEventHandler(object sender, GenerateProductKeyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void VerifyProductKeyCompletedEventHandler(object sender, VerifyProductKeyCompletedEventArgs e);
}
