namespace RenreNia.DeveloperKitClient.ErrorNotificationService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ErrorNotificationSoap", Namespace="http://tempuri.org/")]
    public class ErrorNotification : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ApplicationErrorOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public ErrorNotification() {
            this.Url = global::RenreNia.DeveloperKitClient.Properties.Settings.Default.RenreNia_DeveloperKitClient_ErrorNotificationService_ErrorNotification;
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
        
        public event ApplicationErrorCompletedEventHandler ApplicationErrorCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ApplicationError", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ApplicationError(string developerToken, string applicationToken, string uniqueMachineID, string category, string errorMessage, string errorSource, string stackTrace, string methodName) {
            this.Invoke("ApplicationError", new object[] {
                        developerToken,
                        applicationToken,
                        uniqueMachineID,
                        category,
                        errorMessage,
                        errorSource,
                        stackTrace,
                        methodName});
        }
        
        public void ApplicationErrorAsync(string developerToken, string applicationToken, string uniqueMachineID, string category, string errorMessage, string errorSource, string stackTrace, string methodName) {
            this.ApplicationErrorAsync(developerToken, applicationToken, uniqueMachineID, category, errorMessage, errorSource, stackTrace, methodName, null);
        }
        
        public void ApplicationErrorAsync(string developerToken, string applicationToken, string uniqueMachineID, string category, string errorMessage, string errorSource, string stackTrace, string methodName, object userState) {
            if ((this.ApplicationErrorOperationCompleted == null)) {
                this.ApplicationErrorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnApplicationErrorOperationCompleted);
            }
            this.InvokeAsync("ApplicationError", new object[] {
                        developerToken,
                        applicationToken,
                        uniqueMachineID,
                        category,
                        errorMessage,
                        errorSource,
                        stackTrace,
                        methodName}, this.ApplicationErrorOperationCompleted, userState);
        }
        
        private void OnApplicationErrorOperationCompleted(object arg) {
            if ((this.ApplicationErrorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ApplicationErrorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    public delegate void ApplicationErrorCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
