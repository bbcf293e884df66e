/*
 * Stand-in for the maker's web services (ActivityTracker, ErrorNotification, Feedback and Licensing),
 * for local runs and tests only. It listens on localhost, answers each SOAP 1.1 operation the
 * developer kit calls, and records what it receives, one line each, on its output and in a log file.
 * As a licence server it always refuses: Validate answers false and Register answers with a fault.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs
{
    /// <summary>
    /// One operation the stand-in received, with its fields by name.
    /// </summary>
    public class ReceivedCall
    {
        public ReceivedCall(string operation)
        {
            Operation = operation;
            Fields = new Dictionary<string, string>();
        }

        public string Operation { get; private set; }

        public Dictionary<string, string> Fields { get; private set; }
    }

    public class ServiceStub
    {
        /// <summary>
        /// The prefix of the service URLs in the developer kit's settings.
        /// </summary>
        public const string Prefix = "http://localhost:8731/";

        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string logFile;
        private readonly List<ReceivedCall> received = new List<ReceivedCall>();
        private HttpListener listener;
        private Thread thread;

        public ServiceStub(string logFile)
        {
            this.logFile = logFile;
        }

        /// <summary>
        /// Gets a copy of the operations received so far.
        /// </summary>
        public ReceivedCall[] Received
        {
            get
            {
                lock (received)
                {
                    return received.ToArray();
                }
            }
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // the listener was closed
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            ReceivedCall call = Parse(body);
            int status = 200;
            string response;

            if (call == null)
            {
                status = 500;
                response = Fault("soap:Client", "The request is not a SOAP message.");
            }
            else
            {
                Record(call);
                switch (call.Operation)
                {
                    case "TrackStarts":
                    case "ApplicationError":
                    case "RegisterFeedback":
                        response = Envelope("<" + call.Operation + "Response xmlns=\"http://tempuri.org/\" />");
                        break;
                    case "Validate":
                        response = Envelope("<ValidateResponse xmlns=\"http://tempuri.org/\"><ValidateResult>false</ValidateResult></ValidateResponse>");
                        break;
                    case "Register":
                        status = 500;
                        response = Fault("soap:Client", "The license key is refused.");
                        break;
                    default:
                        status = 500;
                        response = Fault("soap:Client", "Unknown operation " + call.Operation + ".");
                        break;
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(response);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static ReceivedCall Parse(string body)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(body);
            }
            catch (XmlException)
            {
                return null;
            }

            XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("soap", SoapNamespace);
            XmlElement operation = document.SelectSingleNode("/soap:Envelope/soap:Body/*", namespaces) as XmlElement;
            if (operation == null)
                return null;

            ReceivedCall call = new ReceivedCall(operation.LocalName);
            foreach (XmlNode field in operation.ChildNodes)
            {
                if (field is XmlElement)
                    call.Fields[field.LocalName] = field.InnerText;
            }

            return call;
        }

        private void Record(ReceivedCall call)
        {
            StringBuilder line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append(' ').Append(call.Operation);
            foreach (KeyValuePair<string, string> field in call.Fields)
            {
                string value = field.Value.Replace("\r", "").Replace("\n", "\\n");
                line.Append(' ').Append(field.Key).Append("=\"").Append(value).Append('"');
            }

            lock (received)
            {
                received.Add(call);
                Console.WriteLine(line);
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
        }

        private static string Envelope(string content)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"" + SoapNamespace + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
                + "<soap:Body>" + content + "</soap:Body></soap:Envelope>";
        }

        private static string Fault(string code, string text)
        {
            return Envelope("<soap:Fault><faultcode>" + code + "</faultcode><faultstring>" + text + "</faultstring><detail /></soap:Fault>");
        }
    }
}
