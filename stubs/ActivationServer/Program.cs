// Stand-in for the licence server, which this project does not have: it serves the loopback URL given
// as its argument, prints the licence and hardware lock of each SOAP 1.1 Activate request, and answers
// each with a SOAP fault, as the activation is always refused.
using System;
using System.Net;
using System.Text;
using System.Xml;

namespace ActivationServer
{
    internal static class Program
    {
        private const string Refusal = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><s:Fault><faultcode>s:Client</faultcode><faultstring>The activation is refused.</faultstring></s:Fault></s:Body></s:Envelope>";

        private static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                Console.WriteLine("Activate: license=" + Element(request, "license") + " hardwareLock=" + Element(request, "hardwareLock"));
                byte[] refusal = Encoding.UTF8.GetBytes(Refusal);
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(refusal, 0, refusal.Length);
                context.Response.Close();
            }
        }

        private static string Element(XmlDocument request, string name)
        {
            XmlNodeList elements = request.GetElementsByTagName(name, "*");
            return elements.Count == 0 ? "" : elements[0].InnerText;
        }
    }
}
