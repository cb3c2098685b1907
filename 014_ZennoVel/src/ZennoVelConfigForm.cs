/*
 * Settings dialog that takes an API token, loads the engines for it, shows the selected engine's
 * API status, and lets the user launch or shut down that API. OK is accepted only when the
 * engine's source and target languages match the transaction's. Validation, engine selection,
 * polling and launch/shutdown all end in updateControls, which loads engines when the list is
 * empty, queries the status, and then either settles the controls or shows the loader and starts a
 * BackgroundWorker that polls every 5 seconds. Poll results come back through ProgressChanged, and
 * handleException resets the controls after any failure.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using ReferenceConnector;
using System.Text.RegularExpressions;
using System.Net;
using System.ComponentModel;
using Newtonsoft.Json;

namespace ZennoVel
{
    public partial class ZennoVelConfigForm : Form
    {
        /// <summary>
        /// Engines returned for mApiToken; the combo box holds these same objects, so SelectedItem
        /// casts back to Engine.
        /// </summary>
        private List<Engine> mEngines;
        /// <summary>
        /// Set from the text box only when updateControls loads engines, so it holds the token the
        /// current list was loaded with; ApiToken and the poll loop read it.
        /// </summary>
        private string mApiToken;
        /// <summary>
        /// Language names taken from the transaction storage, compared on OK with the selected
        /// engine's names.
        /// </summary>
        private string mTTKSourceLang;
        private string mTTKTargetLang;
        /// <summary>
        /// Set by the engine list's selection handler; null until the first load selects index 0.
        /// </summary>
        private Engine mSelectedEngine;

        /// <summary>
        /// Last known status text, empty until the first query; launchShutdownButton_Click acts
        /// only on "offline" or "running".
        /// </summary>
        private string apiStatus = string.Empty;

        private BackgroundWorker mWorker;
        /// <summary>
        /// Cleared while updateControls selects index 0 in code, so the selection handler then only
        /// stores the engine instead of starting a second refresh inside the first.
        /// </summary>
        private bool userChange = false;

        public ZennoVelConfigForm(ReferenceConnectorTransactionStorage transStorage)
        {
            ZennoVel.LogMessage("ZennoVelConfigForm.ZennoVelConfigForm", null, true);
            InitializeComponent();

            // The three handlers form the polling loop; CancelAsync and ReportProgress throw
            // InvalidOperationException unless the two flags below are set.
            mWorker = new BackgroundWorker();
            mWorker.WorkerReportsProgress = true;
            mWorker.WorkerSupportsCancellation = true;
            mWorker.DoWork += bw_DoWork;
            mWorker.ProgressChanged += bw_ProgressChanged;
            mWorker.RunWorkerCompleted += bw_RunWorkerCompleted;
            // Closing the dialog stops the polling.
            this.FormClosed += (sender, e) => mWorker.CancelAsync();

            mTTKSourceLang = transStorage.SourceLanguage;
            mTTKTargetLang = transStorage.TargetLanguage;

            this.apiTokenBox.Leave += apiTokenBox_Leave; // <--subscribe
        }

        protected override void OnLoad(EventArgs e)
        {          
            base.OnLoad(e);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Any name with a parenthesised part is cut before its first "(" and trimmed, so
            // "English (United States)" becomes "English" and a suffix on either side doesn't
            // prevent a match.
            string bracketsRX = @"\(.*\)";

            string ttkSourceLang = mTTKSourceLang;
            string ttkTargetLang = mTTKTargetLang;

            string kantanSourceLang = mSelectedEngine.srcName;
            string kantanTargetLang = mSelectedEngine.trgName;

            try
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(mTTKSourceLang, bracketsRX))
                    ttkSourceLang = mTTKSourceLang.Substring(0, mTTKSourceLang.IndexOf('(')).Trim();
                
                if (System.Text.RegularExpressions.Regex.IsMatch(mTTKTargetLang, bracketsRX))
                    ttkTargetLang = mTTKTargetLang.Substring(0, mTTKTargetLang.IndexOf('(')).Trim();
                
                if (System.Text.RegularExpressions.Regex.IsMatch(mSelectedEngine.srcName, bracketsRX))
                    kantanSourceLang = mSelectedEngine.srcName.Substring(0, mSelectedEngine.srcName.IndexOf('(')).Trim();
                
                if (System.Text.RegularExpressions.Regex.IsMatch(mSelectedEngine.trgName, bracketsRX))
                    kantanTargetLang = mSelectedEngine.trgName.Substring(0, mSelectedEngine.trgName.IndexOf('(')).Trim();
            }
            catch(Exception ex)
            {
                string errorMsg = ex.Message;
            }

            // Both names must then be equal, case-sensitively; otherwise an error box is shown,
            // DialogResult is not set and the dialog stays open.
            if (ttkSourceLang == kantanSourceLang && ttkTargetLang == kantanTargetLang)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                MessageBox.Show(ZennoVelResources.languagesDontMatch, ZennoVelResources.pluginName, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        private void launchShutdownButton_Click(object sender, EventArgs e)
        {
            bool success = false;
            try
            {
                // "offline" is compared case-sensitively while "running" ignores case. The helpers
                // get apiStatus by ref, so they can write the new status that the finally block
                // shows.
                if (apiStatus.Equals("offline"))
                {
                    if (mSelectedEngine != null)
                    {
                        success = ZennoVelServiceHelper.LaunchApi(apiTokenBox.Text, mSelectedEngine.name, ref apiStatus);
                    }
                }
                else if (apiStatus.Equals("running", StringComparison.InvariantCultureIgnoreCase))
                {
                    string caption = ZennoVelResources.objectName;
                    string message = ZennoVelResources.shutdownQuestion;
                    if (MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                        == System.Windows.Forms.DialogResult.Yes)
                    {
                        success = ZennoVelServiceHelper.ShutdownApi(apiTokenBox.Text, mSelectedEngine.name, ref apiStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
            finally
            {
                // On success updateControls queries the status again and starts polling if the
                // status is still in progress; otherwise the status is shown through the error
                // format string and the engine list is unlocked.
                if (success)
                {
                    updateControls();
                }
                else
                {
                    apiStatusLabel.Text = string.Format(ZennoVelResources.error, apiStatus);
                    engineList.Enabled = true;
                }
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            
        }

        private void checkTokenButton_Click(object sender, EventArgs e)
        {
            // An empty box only sets the error label; otherwise clearing the list makes
            // updateControls fetch the engines again.
            if(apiTokenBox.Text.Length == 0)
            {
                showMissingTokenError();
            }
            else
            {
                this.engineList.Items.Clear();
                updateControls();
            }
        }

        private void WelvoTiaPluginConfigForm_Load(object sender, EventArgs e)
        {
        }

        private void engineList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast gives null when nothing is selected; only user-driven changes refresh the
            // status.
            mSelectedEngine = engineList.SelectedItem as Engine;
            if(userChange)
            {
                updateControls();
            }
        }

        private void showMissingTokenError()
        {
            string errorLabelMsg = ZennoVelResources.missingtoken;
            tokenErrorLabel.Text = errorLabelMsg ;
        }

        private void showInvalidTokenError()
        {
            string errorLabelMsg = ZennoVelResources.invalidtoken;
            tokenErrorLabel.Text = errorLabelMsg ;
        }

        private void showCommErrorMsg(Exception e)
        {
            string caption = ZennoVelResources.pluginName;
            string message = ZennoVelResources.commerror + " - " + e.Message;
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            string status = string.Empty;
            while (true)
            {
                // The sleep comes first, so the first query runs 5 seconds after start, and a
                // cancel is noticed only once the sleep ends.
                System.Threading.Thread.Sleep(5000);
                if (worker.CancellationPending)
                   break;

                // Reads mApiToken, not the text box, because this runs on a pool thread where form
                // controls must not be touched. The engine is read once, as the UI thread may clear
                // it; without one this round is skipped.
                Engine engine = mSelectedEngine;
                if (engine == null)
                    continue;
                status = ZennoVelServiceHelper.GetApiStatus(mApiToken, engine.name);
                // The worker is started from the UI thread, so ProgressChanged runs there; the
                // handler doesn't read the percentage 2.
                worker.ReportProgress(2, status);
            }
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // updateControls repeats the status query itself, and cancels this worker once the
            // status is "offline" or "running".
            this.apiStatus = e.UserState.ToString();
            updateControls();
        }

        /// <summary>
        /// A worker cancelled while it slept ends even when the status has gone back in progress
        /// meanwhile; the loader is then still shown, and polling starts again.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A visible loader means the last status was in progress; handleException hides it, so
            // polling is not restarted after an error.
            if (loaderBox.Visible)
            {
                mWorker.RunWorkerAsync();
            }
        }

        private void updateControls()
        {
            try
            {
                // Without a token everything is reset and no service call is made.
                if(String.IsNullOrEmpty(this.apiTokenBox.Text))
                {
                    tokenErrorLabel.Text = ZennoVelResources.missingtoken;
                    apiStatusLabel.Text = ZennoVelResources.na;
                    launchShutdownButton.Enabled = false;
                    engineList.Enabled = false;
                    apiStatusLabel.Enabled = false;
                    return;
                }

                tokenErrorLabel.Text = "";

                // Engines load only when the list is empty, which the Validate button and
                // handleException's WebException branch arrange by clearing it. An empty result
                // makes SelectedIndex = 0 throw ArgumentOutOfRangeException, which the catch below
                // hands to handleException. OK becomes enabled only after a load.
                if(engineList.Items.Count == 0)
                {
                    mApiToken = apiTokenBox.Text;
                    mEngines = ZennoVelServiceHelper.GetEngineList(mApiToken);
                    foreach(Engine engine in mEngines)
                    {
                        engineList.Items.Add(engine);
                    }
                    userChange = false;
                    engineList.SelectedIndex = 0;
                    userChange = true;

                    this.okButton.Enabled = true;
                }

                // mSelectedEngine was set by the index change above, even with userChange false.
                apiStatus = ZennoVelServiceHelper.GetApiStatus(apiTokenBox.Text, mSelectedEngine.name);
                apiStatusLabel.Text = string.Format(apiStatus);

                // Only these two exact strings count as settled: the button becomes Launch or
                // Shutdown, and polling is cancelled.
                if (apiStatus.Equals("offline") || apiStatus.Equals("running"))
                {
                    launchShutdownButton.Enabled = true;
                    launchShutdownButton.Text = apiStatus.Equals("offline") ? ZennoVelResources.launch : ZennoVelResources.shutdown;
                    loaderBox.Visible = false;
                    engineList.Enabled = true;
                    apiStatusLabel.Enabled = true;
                    if (mWorker.WorkerSupportsCancellation == true)
                    {
                        mWorker.CancelAsync();
                    }
                }
                else
                {
                    // Any other status counts as in progress: the button is locked, "..." is
                    // appended to the label, and polling starts.
                    launchShutdownButton.Enabled = false;
                    loaderBox.Visible = true;
                    engineList.Enabled = true;
                    apiStatusLabel.Enabled = false;
                    apiStatusLabel.Text = apiStatusLabel.Text + "...";
                    // RunWorkerAsync throws if the worker is already running; a worker that is
                    // ending on a cancel starts again from bw_RunWorkerCompleted.
                    if(mWorker.IsBusy == false)
                    {
                        mWorker.RunWorkerAsync();
                    }
                }

                tokenErrorLabel.Text = string.Empty;
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }

        private void handleException(Exception e)
        {
            // Only a WebException clears the engine list, so the next update reloads it. A 401
            // response shows the invalid-token text in the form, and every other failure shows a
            // message box.
            if(e is WebException)
            {
                engineList.Items.Clear();
                launchShutdownButton.Enabled = false;
                engineList.Enabled = false;
                apiStatusLabel.Text = ZennoVelResources.na;

                WebException we = (WebException)e;
                HttpWebResponse response = (HttpWebResponse)we.Response;
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        showInvalidTokenError();
                    }
                    else
                    {
                        showCommErrorMsg(e);
                    }
                }
                else
                {
                    showCommErrorMsg(e);
                }
            }
            else
            {
                showCommErrorMsg(e);
            }

            // This applies to every error. Hiding the loader keeps bw_RunWorkerCompleted from
            // restarting the poll, and OK stays disabled until engines load again.
            apiStatusLabel.Text = ZennoVelResources.na;
            launchShutdownButton.Text = ZennoVelResources.launch;
            loaderBox.Visible = false;
            okButton.Enabled = false;
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void apiTokenBox_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The setter only stores the value and doesn't fill the text box; the next engine load in
        /// updateControls overwrites it.
        /// </summary>
        public string ApiToken
        {
            get
            {
                return mApiToken;
            }
            set
            {
                this.mApiToken = value;
            }
        }

        /// <summary>
        /// Needs an engine to have been selected; mSelectedEngine is null before the first engine
        /// load.
        /// </summary>
        public string SelectedEngineName
        {
            get
            {
                return mSelectedEngine.name;
            }
        }

        private void apiTokenBox_TextChanged(object sender, EventArgs e)
        {
            
        }

        private void checkTokenButton_Click_1(object sender, EventArgs e)
        {
            // This is the Validate Token button's handler. Clearing the list forces a fresh engine
            // load with the current text, and an empty box is handled by updateControls' first
            // branch.
            this.engineList.Items.Clear();
            updateControls();
        }
    }
}
