/*
 * Sends segment text to a translation web service on thread-pool threads and collects the
 * translated text by segment number. GetServiceResponse must succeed first, because it sets
 * ConnectedSuccess, which StartSearch checks before queuing anything. StartSearch cleans the text,
 * builds the request URL, raises a CountdownEvent that starts at 1 and queues BeginCommand.
 * BeginCommand downloads the reply and hands it to ParseTranslationResponse, which stores the
 * result in searchResultsMap, while request failures go to an error list. BeginCommand signals the
 * counter on success and on failure, so callers use GetBusyStatus or WaitOnTask before reading the
 * map or the errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;
using ReferenceConnector;

namespace GoogleAPIConnector
{
    /// <summary>
    /// Instance state (results map, error list, countdown) is per object, but the two mutexes
    /// guarding it are static and shared by every PackageUtil instance.
    /// </summary>
    public class PackageUtil
    {
        // Search results by segment number
        public Dictionary<int, SearchResult> searchResultsMap = new Dictionary<int, SearchResult>();

        // Task information used for threading
        public struct TaskInfo
        {
            /// <summary>
            /// Holds the full request URL built by StartSearch; BeginCommand passes it straight to
            /// WebRequest.Create.
            /// </summary>
            public string cmdStr;
            public string cmdParams;
            /// <summary>
            /// Receives the response body and the segment's storage; BeginCommand discards its bool
            /// result.
            /// </summary>
            public FinishedTaskDelegate finishedTaskDelegate;
            public ReferenceConnectorTransactionStorage transStorage;
            public int retryCount;
        }

        // Delegate method to process the result
        public delegate bool FinishedTaskDelegate(string str, ref ReferenceConnectorTransactionStorage storage);

        // Array of errors
        List<ReferenceConnectorTransactionStorage> aErrorSegments = new List<ReferenceConnectorTransactionStorage>();
        
        // Test connection 
        private bool _ConnectedSuccess;

        // Counter
        private CountdownEvent finished = new CountdownEvent(1);
        /// <summary>
        /// Static, so requests from different PackageUtil objects also wait on the same lock even
        /// though each object has its own list and map.
        /// </summary>
        private static Mutex errorMutex = new Mutex();
        private static Mutex resultsMutex = new Mutex();

        /// <summary>
        /// Replaces the process-wide WebRequest.DefaultWebProxy, so it affects every later
        /// WebRequest in the application, not only this class. The second WebProxy argument, true,
        /// bypasses the proxy for local addresses. Any exception, such as a null default proxy when
        /// its credentials are set, returns false.
        /// </summary>
        public static bool SetProxy(ConnectionDetails Connection)
        {
            try
            {
                if (Connection.HasProxy)
                {
                    WebRequest.DefaultWebProxy = new WebProxy("http://" + Connection.ProxyServer + ":" + Connection.PortNumber + "/", true);
                    WebRequest.DefaultWebProxy.Credentials =  CredentialCache.DefaultCredentials;
                }
                else
                {
                    // Assigns the current proxy back to itself, leaving it unchanged; only the
                    // default credentials are applied.
                    WebRequest.DefaultWebProxy = WebRequest.DefaultWebProxy;
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                }

                return true;
            }
            catch (Exception ex)
            {
               // Setproxy failure. Not knowing what is means we can not continue.

               return false;
            }

        }

        /// <summary>
        /// Thread-pool callback for one request queued by StartSearch; data is the boxed TaskInfo.
        /// Both the success path and the catch path call finished.Signal, which balances the
        /// AddCount made in StartSearch.
        /// </summary>
        private void BeginCommand(object data)
        {
            try
            {
                if (data == null)
                    return;

                TaskInfo ti = (TaskInfo)data;

                // Get the task variables
                String strResponse = ti.cmdStr;
                FinishedTaskDelegate foo = ti.finishedTaskDelegate; 
 
                // Create the webrequest
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(strResponse);
                webRequest.MaximumAutomaticRedirections = 10;
                webRequest.AllowWriteStreamBuffering = true;
                webRequest.AllowAutoRedirect = true;
                // 30000 ms per translation request, compared with the 7000 ms used for the
                // connection check in GetServiceResponse.
                webRequest.Timeout = 30000;
                webRequest.Method = "GET";

                //
                // Get the response stream
                HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader readStream = new StreamReader(responseStream);

                String responseresults = readStream.ReadToEnd();

                readStream.Close();
                responseStream.Close();
                response.Close();

                if (foo != null)
                    foo(responseresults, ref ti.transStorage);

                finished.Signal();

            }
            catch (Exception ex)
            {
                // data is cast again here because the try-block variable is out of scope; the
                // exception text is written to ErrorMsg before the entry is added under
                // errorMutex, so HasErrors and GetError report it.
                TaskInfo ti = (TaskInfo)data;
                ReferenceConnectorTransactionStorage trans = ti.transStorage;
                trans.ErrorMsg = ex.Message;
                errorMutex.WaitOne();
                        aErrorSegments.Add(trans);
                    errorMutex.ReleaseMutex();
                finished.Signal();
            }
        }

        /// <summary>
        /// Synchronous connection test: sets the proxy (its result is not checked), fetches
        /// ConnectionString and returns the body through ResponseString. Only a 200 reply with a
        /// non-empty body returns true and sets ConnectedSuccess; this method only ever sets it to
        /// true.
        /// </summary>
        public bool GetServiceResponse(ConnectionDetails Connection, String ConnectionString, ref String ResponseString)
        {
            try
            {
                // Cleared first, so every false return, including one from an exception during the
                // read, leaves ResponseString empty.
                ResponseString = "";

                //
                // Set up for the proxy
                //
                SetProxy(Connection);

                // Create the request
                WebRequest webRequest = WebRequest.Create(ConnectionString);
                webRequest.Proxy = WebRequest.DefaultWebProxy;
                webRequest.Timeout = 7000;

                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();


                
                // HttpWebRequest raises a WebException for error statuses, which the catch below
                // turns into false; this check rejects other non-200 codes such as 204.
                if (System.Net.HttpStatusCode.OK != response.StatusCode)
                {
                    response.Close();
                    return false;
                }

                System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream());
                ResponseString = sr.ReadToEnd();

                if (String.Empty == ResponseString)
                {
                    response.Close();
                    return false;
                }

                response.Close();

                ConnectedSuccess = true;

                return true;

            }
            catch (Exception ex)
            {
                // Get failed. Not knowing what is means we can not continue.

                return false;
            }
        }

        /// <summary>
        /// Replaces each U+0092 character with an apostrophe using Regex.Replace. Index 0 of both
        /// arrays stays null and the loop starts at 1, so only index 1 is used. A regex argument
        /// exception returns the text as changed so far.
        /// </summary>
        public static String UnicodeChars(String strText)
        {
            String[] strMaskFind = new String[2];
            String[] strReplace = new String[2];


            strMaskFind[1] = "\u0092";
            strReplace[1] = "'";

            for (int i = 1; i < strMaskFind.Length; i++)
            {
                try
                {
                    strText = System.Text.RegularExpressions.Regex.Replace(strText, strMaskFind[i], strReplace[i],
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                        System.Text.RegularExpressions.RegexOptions.Singleline);

                }

                catch (System.ArgumentNullException)
                {
                    return strText;

                }
                catch (System.ArgumentException)
                {
                    return strText;

                }
            }
            return strText;
        }


        /// <summary>
        /// Prepares text for the request URL. Example: "A &amp; B_C\r\n" becomes "A &amp;
        /// B_C&lt;br&gt;&lt;br&gt;" after the newline steps, then "A  BC&lt;br&gt;&lt;br&gt;" once
        /// &amp; and _ are removed, so a CRLF pair yields two &lt;br&gt; tags.
        /// </summary>
        public static String CharacterRemoval(String strText)
        {
            String[] strMaskFind = new String[3];
            String[] strReplace = new String[3];


            // Index 0 is unused for the same reason as in UnicodeChars; an empty replacement
            // deletes the match.
            strMaskFind[1] = "&";
            strReplace[1] =  "";
            strMaskFind[2] = "_";
            strReplace[2] = "";

            // replace CR with <br>
            strText = strText.Replace("\r", "<br>");
            strText = strText.Replace("\n", "<br>");

            for (int i = 1; i < strMaskFind.Length; i++)
            {
                try
                {
                    strText = System.Text.RegularExpressions.Regex.Replace(strText, strMaskFind[i], strReplace[i],
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                        System.Text.RegularExpressions.RegexOptions.Singleline);

                }

                catch (System.ArgumentNullException)
                {
                    return strText;

                }
                catch (System.ArgumentException)
                {
                    return strText;

                }
            }
            return strText;
        }

        /// <summary>
        /// Returns the text between the first and second '='; for "text/html; charset=utf-8" it
        /// returns "utf-8". Input without '=' throws IndexOutOfRangeException.
        /// </summary>
        public static String ParseCodePage(String HTMLheader)
        {
            String[] strHeader = HTMLheader.Split('=');
            return strHeader[1];
        }

        /// <summary>
        /// Returns once every queued request has signalled, leaving the counter at its initial 1.
        /// </summary>
        public void WaitOnTask()
        {
            SpinWait.SpinUntil(() => finished.CurrentCount <= 1);
        }

        #region Google Related Logic
        /// <summary>
        /// Queues one request and returns without waiting; true means only that the work item was
        /// queued, not that a translation arrived. Read searchResultsMap for the segment only after
        /// WaitOnTask returns or GetBusyStatus turns false.
        /// </summary>
        public bool StartSearch(ref ReferenceConnectorTransactionStorage transStorage, ConnectionDetails ConnectionDetails,
                     LanguagePair LanguagePair)
        {
            if (!ConnectedSuccess)
                return false;

            try
            {
                String searchStringEscape = "";

                searchStringEscape = CharacterRemoval(transStorage.SearchString);

                // Generate the Service string.
                String ServiceString = GoogleConnector.GenerateGoogleServiceString(ConnectionDetails.GoogleAPIKey, 
                                                                                    LanguagePair, 
                                                                                    searchStringEscape);

                TaskInfo ti = default(TaskInfo);
                // Create the taskinfo structure and submit it to the thread pool
                ti.cmdStr = ServiceString;
                // Delegate
               ti.finishedTaskDelegate = new FinishedTaskDelegate(ParseTranslationResponse);
               // TaskInfo is a struct, so the value boxed for QueueUserWorkItem carries its own
               // copy of these fields.
               ti.transStorage = transStorage;
               ti.retryCount = 0;
                
                // Using a mutex here would be better
                finished.AddCount();

                // Add the request to the threadpools task queue
                if (ThreadPool.QueueUserWorkItem(new WaitCallback(BeginCommand), ti) == false)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                // Information lost and we can't continue
                return false;
            }
        }

        /// <summary>
        /// Example: for {"data":{"translations":[{"translatedText":"Hola"}]}} the marker is found,
        /// the next quote is the one opening Hola, start++ moves past it, and the last quote in the
        /// whole reply closes Hola, so the substring is "Hola".
        /// </summary>
        bool ParseTranslationResponse(String ResponseString, ref ReferenceConnectorTransactionStorage transStorage)
        {

            String translatedString = "";
            String startString = "\"translatedText\":";

            try
            {

                //
                // Extract the matches
                //
                int start = -1;
                start = ResponseString.IndexOf(startString);
                // Both -1 (missing) and 0 return false.
                if (0 >= start)
                    return false;

                start = ResponseString.IndexOf("\"", start + startString.Length);
                if (0 >= start)
                    return false;
                start++;


                // Takes the final quote anywhere in the response, not the first one after start.
                int EndIndex = ResponseString.LastIndexOf("\"");
                if (0 >= EndIndex)
                    return false;

                ResponseString = ResponseString.Substring(start, EndIndex - start);

                System.IO.StringWriter decodedResponse = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
                // Turns HTML entities such as &#39; into the characters they encode.
                System.Net.WebUtility.HtmlDecode(ResponseString, decodedResponse);
                translatedString = UnicodeChars(decodedResponse.ToString());


                translatedString = translatedString.Replace("\\u003c", "<");
                translatedString = translatedString.Replace("\\u003e", ">");
                // Reverses the <br> tags CharacterRemoval put in place of line breaks.
                translatedString = translatedString.Replace("<br>", "\n");

                if (String.IsNullOrEmpty(translatedString))
                    return false;

				// A struct, so both fields must be assigned before it is added; the map stores a
				// copy.
				SearchResult searchResult;
				int Segment = transStorage.SourceSegmentNumber;

                searchResult.Source = transStorage.SearchString;
                searchResult.Translation = translatedString;
                resultsMutex.WaitOne();
                try
                {
                    // Dictionary.Add throws on a segment number that is already present. The catch
                    // below then swallows it and returns true, and the first stored translation is
                    // kept; the mutex is released either way.
                    searchResultsMap.Add(Segment, searchResult);
                }
                finally
                {
                    resultsMutex.ReleaseMutex();
                }
                
                return true;
            }
            catch (Exception ex)
            {
                // Any exception during parsing or storing ends here and falls through to return
                // true; since BeginCommand ignores the result anyway, neither this case nor a
                // false return is added to aErrorSegments.
                translatedString = "";
            }
            return true;
        }

        public bool ConnectedSuccess
        {
            get { return _ConnectedSuccess; }
            set { _ConnectedSuccess = value; }

        }

        /// <summary>
        /// The counter starts at 1, so it is above 1 while any queued request has not signalled;
        /// with three queued and one done it reads 3 and this returns true.
        /// </summary>
        public bool GetBusyStatus()
        {
            int cnt = finished.CurrentCount;

            return cnt > 1;
        }

        //
        // Check for errors
        //
        public bool HasErrors()
        {
            // Takes errorMutex because BeginCommand threads may be appending at the same time.
            errorMutex.WaitOne();
            bool bret = aErrorSegments.Count > 0;
            errorMutex.ReleaseMutex();

            return bret;

        }

        public int GetErrorCount()
        {
            errorMutex.WaitOne();
            int nCnt = aErrorSegments.Count;
            errorMutex.ReleaseMutex();
            return nCnt;
        }

        /// <summary>
        /// Clears errors only; searchResultsMap keeps its entries, so a repeated segment number is
        /// still rejected by Dictionary.Add.
        /// </summary>
        public void ClearErrors()
        {
            errorMutex.WaitOne();
            aErrorSegments.Clear();
            errorMutex.ReleaseMutex();
        }

        /// <summary>
        /// Expects nIndex to be non-negative; an index at or past the count returns a newly
        /// constructed storage instead of throwing.
        /// </summary>
        public ReferenceConnectorTransactionStorage GetError(int nIndex)
        {
            ReferenceConnectorTransactionStorage retStorage = new ReferenceConnectorTransactionStorage();

            errorMutex.WaitOne();
            if (nIndex < aErrorSegments.Count)
                retStorage = aErrorSegments[nIndex];
            errorMutex.ReleaseMutex();

            return retStorage;
        }

        #endregion
    }

    // Structure to hold search results
    public struct SearchResult
    {
        /// <summary>
        /// Source is the untouched SearchString; Translation is the decoded text with &lt;br&gt;
        /// turned back into newlines.
        /// </summary>
        public string Source;
        public string Translation;
    }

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
        public Int64 creationDate;
        public string modificationUser;
        public Int64 modificationDate;
        /// <summary>
        /// As a struct field it is null until assigned.
        /// </summary>
        public List<System.Attribute> attributes;
    }
}
