/*
 * Talks to a translation memory service by POSTing JSON over HTTPS. A caller sets the connection
 * properties, directly or through IsCredentialsEmbeddedServerUrl, then calls RunConnect to get the
 * security ticket that every later request carries. Blocking calls (RunSearch, RunCleanup) go
 * through ExecuteCommand and pass data through the shared CmdStr, CmdParameters and CmdResponse
 * properties, so one must finish before the next starts. Start* calls pack URL, body, callback and
 * transaction storage into a TaskInfo, raise the finished counter and run BeginCommand on the
 * thread pool. Their callbacks fill searchResultsMap or aErrorSegments, and WaitOnTask blocks
 * until every one has signalled.
 */
namespace FenmeTro
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Web;
    using Newtonsoft.Json;
    using ReferenceConnector;

    /// <summary>
    /// Class that connects to the TalbeRio TM V5 service
    /// </summary>
    public class TalbeRioTMV5Protocol
    {
        /// <summary>
        /// Base URL that the "/service/v2/..." paths are appended to. RunConnect normalizes it
        /// through SanityCheckServerURL before the first request.
        /// </summary>
        string _ServerName = "";
        /// <summary>
        /// Starts at -1 and takes the service's returnCode after each RunConnect that gets a body
        /// back.
        /// </summary>
        int _ResponseCode = -1;
        /// <summary>
        /// State of the last blocking command: ExecuteCommand posts _CmdParameters to _CmdStr and
        /// leaves the body in _CmdResponse or the exception text in _ErrorMsg. StartSearch also
        /// writes CmdParameters, so a blocking call and a background call on one instance overwrite
        /// each other's values here.
        /// </summary>
        string _CmdStr = "";
        string _ErrorMsg = "";
        string _CmdParameters = "";
        string _CmdResponse = "";
        string _UserName = "";
        string _Password = "";
        string _TmName = "";
        /// <summary>
        /// Sent only in the cleanup login body (LoginInfoCleanup), that is, only when CleaningUp is
        /// true at the time RunConnect runs.
        /// </summary>
        string _TmUpdatePassword = "";
        string _SourceLang = "";
        string _TargetLang = "";
        /// <summary>
        /// Ticket from a successful login. Every search and cleanup body carries it as
        /// securityTicket, and ParseResponseConnect clears it before each parse.
        /// </summary>
        string _SecurityToken = "";
        /// <summary>
        /// RunSearch replaces this with its escaped form and copies that into SearchStrXliff.
        /// </summary>
        string _SearchStr = "";
        string _SearchStrXliff = "";
        /// <summary>
        /// Inputs to RunCleanup. Only the two Xliff variants go into the request, and RunCleanup
        /// rewrites all four through EnsureAlphaString.
        /// </summary>
        string _SourceCleanup = "";
        string _SourceXliffCleanup = "";
        string _TranslationCleanup = "";
        string _TranslationXliffCleanup = "";
        string _SourceSearch = "";
        string _SourceXliffSearch = "";
        string _TranslationSearch = "";
        string _TranslationXliffSearch = "";
        /// <summary>
        /// The default 15 is stored directly, so _FormattedMinimumPercentage stays null until the
        /// property setter runs.
        /// </summary>
        int _MinimumPercentage = 15;
        /// <summary>
        /// RunCleanup sends this as the catalyst_data attribute, and the parameterless
        /// ParseCatalystData echoes it back as a result.
        /// </summary>
        string _CatalystData = "";
        /// <summary>
        /// Markers that EnsureAlphaString puts in place of, or in front of, text made only of
        /// punctuation, separators, control characters and '~'. ParseCatalystData strips both from
        /// returned catalyst_data values.
        /// </summary>
        string _catalyst_empty_string_place_holder_ = "_catalyst_empty_string_place_holder_";
        string _catalyst_string_place_holder_ = "_catalyst_string_place_holder_";

        /// <summary>
        /// Set only by RunConnect. Each of RunSearch, StartSearch, RunCleanup and StartCleanup
        /// returns false until it is true.
        /// </summary>
        bool _ConnectedSuccess;
        /// <summary>
        /// Counts outstanding background commands on top of a permanent baseline of 1, so the count
        /// is 1 when idle. Start* methods call AddCount before queueing and BeginCommand calls
        /// Signal when it finishes or fails. The baseline keeps the event from reaching zero, where
        /// AddCount would throw.
        /// </summary>
        private CountdownEvent finished = new CountdownEvent(1);

        /// <summary>
        /// Static, so a single lock serializes access to the error lists of every instance, while
        /// each instance keeps its own list.
        /// </summary>
        static Mutex errorMutex = new Mutex();
        /// <summary>
        /// Static lock around searchResultsMap.Add, taken from pool threads running
        /// ParseCatalystData.
        /// </summary>
        static Mutex resultsMutex = new Mutex();

        /// <summary>
        /// Fraction form of MinimumPercentage, built only in its setter.
        /// </summary>
        string _FormattedMinimumPercentage;
        bool _CleaningUp;

        /// <summary>
        /// Callback that BeginCommand runs on a pool thread with the raw response body and the
        /// task's transaction storage. BeginCommand does not read its return value.
        /// </summary>
        public delegate bool FinishedTaskDelegate(string str, ReferenceConnectorTransactionStorage storage);

        /// <summary>
        /// Everything one background command needs. It is boxed into the state object of
        /// ThreadPool.QueueUserWorkItem and unboxed by BeginCommand, so the request does not depend
        /// on the shared Cmd* properties.
        /// </summary>
        public struct TaskInfo
        {
            public string cmdStr;
            public string cmdParams;
            public FinishedTaskDelegate finishedTaskDelegate;
            public ReferenceConnectorTransactionStorage transStorage;
            public int retryCount;
        }

        public bool ConnectedSuccess { get => _ConnectedSuccess; set => _ConnectedSuccess = value; }
        public string CmdStr { get => _CmdStr; set => _CmdStr = value; }
        public int MinimumPercentage
        {
            get => _MinimumPercentage;
            set
            {
                _MinimumPercentage = value;
                // Below 100 the value is written after "0.", so 85 gives "0.85". A value of 100 or
                // more gives "1.0".
                _FormattedMinimumPercentage = _MinimumPercentage < 100 ? "0." + _MinimumPercentage : "1.0";
            }
        }

        public string ErrorMsg { get => _ErrorMsg; set => _ErrorMsg = value; }
        public string CmdParameters { get => _CmdParameters; set => _CmdParameters = value; }
        public string CmdResponse { get => _CmdResponse; set => _CmdResponse = value; }
        public string ServerName { get => _ServerName; set => _ServerName = value; }
        public string UserName { get => _UserName; set => _UserName = value; }
        public string Password { get => _Password; set => _Password = value; }
        public string TmName { get => _TmName; set => _TmName = value; }
        public string TmUpdatePassword { get => _TmUpdatePassword; set => _TmUpdatePassword = value; }
        public string SourceLang { get => _SourceLang; set => _SourceLang = value; }
        public string TargetLang { get => _TargetLang; set => _TargetLang = value; }
        public string SecurityToken { get => _SecurityToken; set => _SecurityToken = value; }
        public string SearchStr { get => _SearchStr; set => _SearchStr = value; }
        public string SearchStrXliff { get => _SearchStrXliff; set => _SearchStrXliff = value; }
        public string SourceCleanup { get => _SourceCleanup; set => _SourceCleanup = value; }
        public string SourceXliffCleanup { get => _SourceXliffCleanup; set => _SourceXliffCleanup = value; }
        public string TranslationCleanup { get => _TranslationCleanup; set => _TranslationCleanup = value; }
        public string TranslationXliffCleanup { get => _TranslationXliffCleanup; set => _TranslationXliffCleanup = value; }
        public string SourceSearch { get => _SourceSearch; set => _SourceSearch = value; }
        public string SourceXliffSearch { get => _SourceXliffSearch; set => _SourceXliffSearch = value; }
        public string TranslationSearch { get => _TranslationSearch; set => _TranslationSearch = value; }
        public string TranslationXliffSearch { get => _TranslationXliffSearch; set => _TranslationXliffSearch = value; }
        /// <summary>
        /// Chooses the login body in RunConnect: true adds the update passcode, so it must be set
        /// before connecting.
        /// </summary>
        public bool CleaningUp { get => _CleaningUp; set => _CleaningUp = value; }
        public string CatalystData { get => _CatalystData; set => _CatalystData = value; }
        public int ResponseCode { get => _ResponseCode; set => _ResponseCode = value; }

        #region helpers

        /// <summary>
        /// Holds failed transactions from RunConnect, ValidateCleanup and BeginCommand. Every read
        /// or write takes errorMutex because pool threads append here.
        /// </summary>
        private List<ReferenceConnectorTransactionStorage> aErrorSegments = new List<ReferenceConnectorTransactionStorage>();

        /// <summary>
        /// Function to check if any errors are saved on vector
        /// </summary>
        /// <returns>returns true if any error are saved in vector</returns>
        public bool HasErrors()
        {
            bool bHasErrors = false;

            // The lock is taken even for a count read because pool threads may be appending at the
            // same moment.
            errorMutex.WaitOne();
            bHasErrors = this.aErrorSegments.Count != 0;
            errorMutex.ReleaseMutex();

            return bHasErrors;
        }

        /// <summary>
        /// Get the ammount of error segments from the server
        /// </summary>
        /// <returns>Number of error segments returned</returns>
        public int GetErrorCount()
        {
            int count = 0;

            errorMutex.WaitOne();
            count = this.aErrorSegments.Count;
            errorMutex.ReleaseMutex();

            return count;
        }

        /// <summary>
        /// Clears all the error messages.
        /// </summary>
        public void ClearErrors()
        {
            errorMutex.WaitOne();
            this.aErrorSegments.Clear();
            errorMutex.ReleaseMutex();
        }

        /// <summary>
        /// Gets the error at the specified position.
        /// </summary>
        /// <param name="nIndex">The index of the element to get</param>
        /// <returns>error segment at position nIndex</returns>
        public ReferenceConnectorTransactionStorage GetError(int nIndex)
        {
            // An index at or past Count returns this fresh, empty storage instead of throwing.
            ReferenceConnectorTransactionStorage segment = new ReferenceConnectorTransactionStorage();

            errorMutex.WaitOne();
            if (nIndex < this.aErrorSegments.Count)
            {
                segment = this.aErrorSegments[nIndex];
            }

            errorMutex.ReleaseMutex();

            return segment;
        }
        /// <summary>
        /// Function to ask if the passed in address for the server contains username, password and tm location.
        /// This function also extracts these credentials.
        /// </summary>
        /// <param name="szServerUrl">Server url to be inspected</param>
        /// <returns>true if credentials were embedded in url, false if not</returns>
        public bool IsCredentialsEmbeddedServerUrl(string szServerUrl)
        {
            // All five outputs are cleared first, so a failed parse leaves them empty rather than
            // holding values from an earlier call. Keys are matched on an upper-cased copy, so
            // they are case-insensitive, while values are cut from the original string and keep
            // their case.
            int nPos = -1, nEnd = -1;
            ServerName = "";
            UserName = "";
            Password = "";
            TmName = "";
            TmUpdatePassword = "";
            string s = szServerUrl;

            // check the TM location
            s = s.ToUpper();
            // '?TM=' must be the first query parameter. Because it is searched first,
            // '?TM_LOCATION=' is only tried when '?TM=' is absent.
            nPos = s.IndexOf("?TM=");
            if (-1 < nPos)
            {
                nPos = nPos + "?TM=".Length;
                nEnd = s.IndexOf("&", nPos);
                // Without a following '&' the TM name and server stay empty and the call returns
                // false.
                if (-1 < nEnd)
                {
                    TmName = szServerUrl.Substring(nPos, nEnd - nPos);
                    // Keeps everything before the '&' that ends the TM value, query included;
                    // SanityCheckServerURL trims it later.
                    ServerName = szServerUrl.Substring(0, nEnd);
                }
            }
            else
            {
                // Different way of referencing TM
                nPos = s.IndexOf("?TM_LOCATION=");
                if (-1 < nPos)
                {
                    nPos = nPos + "?TM_LOCATION=".Length;
                    nEnd = s.IndexOf("&", nPos);
                    if (-1 < nEnd)
                    {
                        TmName = szServerUrl.Substring(nPos, nEnd - nPos);
                        ServerName = szServerUrl.Substring(0, nEnd);
                    }
                }
            }

            // check the username
            nPos = s.IndexOf("&USR=");
            // The username value needs a following '&'. A username given as the last parameter is
            // not picked up, and the call then returns false.
            if (-1 < nPos)
            {
                nPos = nPos + "&USR=".Length;
                nEnd = s.IndexOf("&", nPos);
                if (-1 < nEnd)
                {
                    UserName = szServerUrl.Substring(nPos, nEnd - nPos);
                }
            }
            else
            {
                // Different way of referencing username
                nPos = s.IndexOf("&USER=");
                if (-1 < nPos)
                {
                    nPos = nPos + "&USER=".Length;
                    nEnd = s.IndexOf("&", nPos);
                    if (-1 < nEnd)
                    {
                        UserName = szServerUrl.Substring(nPos, nEnd - nPos);
                    }
                }
            }

            // check the password
            nPos = s.IndexOf("&PWD=");
            // The password may be the last parameter: without a following '&' it runs to the end
            // of the string.
            if (-1 < nPos)
            {
                nPos = nPos + "&PWD=".Length;
                nEnd = s.IndexOf("&", nPos);
                if (-1 < nEnd)
                {
                    Password = szServerUrl.Substring(nPos, nEnd - nPos);
                }
                else
                {
                    Password = szServerUrl.Substring(nPos);
                }
            }
            else
            {
                // Different way of referencing password
                nPos = s.IndexOf("&PASS=");
                if (-1 < nPos)
                {
                    nPos = nPos + "&PASS=".Length;
                    nEnd = s.IndexOf("&", nPos);
                    if (-1 < nEnd)
                    {
                        Password = szServerUrl.Substring(nPos, nEnd - nPos);
                    }
                    else
                    {
                        Password = szServerUrl.Substring(nPos);
                    }
                }
            }

            // Check the update password
            nPos = s.IndexOf("&UPDPWD=");
            // Optional: an absent update password leaves TmUpdatePassword empty without failing
            // the check below.
            if (-1 < nPos)
            {
                nPos = nPos + "&UPDPWD=".Length;
                nEnd = s.IndexOf("&", nPos);
                if (-1 < nEnd)
                {
                    TmUpdatePassword = szServerUrl.Substring(nPos, nEnd - nPos);
                }
                else
                {
                    TmUpdatePassword = szServerUrl.Substring(nPos);
                }
            }

            // make sure all three are there
            if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(TmName))
            {
                return false;
            }
            else
            { 
                SanityCheckServerURL();
                return true;
            }
        }

        /// <summary>
        /// Function that sorts out the server url to make sure it is pointing to the correct path
        /// </summary>
        public void SanityCheckServerURL()
        {
            int nPos = -1, nEnd = -1;
            string s = ServerName;

            s = s.ToUpper();
            nPos = s.IndexOf("/TMS");
            if (-1 < nPos)
            {
                nEnd = nPos + "/TMS".Length;
                ServerName = ServerName.Substring(0, nEnd);
            }

            ServerName = ServerName.Replace("tms:", "https:");
            ServerName = ServerName.Replace("tm:", "https:");       // In some cases the url might be pointing to tm: instead of https:
        }

        #region public methods

        /// <summary>
        /// Function to control the connecting process to the TM server.
        /// </summary>
        /// <returns>true if successful</returns>
        public bool RunConnect()
        {
            // Cleared first, so a failed or skipped connect keeps the search and cleanup calls
            // disabled.
            ConnectedSuccess = false;

            if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(TmName) || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
            {
                return false;
            }

            // Normalized here too, for callers that set ServerName directly rather than through
            // IsCredentialsEmbeddedServerUrl.
            SanityCheckServerURL();

            // Cleanup sessions also send the update passcode. Leverage sessions send only user,
            // password and TM location.
            if (_CleaningUp)
            {
                LoginInfoCleanup loginInfo = new LoginInfoCleanup
                {
                    username = UserName,
                    password = Password,
                    tmLocation = TmName,
                    tmUpdatePasscode = TmUpdatePassword,
                };

                CmdParameters = JsonConvert.SerializeObject(loginInfo);
            }
            else
            {
                LoginInfoLeverage loginInfo = new LoginInfoLeverage
                {
                    username = UserName,
                    password = Password,
                    tmLocation = TmName,
                };

                CmdParameters = JsonConvert.SerializeObject(loginInfo);
            }
            CmdStr = string.Format("{0}/service/v2/login", ServerName);

            ExecuteCommand();

            // A non-empty body means the HTTP exchange worked, and the service's own success flag
            // decides the result. HttpWebRequest throws on error status codes, so those end up in
            // the ErrorMsg branch below with an empty CmdResponse.
            if (CmdResponse != string.Empty)
            {
                ResponseConnect responseConnect = JsonConvert.DeserializeObject<ResponseConnect>(CmdResponse);

                ConnectedSuccess = responseConnect.success;
                ResponseCode = responseConnect.returnCode;
                if (ConnectedSuccess)
                {
                    // Deserializes the same body again to take the language pair and the security
                    // ticket.
                    ParseResponseConnect();
                }
                else
                {

                    ReferenceConnectorTransactionStorage transStorage = new ReferenceConnectorTransactionStorage();

                    transStorage.ErrorMsg = string.Format("{0}\"{1}\"", Strings.msgConnectFailedLog, responseConnect.errorMessage);
                    errorMutex.WaitOne();
                    this.aErrorSegments.Add(transStorage);
                    errorMutex.ReleaseMutex();
                }
                return ConnectedSuccess;
            }
           
            // Transport failure: ExecuteCommand left CmdResponse empty and put the exception text
            // in ErrorMsg.
            if (this.ErrorMsg != string.Empty)
            {
                ReferenceConnectorTransactionStorage transStorage = new ReferenceConnectorTransactionStorage();

                transStorage.ErrorMsg = string.Format("{0}\"{1}\"", Strings.msgConnectFailedLog, this.ErrorMsg);
                errorMutex.WaitOne();
                this.aErrorSegments.Add(transStorage);
                errorMutex.ReleaseMutex();
            }

            return ConnectedSuccess;
        }

        /// <summary>
        /// Function that parses the result from connect command.
        /// </summary>
        private void ParseResponseConnect()
        {
            // Fields are cleared before parsing and any JSON exception is swallowed, so a bad body
            // leaves an empty security ticket rather than a stale one.
            try
            {
                SourceLang = "";
                TargetLang = "";
                SecurityToken = "";

                if (string.Empty == CmdResponse)
                {
                    return;
                }

                ResponseConnect responseConnect = JsonConvert.DeserializeObject<ResponseConnect>(this._CmdResponse);

                SourceLang = responseConnect.sourceLanguage;
                TargetLang = responseConnect.targetLanguage;
                SecurityToken = responseConnect.securityTicket;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Function to control the cleanup process to the TM server.
        /// </summary>
        /// <returns>true if successful</returns>
        public bool RunCleanup()
        {
            // Blocking variant. Unlike StartCleanup, it posts to /cleanup, does not XML-escape the
            // text and leaves updateAsPublicTu false.
            if (!ConnectedSuccess)
            {
                return false;
            }

            // All four properties are overwritten with their marker-guarded form. The second
            // EnsureAlphaString call on the Xliff values below changes nothing, because a marked
            // string already contains letters.
            SourceCleanup = EnsureAlphaString(SourceCleanup);
            SourceXliffCleanup = EnsureAlphaString(SourceXliffCleanup);
            TranslationCleanup = EnsureAlphaString(TranslationCleanup);
            TranslationXliffCleanup = EnsureAlphaString(TranslationXliffCleanup);

            CleanupTU cleanupInfo = new CleanupTU();

            cleanupInfo.securityTicket = SecurityToken;
            cleanupInfo.updateOption = "OVERWRITE_WHEN_IDENTICAL_ATTRIBUTES";
            cleanupInfo.segment.source = EnsureAlphaString(SourceXliffCleanup);
            cleanupInfo.segment.target = EnsureAlphaString(TranslationXliffCleanup);
            cleanupInfo.segment.attributes = new List<Attribute>();

            // The catalyst_data attribute is what a later search reads back through
            // ParseCatalystData.
            Attribute attribute = new Attribute()
            {
                name = "catalyst_data",
                value = CatalystData,
            };
            cleanupInfo.segment.attributes.Add(attribute);

            CmdStr = string.Format("{0}/service/v2/cleanup", ServerName);
            CmdParameters = JsonConvert.SerializeObject(cleanupInfo);

            // The result reflects only the HTTP exchange. The body's success flag is not checked
            // here.
            bool bSuccess = ExecuteCommand();

            if (bSuccess)
            {
                ParseResponseCleanup();
            }

            return bSuccess;
        }

        /// <summary>
        /// Function that starts the command for the cleanup action.
        /// </summary>
        /// <param name="transStorage">Reference to the structure that holds the transaction date</param>
        /// <returns>true if successful</returns>
        public bool StartCleanup(ReferenceConnectorTransactionStorage transStorage)
        {
            if (!ConnectedSuccess)
            {
                return false;
            }

            CleanupTU cleanupInfo = new CleanupTU();

            cleanupInfo.securityTicket = SecurityToken;
            cleanupInfo.updateOption = "OVERWRITE_WHEN_IDENTICAL_ATTRIBUTES";
            // Text is marker-guarded and then XML-escaped, so "a<b" is sent as "a&lt;b" and an
            // empty source as the empty-string marker.
            cleanupInfo.segment.source = SecurityElement.Escape(EnsureAlphaString(transStorage.SourceText));
            cleanupInfo.segment.target = SecurityElement.Escape(EnsureAlphaString(transStorage.TargetText));
            cleanupInfo.updateAsPublicTu = true;

            cleanupInfo.segment.attributes = new List<Attribute>();

            Attribute attribute = new Attribute()
            {
                name = "catalyst_data",
                value = transStorage.CatalystData,
            };
            cleanupInfo.segment.attributes.Add(attribute);

            // Posts to /update, not to /cleanup as RunCleanup does. ValidateCleanup checks the
            // reply on the pool thread.
            string cmdStr = string.Format("{0}/service/v2/update", ServerName);
            string cmdParams = JsonConvert.SerializeObject(cleanupInfo);

            TaskInfo task = new TaskInfo
            {
                cmdStr = cmdStr,
                cmdParams = cmdParams,
                transStorage = transStorage,
                finishedTaskDelegate = new FinishedTaskDelegate(ValidateCleanup)
            };

            // The counter is raised before queueing so WaitOnTask cannot see an idle count while
            // this command is pending. The queueing result is not checked, and true is returned
            // once the item is queued.
            finished.AddCount();
            ThreadPool.QueueUserWorkItem(new WaitCallback(BeginCommand), task);

            return true;
        }

        /// <summary>
        /// Function that parses the result from cleanup command.
        /// </summary>
        private void ParseResponseCleanup()
        {
            if (string.Empty == CmdResponse)
            {
                return;
            }
        }

        /// <summary>
        /// Results of the synchronous search path. RunSearch clears it at its start, and it is
        /// filled without a lock.
        /// </summary>
        public List<SearchResults> aSearchResults = new List<SearchResults>();

        /// <summary>
        /// Function to control the search process to the TM server.
        /// </summary>
        /// <returns>true if succesful</returns> 
        public bool RunSearch()
        {
            if (!ConnectedSuccess)
            {
                return false;
            }

            this.aSearchResults.Clear();
            // SearchStr is overwritten with its escaped form, so calling again without resetting
            // it escapes twice: "&" becomes "&amp;" and then "&amp;amp;".
            SearchStr = SecurityElement.Escape(EnsureAlphaString(SearchStr));
            SearchStrXliff = SearchStr;
            CmdStr = string.Format("{0}/service/v2/search", ServerName);

            Search searchInfo = new Search {
                securityTicket = SecurityToken,
                query = SearchStrXliff,
            };

            CmdParameters = JsonConvert.SerializeObject(searchInfo);
            bool bSuccess = ExecuteCommand();
            
            if (bSuccess)
            {
                // Uses the catalyst_data hits when any exist; otherwise it collects plain source
                // and target pairs.
                ParseResponseSearch();
            }

            return bSuccess;
        }

        /// <summary>
        /// Function that starts the asynchronous command to search the specified text
        /// </summary>
        /// <param name="transStorage">The search text</param>
        /// <returns>true if successful</returns>
        public bool StartSearch(ref ReferenceConnectorTransactionStorage transStorage)
        {
            if (!ConnectedSuccess)
            {
                return false;
            }

            // Same encoding as RunSearch, but the storage's SearchString is left unmodified.
            string szSourceString = SecurityElement.Escape(EnsureAlphaString(transStorage.SearchString));

            string cmdStr = string.Format("{0}/service/v2/search", ServerName);

            Search searchInfo = new Search
            {
                securityTicket = SecurityToken,
                query = szSourceString,
            };

            // Goes through the shared CmdParameters property. The task keeps its own reference to
            // this string, so later writes to the property do not change this request.
            CmdParameters = JsonConvert.SerializeObject(searchInfo);

            TaskInfo task = new TaskInfo
            {
                cmdStr = cmdStr,
                cmdParams = CmdParameters,
                finishedTaskDelegate = new FinishedTaskDelegate(ParseResponseSearch),
                transStorage = transStorage,
                retryCount = 0
            };

            finished.AddCount();
            // Unlike StartCleanup, this returns the queueing result. The counter is raised first
            // so WaitOnTask waits for this command.
            bool bSuccess = ThreadPool.QueueUserWorkItem(new WaitCallback(BeginCommand), task);

            return bSuccess;
        }

        /// <summary>
        /// Function that parses the search response.
        /// </summary>
        private void ParseResponseSearch()
        {
            // Any JSON or indexing exception is swallowed, leaving whatever results were added
            // before it.
            try
            {
                if (string.Empty == CmdResponse)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.CmdResponse))
                {
                    return;
                }

                SearchResultsList list = JsonConvert.DeserializeObject<SearchResultsList>(this.CmdResponse);

                // Catalyst hits take priority: when at least one segment carries catalyst_data,
                // the plain pairs are not added.
                if (ParseCatalystData(list))
                {
                    return;
                }

                ParseGenericSearchResponse();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Function that parses search response executed during a task manager session.
        /// </summary>
        /// <param name="commandResponse">Response of the gs command</param>
        /// <param name="transStorage">Transaction storage. Used to hold intermediate information, (like results), between calling the tm and sdl studio.</param>
        /// <returns>true if successful</returns>
        private bool ParseResponseSearch(string commandResponse, ReferenceConnectorTransactionStorage transStorage)
        {
            // Runs on a pool thread as the StartSearch callback. ParseCatalystData stores the
            // whole response in searchResultsMap and returns true, which makes this method return
            // false. A JSON failure or a duplicate segment number is caught here and also returns
            // false.
            try
            {
                if (string.IsNullOrEmpty(commandResponse))
                {
                    return false;
                }

                if (ParseCatalystData(commandResponse, ref transStorage))
                {
                    return false;
                }

                ParseGenericSearchResponse();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Function that validates cleanup response executed during a task manager session.
        /// use to present putup errors to the final uses in sdl studio.
        /// </summary>
        /// <param name="commandResponse">Response of the http command</param>
        /// <param name="transStorage">Transaction storage. Used to hold intermediate information, (like results), between calling the tm and sdl studio.</param>
        /// <returns>true if successful</returns>
        private bool ValidateCleanup(string commandResponse, ReferenceConnectorTransactionStorage transStorage)
        {
            // Only failures are recorded, with errorMessage preferred over message. The storage is
            // added to aErrorSegments even when both are null. A body that is not valid JSON
            // returns false without recording anything.
            try
            {
                if (String.IsNullOrEmpty(commandResponse))
                {
                    return false;
                }

                CleanupResponse cleanupResponse = JsonConvert.DeserializeObject<CleanupResponse>(commandResponse);

                if (!cleanupResponse.success)
                {
                    ReferenceConnectorTransactionStorage trans = transStorage;
                    if (cleanupResponse.errorMessage != null)
                    {
                        trans.ErrorMsg = cleanupResponse.errorMessage;
                    }
                    else if (cleanupResponse.message != null)
                    {
                        trans.ErrorMsg = cleanupResponse.message;
                    }

                    errorMutex.WaitOne();
                    this.aErrorSegments.Add(trans);
                    errorMutex.ReleaseMutex();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Background search responses keyed by SourceSegmentNumber, each list sorted newest first.
        /// Each segment has one entry, and writes are guarded by resultsMutex.
        /// </summary>
        public Dictionary<int, SearchResultsList> searchResultsMap = new Dictionary<int, SearchResultsList>();

        /// <summary>
        /// Function to check last query for Catalyst data in response and parse it.
        /// </summary>
        /// <returns>true if catalyst data was found and parsed, false otherwise</returns>
        private bool ParseCatalystData(SearchResultsList list)
        {
            // resultNum is the loop bound. If it exceeds the segments array, the exception goes up
            // to ParseResponseSearch's catch.
            for (int i = 0; i < list.resultNum; i++)
            {
                SearchSegment s = list.segments[i];
                SearchResults r = new SearchResults();

                if (s.attributes != null)
                {
                    // Attribute is a struct, so when no catalyst_data exists Find returns a
                    // default whose value is null, and the check below skips it.
                    Attribute cd = s.attributes.Find(x => x.name == "catalyst_data");
                    if (cd.value != null && cd.value.Length != 0)
                    {
                        string szValue = cd.value;
                        // Strips both markers so the value matches what was sent:
                        // "_catalyst_string_place_holder_..." comes back as "...".
                        szValue = szValue.Replace(_catalyst_empty_string_place_holder_, "");
                        szValue = szValue.Replace(_catalyst_string_place_holder_, "");

                        r.TranslationXliff = "";
                        r.CatalystData = szValue;
                        r.MatchScore = 100;
                        this.aSearchResults.Add(r);
                    }
                }
            }

            // Counts all of aSearchResults, which RunSearch clears first, so true means this
            // response had at least one catalyst_data value.
            return this.aSearchResults.Count > 0;
        }

        /// <summary>
        /// Function to check last query for Catalyst data in response and parse it.
        /// </summary>
        /// <returns>true if catalyst data was found and parsed, false otherwise</returns>
        private bool ParseCatalystData()
        {
            // Adds one full-score result holding the CatalystData property rather than anything
            // parsed from the response. The response only has to be non-empty.
            if (string.IsNullOrEmpty(CmdResponse))
            {
                return false;
            }

            SearchResults r = new SearchResults();
            r.SourceXliff = "";
            r.TranslationXliff = "";
            r.CatalystData = CatalystData;
            r.MatchScore = 100;
            this.aSearchResults.Add(r);

            return true;
        }
        
        /// <summary>
        /// Function to check response of a query executed during a task manager session.
        /// Stores the results, sorted by modification date, for the segment of the transaction.
        /// </summary>
        /// <param name="commandResponse">Response of the http command</param>
        /// <param name="transStorage">Transaction storage. Used to hold intermediate information, (like results), between calling the tm and sdl studio.</param>
        /// <returns>true if the response was stored, false otherwise</returns>
        private bool ParseCatalystData(string commandResponse, ref ReferenceConnectorTransactionStorage transStorage)
        {
            if (string.IsNullOrEmpty(commandResponse))
            {
                return false;
            }

            // Throws on invalid JSON or on a null segments array when sorting, and the caller
            // catches it.
            SearchResultsList list = JsonConvert.DeserializeObject<SearchResultsList>(commandResponse);

            // Newest first.
            Array.Sort(list.segments, (first, second) => second.modificationDate.CompareTo(first.modificationDate));

            // The segment number is the key, so each segment can have only one stored response.
            int id = transStorage.SourceSegmentNumber;
            // Several pool threads may add to the map at once. A second result for the same
            // segment throws; the mutex is released either way.
            resultsMutex.WaitOne();
            try
            {
                searchResultsMap.Add(id, list);
            }
            finally
            {
                resultsMutex.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Function to check the response from a query executed during studio session.
        /// </summary>
        private void ParseGenericSearchResponse()
        {
            // Parses CmdResponse rather than a callback argument, and leaves MatchScore at 0,
            // unlike the string overload, which sets 100.
            if (string.IsNullOrEmpty(CmdResponse))
            {
                return;
            }

            SearchResultsList list = JsonConvert.DeserializeObject<SearchResultsList>(this.CmdResponse);

            for (int i = 0; i < list.resultNum; i++)
            {
                SearchSegment s = list.segments[i];
                SearchResults r = new SearchResults();

                r.SourceXliff = s.source;
                r.TranslationXliff = s.target;
                r.CatalystData = "";

                aSearchResults.Add(r);
            }
        }

        /// <summary>
        /// Function to check the response from a query executed during studio session.
        /// </summary>
        private void ParseGenericSearchResponse(string commandResponse)
        {
            // Copies the same source and target pairs from the given body, scoring every result
            // 100.
            if (String.IsNullOrEmpty(commandResponse))
            {
                return;
            }

            SearchResultsList list = JsonConvert.DeserializeObject<SearchResultsList>(commandResponse);

            for (int i = 0; i < list.resultNum; i++)
            {
                SearchSegment s = list.segments[i];
                SearchResults r = new SearchResults();

                r.SourceXliff = s.source;
                r.TranslationXliff = s.target;
                r.CatalystData = "";
                r.MatchScore = 100;

                aSearchResults.Add(r);
            }
        }

        bool ExecuteCommand()
        {
            // Reset first, so any failure leaves CmdResponse empty. RunConnect relies on that to
            // tell a transport error from a service reply.
            CmdResponse = "";

            try
            {
                Uri cmdUri = new Uri(this.CmdStr);
                // Sets TLS 1.2 for the whole process, which also applies to BeginCommand requests
                // made afterwards.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var cmdReq = (HttpWebRequest)WebRequest.Create(cmdUri);

                cmdReq.MaximumAutomaticRedirections = 10;
                cmdReq.AllowWriteStreamBuffering = true;
                cmdReq.AllowAutoRedirect = true;
                // Five-second timeout for blocking calls; background calls in BeginCommand get 30
                // seconds.
                cmdReq.Timeout = 5000;

                cmdReq.Method = "POST";
                cmdReq.Accept = "*/*";
                cmdReq.ContentType = "application/json";
                cmdReq.KeepAlive = true;
                cmdReq.UserAgent = "Catalyst";

                // ContentLength is the UTF-8 byte count, not the character count: "é" is one char
                // but two bytes.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(_CmdParameters);
                cmdReq.ContentLength = buffer.Length;
                var dataStream = cmdReq.GetRequestStream();
                dataStream.Write(buffer, 0, buffer.Length);
                dataStream.Close();

                // Error status codes make GetResponse throw a WebException, so those calls return
                // false with the message in ErrorMsg.
                var cmdResponse = (HttpWebResponse)cmdReq.GetResponse();
                var responseStream = cmdResponse.GetResponseStream();
                var responseStreamReader = new StreamReader(responseStream);
                CmdResponse = responseStreamReader.ReadToEnd();

                responseStreamReader.Close();
                responseStream.Close();
                cmdResponse.Close();

                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Function to invoke the http functionality.
        /// </summary>
        /// <param name="data">Object that holds the data needed to be sent</param>
        private void BeginCommand(object data)
        {
            // Runs on a pool thread with a boxed TaskInfo. It uses only the task's own values,
            // never the shared Cmd* properties, so several can run at once. It does not set
            // SecurityProtocol itself and uses whatever process-wide value is current.
            try
            {
                if (null == data)
                {
                    return;
                }

                TaskInfo task = (TaskInfo)data;
                string cmdStr = task.cmdStr;
                string cmdParams = task.cmdParams;
                FinishedTaskDelegate finishedTaskDelegate = task.finishedTaskDelegate;
                ReferenceConnectorTransactionStorage transStorage = task.transStorage;

                Uri cmdUri = new Uri(cmdStr);
                var cmdReq = (HttpWebRequest)WebRequest.Create(cmdUri);

                cmdReq.MaximumAutomaticRedirections = 10;
                cmdReq.AllowWriteStreamBuffering = true;
                cmdReq.AllowAutoRedirect = true;
                cmdReq.Timeout = 30000;

                cmdReq.Method = "POST";
                cmdReq.Accept = "*/*";
                cmdReq.ContentType = "application/json";
                cmdReq.KeepAlive = true;
                cmdReq.UserAgent = "Catalyst";

                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(cmdParams);
                cmdReq.ContentLength = buffer.Length;
                var dataStream = cmdReq.GetRequestStream();
                dataStream.Write(buffer, 0, buffer.Length);
                dataStream.Close();

                var cmdResponse = (HttpWebResponse)cmdReq.GetResponse();
                var responseStream = cmdResponse.GetResponseStream();
                var responseStreamReader = new StreamReader(responseStream);
                var commandResponse = responseStreamReader.ReadToEnd();
                responseStreamReader.Close();
                responseStream.Close();
                cmdResponse.Close();

                // The callback's return value is ignored. Signal comes after the callback, so
                // WaitOnTask does not return before the results are stored.
                if (finishedTaskDelegate != null)
                {
                    finishedTaskDelegate(commandResponse, transStorage);
                }

                finished.Signal();
            }
            catch (Exception ex)
            {
                // Any failure, whether a network error or one thrown by the callback, records the
                // task's storage with the exception text and still signals, which keeps the
                // counter balanced.
                TaskInfo task = (TaskInfo)data;
                ReferenceConnectorTransactionStorage transStorage = task.transStorage;

                transStorage.ErrorMsg = ex.Message;
                errorMutex.WaitOne();
                this.aErrorSegments.Add(transStorage);
                errorMutex.ReleaseMutex();

                finished.Signal();
            }
        }

        /// <summary>
        /// Function that escape the string to format accepted by TalbeRio TM V5
        /// </summary>
        /// <param name="szUnicode">Unicode string</param>
        /// <returns>string formatted for TalbeRio TM V5</returns>
        private string EscapeUnicode2TM(string szUnicode)
        {
            // HTML-encodes, turns CR and LF into "/r" and "/n", doubles every slash including the
            // ones just added, then URL-encodes. Example: "a\nb" becomes "a/nb", then "a//nb",
            // then "a%2f%2fnb".
            if (String.IsNullOrEmpty(szUnicode))
            {
                return String.Empty;
            }

            string szString = HttpUtility.HtmlEncode(szUnicode);
            szString = szString.Replace("\n", "/n");
            szString = szString.Replace("\r", "/r");
            szString = szString.Replace("/", "//");
            szString = HttpUtility.UrlEncode(szString);

            return szString;
        }

        /// <summary>
        /// Function that escape the string to format accepted by TalbeRio TM V5 when doing a search
        /// </summary>
        /// <param name="szUnicode">Unicode string</param>
        /// <returns>string formatted for TalbeRio TM V5</returns>
        private string EscapeUnicode4Search(string szUnicode)
        {
            if (String.IsNullOrEmpty(szUnicode))
            {
                return String.Empty;
            }

            // Uses the same slash and line-break scheme without HTML or URL encoding, and doubles
            // quotes: say "hi" becomes say ""hi"".
            string szString = szUnicode;
            szString = szString.Replace("\n", "/n");
            szString = szString.Replace("\r", "/r");
            szString = szString.Replace("/", "//");
            szString = szString.Replace("\"", "\"\"");  // to avoid being considered a grouping by TalbeRio

            return szString;
        }

        /// <summary>
        /// Function that unescape the string from TalbeRio TM V5 and return unicode string
        /// </summary>
        /// <param name="szStringTm">TalbeRio TM V5 formatted string</param>
        /// <returns>Unicode string</returns>
        private string EscapeTM2Unicode(string szStringTm) {
            if (string.IsNullOrEmpty(szStringTm))
            {
                return string.Empty;
            }

            // Undoes EscapeUnicode2TM in reverse order. "//" must collapse before "/n" is read, so
            // "a//nb" becomes "a/nb" and then "a\nb".
            string szString = HttpUtility.HtmlDecode(HttpUtility.UrlDecode(szStringTm));
            szString = szString.Replace("//", "/");
            szString = szString.Replace("/n", "\n");
            szString = szString.Replace("/r", "\r");

            return szString;
        }

        /// <summary>
        /// Function that converts unicode to non unicode(ASCII)
        /// </summary>
        /// <param name="szUnicode">Unicode string</param>
        /// <returns>ASCII string</returns>
        private string ConvertUnicodeToAscii(string szUnicode)
        {
            if (string.IsNullOrEmpty(szUnicode))
            {
                return string.Empty;
            }

            // Encoding.ASCII replaces each character above 0x7F with '?', so "café" comes out as
            // "caf?".
            Encoding ascii = Encoding.ASCII;
            Encoding unicode = Encoding.Unicode;
            byte[] unicodeBytes = unicode.GetBytes(szUnicode);
            byte[] asciiBytes = Encoding.Convert(unicode, ascii, unicodeBytes);

            char[] asciiChars = new char[ascii.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
            ascii.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);
            string ret = new string(asciiChars);
            return ret;
        }

        private string EnsureAlphaString(string szInputString)
        {
            // Null or empty input becomes the empty-string marker. A string is returned as is once
            // any character falls outside punctuation, separators, controls and '~'; the tilde is
            // checked separately because it is a math symbol, not punctuation. Example: "a." and
            // "$" are unchanged, while "..." becomes "_catalyst_string_place_holder_...".
            if (string.IsNullOrEmpty(szInputString))
            {
                return _catalyst_empty_string_place_holder_;
            }
            else
            {
                for (int i = 0; i < szInputString.Length; i++)
                {
                    if (!(
                        char.IsPunctuation(szInputString[i])
                        || char.IsSeparator(szInputString[i])
                        || char.IsControl(szInputString[i])
                        || Convert.ToInt32('~') == Convert.ToInt32(szInputString[i])))
                    {
                        return szInputString;
                    }
                }
                return _catalyst_string_place_holder_ + szInputString;
            }
        }

        /// <summary>
        /// Waits until every queued background command has signalled, leaving the counter at its
        /// initial 1.
        /// </summary>
        public void WaitOnTask()
        {
            // Busy-waits on the calling thread with no timeout.
            SpinWait.SpinUntil(() => finished.CurrentCount <= 1);
        }

        /// <summary>
        /// Function to query whether asynchronous commands are still running.
        /// </summary>
        /// <returns>true if executing another task, false if not</returns>
        public bool GetBusyStatus()
        {
            // A count above the baseline of 1 means at least one queued command has not signalled
            // yet.
            return finished.CurrentCount > 1;
        }

        #region structures

        /// <summary>
        /// JSON shapes for Newtonsoft: the public field names are the JSON keys, so renaming a
        /// field changes the wire format.
        /// </summary>
        public struct CleanupResponse
        {
            public int returnCode;
            public bool success;
            /// <summary>
            /// ValidateCleanup prefers errorMessage and falls back to message when it is null.
            /// </summary>
            public string errorMessage;
            public string message;
        }

        public struct LoginInfoLeverage
        {
            public string username;
            public string password;
            public string tmLocation;
        }

        public struct LoginInfoCleanup
        {
            public string username;
            public string password;
            public string tmLocation;
            public string tmUpdatePasscode;
        }

        /// <summary>
        /// Login reply. RunConnect reads success, returnCode and errorMessage, and
        /// ParseResponseConnect reads the languages and the ticket.
        /// </summary>
        public struct ResponseConnect
        {
            public int returnCode;
            public string sourceLanguage;
            public string targetLanguage;
            public string securityTicket;
            public bool success;
            public int time_ms;
            public bool readOnly;
            public string version;
            public string errorMessage;
        }

        /// <summary>
        /// Name and value pair; catalyst_data is the only name this class writes or looks up.
        /// </summary>
        public struct Attribute {
            public string name;
            public string value;
        }

        public struct CleanupSegment
        {
            public string source;
            public string target;
            public List<Attribute> attributes;
        }

        /// <summary>
        /// Body of both cleanup requests. updateAsPublicTu stays false unless StartCleanup sets it.
        /// </summary>
        public struct CleanupTU
        {
            public string securityTicket;
            public string updateOption;
            public bool updateAsPublicTu;
            public CleanupSegment segment;
        }

        /// <summary>
        /// resultNum, not the array length, bounds the parse loops over segments.
        /// </summary>
        public struct SearchResultsList
        {
            public int resultNum;
            public SearchSegment[] segments;
        }

        public struct SearchSegment
        {
            public string id;
            public string source;
            public string target;
            public string creationUser;
            public long creationDate;
            public string modificationUser;
            /// <summary>
            /// Compared as a number when ParseCatalystData sorts segments newest first.
            /// </summary>
            public long modificationDate;
            public List<Attribute> attributes;
        }
        /// <summary>
        /// Search request body: the ticket and the escaped query text.
        /// </summary>
        public struct Search
        {
            public string securityTicket;
            public string query;
        }

        /// <summary>
        /// One hit collected in aSearchResults. MatchScore is 100 for catalyst hits and from the
        /// string overload, and stays 0 from the parameterless generic parse.
        /// </summary>
        public struct SearchResults
        {
            public string SourceXliff;
            public string TranslationXliff;
            public string CatalystData;
            public double MatchScore;
            public long TimeStamp;
        }

        #endregion structures

        #endregion public methods
        #endregion helpers
    }
}
