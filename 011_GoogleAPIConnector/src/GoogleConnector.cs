/*
 * Connects a reference-connector host to the Google translation web service as a
 * machine-translation source. RunCreateNewConnection shows the settings dialog and stores a
 * prefixed, semicolon-separated connection string. RunCreateConnectionContext parses that string,
 * checks the key with a sample translation, loads the service's language list and maps the host's
 * LCIDs to service codes. After that, RunGetSingleTranslation translates one segment
 * synchronously, while BuildTranslationList starts throttled background searches through
 * PackageUtil. The other public methods read those results and errors back by source segment
 * number. The connection details, language pair and code table are instance fields that these
 * steps fill in order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ReferenceConnector;
using Newtonsoft.Json;

namespace GoogleAPIConnector
{
  [ReferenceConnectorAttribute(ReferenceConnectorType.GenericMt)]
  [ConnectorIdentifier("Google Paid MT Service")]
  public sealed class GoogleConnector : IReferenceConnectorExtension2
  {
    /// <summary>
    /// Performs the HTTP requests and background searches; its searchResultsMap and error list are
    /// what the map and error methods read.
    /// </summary>
    private PackageUtil vConnectionObj = new PackageUtil();
    /// <summary>
    /// Searches started in the current throttling window; BuildTranslationList sets it back to zero
    /// whenever a new window begins.
    /// </summary>
    private int nTasksInTimeFrame;
    private const string ConnectorType = "Google Paid MT Service";
    /// <summary>
    /// Throttling window of one minute forty seconds (100 s) in which at most nMaxTasksInTimeFrame
    /// searches start.
    /// </summary>
    private TimeSpan MaxTime = new TimeSpan(0, 1, 40);
    private int nMaxTasksInTimeFrame = 1000;
    private DateTime startTime;
    /// <summary>
    /// Maps a culture LCID to the language code the service reported for it; filled by
    /// ParseLanguageResponse, read by GenerateLanguagePair and never cleared, so repeated loads
    /// only add codes.
    /// </summary>
    private Dictionary<int, string> googleTransCodes = new Dictionary<int, string>();
    /// <summary>
    /// Struct holding proxy settings and the API key; as a value type it is copied on assignment,
    /// so the parse loop in RunCreateConnectionContext writes into this field directly.
    /// </summary>
    private ConnectionDetails _ConnectionDetails;
    private MTSetup MTSettings;
    /// <summary>
    /// Language codes used in every query; holds the host's raw values after RunCreateNewConnection
    /// until GenerateLanguagePair replaces them with service codes.
    /// </summary>
    private LanguagePair _LanguagePair;

    /// <summary>
    /// Prefills the dialog from an existing connection string with this connector's prefix, then on
    /// OK writes a new string back. Fields are positional (proxy, port, proxy flag, key), and any
    /// beyond the fourth are ignored.
    /// </summary>
    void IReferenceConnectorExtension.RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
    {
      _LanguagePair.SourceLanguage = transStorage.SourceLanguage;
      _LanguagePair.TargetLanguage = transStorage.TargetLanguage;
      MTSettings = new MTSetup();
      ConnectionDetails vConnectionDetails = new ConnectionDetails();
      if (transStorage.ConnectionString.StartsWith("GenericMT:" + ConnectorType + "://"))
      {
        string[] strList = (transStorage.ConnectionString.Substring(("GenericMT:" + ConnectorType + "://").Length)).Split(';');
        int n = 0;
        foreach (string str in strList)
        {
          switch (n)
          {
            case 0: vConnectionDetails.ProxyServer = str; break;
            case 1: vConnectionDetails.PortNumber = str; break;
            case 2: vConnectionDetails.HasProxy = bool.Parse(str); break;
            case 3: vConnectionDetails.GoogleAPIKey = str; break;
            default: break;
          }
          ++n;
        }
        // The previous details reach the dialog only when a key was present.
        if (vConnectionDetails.GoogleAPIKey.Length > 0)
        {
          MTSettings._ConnectionDetails = vConnectionDetails;
        }
      }

      transStorage.Connected = false;
      if (transStorage.Connected == false)
      {
        try
        {
          if (DialogResult.OK == MTSettings.ShowDialog())
          {
            _ConnectionDetails = MTSettings.GetConnectionDetails();
            StringBuilder connectionString = new StringBuilder("GenericMT:" + ConnectorType + "://");
            connectionString.Append(_ConnectionDetails.ProxyServer);
            connectionString.Append(";");
            connectionString.Append(_ConnectionDetails.PortNumber);
            connectionString.Append(";");
            // A bool appends as True or False, which bool.Parse accepts when the string is read
            // back.
            connectionString.Append(_ConnectionDetails.HasProxy);
            connectionString.Append(";");
            connectionString.Append(_ConnectionDetails.GoogleAPIKey);
            transStorage.Credentials = _ConnectionDetails.GoogleAPIKey;
            transStorage.ConnectionString = connectionString.ToString();
            if (transStorage.ConnectionString.Length > 0)
            {
              transStorage.Connected = true;
            }
            MTSettings.Dispose();
          }
        }
        catch (Exception e)
        {
          // A failure is shown with localized text from the assembly's resources and leaves the
          // storage disconnected.
          string displayError = _resmgr.GetString("connectionError", Thread.CurrentThread.CurrentCulture);
          string displayObject = _resmgr.GetString("objectName", Thread.CurrentThread.CurrentCulture);
          MessageBox.Show(displayError + " \"" + e.Message + "\"", displayObject, MessageBoxButtons.OK, MessageBoxIcon.Error);
          transStorage.Connected = false;
          MTSettings.Dispose();
        }
      }
    }

    /// <summary>
    /// Turns a stored connection string into a live connection. Connected ends true only when a
    /// sample English-to-German request succeeds with the stored key; the language table is then
    /// loaded and the host's pair mapped, which can set Connected back to false.
    /// </summary>
    void IReferenceConnectorExtension.RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
    {
      transStorage.Connected = false;
      try
      {
        if (transStorage.ConnectionString.StartsWith("GenericMT:" + ConnectorType + "://"))
        {
          // A string without the prefix is split as it is, so the same positional parse handles
          // both forms.
          transStorage.ConnectionString = transStorage.ConnectionString.Substring(("GenericMT:" + ConnectorType + "://").Length);
        }
      }
      catch (ArgumentOutOfRangeException)
      {
        return;
      }
      catch (ArgumentNullException)
      {
        return;
      }
      string[] strList = transStorage.ConnectionString.Split(';');
      int n = 0;
      try
      {
        foreach (string str in strList)
        {
          switch (n)
          {
            case 0: _ConnectionDetails.ProxyServer = str; break;
            case 1: _ConnectionDetails.PortNumber = str; break;
            case 2: _ConnectionDetails.HasProxy = bool.Parse(str); break;
            case 3: _ConnectionDetails.GoogleAPIKey = str; break;
            default: break;
          }
          ++n;

        }
      }
      catch (ArgumentNullException)
      {
        return;
      }
      string responseString = "";
      LanguagePair languages = new LanguagePair();
      languages.SourceLanguage = "en";
      languages.TargetLanguage = "de";
      // Translating a fixed phrase serves as the key check; the returned text is discarded.
      string connectionString = GenerateGoogleServiceString(_ConnectionDetails.GoogleAPIKey, languages, "Hello world");
      _ConnectionDetails.IsValidAPIKey = vConnectionObj.GetServiceResponse(_ConnectionDetails, connectionString, ref responseString);
      transStorage.Connected = _ConnectionDetails.IsValidAPIKey;
      if (_ConnectionDetails.IsValidAPIKey)
      {
        transStorage.Credentials = _ConnectionDetails.GoogleAPIKey;
        PopulateLanguages();
        GenerateLanguagePair(ref transStorage);
      }
    }

    /// <summary>
    /// Asks for the language list with names in English; the request's success flag is ignored and
    /// the parser is called with the response string either way.
    /// </summary>
    private void PopulateLanguages()
    {
      string responseString = "";
      string connectionString = GenerateGoogleLanguagestring(_ConnectionDetails.GoogleAPIKey);
      vConnectionObj.GetServiceResponse(_ConnectionDetails, connectionString, ref responseString);
      ParseLanguageResponse(responseString);
    }

    /// <summary>
    /// Registers each service code under its culture's LCID; the first code wins for a duplicate
    /// LCID. A code that CultureInfo rejects is skipped; a bad response throws and stops the loop,
    /// leaving only the codes added so far.
    /// </summary>
    private void ParseLanguageResponse(string ResponseString)
    {
      try
      {
        LanguageResponse response = JsonConvert.DeserializeObject<LanguageResponse>(ResponseString);
        foreach (Language l in response.data.languages)
        {
          CultureInfo c;
          try
          {
            c = new CultureInfo(l.language);
          }
          catch (CultureNotFoundException)
          {
            continue;
          }
          if (googleTransCodes.ContainsKey(c.LCID) == false)
          {
            googleTransCodes.Add(c.LCID, l.language);
          }
        }

      }
      catch (Exception)
      {
      }
    }

    void IReferenceConnectorExtension.RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage)
    {

    }

    void IReferenceConnectorExtension.RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage)
    {

    }

    /// <summary>
    /// Translates one segment synchronously. The query carries the text after
    /// PackageUtil.CharacterRemoval, but SourceText reports the original search string. Storage is
    /// left unchanged when the request fails, the parsed text is empty or any exception is thrown.
    /// </summary>
    void IReferenceConnectorExtension.RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage)
    {
      try
      {
        string cleanString = "";
        cleanString = PackageUtil.CharacterRemoval(transStorage.SearchString);
        string responseString = "";
        string connectionString = GenerateGoogleServiceString(_ConnectionDetails.GoogleAPIKey, _LanguagePair, cleanString);
        if (true == vConnectionObj.GetServiceResponse(_ConnectionDetails, connectionString, ref responseString))
        {
          string translation = "";
          translation = ParseTranslationResponse(responseString);
          if (translation.Length > 0)
          {
            transStorage.TranslationCount = 1;
            transStorage.SourceText = transStorage.SearchString;
            transStorage.TargetText = translation;
          }
        }
      }
      catch (Exception)
      {

      }
    }

    void IReferenceConnectorExtension.RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage)
    {

    }

    void IReferenceConnectorExtension.RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage)
    {

    }

    /// <summary>
    /// Keeps the text before the first space or comma, so "Chinese (Simplified)" gives "Chinese".
    /// </summary>
    private static string coreLang(string lang)
    {
      char[] splitChars = new char[] { ' ', ',' };
      return lang.Split(splitChars)[0];
    }

    /// <summary>
    /// Expects the host's languages as decimal LCID strings and looks each up in googleTransCodes,
    /// falling back once to the parent culture, so a regional culture missing from the table can
    /// use its neutral language's code. Checks run in the order source, target, identical pair;
    /// each failure sets a localized ErrorMsg, clears Connected and returns false. _LanguagePair
    /// changes only on success. A non-numeric or unknown LCID throws, and its message becomes
    /// ErrorMsg.
    /// </summary>
    private bool GenerateLanguagePair(ref ReferenceConnectorTransactionStorage storage)
    {
      string sourceLang = "";
      string targetLang = "";
      try
      {
        int srcLangId = int.Parse(storage.SourceLanguage);
        int transLangId = int.Parse(storage.TargetLanguage);
        CultureInfo sourceCulture = new CultureInfo(srcLangId);
        CultureInfo transCulture = new CultureInfo(transLangId);

        if (googleTransCodes.ContainsKey(srcLangId) == true)
        {
          sourceLang = googleTransCodes[srcLangId];
        }
        else
        {
          srcLangId = sourceCulture.Parent.LCID;
          if (googleTransCodes.ContainsKey(srcLangId) == true)
          {
            sourceLang = googleTransCodes[srcLangId];
          }
        }
        if (googleTransCodes.ContainsKey(transLangId) == true)
        {
          targetLang = googleTransCodes[transLangId];
        }
        else
        {
          transLangId = transCulture.Parent.LCID;
          if (googleTransCodes.ContainsKey(transLangId) == true)
          {
            targetLang = googleTransCodes[transLangId];
          }
        }

        if (sourceLang == String.Empty)
        {
          storage.ErrorMsg = _resmgr.GetString("badSourceLang", Thread.CurrentThread.CurrentCulture);
          storage.Connected = false;
          return false;
        }

        else if (targetLang == String.Empty)
        {
          storage.ErrorMsg = _resmgr.GetString("badTargetLang", Thread.CurrentThread.CurrentCulture);
          storage.Connected = false;
          return false;
        }
        else if (sourceLang == targetLang)
        {
          storage.ErrorMsg = _resmgr.GetString("sameSourceAndTarget", Thread.CurrentThread.CurrentCulture);
          storage.Connected = false;
          return false;
        }
        _LanguagePair.SourceLanguage = sourceLang;
        _LanguagePair.TargetLanguage = targetLang;
        return true;
      }
      catch (Exception ex)
      {
        storage.ErrorMsg = ex.Message;
        storage.Connected = false;
        return false;
      }
    }

    /// <summary>
    /// Builds the translate request URL with key, source, target and text placed into the query as
    /// given, on the base from ServiceBase; any exception yields an empty string.
    /// </summary>
    public static string GenerateGoogleServiceString(string GoogleAPIKey, LanguagePair Languages, string SourceText)
    {
      try
      {
        string connectionString = String.Format(CultureInfo.InvariantCulture,
          ServiceBase("https://www.googleapis.com") + "/language/translate/v2?key={0}&source={1}&target={2}&q={3}",
          GoogleAPIKey, Languages.SourceLanguage, Languages.TargetLanguage, SourceText);
        return connectionString;
      }
      catch (Exception)
      {
        return "";
      }
    }

    /// <summary>
    /// The service's fixed address, or the base that GOOGLEAPICONNECTOR_URL names when it is set.
    /// </summary>
    internal static string ServiceBase(string fixedAddress)
    {
      // Trailing slashes are trimmed from the override so the appended path starts with a single
      // slash.
      return Environment.GetEnvironmentVariable("GOOGLEAPICONNECTOR_URL")?.TrimEnd('/') ?? fixedAddress;
    }

    /// <summary>
    /// Builds the request for the supported-language list; target=en asks for language names in
    /// English. Returns an empty string on any exception.
    /// </summary>
    public static string GenerateGoogleLanguagestring(string GoogleAPIKey)
    {
      try
      {
        string connectionString = String.Format(CultureInfo.InvariantCulture,
          ServiceBase("https://www.googleapis.com") + "/language/translate/v2/languages?key={0}&target=en", GoogleAPIKey);
        return connectionString;
      }
      catch (Exception)
      {
        return "";
      }
    }

    /// <summary>
    /// Extracts the translated text by position rather than by JSON parsing. For
    /// {"data":{"translations":[{"translatedText":"Hallo Welt"}]}}, start lands just after the
    /// quote that opens the value and end on the last quote in the response, giving Hallo Welt. A
    /// marker that is missing or at index 0 returns empty, as does any exception.
    /// </summary>
    public static string ParseTranslationResponse(string ResponseString)
    {
      string retStr = "";
      string target = "\"translatedText\":";
      try
      {
        int start = -1;
        int end = -1;
        start = ResponseString.IndexOf(target);
        if (0 >= start)
        {
          return retStr;
        }
        // Finds the next quote after the marker, which opens the value.
        start = ResponseString.IndexOf("\"", (start + target.Length));
        if (0 >= start)
        {
          return retStr;
        }
        start++;  // move beyond quote char
        // End is the last quote in the whole response, so everything up to it is taken as the
        // value.
        end = ResponseString.LastIndexOf("\"");
        if (0 >= end)
        {
          return retStr;
        }
        string encodedContent = ResponseString.Substring(start, end - start);
        StringWriter output = new StringWriter(CultureInfo.InvariantCulture);
        // HTML entities are decoded first, then the few escapes handled by the lines below.
        WebUtility.HtmlDecode(encodedContent, output);
        retStr = UnicodeChars(output.ToString());
        retStr = retStr.Replace("\\u003c", "<"); // <
        retStr = retStr.Replace("\\u003e", ">"); // >
        retStr = retStr.Replace("<br>", "\n");  // returns typically map to <br>
      }
      catch (Exception)
      {
        retStr = "";
      }
      return retStr;
    }

    /// <summary>
    /// Turns each U+0092 character into an apostrophe with a case-insensitive regex; on an argument
    /// error it returns the text as converted so far.
    /// </summary>
    private static string UnicodeChars(string strText)
    {
      string[] arrMatch = new string[2];
      string[] arrReplaceMatch = new string[2];

      // convert windows \u0092 to straight '
      arrMatch[1] = "\u0092";
      arrReplaceMatch[1] = "'";
      for (int arrCounter = 1; arrCounter < arrMatch.Length; arrCounter++)
      {
        try
        {
          strText = Regex.Replace(strText,
          arrMatch[arrCounter], arrReplaceMatch[arrCounter],
          RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        catch (ArgumentNullException)
        {
          return strText;
        }
        catch (ArgumentException)
        {
          return strText;
        }
      }
      return strText;
    }

    public void UpdateTranslation(ref ReferenceConnectorTransactionStorage transStorage)
    {
    }

    public void WaitOnTask()
    {
      vConnectionObj.WaitOnTask();
    }

    /// <summary>
    /// Drops every stored search result, so GetTranslationCount reports zero for all segments until
    /// new searches add results.
    /// </summary>
    public void ResetTranslationList()
    {
      vConnectionObj.searchResultsMap.Clear();
    }

    /// <summary>
    /// Starts one background search while throttling to nMaxTasksInTimeFrame starts per MaxTime
    /// window. For example, if the 1000th search started 60 s into the window, the next call sleeps
    /// the remaining 40 s, then opens a new window with the count at zero before starting.
    /// </summary>
    public void BuildTranslationList(ref ReferenceConnectorTransactionStorage transStorage)
    {
      // A change of clock hour restarts the window's start time but keeps the count.
      if (startTime.Hour != DateTime.Now.Hour)
      {
        // reset the time and go...
        startTime = DateTime.Now;
      }
      if (DateTime.Now - startTime < MaxTime)
      {
        if ((nTasksInTimeFrame == nMaxTasksInTimeFrame))
        {
          System.Threading.Thread.Sleep(MaxTime - (DateTime.Now - startTime));
          startTime = DateTime.Now;
          nTasksInTimeFrame = 0;
        }
      }
      else
      {
        // The window elapsed below the maximum, so a new one starts with the count at zero.
        startTime = DateTime.Now;
        nTasksInTimeFrame = 0;
      }

      vConnectionObj.StartSearch(ref transStorage, _ConnectionDetails, _LanguagePair);
      nTasksInTimeFrame += 1;
    }

    /// <summary>
    /// Reports 1 when a result is stored for the segment, otherwise 0; the map holds at most one
    /// translation per segment.
    /// </summary>
    public void GetTranslationCount(ref ReferenceConnectorTransactionStorage transStorage)
    {
      int sourceSegmentNumber = transStorage.SourceSegmentNumber;
      if (vConnectionObj.searchResultsMap.ContainsKey(sourceSegmentNumber) == false)
      {
        transStorage.TranslationCount = 0;
        return;
      }
      transStorage.TranslationCount = 1;
    }

    /// <summary>
    /// Uses the host's values for both worker and I/O completion threads.
    /// </summary>
    public void SetThreadPoolSize(ref ReferenceConnectorTransactionStorage transStorage)
    {
      ThreadPool.SetMinThreads(transStorage.MinThreads, transStorage.MinThreads); ThreadPool.SetMaxThreads(transStorage.MaxThreads, transStorage.MaxThreads);
    }

    /// <summary>
    /// Copies the stored source and translation for the segment; a segment without a result leaves
    /// storage unchanged.
    /// </summary>
    public void RunGetFuzzyTranslationFromMap(ref ReferenceConnectorTransactionStorage transStorage)
    {
      int sourceSegmentNumber = transStorage.SourceSegmentNumber;
      if (vConnectionObj.searchResultsMap.ContainsKey(sourceSegmentNumber) == false)
      {
        return;
      }
      SearchResult searchResults = vConnectionObj.searchResultsMap[sourceSegmentNumber];
      transStorage.SourceText = searchResults.Source;
      transStorage.TargetText = searchResults.Translation;
    }

    public void GetPluginBusyStatus(ref ReferenceConnectorTransactionStorage transStorage)
    {
      transStorage.PluginIsBusy = vConnectionObj.GetBusyStatus();
    }

    public void HasErrors(ref ReferenceConnectorTransactionStorage transStorage)
    {
      transStorage.HasErrors = vConnectionObj.HasErrors();
    }

    public void GetErrorCount(ref ReferenceConnectorTransactionStorage transStorage)
    {
      transStorage.ErrorCount = vConnectionObj.GetErrorCount();
    }

    public void GetError(ref ReferenceConnectorTransactionStorage transStorage)
    {
      // Replaces the whole storage object with the one PackageUtil returns for the segment.
      transStorage = vConnectionObj.GetError(transStorage.SourceSegmentNumber);
    }

    public void ClearErrors(ref ReferenceConnectorTransactionStorage transStorage)
    {
      vConnectionObj.ClearErrors();
    }

    void IReferenceConnectorBase.Configure()
    {
    }

    private static Assembly _assembly = Assembly.GetExecutingAssembly();
    /// <summary>
    /// Reads localized message strings from the assembly's embedded resources; it is static, so
    /// every instance shares it.
    /// </summary>
    private static System.Resources.ResourceManager _resmgr = new System.Resources.ResourceManager("GoogleAPIConnector.GoogleAPIConnector", _assembly);
  }
}
