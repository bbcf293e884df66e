namespace RenreNia.DeveloperKitClient.ErrorNotificationService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void ApplicationErrorCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
