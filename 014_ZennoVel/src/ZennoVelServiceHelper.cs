/*
 * Wraps a remote translation service's HTTP API: starting and stopping an engine, polling its
 * state, listing engines and translating text. Each public method builds a URL from BaseUrl,
 * adding the token and engine name for most calls, and sends it through DoGetRequest, or through
 * DoPostRequest for translation. It parses the JSON reply either into typed response classes or
 * into a JObject. WaitForLaunch repeatedly calls GetApiStatus until the engine reports running.
 * Besides the lazily created singleton, the only shared state is the process-wide TLS setting that
 * each request rewrites.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text;

namespace ZennoVel
{
    class ZennoVelServiceHelper
    {
        /// <summary>
        /// Holds the object handed out by Instance; it stays null until Instance is first read.
        /// </summary>
        static ZennoVelServiceHelper instance;
        /// <summary>
        /// Engine states as the service reports them; WaitForLaunch compares the polled state
        /// against ApiStatusRunning.
        /// </summary>
        public const string ApiStatusOffline = "offline";
        public const string ApiStatusInitializing = "initialising";
        public const string ApiStatusRunning = "running";
        public const string ApiStatusTerminating = "terminating";

        /// <summary>
        /// ApiError is compared with the reply's response.type in GetApiStatus to detect a failed
        /// query.
        /// </summary>
        public const string ApiState = "state";
        public const string ApiStatus = "status";
        public const string ApiTranslation = "translation";
        public const string ApiError = "error";
        /// <summary>
        /// The service's fixed address, or the base that ZENNOVEL_URL names when it is set.
        /// </summary>
        public static string BaseUrl => Environment.GetEnvironmentVariable("ZENNOVEL_URL") is string url ? url.TrimEnd('/') + "/" : "https://app.welvotia.com/api/";
        /// <summary>
        /// Creates the object on first access and returns the same one afterwards.
        /// </summary>
        public static ZennoVelServiceHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ZennoVelServiceHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Sends GET init/{token}/{engine}, so token "abc" and engine "en-de" give BaseUrl +
        /// "init/abc/en-de". On success status receives response.body.state, which need not be
        /// running yet. Any failure, including a null part in the parsed reply, shows an error box
        /// and returns false, leaving status unchanged.
        /// </summary>
        public static bool LaunchApi(string apiToken, string engineName, ref string status)
        {
            string url = BaseUrl + "init" + "/" + apiToken + "/" + engineName;
            string responseFromServer; 
            try
            {
                responseFromServer = DoGetRequest(url);
                ApiStatusResponse statusResponse = JsonConvert.DeserializeObject<ApiStatusResponse>(responseFromServer);
                status = statusResponse.response.body.state;
                return true;
            }
            catch (Exception)
            {
                MessageBox.Show(ZennoVelResources.launchError, ZennoVelResources.pluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same request shape as LaunchApi with "shutdown", but failures are rethrown to the caller
        /// instead of shown, so it only ever returns true.
        /// </summary>
        public static bool ShutdownApi(string apiToken, string engineName, ref string status)
        {
            string url = BaseUrl + "shutdown" + "/" + apiToken + "/" + engineName;
            string responseFromServer;
            try
            {
                responseFromServer = DoGetRequest(url);
                ApiStatusResponse statusResponse = JsonConvert.DeserializeObject<ApiStatusResponse>(responseFromServer);
                status = statusResponse.response.body.state;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Token and engine travel in the POST body rather than the URL; the whole parsed reply is
        /// returned, so the caller must look for the translation or error field itself.
        /// </summary>
        public static JObject Translate(string apiToken, string engineName, string segmentToTranslate)
        {
            string url = BaseUrl + "translate";
            string responseFromServer;
            try
            {
                responseFromServer = DoPostRequest(url, segmentToTranslate, apiToken, engineName);
                return JObject.Parse(responseFromServer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Requests query/{token}/engines and returns response.body.engines from the typed reply.
        /// </summary>
        public static List<Engine> GetEngineList(string apiToken)
        {
            ZennoVel.LogMessage("ZennoVelServiceHelper.GetEngineList", null, true);
            string url = BaseUrl + "query/" + apiToken + "/engines";

            try
            {
                string responseFromServer = DoGetRequest(url);
                ApiEngnineListResponse engineList = JsonConvert.DeserializeObject<ApiEngnineListResponse>(responseFromServer);
                return engineList.response.body.engines;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Polls up to 100 times with a 10-second pause, so it blocks the calling thread for
        /// roughly 1000 seconds plus request time before returning false. Exceptions from
        /// GetApiStatus, such as a service error reply, end the wait early by propagating.
        /// </summary>
        public static bool WaitForLaunch(string apiToken, string engine)
        {
            for(int i =0; i < 100; i++)
            {
                string status = GetApiStatus(apiToken, engine);
                if (status == ZennoVelServiceHelper.ApiStatusRunning)
                {
                    return true;
                }
                Thread.Sleep(10000);
            }
            return false;
        }

        /// <summary>
        /// Returns response.body.state when present. If it is absent and response.type equals
        /// "error", it throws with the body text as the message. Otherwise it returns an empty
        /// string, which WaitForLaunch treats as not yet running.
        /// </summary>
        public static string GetApiStatus(string apiToken, string engine)
        {
            ZennoVel.LogMessage("ZennoVelServiceHelper.GetApiStatus", null, true);
            string url = BaseUrl + "query/" + apiToken + "/status/" + engine;
            try
            {
                string responseFromServer = DoGetRequest(url);
                JObject statusResponse = JObject.Parse(responseFromServer);
                // SelectToken returns null instead of throwing when any level of this path is
                // missing, which is what lets the fallback branch run.
                JToken stateValue = statusResponse.SelectToken(@"['response']['body']['state']");
                if (stateValue != null)
                {
                    return stateValue.ToString();
                }
                else
                {
                    JToken typeValue = statusResponse.SelectToken(@"['response']['type']");
                    if (typeValue != null)
                    {
                        string responseType = typeValue.ToString();
                        if (ZennoVelServiceHelper.ApiError == responseType)
                        {
                            typeValue = statusResponse.SelectToken(@"['response']['body']");
                            throw new Exception(typeValue.ToString());
                        }
                    }
                }
                return "";
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Non-success HTTP codes surface as a WebException from GetResponse. The body is returned
        /// as text and also written to the log in full.
        /// </summary>
        private static string DoGetRequest(string url)
        {
            ZennoVel.LogMessage("ZennoVelServiceHelper.DoGetRequest", null, true);
            try
            {
                // This setting is global for the process and replaces any other enabled protocols,
                // so it affects every later request made by the application.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                WebRequest requestApi = WebRequest.Create(url);
                requestApi.Proxy = WebRequest.DefaultWebProxy;
                Stream responseStream = requestApi.GetResponse().GetResponseStream();
                StreamReader responseReader = new StreamReader(responseStream);
                string responseFromServer = string.Empty;
                string line = string.Empty;
                // ReadLine strips line breaks, so lines are joined with no separator:
                // "{\n\"a\":1}" becomes "{\"a\":1}". JSON ignores that whitespace, but line breaks
                // inside string values are lost. The first pass only appends the initial empty
                // string.
                while (line != null)
                {
                    responseFromServer += line;
                    line = responseReader.ReadLine();
                }
                // Closing the reader closes the response and frees its connection for the next call.
                responseReader.Close();
                ZennoVel.LogMessage(responseFromServer, null, true);
                return responseFromServer;
            }
            catch (System.Net.WebException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the body from TranslationData with fields auth, str and engine, serialized as
        /// JSON and sent as UTF-8.
        /// </summary>
        public static string DoPostRequest(string url, string segmentToTranslate, string apiToken, string engine)
        {
            ZennoVel.LogMessage("ZennoVelServiceHelper.DoPOSTRequest", null, true);
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                WebRequest requestApi = WebRequest.Create(url);
                requestApi.Proxy = WebRequest.DefaultWebProxy;
                requestApi.Method = "POST";
                TranslationData translationData = new TranslationData();
                translationData.auth = apiToken;
                translationData.str = segmentToTranslate;
                translationData.engine = engine;
                string postData = JsonConvert.SerializeObject(translationData);
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                requestApi.ContentType = "application/json";
                // The length is the UTF-8 byte count, not the character count; "é" counts as 2. It
                // must be set before GetRequestStream is called.
                requestApi.ContentLength = byteArray.Length;
                Stream dataStream = requestApi.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                // Closing the request stream completes the upload; GetResponse below then waits
                // for the server's reply.
                dataStream.Close();
                Stream responseStream = requestApi.GetResponse().GetResponseStream();
                StreamReader responseReader = new StreamReader(responseStream);
                string responseFromServer = string.Empty;
                string line = string.Empty;
                while (line != null)
                {
                    responseFromServer += line;
                    line = responseReader.ReadLine();
                }
                // Closing the reader closes the response and frees its connection for the next call.
                responseReader.Close();
                // Unlike DoGetRequest, the reply is returned without being logged.
                return responseFromServer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Private so that the only way to obtain an object is through Instance.
        /// </summary>
        private ZennoVelServiceHelper()
        {
        }
    }
}
