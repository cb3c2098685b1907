// Stand-in for the PROMT translation server that 019_LorbeNex calls over SOAP 1.1 (prefix /promt,
// path Services/PTService.asmx): GetPTServiceDataSet and TranslateText. When users were given, it
// asks for Basic credentials and accepts only those.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace Services
{
    internal class Promt
    {
        private const string Ns = "http://Promt.Pits.Translator/Services/";

        /// <summary>id, Name, target language code.</summary>
        private static readonly string[][] Directions =
        {
            new[] { "1", "English-German", "de" },
            new[] { "2", "English-French", "fr" },
            new[] { "3", "German-English", "en" },
            new[] { "4", "French-English", "en" },
        };

        private readonly ServiceHost host;

        public Promt(ServiceHost host)
        {
            this.host = host;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            if (host.Users.Count > 0 && !host.Users.Contains(BasicUser(context.Request.Headers["Authorization"])))
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"PTService\"");
                ServiceHost.Reply(context, 401, "text/html", "<html>401 Unauthorized</html>");
                return;
            }
            if (path != "/Services/PTService.asmx" || context.Request.HttpMethod != "POST")
            {
                ServiceHost.Reply(context, 404, "text/html", "<html>Not found</html>");
                return;
            }
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XmlDocument request = new XmlDocument();
            request.LoadXml(ServiceHost.ReadBody(context));
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("p", Ns);
            if (action == Ns + "GetPTServiceDataSet")
            {
                Respond(context, "GetPTServiceDataSet", DataSetXml());
                return;
            }
            if (action == Ns + "TranslateText")
            {
                string dirId = request.SelectSingleNode("//p:TranslateText/p:DirId", names)?.InnerText;
                string text = request.SelectSingleNode("//p:TranslateText/p:Text", names)?.InnerText ?? "";
                string[] direction = Directions.FirstOrDefault(d => d[0] == dirId);
                if (direction == null)
                {
                    Fault(context, "Unknown direction " + dirId);
                    return;
                }
                Respond(context, "TranslateText", SecurityElement.Escape(ServiceHost.MachineTranslate(direction[2], text)));
                return;
            }
            Fault(context, "Server did not recognize the value of HTTP Header SOAPAction: " + action + ".");
        }

        private static string BasicUser(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic "))
            {
                return null;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6)));
        }

        /// <summary>The PTSDataSet as .NET writes a DataSet: its inline schema, then a diffgram.</summary>
        private static string DataSetXml()
        {
            DataSet dataSet = new DataSet("PTSDataSet");
            DataTable table = dataSet.Tables.Add("Directions");
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            foreach (string[] direction in Directions)
            {
                table.Rows.Add(int.Parse(direction[0]), direction[1]);
            }
            dataSet.AcceptChanges();
            StringWriter schema = new StringWriter(), diffgram = new StringWriter();
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(schema, settings))
            {
                dataSet.WriteXmlSchema(writer);
            }
            using (XmlWriter writer = XmlWriter.Create(diffgram, settings))
            {
                dataSet.WriteXml(writer, XmlWriteMode.DiffGram);
            }
            // Written inside the service's default namespace, the data set's own elements say
            // they are in none, as .NET's writer says when it writes them in place.
            return schema.ToString() + diffgram.ToString().Replace("<PTSDataSet>", "<PTSDataSet xmlns=\"\">");
        }

        private static void Respond(HttpListenerContext context, string operation, string resultXml)
        {
            ServiceHost.Reply(context, 200, "text/xml; charset=utf-8", Envelope(
                "<" + operation + "Response xmlns=\"" + Ns + "\"><" + operation + "Result>" + resultXml + "</" + operation + "Result></" + operation + "Response>"));
        }

        private static void Fault(HttpListenerContext context, string message)
        {
            ServiceHost.Reply(context, 500, "text/xml; charset=utf-8", Envelope(
                "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(message) + "</faultstring><detail /></soap:Fault>"));
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }
    }
}
