/*
 * Connects a translation host to a PROMT translation web service. It gathers server, proxy and
 * login details through an MTSetup dialog and packs them into a semicolon-separated connection
 * string. Later it unpacks that string to open the service and translate single segments.
 * RunCreateNewConnection builds the string; RunCreateConnectionContext parses it back into the
 * private fields, calls TestConnection to load the server's language directions into languageDirs,
 * and picks the direction that fits the host's source and target languages;
 * RunGetSingleTranslation then sends text with that direction's id. The Run methods share state
 * only through the instance fields, and each service call is started asynchronously and polled
 * with Application.DoEvents; after every translation attempt the settings are saved to the current
 * user's registry by WriteRegistry, which ReadRegistrySettings and GetRegistrySettings can load
 * back into the dialog.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using ReferenceConnector;
using LorbeNex.localhost;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace PromtConnector
{
    /// <summary>
    /// Summary description for PromtConnector.
    /// </summary>
    [ConnectorIdentifier("PROMT Connector"), ReferenceConnectorAttribute(ReferenceConnectorType.GenericMt)]
    public sealed class PromptConnector : IReferenceConnectorExtension, IReferenceConnectorBase
    {
        #region Private variables

        /// <summary>
        /// Set once in the constructor; the resource manager supplies the message-box caption and
        /// the error strings placed in transStorage.ErrorMsg.
        /// </summary>
        private Assembly _assembly;
        private ResourceManager _resmgr;
        /// <summary>
        /// Settings dialog, created fresh in RunCreateNewConnection, so GetRegistrySettings can
        /// only be used after that call has run.
        /// </summary>
        private MTSetup MTSettings;
        /// <summary>
        /// Web service client and the dataset of directions it returns; both are recreated on every
        /// TestConnection and every single translation.
        /// </summary>
        private PTService _PTService;
        private PTSDataSet _PTDataSet;
        /// <summary>
        /// Connection values shared by all Run methods, filled either from the dialog or by parsing
        /// the connection string in the order proxy server, port, proxy flag, server URL, user
        /// name, password.
        /// </summary>
        private string _ProxyServer = "";
        private string _PortNumber = "";
        private bool _ProxySettings;
        private string _ProMTUrl = "";
        private string _ProMTUsername = "";
        private string _ProMTPassword = "";
        /// <summary>
        /// Direction names as reported by the server, in the same order as _PTDataSet.Directions,
        /// so an index into this list is also an index into that table.
        /// </summary>
        private ArrayList languageDirs = new ArrayList();
        /// <summary>
        /// -1 means no direction chosen yet; otherwise the position of the matching direction in
        /// languageDirs and in the Directions table.
        /// </summary>
        private int selectedDirection = -1;
        /// <summary>
        /// Only read from the registry; WriteRegistry always stores false for it.
        /// </summary>
        private bool _FirstRun = true;
        /// <summary>
        /// Never set to true in this class, so RunGetSingleTranslation always repeats the direction
        /// match.
        /// </summary>
        private bool _IgnoreTTKLanguages = false;     // Le indica a la conexión si debe ignorar los idiomas

        #endregion

        #region Constructor

        /// <summary>
        /// Looks up the localised strings "objectName", "ErrorSameSourceAndTarget" and
        /// "ErrorLanguagesDoNotMatch" under the resource base name given here, always in the
        /// current thread's culture.
        /// </summary>
        public PromptConnector()
		{
            //Get executing assembly
            _assembly = Assembly.GetExecutingAssembly();
            //Create resource manager
            _resmgr = new ResourceManager("PromtConnector.PromtConnector", _assembly);
		}

        #endregion

        #region Registry Access functions

        /// <summary>
        /// Loads saved settings from HKCU\&lt;appPath&gt;\MTSettings into the ref arguments.
        /// Returns true both when the key is missing (arguments untouched) and when every value is
        /// read; any exception in between returns false, leaving the values read before it already
        /// changed. Stored directions are appended to languageDirs rather than replacing its
        /// contents.
        /// </summary>
        private static bool ReadRegistrySettings(string appPath,
            ref bool _ProxySettings,
            ref string _ProxyServer,
            ref string _PortNumber,
            ref string _ProMTUrl,
            ref string _ProMTUsername,
            ref string _ProMTPassword,
            ref ArrayList languageDirs,
            ref int nSelectedDirection,
            ref string _proMTSourceLang,
            ref string _proMTTargetLang,
            ref bool _FirstRun)
        {
            string strProxySettings = "", strFirstRun = "", strLanguageDirs = "";
            string strRegistryKey = (appPath + "\\MTSettings");
            if (SubKeyExist(strRegistryKey))
            {
                try
                {
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegistryKey);
                    string strValueName = "PROMTFirstRun";
                    strFirstRun = (string)rk.GetValue(strValueName);
                    // Parses the "True"/"False" text that RegistryKey.SetValue writes for a bool;
                    // a missing value reads as null, which Convert.ToBoolean turns into false.
                    _FirstRun = Convert.ToBoolean(strFirstRun, CultureInfo.InvariantCulture);
                    strValueName = "HasProxy";
                    strProxySettings = (string)rk.GetValue(strValueName);
                    _ProxySettings = Convert.ToBoolean(strProxySettings, CultureInfo.InvariantCulture);
                    strValueName = "PROMTPassword";
                    // The password is kept encrypted for the current user, as WriteRegistry
                    // stores it.
                    _ProMTPassword = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String((string)rk.GetValue(strValueName)), null, DataProtectionScope.CurrentUser));
                    strValueName = "PROMTUsername";
	                _ProMTUsername = (string)rk.GetValue(strValueName);
                    strValueName = "PROMTServer";
                    _ProMTUrl = (string)rk.GetValue(strValueName);
                    strValueName = "ServerName";
                    _ProxyServer = (string)rk.GetValue(strValueName);
                    strValueName = "PortNum";
                    _PortNumber = (string)rk.GetValue(strValueName);
                    strValueName = "PROMTLangDirs";
                    strLanguageDirs = (string)rk.GetValue(strValueName);
                    // Example: "a-b;c-d" adds the two entries "a-b" and "c-d", mirroring the join
                    // in WriteRegistry. A missing value is null and throws here, ending the read
                    // with false.
                    if (strLanguageDirs.Length > 0)
                    {
                        string[] langs = strLanguageDirs.Split(';');
                        for (int i = 0; i < langs.GetLength(0); i++)
                            languageDirs.Add(langs[i]);
                    }

                    strValueName = "PROMTSelectedDirection";
                    // Unboxed straight to int because WriteRegistry stores this value as a number,
                    // not text.
                    nSelectedDirection = (int)rk.GetValue(strValueName);
                    strValueName = "PROMTSourceLang";
                    // WriteRegistry writes no PROMTSourceLang or PROMTTargetLang value, so a key
                    // it has written yields null for both.
                    _proMTSourceLang = (string)rk.GetValue(strValueName);
                    strValueName = "PROMTTargetLang";
                    _proMTTargetLang = (string)rk.GetValue(strValueName);
                }
                catch (Exception exp)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the settings under HKCU\&lt;appPath&gt;\MTSettings and always marks first run as
        /// done. The service password is stored encrypted for the current user (DPAPI). Registry
        /// errors in the caught list are swallowed, so a failed save leaves no trace for the caller.
        /// </summary>
        private static void WriteRegistry(
            string portNumber, string proxyServer, 
            string proMTUrl, string proMTUsername, string proMTPassword, 
            bool proxySettings, ArrayList languageDirs, int nSelectedDirection,
            string appPath)
        {
            string registryKey = (appPath + "\\MTSettings");

            // Joins the directions with ';' and no trailing separator: ["a-b","c-d"] becomes
            // "a-b;c-d", since a separator is added only while another entry follows (Count - i >
            // 1).
            string strLanguageDirs = "";
            for (int i = 0; i < languageDirs.Count; i++)
            {
                strLanguageDirs += (string)languageDirs[i];
                if (languageDirs.Count - i > 1)
                    strLanguageDirs += ";";
            }

            try
            {
                // Base64 turns the encrypted bytes into a string value, which ReadRegistrySettings
                // decodes before unprotecting.
                string protectedPassword = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(proMTPassword), null, DataProtectionScope.CurrentUser));
                if (SubKeyExist(registryKey))
                {
                    // Deleting and recreating the key drops any value not written below, such as
                    // PROMTSourceLang and PROMTTargetLang, so both branches leave the same set of
                    // values.
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(registryKey);
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryKey);
                    rk.SetValue("PortNum", portNumber);
                    rk.SetValue("ServerName", proxyServer);
                    // A bool is stored as its string form "True"/"False", which
                    // ReadRegistrySettings parses back; the int direction is stored as a number.
                    rk.SetValue("HasProxy", proxySettings);
                    rk.SetValue("PROMTFirstRun", false);
                    rk.SetValue("PROMTServer", proMTUrl);
                    rk.SetValue("PROMTPassword", protectedPassword);
                    rk.SetValue("PROMTUsername", proMTUsername);
                    rk.SetValue("PROMTLangDirs", strLanguageDirs);
                    rk.SetValue("PROMTSelectedDirection", nSelectedDirection);
                }
                else
                {
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryKey);
                    rk.SetValue("PortNum", portNumber);
                    rk.SetValue("ServerName", proxyServer);
                    rk.SetValue("HasProxy", proxySettings);
                    rk.SetValue("PROMTFirstRun", false);
                    rk.SetValue("PROMTServer", proMTUrl);
                    rk.SetValue("PROMTPassword", protectedPassword);
                    rk.SetValue("PROMTUsername", proMTUsername);
                    rk.SetValue("PROMTLangDirs", strLanguageDirs);
                    rk.SetValue("PROMTSelectedDirection", nSelectedDirection);
                }
            }
            catch (ArgumentNullException ex)
            { }
            catch (ArgumentException ex)
            { }
            catch (ObjectDisposedException ex)
            { }
            catch (System.Security.SecurityException ex)
            { }
            catch (UnauthorizedAccessException ex)
            { }
            catch (System.IO.IOException ex)
            { }
        }

        /// <summary>
        /// Reports whether HKCU has the subkey by trying to open it for reading; any of the listed
        /// exceptions, or a null result, counts as not found.
        /// </summary>
        private static bool SubKeyExist(string Subkey)
        {
            Microsoft.Win32.RegistryKey rk = null;
            try
            {
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Subkey);
            }
            catch (ArgumentNullException ex)
            {
                return false;
            }
            catch (ArgumentException ex)
            {
                return false;
            }
            catch (ObjectDisposedException ex)
            {
                return false;
            }
            catch (System.Security.SecurityException ex)
            {
                return false;
            }

            if (rk == null)
                return false;

            return true;
        }

        /// <summary>
        /// Reads saved settings and copies them, with the given languages, into the dialog.
        /// sourceLang and targetLang are parameters here, so values read from the registry reach
        /// only MTSettings, never the caller. MTSettings must already exist.
        /// </summary>
        private void GetRegistrySettings(string regRoot, string sourceLang, string targetLang)
        {
           ReadRegistrySettings(regRoot,
               ref _ProxySettings, ref _ProxyServer, ref _PortNumber,
               ref _ProMTUrl, ref _ProMTUsername, ref _ProMTPassword,
               ref languageDirs, ref selectedDirection,
               ref sourceLang, ref targetLang,
               ref _FirstRun);


            MTSettings.ProxySettings = _ProxySettings;
            MTSettings.ProxyServer = _ProxyServer;
            MTSettings.PortNumber = _PortNumber;
            MTSettings.ProMTServerUrl = _ProMTUrl;
            MTSettings.ProMTUsername = _ProMTUsername;
            MTSettings.ProMTPassword = _ProMTPassword;
            MTSettings.LanguageDirections = languageDirs;
            MTSettings.SelectedDirection = selectedDirection;
            MTSettings.SourceLang = sourceLang;
            MTSettings.TargetLang = targetLang;
        }

        /// <summary>
        /// Empty; transStorage is left unchanged.
        /// </summary>
        private void GetUserMTSettings(ref ReferenceConnectorTransactionStorage transStorage)
        {
        }

        #endregion



        /// <summary>
        /// Deletes every "&amp;" and "_" from the text, e.g. "Save_&amp;As" becomes "SaveAs". Both
        /// patterns match literal characters, so the regex options change nothing. If a Replace
        /// call throws, the text processed so far is returned.
        /// </summary>
        private static string CharacterRemoval(string strText)
        {
            string[] charSet = new string[3];
            string[] swapChar = new string[3];    // The array of former source alphabets
            charSet[1] = @"&";
            swapChar[1] = "";
            charSet[2] = @"_";
            swapChar[2] = "";

            // Starts at 1, the first filled slot; slot 0 is never set.
            for (int i = 1; i < charSet.Length; i++)
            {
                try
                {
                    strText = Regex.Replace(strText, charSet[i], swapChar[i], RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }

                catch (ArgumentNullException ex)
                { return strText; }
                catch (ArgumentException ex)
                { return strText; }
            }

            return strText;
        }

        /// <summary>
        /// Returns the text before the first space or comma: "en-US (English (USA))" gives "en-US",
        /// "English, UK" gives "English"; input that starts with a delimiter gives "".
        /// </summary>
        private static string coreLang(string lang)
        {
            char[] delimiterChars = { ' ', ',' };

            string toReturn;
            string[] words = lang.Split(delimiterChars);   //splits the language in core language, version and other modifiers
            toReturn = words[0];                    //only returns core language

            return toReturn;
        }

        /// <summary>
        /// Builds a fresh client from the current fields, fetches the server's dataset and appends
        /// each direction name to languageDirs, so callers clear the list first to avoid
        /// duplicates. On any exception it shows the message under the "objectName" caption and
        /// returns false.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                _PTService = new PTService();
                _PTDataSet = new PTSDataSet();

                string username = _ProMTUsername;
                string password = _ProMTPassword;
                // Explicit credentials are used only when both user name and password are
                // non-empty; otherwise the current Windows login is sent.
                if (username != null && username != "" &&
                    password != null && password != "")
                {
                    _PTService.Credentials = new NetworkCredential(username, password);
                }
                else
                {
                    _PTService.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }
                _PTService.CookieContainer = new CookieContainer();
                string urlPath = _ProMTUrl;
                if (!urlPath.Contains("/Services/PTService.asmx"))
                {
                    urlPath += "/Services/PTService.asmx";
                }
                if (urlPath != null && urlPath != "")
                {
                    _PTService.Url = urlPath;
                }
                if (_ProxySettings)
                {
                    _PTService.Proxy = new WebProxy("http://" + _ProxyServer + ":" + _PortNumber + "/", true);
                    _PTService.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }

                // Starts the call asynchronously and spins on IsCompleted while pumping window
                // messages, so the UI stays responsive but other UI events can run during the
                // wait.
                System.IAsyncResult res = _PTService.BeginGetPTServiceDataSet(null, null);
                while (!res.IsCompleted)
                {
                    Application.DoEvents();
                }
                _PTDataSet = _PTService.EndGetPTServiceDataSet(res);

                foreach (PTSDataSet.DirectionsRow aDirection in _PTDataSet.Directions)
                {
                    languageDirs.Add(aDirection.Name);
                }

                return true;
            }
            catch (Exception ex)
            {
                //prompts user in case connection isn't established
                string msgCaption = _resmgr.GetString("objectName", System.Threading.Thread.CurrentThread.CurrentCulture);

                MessageBox.Show( ex.Message, msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                return false;
            }

        }

        #region IReferenceConnectorExtension Members

        /// <summary>
        /// Prefills the settings dialog from any existing connection string and shows it. On
        /// success it copies the dialog's values into the fields and writes a new connection string
        /// and "user;password" credentials into transStorage.
        /// </summary>
        void IReferenceConnectorExtension.RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
        {
            string connectionStr = "";
            string proxyServer = "";
            string portNumber = "";
            bool hasProxy = false;
            string proMtTtkUrl = "";
            string proxyUsername = "";
            string proxyPassword = "";
            // Expected layout after the prefix: proxy server;port;proxy flag;server
            // URL;user;password. Fields past the sixth are ignored and missing ones keep "" or
            // false; Boolean.Parse throws FormatException if field 2 is not "True" or "False" in
            // any case.
            if (transStorage.ConnectionString.StartsWith("GenericMT:PromtConnector://"))
            {
                connectionStr = transStorage.ConnectionString.Substring("GenericMT:PromtConnector://".Length);
                string[] connectionArray = connectionStr.Split(';');
                int i = 0;
                foreach (string parameter in connectionArray)
                {
                    switch (i)
                    {
                        case 0:
                            proxyServer = parameter;
                            break;
                        case 1:
                            portNumber = parameter;
                            break;
                        case 2:
                            hasProxy = Boolean.Parse(parameter);
                            break;
                        case 3:
                            proMtTtkUrl = parameter;
                            break;
                        case 4:
                            proxyUsername = parameter;
                            break;
                        case 5:
                            proxyPassword = parameter;
                            break;
                    }
                    i++;
                }
            }

            string sourceLang = transStorage.SourceLanguage;
            string targetLang = transStorage.TargetLanguage;

            MTSettings = new MTSetup();
            
            // Stored values go into the dialog only when a server URL was present; otherwise the
            // dialog keeps its own defaults.
            if (proMtTtkUrl.Length > 0)
            {
                MTSettings.ProMTServerUrl = proMtTtkUrl;
                MTSettings.ProxyServer = proxyServer;
                MTSettings.ProxySettings = hasProxy;
                // Fields 4 and 5 are the server user and password, as written below.
                MTSettings.ProMTUsername = proxyUsername;
                MTSettings.ProMTPassword = proxyPassword;
                MTSettings.PortNumber = portNumber;
            }
            
            languageDirs.Clear();
            // With no URL from the string or the dialog, a fixed default service address is filled
            // in.
            if (MTSettings.ProMTServerUrl == "" || MTSettings.ProMTServerUrl == null)
            {
                MTSettings.ProMTServerUrl = "http://203.0.113.10:84/pts8/Services/PTService.asmx";
            }
            MTSettings.SourceLang = sourceLang;
            MTSettings.TargetLang = targetLang;
            
              // Modal; the dialog sets Cancelled and Connected, which decide the outcome below.
              MTSettings.ShowDialog();

              if (MTSettings.Cancelled || !MTSettings.Connected)
              {
                  transStorage.Connected = false;
                  return;
              }
              else
              {
                  _ProxyServer = MTSettings.ProxyServer;
                  _PortNumber = MTSettings.PortNumber;
                  _ProxySettings = MTSettings.ProxySettings;
                  _ProMTUrl = MTSettings.ProMTServerUrl;
                  _ProMTUsername = MTSettings.ProMTUsername;
                  _ProMTPassword = MTSettings.ProMTPassword;

                  // Same field order as the parser above, and a bool is appended as "True" or
                  // "False", which Boolean.Parse reads back. A value containing ';' would shift
                  // every later field when parsed.
                  StringBuilder stringBuild = new StringBuilder("GenericMT:PromtConnector://");
                  try
                  {
                    stringBuild.Append(_ProxyServer);
                    stringBuild.Append(";");
                    stringBuild.Append(_PortNumber);
                    stringBuild.Append(";");
                    stringBuild.Append(_ProxySettings);
                    stringBuild.Append(";");
                    stringBuild.Append(_ProMTUrl);
                    stringBuild.Append(";");
                    stringBuild.Append(_ProMTUsername);
                    stringBuild.Append(";");
                    stringBuild.Append(_ProMTPassword);
                  }
                  catch (ArgumentOutOfRangeException ex)
                  {
                      transStorage.Connected = false;
                      return;
                  }
                  
                  transStorage.Connected = true;
                  transStorage.Credentials = _ProMTUsername + ";" + _ProMTPassword;
                  transStorage.ConnectionString = stringBuild.ToString();
              }
        }

        /// <summary>
        /// Parses the stored connection string back into the fields and rejects identical
        /// languages. It then connects through TestConnection and selects the server direction that
        /// fits the host's source and target languages.
        /// </summary>
        void IReferenceConnectorExtension.RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
        {  //Create a connection to the external MT source
           try
           {
                // Strips the prefix in place, so transStorage.ConnectionString no longer carries
                // it after this call; a string without the prefix is parsed as it is.
                if (transStorage.ConnectionString.StartsWith("GenericMT:PromtConnector://"))
                {
                    transStorage.ConnectionString = transStorage.ConnectionString.Substring("GenericMT:PromtConnector://".Length);
                }
           }
           catch (ArgumentOutOfRangeException ex)
           { return; }
           catch (ArgumentNullException ex)
           { return; }

           string TransSrcLang = transStorage.SourceLanguage;
           string TransTgtLang = transStorage.TargetLanguage;


           // Languages count as the same when their core parts match too: "en-US (English (USA))"
           // and "en-US (English, other)" both reduce to "en-US" and are rejected.
           if((TransSrcLang == TransTgtLang) || (coreLang(TransSrcLang) == coreLang(TransTgtLang)))
            {
            transStorage.ErrorMsg = _resmgr.GetString("ErrorSameSourceAndTarget", System.Threading.Thread.CurrentThread.CurrentCulture);
            transStorage.Connected = false;
            return;
            }


            //******Aca obtendremos los datos
            string[] connectionData = transStorage.ConnectionString.Split(';');
            int i = 0;
            try
            {
                // Same six-field order as the string built by RunCreateNewConnection; fields
                // absent from the string keep their previous values.
                foreach (string parameter in connectionData)
                {
                    switch (i)
                    {
                        case 0:
                            _ProxyServer = parameter;
                            break;
                        case 1:
                            _PortNumber = parameter;
                            break;
                        case 2:
                            _ProxySettings = Boolean.Parse(parameter);
                            break;
                        case 3:
                            _ProMTUrl = parameter;
                            break;
                        case 4:
                            _ProMTUsername = parameter;
                            break;
                        case 5:
                            _ProMTPassword = parameter;
                            break;
                    }
                    i++;
                }
            }
            catch (ArgumentNullException ex)
            { return; }


            // Cleared because TestConnection appends; without this a second connect would list
            // every direction twice and the indices would no longer match the Directions table.
            languageDirs.Clear();

            // On failure TestConnection has already shown its own message box.
            transStorage.Connected = TestConnection();
            
            if (!transStorage.Connected)
                return;

            transStorage.Credentials = _ProMTUsername + ";" + _ProMTPassword;
            //verifica la compatibilidad con proMt
            
            bool LanguagesMatch = false;
            int position = 0;
            // Both flags are reset for each direction, so source and target must match the same
            // one. position is the index of that direction.
            bool letsLookSource = false;      // The source language has been found among all the possible source languages
            bool letsLookTarget = false;      // The target language has been found among al the possible target languages

           
           
            
            //search among all the directions
            foreach (string direction in languageDirs)
            {
                // Splits the name on '-' and takes the parts before and after the first dash as
                // source and target; a name with no '-' throws IndexOutOfRangeException here.
                string[] langPair = direction.Split('-');
                string providerSourceLang = langPair[0];    //load direction source language from ProMT server
                string providerTargetLang = langPair[1];    //load direction target language from ProMT server
                letsLookSource = letsLookTarget = false;
                // VUELVO A COMPARAR TARGET = TARGET, SOURCE = SOURCE
                if (providerSourceLang == TransSrcLang)
                {

                    letsLookSource = true;
                }
                else
                    if (TransSrcLang.Contains(providerSourceLang))      // the name of the source language is composite - i.e. "en-US (English (USA))". We need to extract the language part
                {
                        
                    letsLookSource = true;
                }

                    // Matching is by equality or substring: a direction "English-Russian" fits
                    // host languages "English (UK)" and "Russian" because "English (UK)" contains
                    // "English".
                    if (providerTargetLang == TransTgtLang)
                {
                      
                    letsLookTarget = true;
                }
                    else
                        if (TransTgtLang.Contains(providerTargetLang))      // the name of the target language is composite - i.e. "en-US (English (USA))". We need to extract the language part
                {
                          
                    letsLookTarget = true;
                }


                    // The first direction that matches both sides wins; position then equals its
                    // index in languageDirs.
                    if (letsLookTarget && letsLookSource)         // language both pairs have been found - setup verification
                    {
                        LanguagesMatch = true;
                        selectedDirection = position;               //make this our active direction
                        break;
                    }

                    position++;
            }
           

            // An empty direction list raises no error, so the connection stays open with
            // selectedDirection unchanged.
            if (!LanguagesMatch && (languageDirs.Count > 0))
            {
                //show error and returns if we couldn't find a matching language setup
                string msgError = _resmgr.GetString("ErrorLanguagesDoNotMatch", System.Threading.Thread.CurrentThread.CurrentCulture);
                transStorage.ErrorMsg = msgError;
                transStorage.Connected = false;
                return;
            }
        }

        /// <summary>
        /// Empty; the connector gives no reference count and transStorage is left as is.
        /// </summary>
        void IReferenceConnectorExtension.RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage)
        {

        }

        /// <summary>
        /// Empty; no reference names are produced.
        /// </summary>
        void IReferenceConnectorExtension.RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage)
        {

        }

        /// <summary>
        /// Rebuilds the client as TestConnection does and refetches the directions. It re-selects
        /// the direction for the current languages and translates transStorage.SearchString, then
        /// saves every setting to the registry whether or not the translation succeeded.
        /// </summary>
        void IReferenceConnectorExtension.RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage)
        {
            _PTService = new PTService();
            _PTDataSet = new PTSDataSet();

            string username = _ProMTUsername;
            string password = _ProMTPassword;
            if (username != null && username != "" &&
                password != null && password != "")
            {
                _PTService.Credentials = new NetworkCredential(username, password);
            }
            else
            {
                _PTService.Credentials = System.Net.CredentialCache.DefaultCredentials;
            }
            _PTService.CookieContainer = new CookieContainer();
            string urlPath = _ProMTUrl;
            if (!urlPath.Contains("/Services/PTService.asmx"))
            {
                urlPath += "/Services/PTService.asmx";
            }
            if (urlPath != null && urlPath != "")
            {
                _PTService.Url = urlPath;
            }
            if (_ProxySettings)
            {
                _PTService.Proxy = new WebProxy("http://" + _ProxyServer + ":" + _PortNumber + "/", true);
                _PTService.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
            }
            try
            {
                System.IAsyncResult res = _PTService.BeginGetPTServiceDataSet(null, null);
                while (!res.IsCompleted)
                {
                    Application.DoEvents();
                }
                _PTDataSet = _PTService.EndGetPTServiceDataSet(res);

                Application.DoEvents();

                // Picks the first direction whose source and target each equal, or are contained
                // in, the host's languages. If none fits, selectedDirection keeps its earlier
                // value, which is -1 when no connect step matched one.
                if(!_IgnoreTTKLanguages)
                {
                    int selectedValue = 0;
                    string babylangsource = transStorage.SourceLanguage;
                    string babylangtarget = transStorage.TargetLanguage;

                    // This local list hides the field only inside this block; WriteRegistry below
                    // receives the field filled by TestConnection.
                    ArrayList languageDirs = new ArrayList();    
                    foreach (PTSDataSet.DirectionsRow aDirection in _PTDataSet.Directions)
                    {
                        languageDirs.Add(aDirection.Name);
                    }

                    foreach (string direction in languageDirs)
                    {
                        string[] countryPair = direction.Split('-');
                        string promtlangsource = countryPair[0];
                        string promtlangtarget = countryPair[1];
                        if (promtlangsource == babylangsource || babylangsource.Contains(promtlangsource))
                            if (promtlangtarget == babylangtarget || babylangtarget.Contains(promtlangtarget))
                            {
                                selectedDirection = selectedValue;
                                break;
                            }
                        selectedValue++;
                    }
                }
                


                // Sends the direction's id, the "General" argument and the search text; an index
                // of -1 or past the table throws and lands in the catch below.
                res = _PTService.BeginTranslateText(_PTDataSet.Directions[selectedDirection].id, "General", transStorage.SearchString, null, null);

                while (!res.IsCompleted)
                {
                    Application.DoEvents();
                }
                string strSearchResult = _PTService.EndTranslateText(res);
                // An empty reply leaves transStorage's texts and count untouched.
                if (strSearchResult.Length > 0)
                {          
                    transStorage.SourceText = transStorage.SearchString;
                    transStorage.TargetText = strSearchResult;
                    transStorage.TranslationCount = 1;
                }
            }
            catch (Exception eWebSrv)
            {               
                // Shows the error text and aborts the client; transStorage receives no
                // translation.
                MessageBox.Show(eWebSrv.Message);
                _PTService.Abort();
            }
            
            // Runs after success and failure alike, under the registry root supplied by the host.
            WriteRegistry(_PortNumber, _ProxyServer, _ProMTUrl, _ProMTUsername, _ProMTPassword, _ProxySettings, 
                languageDirs, selectedDirection, transStorage.RegistryRoot);
        }

        /// <summary>
        /// Empty; no fuzzy matches are produced.
        /// </summary>
        void IReferenceConnectorExtension.RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage)
        {
        }

        /// <summary>
        /// Empty; transStorage is left unchanged.
        /// </summary>
        void IReferenceConnectorExtension.RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage)
        {

        }


		#endregion

 
        #region IReferenceConnectorBase Members

        /// <summary>
        /// Empty; settings are entered through the dialog shown by RunCreateNewConnection.
        /// </summary>
        void IReferenceConnectorBase.Configure()
        {
        }

        #endregion
    }
}
