namespace RenreNia.DeveloperKitClient.FeedbackService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FeedbackSoap", Namespace="http://tempuri.org/")]
    public class Feedback : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RegisterFeedbackOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public Feedback() {
            this.Url = global::RenreNia.DeveloperKitClient.Properties.Settings.Default.RenreNia_DeveloperKitClient_FeedbackService_Feedback;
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
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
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
        
        public event RegisterFeedbackCompletedEventHandler RegisterFeedbackCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegisterFeedback", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RegisterFeedback(string developerToken, string applicationToken, string uniqueMachineID, string message, string emailAddress) {
            this.Invoke("RegisterFeedback", new object[] {
                        developerToken,
                        applicationToken,
                        uniqueMachineID,
                        message,
                        emailAddress});
        }
        
        public void RegisterFeedbackAsync(string developerToken, string applicationToken, string uniqueMachineID, string message, string emailAddress) {
            this.RegisterFeedbackAsync(developerToken, applicationToken, uniqueMachineID, message, emailAddress, null);
        }
        
        public void RegisterFeedbackAsync(string developerToken, string applicationToken, string uniqueMachineID, string message, string emailAddress, object userState) {
            if ((this.RegisterFeedbackOperationCompleted == null)) {
                this.RegisterFeedbackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterFeedbackOperationCompleted);
            }
            this.InvokeAsync("RegisterFeedback", new object[] {
                        developerToken,
                        applicationToken,
                        uniqueMachineID,
                        message,
                        emailAddress}, this.RegisterFeedbackOperationCompleted, userState);
        }
        
        private void OnRegisterFeedbackOperationCompleted(object arg) {
            if ((this.RegisterFeedbackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterFeedbackCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void RegisterFeedbackCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
