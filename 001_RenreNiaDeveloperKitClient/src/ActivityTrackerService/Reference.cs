namespace RenreNia.DeveloperKitClient.ActivityTrackerService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivityTrackerSoap", Namespace="http://tempuri.org/")]
    public class ActivityTracker : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback TrackStartsOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;
        
        public ActivityTracker() {
            this.Url = global::RenreNia.DeveloperKitClient.Properties.Settings.Default.RenreNia_DeveloperKitClient_ActivityTrackerService_ActivityTracker;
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
        
        public event TrackStartsCompletedEventHandler TrackStartsCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TrackStarts", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void TrackStarts(string developerToken, string applicationToken, string uniqueMachineID) {
            this.Invoke("TrackStarts", new object[] {
                        developerToken,
                        applicationToken,
                        uniqueMachineID});
        }
        
        public void TrackStartsAsync(string developerToken, string applicationToken, string uniqueMachineID) {
            this.TrackStartsAsync(developerToken, applicationToken, uniqueMachineID, null);
        }
        
        public void TrackStartsAsync(string developerToken, string applicationToken, string uniqueMachineID, object userState) {
            if ((this.TrackStartsOperationCompleted == null)) {
                this.TrackStartsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTrackStartsOperationCompleted);
            }
            this.InvokeAsync("TrackStarts", new object[] {
                        developerToken,
                        applicationToken,
                        uniqueMachineID}, this.TrackStartsOperationCompleted, userState);
        }
        
        private void OnTrackStartsOperationCompleted(object arg) {
            if ((this.TrackStartsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TrackStartsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    public delegate void TrackStartsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
