// Stands in for the vendor's backup web service, which this project does not have: the SOAP
// service FileTransfer.asmx (SOAP 1.1, document/literal) that JalneTia.FileTransferLibrary calls, the sign-in page
// securepage.aspx and the update check's dnversion.xml. It serves 127.0.0.1 only and keeps all
// accounts and files under the data folder it is given.
//
//     mono bin/BackupWebService.exe <port> <dataFolder>
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using JalneTia.Configuration;

namespace JalneTia.Stubs.BackupWebService
{
    class Program
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";
        private const string XsdNs = "http://www.w3.org/2001/XMLSchema";

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono BackupWebService.exe <port> <dataFolder>");
                return 2;
            }
            string prefix = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
            FileTransferService service = new FileTransferService(Path.GetFullPath(args[1]));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Backup web service stand-in on " + prefix + ", data in " + Path.GetFullPath(args[1]));

            // One request at a time: the files of a user are never written by two requests at once.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context, service);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Handle(HttpListenerContext context, FileTransferService service)
        {
            string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
            string site = "http://" + context.Request.Url.Authority + "/";
            switch (path)
            {
                case "/filetransfer.asmx":
                    HandleSoap(context, service, site);
                    break;
                case "/securepage.aspx":
                    Dictionary<string, string> query = RawQuery(context.Request.Url.Query);
                    string uid, pwd;
                    query.TryGetValue("uid", out uid);
                    query.TryGetValue("pwd", out pwd);
                    Write(context, 200, "text/xml", service.UserInformation(uid, pwd));
                    break;
                case "/dnversion.xml":
                    Write(context, 200, "text/plain", ConfigurationManager.AppSettings["LatestVersion"] + "\r\n");
                    break;
                case "/":
                case "/support/":
                    Write(context, 200, "text/html", "<html><body><p>Backup web service stand-in: " + path + "</p></body></html>");
                    break;
                default:
                    Write(context, 404, "text/plain", "Not found");
                    break;
            }
        }

        /// <summary>
        /// The sign-in page gets Base64 ciphers unescaped in its query ('+' stays '+'), so the
        /// query is split by hand instead of through QueryString.
        /// </summary>
        private static Dictionary<string, string> RawQuery(string query)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    values[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return values;
        }

        private static void HandleSoap(HttpListenerContext context, FileTransferService service, string site)
        {
            XmlElement call = null;
            object result;
            try
            {
                XmlDocument request = new XmlDocument();
                request.XmlResolver = null;
                request.Load(context.Request.InputStream);
                XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("soap", SoapNs);
                XmlNode body = request.SelectSingleNode("/soap:Envelope/soap:Body", ns);
                foreach (XmlNode node in body.ChildNodes)
                {
                    if (node is XmlElement)
                    {
                        call = (XmlElement)node;
                        break;
                    }
                }
                // The method is chosen by the local name of the first element in the SOAP body,
                // and the SOAPAction header is never read; an ASP.NET .asmx service instead routes
                // a SOAP 1.1 request by its SOAPAction header by default.
                result = service.Invoke(call.LocalName, new SoapArguments(call), site);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine((call == null ? "?" : call.LocalName) + ": " + ex.Message);
                WriteEnvelope(context, 500, delegate(XmlWriter w)
                {
                    w.WriteStartElement("soap", "Fault", SoapNs);
                    w.WriteElementString("faultcode", "soap:Server");
                    w.WriteElementString("faultstring", ex.Message);
                    w.WriteEndElement();
                });
                return;
            }

            string method = call.LocalName;
            string callNs = call.NamespaceURI;
            WriteEnvelope(context, 200, delegate(XmlWriter w)
            {
                w.WriteStartElement(method + "Response", callNs);
                if (result != null)
                {
                    w.WriteStartElement(method + "Result", callNs);
                    WriteValue(w, result, callNs);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
        }

        private static void WriteValue(XmlWriter w, object value, string ns)
        {
            if (value is byte[])
            {
                byte[] bytes = (byte[])value;
                w.WriteBase64(bytes, 0, bytes.Length);
            }
            else if (value is bool)
                w.WriteString(XmlConvert.ToString((bool)value));
            else if (value is FileDetail)
                WriteFileDetail(w, (FileDetail)value, ns);
            else if (value is List<FileDetail>)
            {
                foreach (FileDetail file in (List<FileDetail>)value)
                {
                    w.WriteStartElement("FileDetail", ns);
                    WriteFileDetail(w, file, ns);
                    w.WriteEndElement();
                }
            }
            else if (value is object[])
            {
                foreach (object item in (object[])value)
                {
                    w.WriteStartElement("anyType", ns);
                    w.WriteAttributeString("type", XsiNs, "xsd:string");
                    w.WriteString(item.ToString());
                    w.WriteEndElement();
                }
            }
            else
                w.WriteString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        private static void WriteFileDetail(XmlWriter w, FileDetail file, string ns)
        {
            w.WriteElementString("Name", ns, file.Name ?? string.Empty);
            w.WriteElementString("Type", ns, file.Type ?? string.Empty);
            w.WriteElementString("Fullpath", ns, file.Fullpath ?? string.Empty);
            w.WriteElementString("CodeName", ns, file.CodeName ?? string.Empty);
            w.WriteElementString("Size", ns, file.Size ?? string.Empty);
            w.WriteElementString("Version", ns, file.Version ?? string.Empty);
            w.WriteElementString("LastModified", ns, file.LastModified ?? string.Empty);
            w.WriteElementString("IsEncoded", ns, file.IsEncoded ?? string.Empty);
            w.WriteElementString("IsCustomKeyEncoded", ns, file.IsCustomKeyEncoded ?? string.Empty);
        }

        private static void WriteEnvelope(HttpListenerContext context, int status, Action<XmlWriter> writeBody)
        {
            MemoryStream buffer = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter w = XmlWriter.Create(buffer, settings))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteAttributeString("xmlns", "xsi", null, XsiNs);
                w.WriteAttributeString("xmlns", "xsd", null, XsdNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            Write(context, status, "text/xml; charset=utf-8", buffer.ToArray());
        }

        private static void Write(HttpListenerContext context, int status, string contentType, string text)
        {
            Write(context, status, contentType, new UTF8Encoding(false).GetBytes(text));
        }

        private static void Write(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// The parameters of one SOAP call, by element name; an element left out stands for null.
    /// </summary>
    class SoapArguments
    {
        private readonly XmlElement call;

        public SoapArguments(XmlElement call)
        {
            this.call = call;
        }

        public string String(string name)
        {
            foreach (XmlNode node in this.call.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == name)
                    return node.InnerText;
            }
            return null;
        }

        public bool Bool(string name)
        {
            return XmlConvert.ToBoolean(this.String(name));
        }

        public int Int(string name)
        {
            return XmlConvert.ToInt32(this.String(name));
        }

        public long Long(string name)
        {
            return XmlConvert.ToInt64(this.String(name));
        }

        public byte[] Bytes(string name)
        {
            string text = this.String(name);
            return string.IsNullOrEmpty(text) ? new byte[0] : Convert.FromBase64String(text);
        }
    }
}
