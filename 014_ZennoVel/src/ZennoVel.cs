using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using ReferenceConnector;


using Newtonsoft.Json.Linq;

namespace ZennoVel
{
    [ReferenceConnector(
        ReferenceConnector.ReferenceConnectorType.GenericMt)]

    public sealed class ZennoVel : IReferenceConnectorExtension, IReferenceConnectorBase
    {
        /// <summary>
        /// Set by RunCreateNewConnection or RunCreateConnectionContext; RunGetSingleTranslation and
        /// TryLaunchAPI read it, so one of those two must run first.
        /// </summary>
        private string _apiToken = null;
        private string _engine = null;

        /// <summary>
        /// Static, so every instance shares it; it is written only when a translate response is
        /// neither a translation nor an error.
        /// </summary>
        static private String _apiState = "";

        public ZennoVel()
        {
        }

        public static void LogMessage(string errorMessage, string fileName = null, bool time = true)
        {
        }

        void IReferenceConnectorExtension.RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
        {
            LogMessage("IReferenceConnectorExtension.RunCreateNewConnection");

            ZennoVelConfigForm configForm = new ZennoVelConfigForm(transStorage);
            
            // If the dialog is cancelled, the storage stays untouched and no connection is marked.
            if(configForm.ShowDialog() == DialogResult.OK)
            {
                _apiToken = configForm.ApiToken;
                _engine = configForm.SelectedEngineName;

                // mark it as connected
                transStorage.Connected = true;

                // credentials to be stored for this connection
                transStorage.Credentials = _apiToken;

                // The token and engine become the path parts after the prefix, which is the layout
                // RunCreateConnectionContext splits on '/'.
                transStorage.ConnectionString = "GenericMT:ZennoVel://" + _apiToken + "/" + _engine;
            }
        }

        void IReferenceConnectorExtension.RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
        {
            LogMessage("IReferenceConnectorExtension.RunCreateConnectionContext");

            try
            {
                // Connection strings without this prefix leave the storage as it is, including its
                // Connected value.
                if(!transStorage.ConnectionString.StartsWith("GenericMT:ZennoVel://"))
                {
                    return;
                }

                String connString = transStorage.ConnectionString;
                connString = connString.Substring("GenericMT:ZennoVel://".Length);

                // When separately stored credentials exist and the remainder does not already
                // begin with them, they are prepended so that segment 0 is the token.
                if (!String.IsNullOrEmpty(transStorage.Credentials) && !connString.StartsWith(transStorage.Credentials))
                {
                    connString = connString.Insert(0, transStorage.Credentials);
                }
                
                string[] myStrings = connString.Split('/');

                if(myStrings.Length > 1)
                {
                    _apiToken = myStrings[0];
                    _engine = myStrings[1];

                    if (transStorage.BatchMode)
                    {
                        // In batch mode the connection counts only if the remote API reports
                        // "running" after any launch or wait.
                        transStorage.Connected = ("running" == TryLaunchAPI(_apiToken, _engine));
                    }
                    else
                    {
                        transStorage.Connected = true;

                    }

                    // Writes the token back so that later contexts can rebuild the connection
                    // string from credentials.
                    transStorage.Credentials = _apiToken;
                }
                else
                {
                    handleErrorResponse(ref transStorage, ZennoVelResources.invalidConnectionString);
                    transStorage.Connected = false;
                    return;
                }
            }
            catch(Exception exc)
            {
                // A message that contains "401" is shown as an invalid-token error instead of the
                // raw text.
                if(exc.Message.Contains("401"))
                {
                    handleErrorResponse(ref transStorage, ZennoVelResources.invalidtoken);
                }
                else
                {
                    handleErrorResponse(ref transStorage, exc.Message);
                }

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
            if(!transStorage.Connected)
            {
                return;
            }
            LogMessage("IReferenceConnectorExtension.RunGetSingleTranslation");

            // The count and the source are set before any check, so even the early returns below
            // report one segment with its original text.
            transStorage.TranslationCount = 1;
            transStorage.SourceText = transStorage.SearchString;
            var searchString = CharacterRemoval(transStorage.SourceText);

            // Text made only of removed characters, such as "&_", becomes empty here and yields an
            // empty target with no service call.
            if(String.IsNullOrEmpty(searchString) || String.IsNullOrWhiteSpace(searchString))
            {
                transStorage.TranslationCount = 1;
                transStorage.SourceText = transStorage.SearchString;
                transStorage.TargetText = "";
                return;
            }


            // The split runs over the full connection string, so the slashes in the prefix count
            // toward the segment check.
            string[] myStrings = transStorage.ConnectionString.Split('/');
            if(myStrings.Length > 1)
            {
                try
                {
                    LogMessage(transStorage.SearchString);
                    JObject jobj = ZennoVelServiceHelper.Translate(_apiToken, _engine, searchString);
                    string type = (string)jobj["response"]["type"];
                    if(type.Equals("translation"))
                    {
                        // Only the first entry of translationData is used.
                        transStorage.TargetText = (string)jobj["response"]["body"]["translationData"][0]["trg"];
                    }
                    else 
                    if(type.Equals("error"))
                    {
                        transStorage.TargetText = "";
                        transStorage.Connected = false;
                    }
                    else
                    {
                        // Any other type, such as a service that is not running, records its state
                        // and marks the storage disconnected, so later calls return early at the
                        // top.
                        _apiState = (string)jobj["response"]["body"]["state"];

                        transStorage.TargetText = "";
                        transStorage.Connected = false;
                    }
                }
                catch(Exception exc)
                {
                    handleErrorResponse(ref transStorage, exc.Message);
                    // After an exception the target is null, unlike the empty string set on the
                    // other failure paths.
                    transStorage.TargetText = null;
                    return;
                }
                
            }
            else
            {
                handleErrorResponse(ref transStorage, ZennoVelResources.invalidConnectionString);
                transStorage.Connected = false;
                return;
            }
        }

        private string TryLaunchAPI(string apiToken, string engine)
        {
            try
            {
                // An offline API is launched first; its status is then read again, and a
                // still-initialising API is waited on before the final status is returned.
                if("offline" == ZennoVelServiceHelper.GetApiStatus(_apiToken, _engine))
                {
                    string result = "";
                    ZennoVelServiceHelper.LaunchApi(apiToken, engine, ref result);
                }

                if ("initialising" == ZennoVelServiceHelper.GetApiStatus(_apiToken, _engine))
                {
                    ZennoVelServiceHelper.WaitForLaunch(_apiToken, _engine);
                }

                return ZennoVelServiceHelper.GetApiStatus(_apiToken, _engine);
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }

        private void handleErrorResponse(ref ReferenceConnectorTransactionStorage transStorage, string error)
        {
            if (!transStorage.BatchMode)
            {
                // Dialogs appear only in interactive use, so batch runs are not blocked by a
                // message box.
                MessageBox.Show(error, ZennoVelResources.pluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            transStorage.ErrorMsg = error;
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

        private static String CharacterRemoval(String strText)
        {
            string[] REPLACE_CHARS = new string[3];

            string[] REPLACE_CHARS_WITH_SPACE = new string[3];

            REPLACE_CHARS[1] = "&"; REPLACE_CHARS_WITH_SPACE[1] = "";
            REPLACE_CHARS[2] = "_"; REPLACE_CHARS_WITH_SPACE[2] = "";

            // The loop starts at 1, so only entries 1 and 2 are applied: "Save & Exit_" becomes
            // "Save  Exit".
            for (int count = 1; count < REPLACE_CHARS.Length; count++)
            {
                try
                {
                    strText = Regex.Replace(strText, REPLACE_CHARS[count], REPLACE_CHARS_WITH_SPACE[count], RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }
                catch (ArgumentNullException e)
                {
                    // A null input or a pattern error ends the loop early and returns the text as
                    // it stands at that point.
                    return strText;
                }
                catch (ArgumentException e)
                {
                    return strText;
                }
            }
            return strText;
        }
    }
}
