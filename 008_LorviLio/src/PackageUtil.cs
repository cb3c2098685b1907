using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using Newtonsoft.Json;

namespace LorviLio
{
  /// <summary>
  /// The HTTP calls to the translation service; each request carries the subscription key in its
  /// Subscription-Key header and goes through the proxy when the connection has one.
  /// </summary>
  public static class PackageUtil
  {
    private const string KeyHeader = "Subscription-Key";

    /// <summary>
    /// The ping: GET HostName + header. True for a 200 reply with a body.
    /// </summary>
    public static bool GetServiceResponse(ConnectionDetails connection, string header, ref string response)
    {
      return Send(connection, "GET", header, null, ref response);
    }

    /// <summary>
    /// The engines of the service's list (HostName + "/api/listlanguages") that translate src into
    /// trg; empty when none does or the list can't be had.
    /// </summary>
    public static List<TranslationEngine> LanguagesSupported(ConnectionDetails connection, CultureInfo src, CultureInfo trg)
    {
      string response = "";
      if (!Send(connection, "GET", "/api/listlanguages", null, ref response))
        return new List<TranslationEngine>();
      TranslationEngines engines = JsonConvert.DeserializeObject<TranslationEngines>(response);
      return (engines?.translation_engines ?? new List<TranslationEngine>())
        .Where(e => e.From == src.TwoLetterISOLanguageName && e.To == trg.TwoLetterISOLanguageName).ToList();
    }

    /// <summary>
    /// POSTs the JSON body to HostName + pathAndQuery. True for a 200 reply with a body.
    /// </summary>
    public static bool Translate(ConnectionDetails connection, string pathAndQuery, string jsonBody, ref string response)
    {
      return Send(connection, "POST", pathAndQuery, jsonBody, ref response);
    }

    /// <summary>
    /// Removes what an xliff request can't carry as it is: a bare '&amp;'.
    /// </summary>
    public static string CharacterRemoval(string text)
    {
      return text.Replace("&", "");
    }

    private static bool Send(ConnectionDetails connection, string method, string pathAndQuery, string jsonBody, ref string response)
    {
      response = "";
      try
      {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(connection.HostName + pathAndQuery);
        request.Method = method;
        request.Timeout = 30000;
        request.Headers[KeyHeader] = connection.SubscriptionKey;
        if (connection.HasProxy)
        {
          request.Proxy = new WebProxy("http://" + connection.ProxyServer + ":" + connection.PortNumber + "/", true);
        }
        if (jsonBody != null)
        {
          request.ContentType = "application/json";
          byte[] body = Encoding.UTF8.GetBytes(jsonBody);
          using (Stream stream = request.GetRequestStream())
            stream.Write(body, 0, body.Length);
        }
        using (HttpWebResponse reply = (HttpWebResponse)request.GetResponse())
        using (StreamReader reader = new StreamReader(reply.GetResponseStream(), Encoding.UTF8))
        {
          response = reader.ReadToEnd();
          return reply.StatusCode == HttpStatusCode.OK && response.Length > 0;
        }
      }
      catch (WebException)
      {
        return false;
      }
    }
  }
}
