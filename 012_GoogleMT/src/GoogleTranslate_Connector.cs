/*
 * Fetches machine translations from Google Translate's web endpoint for a reference-connector
 * host, one search string at a time. RunCreateNewConnection first checks that the service can be
 * reached directly. If it cannot, it asks for proxy settings through a dialog and saves them as a
 * prefixed connection string. RunCreateConnectionContext parses that string back into the proxy
 * fields, tests again, and turns the host's language names into a "src|trg" pair of codes.
 * RunGetSingleTranslation uses those fields and that pair to build a direct or proxied request and
 * to read the JSON reply, so a context must be created before any translation is requested.
 */
using System;
using System.Net;
using System.Globalization;
using System.IO;
using System.Text;
using ReferenceConnector;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Resources;

namespace GoogleMT
{
    /// <summary>
    /// Holds two strings, exposed through the Source and Match properties; it has no logic of its
    /// own.
    /// </summary>
    internal struct MTHit
    {
        private string _Match;
        private string _Source;
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }
        public string Match
        {
            get { return _Match; }
            set { _Match = value; }
        }

    }

    /// <summary>
    /// These attributes mark the class for the connector host as a generic MT connector named
    /// GoogleTranslate; the same name appears in the prefix of the connection strings written and
    /// read below.
    /// </summary>
    [ReferenceConnectorAttribute(ReferenceConnector.ReferenceConnectorType.GenericMt)]
    [ConnectorIdentifier("GoogleTranslate")]
    public sealed class GoogleTranslateConnector : IReferenceConnectorExtension
    {
        /// <summary>
        /// This is a property, not a stored string, so ServiceBase reads the environment again on
        /// every use. The placeholders are {0} for the source code, {1} for the target code and {2}
        /// for the escaped text.
        /// </summary>
        private static string V2_GOOGLE_TRANSLATE_URL => ServiceBase("https://translate.googleapis.com") + "/translate_a/single?client=gtx&sl={0}&tl={1}&dt=t&q={2}";
        /// <summary>
        /// The proxy dialog is kept in a field so it can be disposed at the end of
        /// RunCreateNewConnection. It stays null when the direct connection test succeeds.
        /// </summary>
        private MTSetup MTSettings;
        private static Assembly _assembly = Assembly.GetExecutingAssembly();
        /// <summary>
        /// Supplies the localised message and caption strings, looked up by key in the current
        /// thread's culture, for every error pop-up and storage.ErrorMsg.
        /// </summary>
        private static ResourceManager _resmgr = new ResourceManager("GoogleMT.GoogleConnector", _assembly);

        /// <summary>
        /// These three proxy fields are written by RunCreateNewConnection or
        /// RunCreateConnectionContext and read by the request builders. Until one of those runs,
        /// they mean "no proxy".
        /// </summary>
        string _ProxyServer = "";
        string _PortNumber = "";
        bool _ProxySettings = false;
        /// <summary>
        /// Holds "src|trg" codes, such as "de|en", or "" when the languages could not be mapped.
        /// GenerateLanguagePair sets it, and both request builders split it on '|'.
        /// </summary>
        string _SelectedLangPair = "";
        /// <summary>
        /// Maps host language display names, after GenerateLanguagePair has trimmed them, to Google
        /// language codes. It is filled once in the constructor.
        /// </summary>
        private Dictionary<string, string> googleTransCodes = new Dictionary<string, string>();


        #region IReferenceConnector Members

        /// <summary>
        /// The first test goes direct, with no proxy. A WebException from it is swallowed, so
        /// Connected keeps its earlier value and the proxy dialog is offered. Any other exception
        /// shows an error and ends with Connected false.
        /// </summary>
        void IReferenceConnectorExtension.RunCreateNewConnection
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {
            string srcLang = transStorage.SourceLanguage;
            string trgLang = transStorage.TargetLanguage;
            try
            {
                transStorage.Connected = TestConnection(false, "", "");
            }
            catch (Exception exc)
            {
                if (!(exc is WebException))
                {
                    string msg = _resmgr.GetString("connectionError", System.Threading.Thread.CurrentThread.CurrentCulture);
                    string caption = _resmgr.GetString("objectName", System.Threading.Thread.CurrentThread.CurrentCulture);
                    msg += " \"" + exc.Message + "\"";
                    MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    transStorage.Connected = false;
                    return;
                }
            }
            // Only an unreachable direct connection leads here. The dialog's proxy values are
            // copied into the fields and tested. A WebException from that proxied test lands in
            // the generic catch below and shows an error.
            if (!transStorage.Connected)
            {
                try
                {
                    MTSettings = new MTSetup();
                    MTSettings.ShowDialog();
                    if (MTSettings.Cancelled)
                    {
                        transStorage.Connected = false;
                        return;
                    }
                    _ProxyServer = MTSettings.ProxyServer;
                    _PortNumber = MTSettings.PortNumber;
                    _ProxySettings = MTSettings.ProxySettings;
                    transStorage.Connected = TestConnection(_ProxySettings, _ProxyServer, _PortNumber);
                    if (!transStorage.Connected)
                    {
                        return;
                    }
                }
                catch (Exception exc)
                {
                    string msg = _resmgr.GetString("connectionError", System.Threading.Thread.CurrentThread.CurrentCulture);
                    string caption = _resmgr.GetString("objectName", System.Threading.Thread.CurrentThread.CurrentCulture);
                    msg += " \"" + exc.Message + "\"";
                    MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    transStorage.Connected = false;
                    return;
                }
            }
            StringBuilder sb = new StringBuilder("GenericMT:GoogleTranslate://");
            sb.Append(this._ProxyServer);
            sb.Append(";");
            sb.Append(this._PortNumber);
            sb.Append(";");
            sb.Append(this._ProxySettings);
            transStorage.ConnectionString = sb.ToString();
            // The prefix alone makes the string non-empty, so every path that reaches this point
            // ends with Connected set to true.
            if (transStorage.ConnectionString.Length > 0)
            {
                transStorage.Connected = true;
            }
            if (MTSettings != null)
            {
                MTSettings.Dispose();
            }
        }

        /// <summary>
        /// Connected starts false, and it stays false if the prefix handling or the field parsing
        /// bails out early.
        /// </summary>
        void IReferenceConnectorExtension.RunCreateConnectionContext
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {
            transStorage.Connected = false;
            try
            {
                // A string without the prefix is not rejected. It is split as it stands, so its
                // first three fields still fill the proxy settings.
                if (transStorage.ConnectionString.StartsWith("GenericMT:GoogleTranslate://"))
                {
                    transStorage.ConnectionString = transStorage.ConnectionString.Substring("GenericMT:GoogleTranslate://".Length);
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
            // Fields are taken by position: server, then port, then the proxy flag. Extra fields
            // are ignored. A string with fewer fields leaves the later proxy fields at their
            // current values.
            string[] strArr = transStorage.ConnectionString.Split(';');
            int i = 0;
            try
            {
                foreach (string str in strArr)
                {
                    switch (i)
                    {
                        case 0:
                            _ProxyServer = str;
                            break;
                        case 1:
                            _PortNumber = str;
                            break;
                        case 2:
                            _ProxySettings = bool.Parse(str);
                            break;
                        default:
                            break;
                    }
                    i++;
                }
            }
            catch (ArgumentNullException)
            {
                return;
            }
            // This tests the connection again on every context creation, so each new context needs
            // network access. An unreachable network or proxy leaves the context unconnected.
            try
            {
                transStorage.Connected = TestConnection(_ProxySettings, _ProxyServer, _PortNumber);
            }
            catch (WebException)
            {
                transStorage.Connected = false;
            }
            // The language pair is worked out even when the test failed. This ensures
            // _SelectedLangPair always matches the latest storage languages.
            _SelectedLangPair = GenerateLanguagePair(ref transStorage);
        }
        /// <summary>
        /// Does nothing; the connector fills in no reference count.
        /// </summary>
        void IReferenceConnectorExtension.RunGetReferenceCount
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {

        }

        /// <summary>
        /// Does nothing; the connector supplies no reference names.
        /// </summary>
        void IReferenceConnectorExtension.RunGetReferenceNames
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {

        }


        /// <summary>
        /// Every failure along the way returns without touching the storage. The caller sees
        /// TranslationCount and the texts unchanged, rather than an exception.
        /// </summary>
        void IReferenceConnectorExtension.RunGetSingleTranslation
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {
            // This one-element array is the fallback if no Content-Type header is found. Its
            // single entry is then null when it reaches ParseCodePage.
            string[] contentType = new string[1];
            Stream receiveStream = null;

            WebResponse response;
            StreamReader sr = null;
            string charSet = "";
            string strSearch = "";
            string result = "";


            /*
             * Strip out unwanted characters from the source text
             */
            strSearch = CharacterRemoval(transStorage.SearchString);


            /*
             * Get a "WebRequest" object with the specified Google Web Services URL.
             */

            WebRequest myRequest = _ProxySettings ? GetProxyWebRequest(strSearch) : GetNonProxyWebRequest(strSearch);
            /*
             * Send the "WebRequest" and wait for response.
             */
            try
            {
                // The request comes from GetProxyWebRequest or GetNonProxyWebRequest according to
                // the _ProxySettings flag restored from the connection string. Both build their
                // URL from _SelectedLangPair.
                response = myRequest.GetResponse();

            /*
             * Get a "WebResponse" object from response arg object.
             */
                System.Net.WebHeaderCollection headers = response.Headers;
                // The header name is compared exactly as "Content-Type". Only the first matching
                // header's values are kept, and its first value supplies the charset.
                for (int count = 0; count < headers.Count; count++)
                {
                    if (headers.GetKey(count) == "Content-Type")
                    {
                        contentType = headers.GetValues(count);
                        break;
                    }
                }
                charSet = ParseCodePage(contentType[0]);
                receiveStream = response.GetResponseStream();
            }

            catch (ProtocolViolationException)
            { return; }
            catch (WebException)
            { return; }
            catch (InvalidOperationException)
            { return; }
            catch  (System.NotSupportedException)
            { return; }
            /*
             * StreamReader object to parse the resulting page
             */

            try
            {
                // Encoding.GetEncoding throws ArgumentException for a charset name it does not
                // know. That case ends the call with no translation.
                sr = new StreamReader(receiveStream, Encoding.GetEncoding(charSet));
            }
            catch (ArgumentNullException)
            { return; }
            catch (ArgumentException)
            { return; }

            /*
             * The translation itself will be somewhere within the returned Google translate response
             */
            result = GetTranslationFromResponseStream(sr);
            // An empty result counts as no translation, so the storage is filled only when text
            // came back. SourceText gets the original search string, not the cleaned one sent to
            // the service.
            if (result.Length > 0)
            {
                transStorage.TranslationCount = 1;
                transStorage.SourceText = transStorage.SearchString;
                transStorage.TargetText = result;
            }
            receiveStream.Close();
            sr.Close();

        }


        /// <summary>
        /// Does nothing; no fuzzy translations are offered.
        /// </summary>
        void IReferenceConnectorExtension.RunGetFuzzyTranslations
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {
        }

        /// <summary>
        /// Does nothing; there are no fuzzy translations to index.
        /// </summary>
        void IReferenceConnectorExtension.RunGetFuzzyTranslationAtIndex
                (ref ReferenceConnector.ReferenceConnectorTransactionStorage transStorage)
        {
        }
        /// <summary>
        /// Does nothing; proxy settings are gathered during RunCreateNewConnection instead.
        /// </summary>
        void IReferenceConnectorBase.Configure()
        {
        }
        #endregion

        #region Request Methods

        /// <summary>
        /// Keys must match the names GenerateLanguagePair produces, such as "German" or "Chinese
        /// (Simplified)". Dictionary.Add throws if a name is added twice, so a duplicate entry here
        /// would make construction fail.
        /// </summary>
        public GoogleTranslateConnector()
        {
            googleTransCodes.Add("Afrikaans", "af");
            googleTransCodes.Add("Albanian", "sq");
            googleTransCodes.Add("Amharic", "am");
            googleTransCodes.Add("Arabic", "ar");
            googleTransCodes.Add("Armenian", "hy");
            googleTransCodes.Add("Azerbaijani", "az");
            googleTransCodes.Add("Basque", "eu");
            googleTransCodes.Add("Belarusian", "be");
            googleTransCodes.Add("Bengali", "bn");
            googleTransCodes.Add("Bosnian", "bs");
            googleTransCodes.Add("Bulgarian", "bg");
            googleTransCodes.Add("Catalan", "ca");
            googleTransCodes.Add("Chinese (Simplified)", "zh-CN");
            googleTransCodes.Add("Chinese (Traditional)", "zh-TW");
            googleTransCodes.Add("Corsican", "co");
            googleTransCodes.Add("Croatian", "hr");
            googleTransCodes.Add("Czech", "cs");
            googleTransCodes.Add("Danish", "da");
            googleTransCodes.Add("Dutch", "nl");
            googleTransCodes.Add("English", "en");
            googleTransCodes.Add("Estonian", "et");
            googleTransCodes.Add("Filipino", "tl");
            googleTransCodes.Add("Finnish", "fi");
            googleTransCodes.Add("French", "fr");
            googleTransCodes.Add("Frisian", "fy");
            googleTransCodes.Add("Galician", "gl");
            googleTransCodes.Add("Georgian", "ka");
            googleTransCodes.Add("German", "de");
            googleTransCodes.Add("Greek", "el");
            googleTransCodes.Add("Gujarati", "gu");
            googleTransCodes.Add("Hausa", "ha");
            googleTransCodes.Add("Hawaiian", "haw");
            googleTransCodes.Add("Hebrew", "iw"); //Note 'iw' not standard 'he'
            googleTransCodes.Add("Hindi", "hi");
            googleTransCodes.Add("Hungarian", "hu");

            googleTransCodes.Add("Icelandic", "is");
            googleTransCodes.Add("Igbo", "ig");
            googleTransCodes.Add("Indonesian", "id");
            googleTransCodes.Add("Irish", "ga");
            googleTransCodes.Add("Italian", "it");
            googleTransCodes.Add("Japanese", "ja");
            googleTransCodes.Add("Kannada", "kn");

            googleTransCodes.Add("Kazakh", "kk");
            googleTransCodes.Add("Khmer", "km");
            googleTransCodes.Add("Korean", "ko");
            googleTransCodes.Add("Kurdish", "ku");
            googleTransCodes.Add("Kyrgyz", "ky");
            googleTransCodes.Add("Lao", "lo");
            googleTransCodes.Add("Latvian", "lv");
            googleTransCodes.Add("Lithuanian", "lt");

            googleTransCodes.Add("Luxembourgish", "lb");
            googleTransCodes.Add("Macedonian", "mk");
            googleTransCodes.Add("Malay", "ms");
            googleTransCodes.Add("Malayalam", "ml");
            googleTransCodes.Add("Maltese", "mt");
            googleTransCodes.Add("Maori", "mi");
            googleTransCodes.Add("Marathi", "mr");
            googleTransCodes.Add("Mongolian", "mn");
            googleTransCodes.Add("Burmese", "my");
            googleTransCodes.Add("Nepali", "ne");
            googleTransCodes.Add("Norwegian", "no");
            googleTransCodes.Add("Pashto", "ps");

            googleTransCodes.Add("Persian", "fa");
            googleTransCodes.Add("Polish", "pl");
            googleTransCodes.Add("Portuguese", "pt");
            googleTransCodes.Add("Punjabi", "pa");
            googleTransCodes.Add("Romanian", "ro");
            googleTransCodes.Add("Russian", "ru");
            googleTransCodes.Add("Scottish", "gd");
            googleTransCodes.Add("Serbian", "sr");
            googleTransCodes.Add("Sesotho", "st");
            googleTransCodes.Add("Sindhi", "sd");
            googleTransCodes.Add("Sinhala", "si");
            googleTransCodes.Add("Slovak", "sk");
            googleTransCodes.Add("Slovenian", "sl");
            googleTransCodes.Add("Somali", "so");
            googleTransCodes.Add("Spanish", "es");
            googleTransCodes.Add("Swahili", "sw");
            googleTransCodes.Add("Swedish", "sv");
            googleTransCodes.Add("Tajik", "tg");
            googleTransCodes.Add("Tamil", "ta");
            googleTransCodes.Add("Telugu", "te");
            googleTransCodes.Add("Thai", "th");
            googleTransCodes.Add("Turkish", "tr");
            googleTransCodes.Add("Ukrainian", "uk");
            googleTransCodes.Add("Urdu", "ur");
            googleTransCodes.Add("Uzbek", "uz");
            googleTransCodes.Add("Vietnamese", "vi");

            googleTransCodes.Add("Welsh", "cy");
            googleTransCodes.Add("Xhosa", "xh");
            googleTransCodes.Add("Yiddish", "yi");
            googleTransCodes.Add("Yoruba", "yo");
            googleTransCodes.Add("Zulu", "zu");


        }

        /*
         * If the coreLang variable isn't supported (or doesn't exist), fall back to the core language
         */

        private static string coreLang(string lang)
        {
            // Cuts the name at the first space or comma. For example, "Portuguese (Brazil)" gives
            // "Portuguese", and "English" comes back unchanged. An empty name gives "", which then
            // fails the dictionary lookup.
            char[] separatorChars = new char[2];
            string strCoreLang;
            separatorChars[0] = ' ';
            separatorChars[1] = ',';

            string[] languageParts = lang.Split(separatorChars);
            strCoreLang = languageParts[0];
            return (strCoreLang);
        }

    /*!--------------------------------------------------------------------------
    GenerateLanguagePair
        This is used to combine the two language codes into a single
        string for inclusion in the URL.
    ----------------------------------------------------------------------------*/
        private string GenerateLanguagePair(ref ReferenceConnectorTransactionStorage storage)
        {
            // sLangPair copies the empty sSrcLangCode here. It therefore stays "" unless both
            // lookups succeed with different codes.
            string sSrcLangCode = "", sTrgLangCode = "";
            string sLangPair = sSrcLangCode;

            string sSrcLang = storage.SourceLanguage;
            string sTrgLang = storage.TargetLanguage;

            /*
             * Check for problem languages and bodge to a core language if needed.
             */

            if (sSrcLang.Contains("Chinese (Simplified"))
            { sSrcLang = "Chinese (Simplified)"; }
            else if (sSrcLang.Contains("Chinese (Traditional"))
            { sSrcLang = "Chinese (Traditional)"; }
            else if (sSrcLang.Contains("Kurdish"))
            { sSrcLang = "Kurdish"; }
            else
            { sSrcLang = coreLang(sSrcLang); }

            // Chinese and Kurdish names are special-cased because coreLang would cut "Chinese
            // (Simplified)" to "Chinese", which is not a key. A name with a word before "Kurdish"
            // would otherwise be cut to that first word.
            if (sTrgLang.Contains("Chinese (Simplified"))
            { sTrgLang = "Chinese (Simplified)"; }
            else if (sTrgLang.Contains("Chinese (Traditional"))
            { sTrgLang = "Chinese (Traditional)"; }
            else if (sTrgLang.Contains("Kurdish"))
            { sTrgLang = "Kurdish"; }
            else
            { sTrgLang = coreLang(sTrgLang); }


            // A missing key makes the indexer throw KeyNotFoundException. A successful lookup
            // returns, for example, "de|en" for "German (Germany)" and "English (United States)".
            try
            {
                sSrcLangCode = googleTransCodes[sSrcLang];
                sTrgLangCode = googleTransCodes[sTrgLang];
                // When both names map to the same code, "" is returned together with the
                // sameSourceAndTarget message.
                if (sTrgLangCode != sSrcLangCode) //Can't translate Language into language
                {
                    sLangPair = sSrcLangCode + "|" + sTrgLangCode; //GoogleTranslate specific format
                }
                else
                {
                    storage.ErrorMsg = _resmgr.GetString("sameSourceAndTarget", System.Threading.Thread.CurrentThread.CurrentCulture);
                }
                return (sLangPair);
            }
            catch (Exception)
            {
                // A code left empty shows which lookup failed. If the source lookup threw, the
                // target was never tried, so the source message is chosen first.
                if (sSrcLangCode.Length == 0)
                {
                    storage.ErrorMsg = _resmgr.GetString("badSourceLang", System.Threading.Thread.CurrentThread.CurrentCulture);
                }
                else if (sTrgLangCode.Length == 0)
                {
                    storage.ErrorMsg = _resmgr.GetString("badTargetLang", System.Threading.Thread.CurrentThread.CurrentCulture);
                }
                return ("");
            }
        }

        #endregion Request methods

        #region Special Translation Parsing Utils

        /*
         * Check out the appropriate web-request method to use depending on the necessity for a proxy, if any.
         * If a proxy is required, extra neccessary code is required for the web-request as follows.
         * If the HttpWebRequest fails to complete, then we won't be able to contact the internet to get a translation so
         * an appropriate error pop-up will be displayed and the webrequest will be closed
         */

        /*!--------------------------------------------------------------------------
            GetProxyWebRequest
                This counts on the _SelectedLangPair being set correctly via GenerateLanguagePair
        ----------------------------------------------------------------------------*/
        private System.Net.HttpWebRequest GetProxyWebRequest(string sourceText)
        {
            // Returns null when any step fails before the request is created. Only a failure while
            // creating or setting up the request shows a pop-up.
            string downloadURL = "";
            string proxyAddress = "";
            WebProxy myProxy;
            Uri downloadURI;
            HttpWebRequest webRequest = null;
            try
            {
                try
                {
                    string sourceLang = "";
                    string targetLang = "";
                    // With an empty pair, the split yields one element, so both codes stay "" and
                    // the URL carries empty sl and tl values.
                    string[] split = _SelectedLangPair.Split('|');
                    if (split.Length > 1)
                    {
                        sourceLang = split[0];
                        targetLang = split[1];
                    }
                    // EscapeDataString percent-encodes the text so spaces and other reserved
                    // characters survive in the q parameter.
                    downloadURL = String.Format(CultureInfo.InvariantCulture, V2_GOOGLE_TRANSLATE_URL,
                        sourceLang,
                        targetLang,
                        Uri.EscapeDataString(sourceText));
                }
                catch (FormatException)
                {
                    return webRequest;
                }
                try
                {
                    downloadURI = new Uri(downloadURL);
                    proxyAddress = "http://" + _ProxyServer + ":" + this._PortNumber + "/";
                    myProxy = new WebProxy(proxyAddress, true);
                }
                catch (UriFormatException)
                {
                    return webRequest;
                }
                try
                {
                    // The proxy is given the current Windows user's credentials, so an
                    // authenticating proxy can accept the request without a prompt.
                    myProxy.Credentials = CredentialCache.DefaultCredentials;
                }
                catch (InvalidOperationException)
                {
                    return webRequest;
                }

                try
                {
                    // The proxied request allows up to ten redirects and fails after 7000 ms. The
                    // direct builder allows 10000 ms.
                    webRequest = (HttpWebRequest)(WebRequest.Create(downloadURI));
                    webRequest.AllowAutoRedirect = true;
                    webRequest.MaximumAutomaticRedirections = 10;
                    webRequest.Proxy = myProxy;
                    webRequest.Timeout = 7000;
                }
                catch (Exception e)
                {
                    string msg = _resmgr.GetString("connectionError", System.Threading.Thread.CurrentThread.CurrentCulture);
                    string caption = _resmgr.GetString("objectName", System.Threading.Thread.CurrentThread.CurrentCulture);
                    msg += " \"" + e.Message + "\"";
                    MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return webRequest;
                }
            }
            catch (ArgumentNullException)
            {
                return webRequest;
            }
            return webRequest;
        }


        /// <summary>
        /// Builds the same URL as GetProxyWebRequest, but any exception shows a pop-up. What is
        /// returned is null if creation failed, or the request as far as it was set up.
        /// </summary>
        private System.Net.HttpWebRequest GetNonProxyWebRequest(string sourceText)
        {
            string downloadURL = "";
            HttpWebRequest webRequest = null;
            try
            {
                string sourceLang = "";
                string targetLang = "";
                string[] split = _SelectedLangPair.Split('|');
                if (split.Length > 1)
                {
                    sourceLang = split[0];
                    targetLang = split[1];
                }
                downloadURL = String.Format(CultureInfo.InvariantCulture, V2_GOOGLE_TRANSLATE_URL,
                    sourceLang,
                    targetLang,
                    Uri.EscapeDataString(sourceText));

                Uri downloadURI = new Uri(downloadURL);
                webRequest = (HttpWebRequest)(WebRequest.Create(downloadURI));
                webRequest.AllowAutoRedirect = true;
                webRequest.MaximumAutomaticRedirections = 10;
                // A null Proxy makes the request go straight to the host, ignoring any system
                // proxy.
                webRequest.Proxy = null; //We would have gone down this path only if we know for sure that the machine is not
                //connected via a proxy or uses IE offline.
                webRequest.Timeout = 10000;
            }
            catch (Exception exc)
            {
                string msg = _resmgr.GetString("connectionError", System.Threading.Thread.CurrentThread.CurrentCulture);
                string caption = _resmgr.GetString("objectName", System.Threading.Thread.CurrentThread.CurrentCulture);
                msg += " \"" + exc.Message + "\"";
                MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return webRequest;
            }

            return webRequest;
        }


        /*!--------------------------------------------------------------------------
            GetTranslationFromResponseStream
                Given a response from Google contianing the translated text within,
                we decode it, and extracted the encapsulated translation.
        ----------------------------------------------------------------------------*/
        private static string GetTranslationFromResponseStream(StreamReader sr)
        {
            /*
             * Somewhere within the responseStream is the text we're after.
             * Strip out everything outside this
             */

            string httpRead = "";
            // translatedText stays "" on every caught failure, and RunGetSingleTranslation treats
            // "" as no translation.
            string translatedText = "";
            string jsonText = "";
            try {
                 //httpRead carries the JSON text of the web page. We will parse this to extract the translated text.
                httpRead = sr.ReadToEnd();
                // The reply's first element is an array of segments, each an array whose first
                // item is translated text. For example, [[["Hallo ","Hello "],["Welt","World"]]]
                // yields "Hallo Welt".
                JArray results = (JArray)JsonConvert.DeserializeObject(httpRead);
                //for v2, the first element is an array, because there are many possible translations for the text in question.
                if (results.HasValues)
                {
                    foreach (JToken token in results.First)
                    {
                        if (token.HasValues)
                        {
                            // Segment texts are joined with no separator, so the spacing comes
                            // from the service's own segment text.
                            jsonText += token.First?.ToString();
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                return translatedText;
            }
            catch (System.IO.IOException)
            {
                return translatedText;
            }
            catch (ArgumentOutOfRangeException)
            {
                return translatedText;
            }
            catch (JsonException)
            {
                return translatedText;
            }


            // The joined text is HTML-decoded first. UnicodeChars then runs on the decoded result,
            // and finally "<br>" is replaced, so an encoded "&lt;br&gt;" also becomes a line
            // break.
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            /*
             * Strip out the html notation
             */
            System.Net.WebUtility.HtmlDecode(jsonText, sw);
            /*
             * Various G9 special characters
             */
            translatedText = UnicodeChars(sw.ToString());

            /*
             * Check for occurrences of "<br>" We'll assume that means line break
             */
            translatedText = translatedText.Replace("<br>", "\r\n");

            return translatedText;

        }


        /*!--------------------------------------------------------------------------
            ParseCodePage
                This given a HTML header of the form
                Content-type : text/html;charset=language
                returns the language string
        ----------------------------------------------------------------------------*/
        private static string ParseCodePage(string HTMLheader)
        {
            /// <summary>
            ////Content-type : text/html;charset=language
            /// </summary>
            // indexOf will not detect the same character in certain cultures
            string[] split = HTMLheader.Split(new Char[] { '=' });
            // Takes everything after the first '='. For example, "application/json; charset=UTF-8"
            // splits into "application/json; charset" and "UTF-8", and "UTF-8" is returned.
            return split[1];
        }


        /*	
        * Strip out problematic characters from source text
        * Furthermore, Google does not accept '&' characters in the source text and returns
        * 'bad request' message
        */

        private static string CharacterRemoval(string strText)
        {
            // Only entries 1 and 2 are filled, and the loop starts at 1. The text therefore loses
            // every "&" and "_", so "R&D_team" becomes "RDteam".
            string[] strRemove = new string[3];
            string[] strReplace = new string[3];
            strRemove[1] = "&";
            strReplace[1] = "";
            strRemove[2] = "_";
            strReplace[2] = "";
            for (int i = 1; i < strRemove.Length; i++)
            {
                try
                {
                    // Both patterns are plain characters with no regex meaning, so each one
                    // matches itself. IgnoreCase and Singleline change nothing for them.
                    strText = Regex.Replace(strText, strRemove[i], strReplace[i], RegexOptions.IgnoreCase | RegexOptions.Singleline);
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


        /*!--------------------------------------------------------------------------
            TestConnection
                This check access to the Google translate site is possible with or without the required proxy
        ----------------------------------------------------------------------------*/

        public static bool TestConnection(bool proxySet, string proxyServer, string portNumber)
        {
            WebRequest request;
            // The check hits the service's front page, or the GOOGLEMT_URL base when that is set,
            // not the translate endpoint itself.
            Uri pingURI = new Uri(ServiceBase("http://www.google.com"));
            try
            {
                // Only the proxied check sets a 7000 ms timeout. The direct check keeps the
                // request's default timeout.
                if (proxySet)
                {
                    string proxyAddress = "http://" + proxyServer + ":" + portNumber + "/";
                    WebProxy myProxy = new WebProxy(proxyAddress, true);
                    myProxy.Credentials = CredentialCache.DefaultCredentials;
                    request = WebRequest.Create(pingURI);
                    request.Proxy = myProxy;
                    request.Timeout = 7000;
                }
                else
                {
                    request = WebRequest.Create(pingURI);
                    request.Proxy = null;
                }
            }
            catch (WebException wex)
            {
                // WebExceptions are passed up on purpose. RunCreateNewConnection and
                // RunCreateConnectionContext catch them to decide between offering the proxy
                // dialog and marking the context unconnected.
                throw wex;
            }
            catch (UriFormatException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
            catch (ArithmeticException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (NotImplementedException)
            {
                return false;
            }

            try
            {
                // Any response that arrives without an exception counts as reachable. The response
                // is closed straight away because only reachability matters. HTTP error statuses
                // come back as WebException and are rethrown.
                request.GetResponse().Close();
                return true;
            }
            catch (WebException wex)
            {
                throw wex;
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }


        /*	
        * Strip out unwanted unicode characters
        */
        private static string UnicodeChars(string strText)
        {
            // Only entry 1 is used. It replaces each U+0092 character in the decoded translation
            // with an apostrophe.
            string[] strRemove = new string[2];
            string[] strReplace = new string[2];
            strRemove[1] = "\u0092";
            strReplace[1] = "'";
            for (int i = 1; i < strRemove.Length; i++)
            {
                try
                {
                    strText = Regex.Replace(strText, strRemove[i], strReplace[i], RegexOptions.IgnoreCase | RegexOptions.Singleline);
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
        /// <summary>
        /// The service's fixed address, or the base that GOOGLEMT_URL names when it is set.
        /// </summary>
        private static string ServiceBase(string fixedAddress)
        {
            // The environment variable is read on every call. When it is set, trailing slashes are
            // removed before a path is appended. Both TestConnection and the translate URL then
            // use this one base in place of their fixed addresses.
            return Environment.GetEnvironmentVariable("GOOGLEMT_URL")?.TrimEnd('/') ?? fixedAddress;
        }
        #endregion
    }
}
