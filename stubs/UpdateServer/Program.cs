// Stand-in for the maker's online update server (the SOAP web service SELLAZAOnlineUpdate.asmx
// that OnlineUpdateURL_Prod points at). It answers, on 127.0.0.1 only, the SOAP 1.1 calls that
// the library's proxy (SELLAZAOnlineUpdateService/Reference.cs: namespace http://tempuri.org/,
// document/literal wrapped) makes:
//   GetUpdateFileList(applicationInfo)     the files of the update folder, listed with the
//                                          library's own FileCollector and UpdateInfos (no
//                                          files: no list)
//   GetUpdateFile(applicationInfo, file)   the bytes of one of those files (base64)
//   GetProductInfo(product)                a Product element from products.xml
//   GetAddressInfo(licenseKey)             an Address element from addresses.xml
//   GetLicenseInfo(licenseKey)             always "no account" (a licence server stand-in)
// Any other operation gets a SOAP fault. An empty answer (no result element) is null on the
// client.
//
// Usage: mono UpdateServer.exe [port] [updatefolder] [datafolder]
//   port          default 8731
//   updatefolder  default <exe dir>/updates (a missing folder lists no files)
//   datafolder    where products.xml and addresses.xml are read; default <exe dir>
// It prints "UpdateServer listening on <url>" once it accepts calls, and runs until killed.

using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using WelleTro.Shared.SELLAZAOnlineUpdate;

namespace UpdateServer
{
    /// <summary>
    /// Serves SOAP 1.1 calls through an HttpListener on the loopback address, one request at a
    /// time: Main takes the port and the two folders from the arguments, then loops on GetContext
    /// until the listener fails. Handle accepts only POST, loads the envelope, takes the first
    /// element of the Body as the operation, and checks its namespace and any SOAPAction header
    /// before Dispatch maps the name to a reader of the update folder or the data files. A result,
    /// a SoapFault or any other exception is written by Envelope and sent with status 200 or 500,
    /// and the response is closed in a finally block even when Handle throws. Both folders are kept
    /// without a trailing separator, so GetUpdateFile can require a resolved path to start with the
    /// update folder plus one separator.
    /// </summary>
    internal static class Program
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNs = "http://tempuri.org/";

        private static string updateFolder;
        private static string dataFolder;

        private static int Main(string[] args)
        {
            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            int port = 8731;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono UpdateServer.exe [port] [updatefolder] [datafolder]");
                return 2;
            }
            updateFolder = TrimSeparator(Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(exeDir, "updates")));
            dataFolder = TrimSeparator(Path.GetFullPath(args.Length > 2 ? args[2] : exeDir));

            string prefix = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("UpdateServer: cannot listen on " + prefix + ": " + e.Message);
                return 1;
            }

            Console.WriteLine("UpdateServer listening on " + prefix + " (updates: " + updateFolder + ", data: " + dataFolder + ")");
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("UpdateServer: " + e.Message);
                    return 1;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("UpdateServer: " + e);
                }
                finally
                {
                    try { context.Response.Close(); } catch (Exception) { }
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.HttpMethod != "POST")
            {
                Send(context.Response, 405, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("SOAP 1.1 POST only\n"));
                return;
            }

            string operation = null;
            byte[] answer;
            int status = 200;
            try
            {
                XmlDocument envelope = new XmlDocument();
                envelope.Load(request.InputStream);

                XmlNamespaceManager ns = new XmlNamespaceManager(envelope.NameTable);
                ns.AddNamespace("soap", SoapNs);
                XmlElement call = FirstElement(envelope.SelectSingleNode("/soap:Envelope/soap:Body", ns));
                if (call == null)
                {
                    throw new SoapFault("soap:Client", "No operation element in the SOAP body");
                }
                operation = call.LocalName;

                string soapAction = (request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
                if (call.NamespaceURI != ServiceNs || (soapAction.Length > 0 && soapAction != ServiceNs + operation))
                {
                    throw new SoapFault("soap:Client", "Unknown operation " + call.NamespaceURI + operation + " (SOAPAction " + soapAction + ")");
                }

                answer = Dispatch(operation, call);
            }
            catch (SoapFault fault)
            {
                status = 500;
                answer = Fault(fault.Code, fault.Message);
            }
            catch (Exception e)
            {
                status = 500;
                answer = Fault("soap:Server", e.Message);
            }

            Console.WriteLine("{0:HH:mm:ss} {1} -> {2}", DateTime.Now, operation ?? "?", status);
            Console.Out.Flush();
            Send(context.Response, status, "text/xml; charset=utf-8", answer);
        }

        private static byte[] Dispatch(string operation, XmlElement call)
        {
            switch (operation)
            {
                case "GetUpdateFileList":
                    return Response(operation, GetUpdateFileList());
                case "GetUpdateFile":
                    return Response(operation, Convert.ToBase64String(GetUpdateFile(Parameter(call, "updateFileInfo"))));
                case "GetProductInfo":
                    return Response(operation, FindEntry("products.xml", "Product", "Name", Text(Parameter(call, "product")), StringComparison.OrdinalIgnoreCase));
                case "GetAddressInfo":
                    return Response(operation, FindEntry("addresses.xml", "Address", "LicenseKey", Text(Parameter(call, "licenseKey")), StringComparison.Ordinal));
                case "GetLicenseInfo":
                    // Licence server stand-in: no key ever has an account.
                    return Response(operation, (XmlNode)null);
                default:
                    throw new SoapFault("soap:Client", "Unknown operation " + operation);
            }
        }

        // ---- operations ----

        private static XmlNode GetUpdateFileList()
        {
            FileInfo[] files = Directory.Exists(updateFolder)
                ? FileCollector.GetFileList(updateFolder, true)
                : new FileInfo[0];
            // No update: no list (null on the client, which then reports no updates).
            if (files.Length == 0)
            {
                return null;
            }
            UpdateInfos infos = new UpdateInfos(files, updateFolder);
            return infos.XmlDoc.DocumentElement;
        }

        private static byte[] GetUpdateFile(XmlElement parameter)
        {
            // The parameter carries the UpdateFileInfo document's root ("File") as its content;
            // accept the attributes on the parameter element itself as well.
            XmlElement file = FirstElement(parameter) ?? parameter;
            if (file == null || file.GetAttributeNode("FileName") == null)
            {
                throw new SoapFault("soap:Client", "updateFileInfo without FileName");
            }

            string fileName = file.GetAttribute("FileName");
            string filePath = file.GetAttribute("FilePath").Replace('\\', '/').TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(Path.Combine(updateFolder, filePath), fileName));
            if (fileName.Length == 0 || !full.StartsWith(updateFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                throw new SoapFault("soap:Client", "File outside the update folder: " + Path.Combine(filePath, fileName));
            }
            if (!File.Exists(full))
            {
                throw new SoapFault("soap:Client", "No such update file: " + Path.Combine(filePath, fileName));
            }
            return File.ReadAllBytes(full);
        }

        private static XmlNode FindEntry(string dataFile, string element, string keyAttribute, string key, StringComparison comparison)
        {
            string path = Path.Combine(dataFolder, dataFile);
            if (key == null || !File.Exists(path))
            {
                return null;
            }

            XmlDocument data = new XmlDocument();
            data.Load(path);
            foreach (XmlNode node in data.DocumentElement.ChildNodes)
            {
                XmlElement entry = node as XmlElement;
                if (entry != null && entry.Name == element && string.Equals(entry.GetAttribute(keyAttribute), key, comparison))
                {
                    return entry;
                }
            }
            return null;
        }

        // ---- SOAP helpers ----

        private static XmlElement Parameter(XmlElement call, string name)
        {
            foreach (XmlNode node in call.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == name)
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }

        private static string Text(XmlElement parameter)
        {
            return parameter == null ? null : parameter.InnerText;
        }

        private static XmlElement FirstElement(XmlNode parent)
        {
            if (parent == null)
            {
                return null;
            }
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement)
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }

        // <OpResponse xmlns="http://tempuri.org/"><OpResult>content</OpResult></OpResponse>;
        // no OpResult element at all when the content is null.
        private static byte[] Response(string operation, XmlNode content)
        {
            return Envelope(w =>
            {
                w.WriteStartElement(operation + "Response", ServiceNs);
                if (content != null)
                {
                    w.WriteStartElement(operation + "Result", ServiceNs);
                    content.WriteTo(w);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
        }

        private static byte[] Response(string operation, string text)
        {
            return Envelope(w =>
            {
                w.WriteStartElement(operation + "Response", ServiceNs);
                w.WriteElementString(operation + "Result", ServiceNs, text);
                w.WriteEndElement();
            });
        }

        private static byte[] Fault(string code, string message)
        {
            return Envelope(w =>
            {
                w.WriteStartElement("soap", "Fault", SoapNs);
                w.WriteElementString("faultcode", code);
                w.WriteElementString("faultstring", message);
                // An empty detail marks a fault of the call itself (SoapException on the client;
                // without it the client throws SoapHeaderException).
                w.WriteElementString("detail", string.Empty);
                w.WriteEndElement();
            });
        }

        private static byte[] Envelope(Action<XmlWriter> writeBody)
        {
            MemoryStream buffer = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter w = XmlWriter.Create(buffer, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", SoapNs);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            return buffer.ToArray();
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        private static string TrimSeparator(string path)
        {
            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return trimmed.Length == 0 ? path : trimmed;
        }

        private sealed class SoapFault : Exception
        {
            public SoapFault(string code, string message) : base(message)
            {
                Code = code;
            }

            public string Code { get; private set; }
        }
    }
}
