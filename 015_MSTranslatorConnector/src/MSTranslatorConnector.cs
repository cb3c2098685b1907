using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using ReferenceConnector;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using System.CodeDom.Compiler;
using System.Resources;
using Newtonsoft.Json.Linq;

namespace MSTranslatorConnector
{

    internal struct SrcObj 
    {
        public string Text;
    }

    public class Profile
    {
        public string name { get; set; }
        public string src { get; set; }
        public string trg { get; set; }
        public string srcName { get; set; }
        public string trgName { get; set; }
        public string stockengine { get; set; }
        public override string ToString()
        {
            return string.Format("{0} ({1} -> {2})", name, src, trg);
        }
    }


    internal struct FuzzyMatches
	{
		private string _Match;
		private string _SourceFuzzy;
		private double _PercentageMatch;
		public double PercentageMatch {
			get{ return _PercentageMatch; }
			set{ _PercentageMatch = value; }
		}
		public string Match {
			get{ return _Match; }
			set{ _Match = value; }
		}
		public string SourceFuzzy {
			get{ return _SourceFuzzy; }
			set{ _SourceFuzzy = value; }
		}
	}
	[ReferenceConnectorAttribute(ReferenceConnectorType.GenericMt)]
    [ConnectorIdentifier("MS Translator Connector")]
    public sealed class MSTranslatorConnector : IReferenceConnectorExtension
    {
        private string _ClientID;
        private string _ClientSecret;
        private string _Category;
        private List<string> _LanguagesForTranslate;
        private List<string> _LanguagesNamesForTranslate;

        private string srcLang;
        private string trgLang;

        public MSTranslatorConnector()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        private IEnumerable<JToken> AllTokens(JArray obj)
        {
            var toSearch = new Stack<JToken>(obj.Children());
            while (toSearch.Count > 0)
            {
                var inspected = toSearch.Pop();
                yield return inspected;
                foreach (var child in inspected)
                {
                    toSearch.Push(child);
                }
            }
        }

        private string ParseTranslation(string response)
        {
            var reply = (JArray)JsonConvert.DeserializeObject(response);
            var tokens = AllTokens(reply);
            var textProperties = tokens.Where(t => t.Type == JTokenType.Property && ((JProperty)t).Name == "text");
            if (textProperties.Count() != 0)
            {
                var textProperty = textProperties.First();
                string output = textProperty.First().ToString();
                return output;
            }
            else
                return "";
        }

        /// <summary>
        /// helper function to retrieve the supported languages
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool GetLanguagesForTranslate()
        {
            string uri = ServiceBase("https://api.cognitive.microsofttranslator.com") + "/languages?api-version=3.0";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            req.ContentLength = 0;
            req.Method = "GET";

            WebResponse wres = null;
            // Clear lists to assure not appending multiple sets
            if (_LanguagesForTranslate != null)
                _LanguagesForTranslate.Clear();

            if (_LanguagesNamesForTranslate != null)
                _LanguagesNamesForTranslate.Clear();

            try
            {
                wres = req.GetResponse();
                using (Stream stream = wres.GetResponseStream())
                {
                    var reader = new StreamReader(stream);
                    string response = reader.ReadToEnd();

                    var reply = (JObject)JsonConvert.DeserializeObject(response);
                    var translationLanguages = reply.Value<JObject>("translation").Properties();
                    var dictionary = translationLanguages.ToDictionary(k => k.Name, v => v.Value);
                    _LanguagesForTranslate = dictionary.Keys.ToList();
                    _LanguagesNamesForTranslate = dictionary.Values.Select(k => k["name"].ToString()).ToList();
                }

            }
            catch (Exception ex)
            {
                string txt = ex.Message;
                //do nothing
            }
            finally
            {
                if (wres != null)
                {
                    wres.Close();
                    wres = null;
                }
            }

            if ((_LanguagesForTranslate == null) || (_LanguagesNamesForTranslate == null))
                return false;

            return (_LanguagesForTranslate.Count > 0 && _LanguagesNamesForTranslate.Count == _LanguagesForTranslate.Count);
        }

        void IReferenceConnectorExtension.RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
        {
            MSTranslatorConnectorConfigForm cf = new MSTranslatorConnectorConfigForm(transStorage);
            if (cf.ShowDialog() == DialogResult.OK)
            {
                _ClientID = cf.ClientID;
                _ClientSecret = cf.ClientSecret;
                _Category = cf.Category;

                transStorage.Connected = true;
                transStorage.Credentials = _ClientID + "/" + _ClientSecret;
                transStorage.ConnectionString = "GenericMT:MSTranslatorConnector://" + _ClientID + "/" + _ClientSecret + "/" + _Category;
            }
        }

        void IReferenceConnectorExtension.RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
        {
            if (!transStorage.ConnectionString.StartsWith(@"GenericMT:MSTranslatorConnector://"))
            {
                //Not in use now, therfore ignore the request
                return;
            }

            transStorage.ConnectionString = transStorage.ConnectionString.Substring(@"GenericMT:MSTranslatorConnector://".Length);
            string[] split = transStorage.ConnectionString.Split('/');
            if (split.Length > 1)
            {
                _ClientID = split[0];
                _ClientSecret = split[1];
                // The category is optional: "id/secret" has none.
                _Category = split.Length > 2 ? split[2] : "";

                if (GetLanguagesForTranslate())
                {

                    string TTKSourceLang = transStorage.SourceLanguage;
                    string TTKTargetLang = transStorage.TargetLanguage;
                    try
                    {

                        CultureInfo sourceCultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.DisplayName == TTKSourceLang);
                        CultureInfo targetCultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.DisplayName == TTKTargetLang);


                        bool hassrcLang = false;
                        bool hastrgLang = false;

                        foreach (string language in _LanguagesForTranslate)
                        {
                            if (language.ToUpper().Equals(sourceCultureInfo.Name.ToUpper()))
                            {
                                srcLang = language;
                                hassrcLang = true;
                                break;
                            }
                            else if (language.ToUpper().Contains(sourceCultureInfo.Name.ToUpper()) || sourceCultureInfo.Name.ToUpper().Contains(language.ToUpper()))
                            {
                                srcLang = language;
                                hassrcLang = true;
                                continue;
                            }
                        }

                        foreach (string language in _LanguagesForTranslate)
                        {
                            if (language.ToUpper().Equals(targetCultureInfo.Name.ToUpper()))
                            {
                                trgLang = language;
                                hastrgLang = true;
                                break;
                            }
                            else if (language.ToUpper().Contains(targetCultureInfo.Name.ToUpper()) || targetCultureInfo.Name.ToUpper().Contains(language.ToUpper()))
                            {
                                trgLang = language;
                                hastrgLang = true;
                                continue;
                            }
                        }

                        if (hassrcLang && hastrgLang)
                        {
                            transStorage.Credentials = _ClientID + "/" + _ClientSecret;
                            transStorage.Connected = true;
                            transStorage.ErrorMsg = "";
                        }
						else
						{
                            transStorage.ErrorMsg = MSTranslatorConnectorResources.languagesDontMatch;
                            transStorage.Connected = false;
                        }

                    }
                    catch (Exception ex) {
                        string txt = ex.Message;
                        transStorage.Connected = false;
                        transStorage.ErrorMsg = MSTranslatorConnectorResources.failedToGetLanguages;
                    }
                }
                else
                {
                    transStorage.Connected = false;
                    transStorage.ErrorMsg = MSTranslatorConnectorResources.failedToGetLanguages;
                    return;
                }
            }
            else
            {
                MessageBox.Show(MSTranslatorConnectorResources.invalidConnectionString, MSTranslatorConnectorResources.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                transStorage.Connected = false;
                return;
            }
        }

        void IReferenceConnectorExtension.RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage)
        {
        }

        void IReferenceConnectorExtension.RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage)
        {
        }

        void IReferenceConnectorExtension.RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage)
        {
            transStorage.TranslationCount = 1;
            transStorage.SourceText = transStorage.SearchString;
            string[] split = transStorage.ConnectionString.Split('/');
            if (split.Length > 1)
            {
                try
                {
                    if (srcLang == null || trgLang == null)
                    {
                        transStorage.ErrorMsg = MSTranslatorConnectorResources.languagesDontMatch;
                        transStorage.Connected = false;
                        return;
                    }

					string uri = ServiceBase("https://api.cognitive.microsofttranslator.com") + "/translate?api-version=3.0&from=" + srcLang + "&to=" + trgLang+"&textType=html";
                    if (_Category.Length > 0)
                        uri += "&category=" + _Category;

					List<SrcObj> body = new List<SrcObj>();
                    SrcObj obj;
					obj.Text = transStorage.SearchString;
                    obj.Text = obj.Text.Replace(@"^^^^", @"<div class=""notranslate"">^^^^</div>");
                    body.Add(obj);

                    string jsonBody = JsonConvert.SerializeObject(body);

                    
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
                    req.Method = "POST";
                    req.Headers.Add("Ocp-Apim-Subscription-Key", _ClientSecret);
                    req.ContentType = "application/json";
                    byte[] TranslatedHTML = System.Text.Encoding.UTF8.GetBytes(jsonBody);
                    req.ContentLength = TranslatedHTML.Length;

                    using (Stream stream = req.GetRequestStream())
                    {
                        stream.Write(TranslatedHTML, 0, TranslatedHTML.Length);
                    }

                    WebResponse wres = null;

                    wres = req.GetResponse();
                    using (Stream stream = wres.GetResponseStream())
                    {
                        var reader = new StreamReader(stream);
                        string response = reader.ReadToEnd();

						transStorage.TargetText = ParseTranslation(response);
                        transStorage.TargetText = transStorage.TargetText.Replace(@"<div class=""notranslate"">^^^^</div>", @"^^^^");
                    }
                }
                catch (Exception ex)
                {
                    transStorage.Connected = false;
                    MessageBox.Show(ex.Message, MSTranslatorConnectorResources.pluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    transStorage.TargetText = null;
                }
            }
            else
            {
                MessageBox.Show(MSTranslatorConnectorResources.invalidConnectionString, MSTranslatorConnectorResources.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void handleErrorResponse(ref ReferenceConnectorTransactionStorage transStorage, string error)
        {
            MessageBox.Show(error, MSTranslatorConnectorResources.pluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        void IReferenceConnectorExtension.RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage)
        {
        }

        void IReferenceConnectorExtension.RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage)
        {
        }

        void IReferenceConnectorBase.Configure()
        {
        }

        /// <summary>
        /// The service's fixed address, or the base that MSTRANSLATORCONNECTOR_URL names when it is set.
        /// </summary>
        private static string ServiceBase(string fixedAddress)
        {
            return Environment.GetEnvironmentVariable("MSTRANSLATORCONNECTOR_URL")?.TrimEnd('/') ?? fixedAddress;
        }
    }

	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	public class MSTranslatorConnectorResources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal MSTranslatorConnectorResources() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ((resourceMan == null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MSTranslatorConnector.MSTranslatorConnectorResources", typeof(MSTranslatorConnectorResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		public static string error {
			get {
				return ResourceManager.GetString("error", resourceCulture);
			}
		}
		
		public static string failedToGetLanguages {
			get {
				return ResourceManager.GetString("failedToGetLanguages", resourceCulture);
			}
		}
		
		public static string failedToGetToken {
			get {
				return ResourceManager.GetString("failedToGetToken", resourceCulture);
			}
		}
		
		public static string invalidConnectionString {
			get {
				return ResourceManager.GetString("invalidConnectionString", resourceCulture);
			}
		}
		
		public static string invalidtoken {
			get {
				return ResourceManager.GetString("invalidtoken", resourceCulture);
			}
		}
		
		public static string languagesDontMatch {
			get {
				return ResourceManager.GetString("languagesDontMatch", resourceCulture);
			}
		}
		
		public static string launch {
			get {
				return ResourceManager.GetString("launch", resourceCulture);
			}
		}
		
		public static string launchError {
			get {
				return ResourceManager.GetString("launchError", resourceCulture);
			}
		}
		
		public static string missingClientID {
			get {
				return ResourceManager.GetString("missingClientID", resourceCulture);
			}
		}
		
		public static string missingClientSecret {
			get {
				return ResourceManager.GetString("missingClientSecret", resourceCulture);
			}
		}
		
		public static string na {
			get {
				return ResourceManager.GetString("na", resourceCulture);
			}
		}
		
		public static string pluginName {
			get {
				return ResourceManager.GetString("pluginName", resourceCulture);
			}
		}
		
		public static string pluginNiceName {
			get {
				return ResourceManager.GetString("pluginNiceName", resourceCulture);
			}
		}
		
		public static string pluginTooltip {
			get {
				return ResourceManager.GetString("pluginTooltip", resourceCulture);
			}
		}
		
		public static string shutdown {
			get {
				return ResourceManager.GetString("shutdown", resourceCulture);
			}
		}
		
		public static string shutdownQuestion {
			get {
				return ResourceManager.GetString("shutdownQuestion", resourceCulture);
			}
		}
		
		public static string success {
			get {
				return ResourceManager.GetString("success", resourceCulture);
			}
		}
		
		public static string validtoken {
			get {
				return ResourceManager.GetString("validtoken", resourceCulture);
			}
		}
	}
}
