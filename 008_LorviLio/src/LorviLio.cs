using ReferenceConnector;

using System;
using System.Text;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

using Newtonsoft.Json;

using System.Linq;

namespace LorviLio
{
  // Add an accessible ConnectorIdentifier for external usage
  [ReferenceConnector.ReferenceConnector(ReferenceConnectorType.GenericMt)]
  [ReferenceConnector.ConnectorIdentifier("TalbeRio AI Connector")]
  public class LorviLio : IReferenceConnectorExtension
  {
    #region TalbeRio Connector Members

    /// <summary>
    /// Runs the settings dialog only when the storage is not yet connected, and turns the accepted
    /// values into the connection string and credentials.
    /// </summary>
    public void RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
    {
      _LanguagePair.SourceLanguage = transStorage.SourceLanguage;
      _LanguagePair.TargetLanguage = transStorage.TargetLanguage;

      MTSettings = new MTSetup(); 
      MTSettings.LanguagePair = _LanguagePair;
      m_ConnectionDetails = new ConnectionDetails(); 

      if (!transStorage.Connected)
      {
        try
        {
          // Fills m_ConnectionDetails from an existing connection string so the dialog opens with
          // the earlier values; on a string without the prefix the details stay empty.
          ParseConnectionString(ref transStorage);
          MTSettings._ConnectionDetails = m_ConnectionDetails;

          if (DialogResult.OK == MTSettings.ShowDialog())
          {
            m_ConnectionDetails = MTSettings.GetConnectionDetails();

            StringBuilder newString = new StringBuilder("GenericMT:LorviLio://");
            newString.Append(m_ConnectionDetails.HostName + ";");
            newString.Append(m_ConnectionDetails.ProxyServer + ";");
            newString.Append(m_ConnectionDetails.PortNumber + ";");
            newString.Append(m_ConnectionDetails.HasProxy + ";");
            newString.Append(m_ConnectionDetails.SubscriptionKey + ";");
            newString.Append(m_ConnectionDetails.SelectedEngine.Category);

            transStorage.ConnectionString = newString.ToString();

            // The key is also passed on separately as the credentials.
            transStorage.Credentials = m_ConnectionDetails.SubscriptionKey;

            if (transStorage.ConnectionString.Length > 0)
              transStorage.Connected = true;

            MTSettings.Dispose();
          }
          else
          {
            // A cancelled dialog is disposed as well.
            MTSettings.Dispose();
          }
        }
        catch (Exception ex)
        {
          
          // Format an error message
          String MsgStr = _resmgr.GetString("connectionError",
                                             Thread.CurrentThread.CurrentCulture);
          String ObjectName = _resmgr.GetString("objectName",
                                             Thread.CurrentThread.CurrentCulture);
          // The localized text is followed by the exception message in quotes, for example
          // connectionError text plus ' "Timeout"'.
          MsgStr = MsgStr + " \"" + ex.Message + "\"";

          // only show error box in interactive mode
          if (!transStorage.BatchMode)
          {
            MessageBox.Show(MsgStr, ObjectName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
          }

          // Set the memebers to show we failed.
          transStorage.ErrorMsg = MsgStr;
          transStorage.Connected = false;

          MTSettings.Dispose();
        }
      }
    }

    /// <summary>
    /// Rebuilds the connection state from a stored connection string, resolves the source and
    /// target cultures, then asks the service whether it is reachable and supports that pair.
    /// </summary>
    public void RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
    {
      CultureInfo[] cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures);

      m_ConnectionDetails = new ConnectionDetails();

      // Get the source and target langauge codes
      string srcLang = transStorage.SourceLanguage;
      string trgLang = transStorage.TargetLanguage;

      IEnumerable<CultureInfo> srcQuery;

      // Language names are matched to cultures by exact EnglishName, with special cases: names
      // containing "Chinese" map to the neutral "zh-Hans" or "zh-Hant" by the words Simplified or
      // Traditional, names containing "Czech" map to "cs", and names containing "Norwegian" map to
      // "nb".
      if (srcLang.Contains("Chinese"))
      {
        if (srcLang.Contains("Simplified"))
        {
          srcQuery = from r in cultureInfo
                     where (r.Name == "zh-Hans")
                     select r;
        }
        else if (srcLang.Contains("Traditional"))
        {
          srcQuery = from r in cultureInfo
                     where (r.Name == "zh-Hant")
                     select r;
        }
        else
        {
          srcQuery = from r in cultureInfo
                     where (r.EnglishName == srcLang)
                     select r;
        }
      }
      else if (srcLang.Contains("Czech"))
      {
        srcQuery = from r in cultureInfo
                   where (r.Name == "cs")
                   select r;
      }
      else if (srcLang.Contains("Norwegian"))
      {
        srcQuery = from r in cultureInfo
                   where (r.Name == "nb")
                   select r;
      }
      else
      {
        srcQuery = from r in cultureInfo
                   where (r.EnglishName == srcLang)
                   select (r);
      }

      // The target name goes through the same mapping as the source name.
      IEnumerable<CultureInfo> trgQuery;

      if (trgLang.Contains("Chinese"))
      {
        if (trgLang.Contains("Simplified"))
        {
          trgQuery = from r in cultureInfo
                     where (r.Name == "zh-Hans")
                     select r;
        }
        else if (trgLang.Contains("Traditional"))
        {
          trgQuery = from r in cultureInfo
                     where (r.Name == "zh-Hant")
                     select r;
        }
        else
        {
          trgQuery = from r in cultureInfo
                     where (r.EnglishName == trgLang)
                     select r;
        }
      }
      else if (trgLang.Contains("Czech"))
      {
        trgQuery = from r in cultureInfo
                   where (r.Name == "cs")
                   select r;
      }
      else if (trgLang.Contains("Norwegian"))
      {
        trgQuery = from r in cultureInfo
                   where (r.Name == "nb")
                   select r;
      }
      else
      {
        trgQuery = from r in cultureInfo
                   where (r.EnglishName == trgLang)
                   select (r);
      }

      // Both cultures are taken together, and only when both names matched; First picks the
      // earliest match in the order GetCultures returns them.
      if (srcQuery.Count() > 0 && trgQuery.Count() > 0)
      {
        src = srcQuery.First();
        trg = trgQuery.First();
      }

      string _ConnectionString = "";

      // Strings without this prefix, or storage that is already connected, leave the storage
      // unchanged.
      if (transStorage.ConnectionString.StartsWith("GenericMT:LorviLio://"))
      {
        if (!transStorage.Connected)
        {
          try
          {
            _ConnectionString = transStorage.ConnectionString.Substring("GenericMT:LorviLio://".Length);

            // Each field is assigned by its position; fields past index 5 are ignored, and missing
            // fields leave those properties as a new ConnectionDetails holds them.
            string[] strArr = _ConnectionString.Split(new char[] { ';' });
            int i = 0;

            string sourceText = transStorage.SourceText;

            foreach (string str in strArr)
            {
              switch (i++)
              {
                case 0:
                  m_ConnectionDetails.HostName = str;
                  break;
                case 1:
                  m_ConnectionDetails.ProxyServer = str;
                  break;
                case 2:
                  m_ConnectionDetails.PortNumber = str;
                  break;
                case 3:
                  // A proxy flag that is not "True" or "False" makes bool.Parse throw, which ends
                  // in the connectionError branch below.
                  m_ConnectionDetails.HasProxy = bool.Parse(str);
                  break;
                case 4:
                  m_ConnectionDetails.SubscriptionKey = str;
                  break;
                case 5:
                  {
                    // The engine uses two-letter ISO names, so the Czech culture "cs" gives "cs";
                    // the category comes from the last field.
                    TranslationEngine selectEngine = new TranslationEngine();
                    selectEngine.From = src != null ? src.TwoLetterISOLanguageName : "";
                    selectEngine.To = trg != null ? trg.TwoLetterISOLanguageName : "";
                    selectEngine.Category = str;
                    m_ConnectionDetails.SelectedEngine = selectEngine;

                    break;
                  }
                default:
                  break;
              }
            }

            // This check comes after parsing so that HostName is known and can be placed into the
            // message, which points at host plus "/api/listlanguages".
            if (src == null || trg == null)
            {
              String MsgStr = _resmgr.GetString("invalidLanguages",
                                                 Thread.CurrentThread.CurrentCulture);

              string errorMsg = string.Format(MsgStr, m_ConnectionDetails.HostName + "/api/listlanguages");

              String ObjectName = _resmgr.GetString("objectName",
                                                     Thread.CurrentThread.CurrentCulture);

              // only show error box in interactive mode
              if (!transStorage.BatchMode)
              {
                MessageBox.Show(errorMsg, ObjectName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
              }

              // Set the memebers to show we failed.
              transStorage.ErrorMsg = errorMsg;
              transStorage.Connected = false;
              return;
            }

            // Now instantiate the translation system
            Dictionary<string, string> headers = new Dictionary<string, string>();
            string response = "";

            string header = "";

            // Connected now reflects whether the service answered, with an empty header passed
            // along.
            transStorage.Connected = PackageUtil.GetServiceResponse(m_ConnectionDetails, header, ref response);

            // Now check the avaialble languages to see if the language translation is valid

            if (transStorage.Connected)
            {
              // The credentials are set before the language check, so they remain set even if that
              // check then clears Connected.
              transStorage.Credentials = m_ConnectionDetails.SubscriptionKey;

              // An empty list of supported languages means the pair is not offered, and the
              // connection is marked as failed.
              if (PackageUtil.LanguagesSupported(m_ConnectionDetails, src, trg).Count == 0)
              {
                String MsgStr = _resmgr.GetString("invalidLanguages",
                                                   Thread.CurrentThread.CurrentCulture);
                MsgStr = string.Format(MsgStr, m_ConnectionDetails.HostName + "/api/listlanguages");

                String ObjectName = _resmgr.GetString("objectName",
                                                       Thread.CurrentThread.CurrentCulture);

                // only show error box in interactive mode
                if (!transStorage.BatchMode)
                {
                  MessageBox.Show(MsgStr, ObjectName,
                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Set the memeber to show we failed
                transStorage.ErrorMsg = MsgStr;
                transStorage.Connected = false;
              }
            }
          }
          catch (Exception ex)
          {
            // Format an error message
            String MsgStr = _resmgr.GetString("connectionError",
                                               Thread.CurrentThread.CurrentCulture);
            String ObjectName = _resmgr.GetString("objectName",
                                               Thread.CurrentThread.CurrentCulture);
            MsgStr = MsgStr + " \"" + ex.Message + "\"";

            // only show error box in interactive mode
            if (!transStorage.BatchMode)
            {
              MessageBox.Show(MsgStr, ObjectName,
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Set the members to show we failed
            transStorage.ErrorMsg = MsgStr;
            transStorage.Connected = false;
            return;
          }
        }
      }

    }

    /// <summary>
    /// Only single translations are served; this and the other lookup members throw
    /// NotSupportedException.
    /// </summary>
    public void RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage)
    {
      throw new System.NotSupportedException();
    }

    public void RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage)
    {
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// Sends the search string to the service and puts the first returned translation into the
    /// storage; a disconnected storage returns at once with nothing changed.
    /// </summary>
    public void RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage)
    {
      // Check if the connection is active.
      if (!transStorage.Connected)
        return;

      // Now get the translation
      try
      {
        string text = transStorage.SearchString;

        // An empty search string gives one result with an empty target, without a service call.
        if (text.Length <= 0)
        {
          transStorage.TranslationCount = 1;
          transStorage.SourceText = transStorage.SearchString;
          transStorage.TargetText = "";
          return;
        }

        string contentText = PackageUtil.CharacterRemoval(text);

        // Each "^^^^" run is wrapped as a placeholder because the text is sent as xliff; for
        // example "a^^^^b" becomes "a<ph>^^^^</ph>b", and the wrapping is undone in the response
        // below.
        contentText = contentText.Replace(@"^^^^", @"<ph>^^^^</ph>");
        
        // Text that is blank after CharacterRemoval is answered like empty input.
        if (String.IsNullOrWhiteSpace(contentText))
        {
          transStorage.TranslationCount = 1;
          transStorage.SourceText = transStorage.SearchString;
          transStorage.TargetText = "";
          return;
        }

        StringBuilder body = new StringBuilder("");
        body.Append("from=" + m_ConnectionDetails.SelectedEngine.From);
        body.Append("&to=" + m_ConnectionDetails.SelectedEngine.To);
        body.Append("&category=" + m_ConnectionDetails.SelectedEngine.Category);
        body.Append("&textType=xliff");
        // For example, From "cs", To "nb" and category "c" give
        // "/v1/translate?from=cs&to=nb&category=c&textType=xliff".
        string queryString = "/v1/translate?" + body;

        string response = "";
        // The request body is JSON of the form {"rules":["text"]}, holding one entry.
        string _parameters = JsonConvert.SerializeObject(new { rules = new string[] { contentText } });
        // Connected takes the result of this call, so a failed request makes later calls return at
        // the Connected check.
        transStorage.Connected = PackageUtil.Translate(m_ConnectionDetails, queryString, _parameters, ref response);

        response = response.Replace(@"<ph>^^^^</ph>", @"^^^^");

        // Only the first entry of the returned list is used; a null result or list leaves the
        // translation empty.
        TranslationsList t = JsonConvert.DeserializeObject<TranslationsList>(response);

        string translatedText = "";

        if (t != null && t.Translations != null)
        {
          if (t.Translations.Count > 0)
            translatedText = t.Translations[0].Text;
        }

        // Update the ReferenceConnectorTransactionStorage with all the information we have
        // for the result of the lookup
        // This will allow the host to pass back the best translation
        // information to the calling program
        if (translatedText.Length > 0)
        {
          transStorage.TranslationCount = 1;
          transStorage.SourceText = transStorage.SearchString;
          transStorage.TargetText = translatedText;
        }

      }
      catch (System.Exception)
      {
        // Any failure, including JSON that cannot be parsed, reports the generic errorTranslating
        // text.
        String MsgStr = _resmgr.GetString("errorTranslating",
                                           Thread.CurrentThread.CurrentCulture);
        String ObjectName = _resmgr.GetString("objectName",
                                           Thread.CurrentThread.CurrentCulture);

        // only show error box in interactive mode
        if (!transStorage.BatchMode)
        {
          MessageBox.Show(MsgStr, ObjectName,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // set the members so show we failed.
        transStorage.ErrorMsg = MsgStr;
      }
    }

    public void RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage)
    {
      throw new System.NotSupportedException();
    }

    public void RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage)
    {
      throw new System.NotSupportedException();
    }

    public void Configure()
    {
      // Configure not used
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// Reads only the first five fields, so the category is not restored here.
    /// </summary>
    public void ParseConnectionString(ref ReferenceConnectorTransactionStorage transStorage)
    {
      string _ConnectionString = "";

      if (!transStorage.ConnectionString.StartsWith(@"GenericMT:LorviLio://"))
        return;

      if (transStorage.Connected)
        return;

      try
      {
        _ConnectionString = transStorage.ConnectionString.Substring(@"GenericMT:LorviLio://".Length);

        string[] strArr = _ConnectionString.Split(new char[] { ';' });
        int i = 0;

        string sourceText = transStorage.SourceText;

        foreach (string str in strArr)
        {
          switch (i++)
          {
            case 0:
              m_ConnectionDetails.HostName = str;
              break;
            case 1:
              m_ConnectionDetails.ProxyServer = str;
              break;
            case 2:
              m_ConnectionDetails.PortNumber = str;
              break;
            case 3:
              m_ConnectionDetails.HasProxy = bool.Parse(str);
              break;
            case 4:
              m_ConnectionDetails.SubscriptionKey = str;
              break;
          }
        }
      }
      catch (Exception ex)
      {
        // Exceptions are only written to debug output; fields parsed before the failing one stay
        // set.
        System.Diagnostics.Debug.WriteLine(ex.ToString());
      }
    }
    #endregion

    #region Implementation (members)

    /// <summary>
    /// The resource manager is static, so every instance shares it; lookups use the current
    /// thread's culture.
    /// </summary>
    private static Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
    private static ResourceManager _resmgr = new ResourceManager(@"LorviLio.LorviLioResources", _assembly);

    /// <summary>
    /// Replaced in both connection methods and read by RunGetSingleTranslation.
    /// </summary>
    private ConnectionDetails m_ConnectionDetails;
    private LanguagePair _LanguagePair;
    private MTSetup MTSettings;
    /// <summary>
    /// Set only in RunCreateConnectionContext, when both language names resolve.
    /// </summary>
    private CultureInfo src, trg;


    #endregion
  }
}
