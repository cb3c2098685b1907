// Stand-in for the free translation endpoint that 012_GoogleMT calls (prefix /googlemt).
using System.Net;
using System.Web;

namespace Services
{
    internal static class GoogleMt
    {
        public static void Handle(HttpListenerContext context, string path)
        {
            if (path == "" || path == "/")
            {
                ServiceHost.Reply(context, 200, "text/html; charset=UTF-8", "<html></html>");
                return;
            }
            var query = context.Request.QueryString;
            if (path != "/translate_a/single" || query["client"] != "gtx" || string.IsNullOrEmpty(query["sl"]) || string.IsNullOrEmpty(query["tl"]))
            {
                ServiceHost.Reply(context, 400, "text/html; charset=UTF-8", "<html>Bad request</html>");
                return;
            }
            string source = query["q"] ?? "";
            string text = ServiceHost.MachineTranslate(query["tl"], source);
            // No language is detected here: the third element just echoes sl, so sl=auto comes
            // back as "auto", where Google gives the detected code.
            string json = "[[[\"" + HttpUtility.JavaScriptStringEncode(text) + "\",\"" + HttpUtility.JavaScriptStringEncode(source) + "\",null,null,1]],null,\"" + query["sl"] + "\"]";
            ServiceHost.Reply(context, 200, "application/json; charset=UTF-8", json);
        }
    }
}
