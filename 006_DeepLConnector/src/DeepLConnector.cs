/*
 * Links the host's reference-connector calls to the DeepL service through one DeepLHelper, which
 * holds the key, proxy settings, per-segment results and errors. RunCreateNewConnection shows the
 * settings dialog and writes a connection string; RunCreateConnectionContext reads it back and
 * checks the key and the languages. A segment is translated either singly by
 * RunGetSingleTranslation or in a batch: ResetTranslationList, BuildTranslationList, a wait
 * through WaitOnTask or GetPluginBusyStatus, then lookups by source segment number.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Windows.Forms;

using ReferenceConnector;

namespace DeepLConnector
{
	/// <summary>
	/// The DeepL machine translation connector: joins DeepLHelper and DeepLSettingsDialog to 020.
	/// </summary>
	[ReferenceConnectorAttribute(ReferenceConnectorType.GenericMt)]
	[ConnectorIdentifier("DeepL")]
	public sealed class DeepLConnector : IReferenceConnectorExtension2
	{
		/// <summary>
		/// Marks connection strings written here; a string without it is rejected in
		/// RunCreateConnectionContext, and in RunCreateNewConnection the dialog starts from the
		/// helper's current values instead.
		/// </summary>
		private const string ConnectionPrefix = "GenericMT:DeepL://";

		/// <summary>
		/// Owns the requests, the per-segment results map and the error list.
		/// </summary>
		private DeepLHelper m_DeepLHelper = new DeepLHelper();

		/// <summary>
		/// Shows the settings dialog; on OK the connection string holds
		/// "key;proxy server;port;use proxy".
		/// </summary>
		void IReferenceConnectorExtension.RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
		{
			// Cleared first, so a Cancel or an exception leaves the host seeing no connection.
			transStorage.Connected = false;
			try
			{
				// A string from an earlier setup pre-fills the dialog; if parsing it throws, the
				// catch below shows a message box.
				if (transStorage.ConnectionString != null && transStorage.ConnectionString.StartsWith(ConnectionPrefix))
				{
					ReadConnectionString(transStorage.ConnectionString);
				}
				using (DeepLSettingsDialog dlg = new DeepLSettingsDialog())
				{
					dlg.SetConnectionDetails(ref m_DeepLHelper);
					if (DialogResult.OK != dlg.ShowDialog())
					{
						return;
					}
					m_DeepLHelper = dlg.GetConnectionDetails();
				}
				// Example: key abc, server srv, port 8080 with the proxy on gives the prefix
				// followed by "abc;srv;8080;" and HasProxy's text, which ReadConnectionString
				// splits back by position.
				transStorage.ConnectionString = ConnectionPrefix + m_DeepLHelper.ApiKey + ";" + m_DeepLHelper.ProxyServer + ";" +
					m_DeepLHelper.PortNumber + ";" + m_DeepLHelper.HasProxy();
				transStorage.Credentials = m_DeepLHelper.ApiKey;
				transStorage.Connected = true;
			}
			catch (Exception e)
			{
				MessageBox.Show(DeepLConnectorResources.connectionError + " \"" + e.Message + "\"", DeepLConnectorResources.objectName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				transStorage.Connected = false;
			}
		}

		/// <summary>
		/// Reads the connection string back into the helper, checks the key, then the language pair
		/// (the host's English language names).
		/// </summary>
		void IReferenceConnectorExtension.RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
		{
			transStorage.Connected = false;
			// A string without the prefix is not parsed at all, and the general connection error
			// is reported.
			if (transStorage.ConnectionString == null || !transStorage.ConnectionString.StartsWith(ConnectionPrefix))
			{
				transStorage.ErrorMsg = DeepLConnectorResources.connectionError;
				return;
			}
			ReadConnectionString(transStorage.ConnectionString);
			if (!m_DeepLHelper.VerifyApiKey())
			{
				transStorage.ErrorMsg = DeepLConnectorResources.invalidAPIKey;
				return;
			}
			transStorage.Credentials = m_DeepLHelper.ApiKey;
			// The host passes English display names; a name that matches no culture gives null,
			// which is reported below as an invalid language pair.
			CultureInfo source = CultureFromName(transStorage.SourceLanguage);
			CultureInfo target = CultureFromName(transStorage.TargetLanguage);
			try
			{
				if (source == null || target == null || !m_DeepLHelper.AreTTKLanguagesSupported(source, target))
				{
					transStorage.ErrorMsg = DeepLConnectorResources.invalidLanguages;
					return;
				}
			}
			catch (Exception)
			{
				transStorage.ErrorMsg = DeepLConnectorResources.invalidLanguages;
				return;
			}
			transStorage.Connected = true;
		}

		private void ReadConnectionString(string connectionString)
		{
			// Fields are read by position: 0 is the key, 1 the proxy server, 2 the port and 3 the
			// proxy flag. A missing field gives an empty string or proxy off, so "abc" alone gives
			// key abc and no proxy.
			string[] fields = connectionString.Substring(ConnectionPrefix.Length).Split(';');
			string apiKey = fields[0];
			m_DeepLHelper.SetDeepLAPIKey(ref apiKey);
			m_DeepLHelper.UseProxy(fields.Length > 3 && bool.Parse(fields[3]));
			m_DeepLHelper.SetProxy(fields.Length > 1 ? fields[1] : "", fields.Length > 2 ? fields[2] : "");
		}

		/// <summary>
		/// The culture whose English name the host passed, e.g. "German (Germany)"; null if none.
		/// </summary>
		private static CultureInfo CultureFromName(string name)
		{
			// A linear search over every culture on each call; the first exact, case-sensitive
			// match wins.
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
			{
				if (culture.EnglishName == name)
				{
					return culture;
				}
			}
			return null;
		}

		void IReferenceConnectorExtension.RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage)
		{
		}

		void IReferenceConnectorExtension.RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage)
		{
		}

		/// <summary>
		/// Translate leaves to its caller what BeginTranslate does itself: the ^^^^ placeholders are
		/// wrapped in x tags (kept untranslated) and the text is URL-encoded.
		/// </summary>
		void IReferenceConnectorExtension.RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage)
		{
			try
			{
				// Example: "Hi ^^^^!" becomes "Hi <x>^^^^</x>!" and is then URL-encoded before it
				// reaches the helper.
				string text = HttpUtility.UrlEncode(transStorage.SearchString.Replace("^^^^", "<x>^^^^</x>"));
				string responseString = "";
				Translations translations = m_DeepLHelper.Translate(text, ref responseString);
				// With no translation, nothing is set, so TranslationCount and TargetText keep
				// whatever the caller put in the storage.
				if (translations.translations != null && translations.translations.Count > 0)
				{
					transStorage.TranslationCount = 1;
					transStorage.SourceText = transStorage.SearchString;
					transStorage.TargetText = translations.translations[0].text;
				}
			}
			catch (Exception)
			{
				transStorage.ErrorMsg = DeepLConnectorResources.errorTranslating;
			}
		}

		void IReferenceConnectorExtension.RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage)
		{
		}

		void IReferenceConnectorExtension.RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage)
		{
		}

		public void UpdateTranslation(ref ReferenceConnectorTransactionStorage transStorage)
		{
		}

		public void WaitOnTask()
		{
			// Spins on the calling thread, with no timeout, until the helper no longer reports
			// busy.
			SpinWait.SpinUntil(() => !m_DeepLHelper.GetBusyStatus());
		}

		public void ResetTranslationList()
		{
			m_DeepLHelper.searchResultsMap.Clear();
		}

		public void BuildTranslationList(ref ReferenceConnectorTransactionStorage transStorage)
		{
			m_DeepLHelper.BeginTranslate(ref transStorage);
		}

		public void GetTranslationCount(ref ReferenceConnectorTransactionStorage transStorage)
		{
			// At most one translation per segment: 1 when the batch stored a result for this
			// source segment number, otherwise 0.
			transStorage.TranslationCount = m_DeepLHelper.searchResultsMap.ContainsKey(transStorage.SourceSegmentNumber) ? 1 : 0;
		}

		public void SetThreadPoolSize(ref ReferenceConnectorTransactionStorage transStorage)
		{
			// Each value is used for both worker and I/O completion threads, and the setting
			// applies to the whole process's thread pool.
			ThreadPool.SetMinThreads(transStorage.MinThreads, transStorage.MinThreads);
			ThreadPool.SetMaxThreads(transStorage.MaxThreads, transStorage.MaxThreads);
		}

		public void RunGetFuzzyTranslationFromMap(ref ReferenceConnectorTransactionStorage transStorage)
		{
			// A segment with no result leaves the storage untouched; GetTranslationCount gives 0
			// for such a segment.
			if (!m_DeepLHelper.searchResultsMap.TryGetValue(transStorage.SourceSegmentNumber, out Segment segment))
			{
				return;
			}
			transStorage.SourceText = segment.source;
			transStorage.TargetText = segment.translation.text;
		}

		public void GetPluginBusyStatus(ref ReferenceConnectorTransactionStorage transStorage)
		{
			transStorage.PluginIsBusy = m_DeepLHelper.GetBusyStatus();
		}

		public void HasErrors(ref ReferenceConnectorTransactionStorage transStorage)
		{
			transStorage.HasErrors = m_DeepLHelper.HasErrors();
		}

		public void GetErrorCount(ref ReferenceConnectorTransactionStorage transStorage)
		{
			transStorage.ErrorCount = m_DeepLHelper.GetErrorCount();
		}

		public void GetError(ref ReferenceConnectorTransactionStorage transStorage)
		{
			// Replaces the whole storage with the helper's record for this segment number, not
			// just its error fields.
			transStorage = m_DeepLHelper.GetError(transStorage.SourceSegmentNumber);
		}

		public void ClearErrors(ref ReferenceConnectorTransactionStorage transStorage)
		{
			m_DeepLHelper.ClearErrors();
		}

		void IReferenceConnectorBase.Configure()
		{
		}
	}
}
