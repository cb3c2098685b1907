/*
 * Wraps the DeepL REST API for a reference connector. It holds connection settings, configures the
 * process-wide web proxy, checks that a culture pair maps onto DeepL's language lists, and sends
 * translation requests. The language check must run before translating, because it fills in the
 * source and target codes that every translate request sends. BeginTranslate queues each segment
 * on the thread pool, where GetResponseAsync posts it through DoHttpPost and stores either the
 * result in searchResultsMap or the storage in the error list. A countdown event tracks requests
 * in flight for GetBusyStatus, and two static mutexes guard the shared result and error
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using System.Web;


using Newtonsoft.Json;

using ReferenceConnector;

namespace DeepLConnector
{
	public class DeepLHelper
	{
		#region global_constants
		private ConnectionDetails m_ConnectionDetails;

		private List<ReferenceConnectorTransactionStorage>m_SegmentsToTranslate;
		private List<DeepLLanguage> m_DeepLSourceLanguages;
		private List<DeepLLanguage> m_DeepLTargetLanguages;
		/// <summary>
		/// Starts at 1, is raised once per queued request and is signalled when that request ends,
		/// so any count above 1 means work is in flight.
		/// </summary>
		private CountdownEvent finished = new CountdownEvent(1);

		/// <summary>
		/// Static, so it serializes access to the error lists of every DeepLHelper instance, not
		/// only this one.
		/// </summary>
		private static Mutex errorMutex = new Mutex();
		/// <summary>
		/// Written from thread-pool workers while resultsMutex is held, keyed by source segment
		/// number.
		/// </summary>
		public  Dictionary<int, Segment> searchResultsMap = new Dictionary<int, Segment>();
		private static Mutex resultsMutex = new Mutex();

		public delegate bool FinishedTaskDelegate(string str, ReferenceConnectorTransactionStorage storage);

		#endregion global_constants

		/// <summary>
		/// Segments whose request failed, with ErrorMsg set; it is read and changed only while
		/// errorMutex is held.
		/// </summary>
		private List<ReferenceConnectorTransactionStorage>aErrorSegments = new List<ReferenceConnectorTransactionStorage>();

		/// <summary>
		/// Starts with no key and no proxy, and points HostName at the v1 API unless
		/// DEEPLCONNECTOR_URL overrides it. The languages stay unset until AreTTKLanguagesSupported
		/// runs.
		/// </summary>
		public DeepLHelper()
		{
			m_ConnectionDetails.ApiKey="";
			m_ConnectionDetails.UseProxy=false;
			m_ConnectionDetails.IsValidAPIKey=false;
			m_ConnectionDetails.PortNumber="";
			m_ConnectionDetails.ProxyServer="";
			m_ConnectionDetails.HostName = ServiceBase("https://api.deepl.com/v1");
			m_SegmentsToTranslate=new SegmentsToTranslate();
		}

		public void SetConnectionDetails(ref ConnectionDetails connectionDetails)
		{
			m_ConnectionDetails=connectionDetails;
		}
		public ConnectionDetails GetConnectionDetails()
		{
			return m_ConnectionDetails;
		}
		public void SetDeepLAPIKey(ref string apiKey)
		{
			m_ConnectionDetails.ApiKey = apiKey;
		}
		public bool SetProxy(string hostName,string portNumber)
		{
			try
			{
				if(hostName!=string.Empty && portNumber!=string.Empty && m_ConnectionDetails.UseProxy)
				{
					string proxyString = "http://" + hostName + ":" + portNumber + "/";

					WebProxy	proxy=new WebProxy(proxyString,true);

					proxy.Credentials=CredentialCache.DefaultCredentials;

					WebRequest.DefaultWebProxy=proxy;

					m_ConnectionDetails.ProxyServer=hostName;
					m_ConnectionDetails.PortNumber=portNumber;

					m_ConnectionDetails.IsValidProxy=true;
				}
				else
				{
					WebRequest.DefaultWebProxy=WebRequest.GetSystemWebProxy();
					WebRequest.DefaultWebProxy.Credentials=CredentialCache.DefaultCredentials;

				}
				return true;

			}
			catch(Exception e)
			{
				Debug.WriteLine(e.Message);
				return false;
			}
		}
		/// <summary>
		/// Builds the form body for one segment and hands it to a thread-pool worker. The caller
		/// gets no result here and must read searchResultsMap or the error list later.
		/// </summary>
		internal void BeginTranslate(ref ReferenceConnectorTransactionStorage transStorage)
		{
			try
			{
				TaskInfo taskInfo = new TaskInfo();
				string searchText = transStorage.SearchString;
				//Need to encode escape sequences so they are NOT interpreted as XML when sent
				//to DeepL as text to translate.
				searchText = searchText.Replace ("^^^^", "<x>^^^^</x>");
				// args starts out null, so the body begins with &text=. The API key is not in the
				// body; GetResponseAsync puts it in the query string.
				taskInfo.args += "&text=" + HttpUtility.UrlEncode(searchText);
				taskInfo.args += "&source_lang=" + m_ConnectionDetails.SourceLang.Language +
					"&target_lang=" +
					m_ConnectionDetails.TargetLang.Language +
					"&tag_handling=xml" +
					"&ignore_tags=x"
					;
				taskInfo.transStorage = transStorage;
				// The count is raised before queuing so that the worker's Signal can never run
				// ahead of it.
				finished.AddCount();
				ThreadPool.QueueUserWorkItem(new WaitCallback(GetResponseAsync), taskInfo);
			}
			catch(Exception e)
			{
				Debug.WriteLine(e.ToString());
			}
		}

		public void UseProxy(bool bUseProxy)
		{
			m_ConnectionDetails.UseProxy = bUseProxy;
		}

		/// <summary>
		/// Synchronous variant that sends the text in a GET query instead of a form body. Failures
		/// only reach debug output, and the returned Translations keeps its default value unless
		/// parsing completed.
		/// </summary>
		public Translations Translate(string text, ref string ResponseString)
		{
			Translations translations = new Translations();
			try
			{
				ResponseString = "";
				string uri = "/translate" + 
					"?auth_key=" + m_ConnectionDetails.ApiKey +
					"&text=" + text +
					"&source_lang=" + m_ConnectionDetails.SourceLang.Language +
					"&target_lang=" + m_ConnectionDetails.TargetLang.Language +
					"&tag_handling=xml" +
					"&ignore_tags=x"
					;

				DoHttpGet(ref ResponseString, uri);
				ResponseString = ResponseString.Replace ("<x>^^^^</x>", "^^^^");
				translations = JsonConvert.DeserializeObject<Translations >(ResponseString);

				return translations;
			}
			catch(Exception e)
			{
				Debug.WriteLine(e.Message);
				return translations;
			}
		}

		/// <summary>
		/// Thread-pool callback queued by BeginTranslate; data must be a TaskInfo. Only the first
		/// translation in the response is kept. Any exception in the request, the parsing or the
		/// map insert lands in the catch, which records the segment with the exception message.
		/// Each path ends with one Signal of the countdown.
		/// </summary>
		public void GetResponseAsync(Object data)
		{
			Translations translations = new Translations();
			TaskInfo info = (TaskInfo)data;
			try
			{
				string ResponseString = "";

				string uri = "/translate?auth_key=" + m_ConnectionDetails.ApiKey;

				DoHttpPost(ref ResponseString, info, uri);

				ResponseString = ResponseString.Replace ("<x>^^^^</x>", "^^^^");
				translations = JsonConvert.DeserializeObject<Translations >(ResponseString);

				if (translations.translations.Count > 0)
				{
					Segment segment = new Segment();
					segment.source = info.transStorage.SearchString;
					segment.translation = translations.translations[0];
					resultsMutex.WaitOne();
					// Keyed by source segment number. A second result for the same number throws,
					// and that segment is then also recorded as an error; the mutex is released
					// either way.
					try
					{
						searchResultsMap.Add(info.transStorage.SourceSegmentNumber, segment);
					}
					finally
					{
						resultsMutex.ReleaseMutex();
					}
				}

				finished.Signal();
			}
			catch(Exception e)
			{
				TaskInfo info2 = (TaskInfo)data;
				ReferenceConnectorTransactionStorage storage = info2.transStorage;
				storage.ErrorMsg = e.Message;

				errorMutex.WaitOne();
				aErrorSegments.Add(storage);
				errorMutex.ReleaseMutex();

				finished.Signal();
				Debug.WriteLine("Failed to execute command: " + e.ToString());
			}
		}

		/// <summary>
		/// Sends a GET to HostName + uri and reads the body into ResponseString. The first attempt
		/// also sets process-wide ServicePointManager options (TLS 1.2, Expect100Continue, the
		/// certificate callback) that later requests inherit. If that attempt throws for any
		/// reason, one retry is made with a fresh request, and a second failure is rethrown.
		/// Returns false when the status is not 200 or the body is empty.
		/// </summary>
		public bool DoHttpGet(ref string ResponseString, string uri = "")
		{
			ResponseString = "";
			HttpWebResponse	response;
			string urlString = m_ConnectionDetails.HostName + uri;
			try
			{
				ResponseString = "";
				Uri url=new Uri(urlString);
				HttpWebRequest	request=(HttpWebRequest)WebRequest.Create(url);
				//
				//Set required cipher protocol here.
				//
				ServicePointManager.Expect100Continue = true;
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback( delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; } );
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

				response=(HttpWebResponse)request.GetResponse();
			}
			catch(Exception e1)
			{
				try
				{
					Uri url=new Uri(urlString);
					HttpWebRequest	request=(HttpWebRequest)WebRequest.Create(url);

					response=(HttpWebResponse)request.GetResponse();
				}
				catch(Exception e2)
				{
					throw e2;
				}
			}

			// GetResponse throws for error statuses, so this check only sees other success codes
			// such as 204.
			if(System.Net.HttpStatusCode.OK!=response.StatusCode)
			{
				response.Close();
				return false;
			}

			try
			{
				StreamReader	readStream=new StreamReader(response.GetResponseStream());

				ResponseString=readStream.ReadToEnd();

				response.Close();

				if(string.Empty==ResponseString) return false;
				else return true;
			}
			catch(Exception e)
			{
				response.Close();
				throw e;
			}
		}

		/// <summary>
		/// Posts info.args as a form body to HostName + uri, through the default proxy and with a
		/// 7000 ms timeout. ASCII encoding suffices because BeginTranslate URL-encodes the text.
		/// Returns false on a non-200 status or an empty body; exceptions propagate to
		/// GetResponseAsync.
		/// </summary>
		public bool DoHttpPost(ref string ResponseString, TaskInfo info, string uri = "")
		{
			try
			{
				ResponseString = "";
				string urlString = m_ConnectionDetails.HostName + uri;
				Uri url=new Uri(urlString);
				HttpWebRequest	request=(HttpWebRequest)WebRequest.Create(url);

				request.ContentType="application/x-www-form-urlencoded";
				request.Method="POST";

				string queryStringLocalized = info.args;
				request.Proxy=WebRequest.DefaultWebProxy;
				request.Timeout = 7000;
				Stream stOut = request.GetRequestStream();
				byte[] postBytesLocalized = 
					System.Text.Encoding.ASCII.GetBytes(queryStringLocalized);

				stOut.Write(postBytesLocalized, 0, postBytesLocalized.Length);
				stOut.Close();

				//
				//Set required cipher protocol here.
				//
				ServicePointManager.Expect100Continue = true;
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback( delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; } );
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

				HttpWebResponse	response=(HttpWebResponse)request.GetResponse();

				if(System.Net.HttpStatusCode.OK!=response.StatusCode)
				{
					response.Close();
					return false;
				}


				StreamReader	readStream=new StreamReader(response.GetResponseStream());
				ResponseString=readStream.ReadToEnd();

				response.Close();

				if(string.Empty==ResponseString) return false;
				else return true;
			}
			catch(Exception e)
			{
				throw e;
			}

		}
		//Check language pairs
		public bool AreTTKLanguagesSupported(CultureInfo catalystSrcLang, CultureInfo catalystTrgLang)
		{
			//
			//Check Source Languages
			//
			string uri = "/languages" + 
				"?auth_key=" + m_ConnectionDetails.ApiKey +
				"&type=source";

			// Two GETs fetch the source and target lists, and both lists are kept for
			// GetSupportedLanguages.
			string responseStr = "";
			DoHttpGet (ref responseStr, uri);
			m_DeepLSourceLanguages = JsonConvert.DeserializeObject<List<DeepLLanguage>>(responseStr);

			//
			//Check Target Languages
			//
			uri = "/languages" + 
				"?auth_key=" + m_ConnectionDetails.ApiKey +
				"&type=target";

			DoHttpGet (ref responseStr, uri);
			m_DeepLTargetLanguages = JsonConvert.DeserializeObject<List<DeepLLanguage>>(responseStr);

			DeepLLanguage catalystSourceLang = new DeepLLanguage();
			// Culture names are uppercased to compare them with DeepL codes; for example, en-US
			// becomes EN-US.
			catalystSourceLang.Name = catalystSrcLang.Name.ToUpper();


			DeepLLanguage catalystTargetLang = new DeepLLanguage();
			catalystTargetLang.Name = catalystTrgLang.Name.ToUpper();

			bool isMatchSrc = false;
			bool isMatchTrg = false;

			//
			//Is source Language supported?
			//
			foreach (DeepLLanguage item in m_DeepLSourceLanguages)
			{
				// An exact code match wins and stops the search. Otherwise a code contained in the
				// culture name, or containing it, is taken and the loop goes on, so the last
				// partial match is kept unless an exact one follows. For example, PT-BR matches
				// PT, and EN checked against EN-GB then EN-US ends on EN-US.
				if (item.Language.Equals(catalystSourceLang.Name))
				{
					m_ConnectionDetails.SourceLang = item;
					isMatchSrc = true;
					break;
				}
				//DeepL won't support English (EN) or Spanish (ES) but wiull support Brazilian Portuguese (pt-br) which catalyst
				// will return as PT-BR.
				// This a problem with Catalyst and I guess DeepL ( not understanding PT-BR to be a supported specilization of PT )
				// Currently they have specific codes for EN-GB and EN-US which should translate into EN.
				//
				else if(item.Language.Contains(catalystSourceLang.Name)||catalystSourceLang.Name.Contains(item.Language))
				{
					m_ConnectionDetails.SourceLang = item;
					isMatchSrc = true;
				}
			}

			//
			//Is target language supported?
			//
			foreach (DeepLLanguage item in m_DeepLTargetLanguages)
			{
				// The same matching rule as for the source list.
				if (item.Language.Equals(catalystTargetLang.Name))
				{
					m_ConnectionDetails.TargetLang = item;
					isMatchTrg = true;
					break;
				}
				//DeepL won't support English (EN) or Spanish (ES) but wiull support Brazilian Portuguese (pt-br) which catalyst
				// will return as PT-BR.
				// This a problem with Catalyst and I guess DeepL ( not understanding PT-BR to be a supported specilization of PT )
				// Currently they have specific codes for EN-GB and EN-US which should translate into EN.
				//
				else if(item.Language.Contains(catalystTargetLang.Name)||catalystTargetLang.Name.Contains(item.Language))
				{
					m_ConnectionDetails.TargetLang = item;
					isMatchTrg = true;
				}
			}
			// Both sides must match. The SourceLang and TargetLang chosen here are what
			// BeginTranslate and Translate send.
			return isMatchSrc && isMatchTrg;
		}
		/// <summary>
		/// True only when UseProxy is on and both proxy host and port are non-empty; IsValidProxy
		/// is not consulted.
		/// </summary>
		public bool HasProxy()
		{
			bool bHasProxy = false;
			if (m_ConnectionDetails.UseProxy)
			{
				bHasProxy = m_ConnectionDetails.ProxyServer.Length > 0 && m_ConnectionDetails.PortNumber.Length > 0;
			}
			return bHasProxy;
		}

		/// <summary>
		/// The return value of DoHttpGet is not checked, so any request that completes, even one
		/// returning false, counts as a valid key. Only an exception gives false.
		/// </summary>
		public bool VerifyApiKey()
		{
			bool isValid = false;
			try
			{
				//Perform a get to a valid URI to test the APIKey
				string ResponseString = "";
				string uri = "/usage" + 
					"?auth_key=" +
					m_ConnectionDetails.ApiKey;

				DoHttpGet(ref ResponseString, uri);
				return true;//All is good
			}
			catch(Exception e)
			{
				return isValid;
			}
		}

		/// <summary>
		/// Temporarily points HostName at a public site, or at DEEPLCONNECTOR_URL when it is set,
		/// so the GET goes through the configured default proxy, then restores the saved host. On
		/// an exception, HostName is set to ServiceBase's DeepL default and the exception is
		/// rethrown.
		/// </summary>
		public bool TestProxy()
		{
			try
			{
				//Perform a get to a well-known URI to test the proxy
				string ResponseString = "";
				string savedHostName = m_ConnectionDetails.HostName;
				m_ConnectionDetails.HostName = ServiceBase("https://www.google.com");
				bool ret = DoHttpGet(ref ResponseString, "");
				m_ConnectionDetails.HostName = savedHostName;
				return ret;
			}
			catch(Exception e)
			{
				m_ConnectionDetails.HostName = ServiceBase("https://api.deepl.com/v1");
				throw e;
			}
		}
		
		public bool HasErrors()
		{
			bool ret = false;
			errorMutex.WaitOne();
			ret = aErrorSegments.Count > 0;
			errorMutex.ReleaseMutex();
			return ret;
		}

		public int GetErrorCount()
		{
			int count = 0;
			errorMutex.WaitOne();
			count = aErrorSegments.Count;
			errorMutex.ReleaseMutex();
			return count;
		}


		public void ClearErrors()
		{
			errorMutex.WaitOne();
			aErrorSegments.Clear();
			errorMutex.ReleaseMutex();
		}

		/// <summary>
		/// An index at or past the end yields a new, empty storage instead of an entry.
		/// </summary>
		public ReferenceConnectorTransactionStorage GetError(int nIndex)
		{
			ReferenceConnectorTransactionStorage aResult = new ReferenceConnectorTransactionStorage();
			errorMutex.WaitOne();
			if(nIndex < aErrorSegments.Count)
				aResult = aErrorSegments[nIndex];
			errorMutex.ReleaseMutex();
			return aResult;
		}

		/// <summary>
		/// Converts the lists cached by AreTTKLanguagesSupported into cultures; before that call,
		/// both lists come back empty. Null arguments leave everything untouched.
		/// </summary>
		public void GetSupportedLanguages(ref List<System.Globalization.CultureInfo> sourceLanguages,
										  ref List<System.Globalization.CultureInfo> targetLanguages)
		{
			if(sourceLanguages == null || targetLanguages == null)
				return;
			sourceLanguages.Clear();
			targetLanguages.Clear();
            if (m_DeepLSourceLanguages != null)
			{ 
	            foreach (DeepLLanguage item in m_DeepLSourceLanguages)
	            {
					CultureInfo cultureInfo = new CultureInfo(item.Language);
	                sourceLanguages.Add(cultureInfo);
	            }
			}
			if (m_DeepLTargetLanguages != null)
			{

				foreach (DeepLLanguage item in m_DeepLTargetLanguages)
				{
					CultureInfo cultureInfo = new CultureInfo(item.Language);
					targetLanguages.Add(cultureInfo);
				}
			}
		}

		/// <summary>
		/// For example, three queued requests with one finished leave the count at 3, so the helper
		/// is busy; once all finish, the count is back to 1.
		/// </summary>
		public bool	GetBusyStatus()
		{
			return finished.CurrentCount > 1;
		}

		/// <summary>
		/// The service's fixed address, or the base that DEEPLCONNECTOR_URL names when it is set.
		/// </summary>
		private static string ServiceBase(string fixedAddress)
		{
			// Trailing slashes are trimmed because the paths appended to HostName begin with /; a
			// base ending in / followed by /usage would otherwise give //usage.
			return Environment.GetEnvironmentVariable("DEEPLCONNECTOR_URL")?.TrimEnd('/') ?? fixedAddress;
		}

		public string ProxyServer
		{
			get { return m_ConnectionDetails.ProxyServer;}
		}

		public string PortNumber
		{
			get { return m_ConnectionDetails.PortNumber; }
		}

		public string ApiKey
		{
			get { return m_ConnectionDetails.ApiKey; }
		}
	}
}
