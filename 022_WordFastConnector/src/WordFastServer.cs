/*
 * Connects the host's reference-connector interface to a translation memory server through a
 * native relay. Commands go out with PostCommand, their status is polled with WaitStatus, and text
 * replies are fetched through the COM wrapper. A connection is a prefixed string of seven
 * semicolon-separated fields. RunCreateNewConnection builds it from a dialog, and
 * RunCreateConnectionContext parses it back into instance fields and sends login command 22.
 * Lookups escape the search text, send it as command 5, unescape the reply and parse its
 * tab-separated rows into instance arrays that later calls read. Helpers map culture names to
 * display names and back, and build publish commands.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using System.Threading;
using ReferenceConnector;
using System.ComponentModel;
using Interop.WFRelayWrap;

namespace WordFastConnector
{
    [ReferenceConnectorAttribute(ReferenceConnectorType.GenericTm), ConnectorIdentifier("WordfastServer")]
    public class WordFastServer : IReferenceConnectorExtension, IReferenceConnectorBase
    {
        /// <summary>
        /// Called after PostCommand to read the status for command cmdNum, with maxTime as the wait
        /// limit. Callers treat a result whose FuncName equals the command and whose ErrCode is 0
        /// as not yet answered.
        /// </summary>
        [DllImport("WfRelay.dll", ExactSpelling=true)]
        static internal extern WFCommand WaitStatus(int cmdNum, int maxTime);
        /// <summary>
        /// Posts a command number and its body to the relay. The body is declared as object and
        /// marshalled as a VARIANT, so TalkToServer passes its string through an object variable.
        /// </summary>
        [DllImport("WfRelay.dll", ExactSpelling=true)]
        static internal extern void PostCommand(int cmdNum, [MarshalAs(UnmanagedType.Struct)] object cmdText);
        /// <summary>
        /// Reads the text reply to the last posted command through a new COM wrapper instance on
        /// each call; every caller passes 0 for J. Any exception is traced and becomes an empty
        /// string, which the parsers read as a reply with no rows or languages.
        /// </summary>
        public string GetReplyFromServer(decimal J)
        {
            string ReplyValue = "";
            try
            {
                WFRelayWrapperClass wrap = new WFRelayWrapperClass();
                ReplyValue = (string)wrap.GetReplyFromServer(ref J);        
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                ReplyValue = "";
            }
            return ReplyValue;
        }
        #region WordFastConnection method bodies
        /// <summary>
        /// Connection settings shared across calls. RunCreateNewConnection and
        /// RunCreateConnectionContext fill them, and a field absent from a parsed connection string
        /// keeps whatever value an earlier call left.
        /// </summary>
        private string _serverName = "";
        private string _userName = "";
        private string _password = "";
        private string _tmName = "";
        private string _sourceLang = "";
        private string _targetLang = "";
        private string _portNumber = "";

        /// <summary>
        /// Escaped search text of the last exact lookup, in the form sent to the server.
        /// </summary>
        private string translationSource;

        /// <summary>
        /// Matches above the threshold from the last RunGetFuzzyTranslations call.
        /// RunGetFuzzyTranslationAtIndex indexes into this array, so that call must come first.
        /// </summary>
        private FuzzyMatches[] _aFuzzyTranslations;
        /// <summary>
        /// Matches rated exactly 100 from the last RunGetSingleTranslation call, in reply order.
        /// </summary>
        private string[] _aTranslations;
        private bool ConnectionStringMatch(string connectionStringFromCatalyst)
        {
            try
            {
                if (connectionStringFromCatalyst.StartsWith("GenericTM:WordfastServer://"))
                {
                    return true;
                }
            }
            catch (ArgumentNullException e)
            {
                Trace.WriteLine(e.ToString());
                return false;
            }

            return false;
        }

        // ----------------------------------------------------------------------------------------------
        // Method used below to set the Wordfast enviromnment variable.
        // Inputs: None
        // Method Returns: Nothing
        // ----------------------------------------------------------------------------------------------
        private void SetUpWordFastEnvironmentVariable()
        {
            // Makes sure the Path holds the program folder checked below. If no entry of the
            // process Path contains that fragment, the Path value of the App Paths key is read
            // from the current user hive, falling back to the local machine hive. That value is
            // appended and written as the machine-level Path, which is why a restart is requested.
            // Writing the machine target can throw SecurityException, which is traced.
            bool SearchPath = false;
            try
            {
                object strValue;
                // search the path environment variable for a call to winword
                string Path = System.Environment.GetEnvironmentVariable("Path");
                // An empty entry produced by a trailing separator just fails the Contains test.
                string[] strValueArray = Path.Split(';');
                foreach (string EnvString in strValueArray)
                {
                    if (EnvString.Contains("\\Microsoft Office\\Office"))
                    {
                        SearchPath = true;
                        break;
                    }
                }
                // if the winword string is not present search the current user app path
                if (!SearchPath)
                {
                    RegistryKey regKey = Registry.CurrentUser;
                    try
                    {
                        regKey = regKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\winword.exe", false);
                        // OpenSubKey returns null when the key does not exist, so the local
                        // machine hive is tried next.
                        if (regKey == null)
                        {
                            // search the local machine app path
                            regKey = Registry.LocalMachine;
                            regKey = regKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\winword.exe", false);
                        }

                        strValue = regKey.GetValue("Path");
                        // A trailing ';' is added after the value: a Path of A;B with a value C
                        // becomes A;B;C;.
                        Path = Path + ";" + strValue.ToString() + ";";
                        // The Machine target writes the persistent setting and leaves this
                        // process's own Path unchanged.
                        System.Environment.SetEnvironmentVariable("Path", Path, System.EnvironmentVariableTarget.Machine);

                        // Shown whenever the scan found no matching entry and the write did not
                        // throw.
                        MessageBox.Show("An Environment Variable has been set for Wordfast.\nYou must restart your PC to use the Wordfast Connector.", "Catalyst 2023", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    catch (ObjectDisposedException e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                    }
                    catch (NotSupportedException e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                    }

                }
            }
            catch (ArgumentNullException e)
            {
                Trace.WriteLine(e.ToString());
            }
            catch (System.Security.SecurityException e)
            {
                Trace.WriteLine(e.ToString());
            }
            catch (ArgumentException e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion


        #region ReferenceConnectorExtension methods
        void IReferenceConnectorExtension.RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage)
        {
            WordFastConnectionDialog myConnectionDialog = new WordFastConnectionDialog();

            // load the connection dialog with its string if it has one connected
            string[] myConnParams = transStorage.ConnectionString.Split(';');
            int i = 0;
            {
                foreach (string myStr in myConnParams)
                {
                    // Fields 5 and 6 are the languages, as written below.
                    if (i == 6)
                        myConnectionDialog.TargetLang = myStr;
                    if (i == 5)
                        myConnectionDialog.SourceLang = myStr;
                    i++;
                }
            }
            try
            {
                // If the dialog cannot be shown, the method returns with transStorage untouched.
                myConnectionDialog.ShowDialog();
            }
            catch (System.ArgumentException e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return;
            }
            catch (System.InvalidOperationException e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return;
            }

            // Connected follows the dialog's own connection test. The dialog's values are copied
            // into the fields below whatever the outcome.
            if (!myConnectionDialog.ConnectedSuccess)
            {
                transStorage.Connected = false;
            }
            else
                transStorage.Connected = true;

            _serverName = myConnectionDialog.ServerName;
            _portNumber = myConnectionDialog.PortNumber;
            _userName = myConnectionDialog.UserName;
            _password = myConnectionDialog.Password;
            _tmName = myConnectionDialog.TmName;
            _sourceLang = myConnectionDialog.SourceLang;
            _targetLang = myConnectionDialog.TargetLang;

            StringBuilder sb = new StringBuilder("GenericTM:WordfastServer://");
            try
            {
                if (transStorage.Connected)
                {
                    sb.Append(_serverName);
                    sb.Append(";");
                    sb.Append(_portNumber);
                    sb.Append(";");
                    sb.Append(_userName);
                    sb.Append(";");
                    sb.Append(_password);
                    sb.Append(";");
                    sb.Append(_tmName);
                    sb.Append(";");
                    sb.Append(_sourceLang);
                    sb.Append(";");
                    sb.Append(_targetLang);
                    // Credentials are set only after a successful dialog, in the form
                    // user;password; with a trailing separator.
                    transStorage.Credentials = _userName + ";" + _password + ";";
                }
                else
                {
                    // Clearing the builder removes the prefix too, so a failed dialog leaves an
                    // empty ConnectionString.
                    sb.Length = 0;
                }
            }
            catch (ArgumentOutOfRangeException outOfRangeErr)
            {
                Trace.WriteLine(outOfRangeErr.ToString());
                return;
            }
            transStorage.ConnectionString = sb.ToString();
            // Only a non-empty string sets Connected here, and such a string exists only after a
            // connected dialog. An empty one keeps the false set above.
            if (transStorage.ConnectionString.Length > 0)
            {
                transStorage.Connected = true;
            }
        }

        // Clear any open connections and establish a connection based on the passed data object's connection string
        void IReferenceConnectorExtension.RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage)
        {
            // Strips the prefix, reads up to seven fields into the instance fields, then sends
            // login command 22 and polls for its status. For example, host;8080;u;p;tm;en;fr sets
            // _serverName to host through _targetLang to fr. A string of three fields changes only
            // the server, port and user name. Connected ends true only when the final status has
            // ErrCode 1.
            try
            {
                if (transStorage.ConnectionString.StartsWith("GenericTM:WordfastServer://"))
                {
                    // The length taken is the total minus the prefix length, which is the rest of
                    // the string. A string without the prefix is split as it stands.
                    transStorage.ConnectionString = transStorage.ConnectionString.Substring("GenericTM:WordfastServer://".Length, transStorage.ConnectionString.Length - "GenericTM:WordFastServer://".Length);
                }
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                transStorage.Connected = false;
                return;
            }
            string[] strValue = transStorage.ConnectionString.Split(';');
            int i = 0;
            foreach (string strPart in strValue)
            {
                // Fields past index 6 match no case and are ignored.
                switch (i)
                {
                    case 0:
                        _serverName = strPart;
                        break;
                    case 1:
                        _portNumber = strPart;
                        break;
                    case 2:
                        _userName = strPart;
                        break;
                    case 3:
                        _password = strPart;
                        break;
                    case 4:
                        _tmName = strPart;
                        break;
                    case 5:
                        _sourceLang = strPart;
                        break;
                    case 6:
                        _targetLang = strPart;
                        break;
                }
                i++;
            }
            // A new WFCommand has ErrCode and FuncName 0. If nothing is posted, the polling loop
            // below is skipped and the connection ends false.
            WFCommand wfCmd = new WFCommand();
            try
            {
                // call the TalkToServer method and pass the wf username and password in the username:password@servername:portnumber format as string body with 22 as command number and 5000 as time out
                // A user name or a password alone is sent as well, and the server judges it.
                if (_userName != "" || _password != "")
                {
                    // For example, user u, password p, server host and port 8080 give
                    // u:p@host:8080.
                    string CommandText = _userName + ":" + _password + "@" + _serverName + ":" + _portNumber;
                    wfCmd = TalkToServer(22, CommandText, 5000);
                }
                // call the TalkToServer method and pass the servername:portnumber format as string body with 22 as command number and 5000 as time out
                else if (_userName == "" && _password == "")
                {
                    // For example, host and 8080 give host:8080.
                    string CommandText = _serverName + ":" + _portNumber;
                    wfCmd = TalkToServer(22, CommandText, 5000);
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                wfCmd.ErrCode = 0;
            }

            // Polls until ErrCode leaves 0; there is no retry limit, so this only ends once the
            // relay reports another status. A status that names no login (nothing was posted, or
            // the call threw) ends it unconnected.
            while (wfCmd.ErrCode == 0 && wfCmd.FuncName == 22)
            {
                wfCmd = WaitStatus(22, 5000);
            }

            if (wfCmd.ErrCode == 1)
                transStorage.Connected = true;
            else
                transStorage.Connected = false;

            // Credentials are written in the user;password; form whether or not the login
            // succeeded.
            transStorage.Credentials = _userName + ";" + _password + ";";
        }

        /// <summary>
        /// Posts one command and waits once for its status. If the status names this command with
        /// ErrCode 0, the user is asked whether to keep waiting: OK waits once more with the same
        /// timeout, and Cancel returns that pending status. Any exception is traced and the last
        /// status read is returned, or a default one with ErrCode and FuncName 0. Callers therefore
        /// see a failed status rather than an exception.
        /// </summary>
        private WFCommand TalkToServer(int CommandNumber, string CommandText, int ReplyTimeOut)
        {
            WFCommand wfCommand = new WFCommand();
            try
            {
                object strBody = new object();
                strBody = CommandText;
                PostCommand(CommandNumber, strBody);

                wfCommand = WaitStatus(CommandNumber, ReplyTimeOut);

                // ErrCode 0 on this command's own status is read as a timeout.
                if (wfCommand.FuncName == CommandNumber && wfCommand.ErrCode == 0)
                {
                    if (System.Windows.Forms.MessageBox.Show("Timeout waiting for server, keep waiting?", "Server Timeout",
                        MessageBoxButtons.OKCancel) == DialogResult.OK)
                        wfCommand = WaitStatus(CommandNumber, ReplyTimeOut);
                }
            }
            catch (Exception e2)
            {
                System.Diagnostics.Trace.WriteLine(e2.Message);
            }
            return wfCommand;
        }
        /// <summary>
        /// Same login as RunCreateConnectionContext, returning true on success. A user name or a
        /// password alone is sent as a credentialed login.
        /// </summary>
        internal bool CreateConnectionContext(string userName, string userPassword, string wfURL, string portNumber)
        {
            // The credentialed path polls like RunCreateConnectionContext. The server-and-port
            // path accepts only an ErrCode of 1 straight from TalkToServer, without polling. An
            // exception or any other final status returns false, and nothing is stored in the
            // instance fields.
            try
            {
                if (userName != "" || userPassword != "")
                {
                    WFCommand result;
                    string commandText = userName + ":" + userPassword + "@" + wfURL + ":" + portNumber;
                    result = TalkToServer(22, commandText, 5000);
                    while (result.ErrCode == 0 && result.FuncName == 22)
                    {
                        result = WaitStatus(22, 5000);
                    }
                    if (result.ErrCode != 1)
                    {
                        return false;
                    }
                }
                else if (userName == "" && userPassword == "")
                {
                    WFCommand sendResult;
                    string commandText = wfURL + ":" + portNumber;
                    sendResult = TalkToServer(22, commandText, 5000);
                    if (sendResult.ErrCode != 1)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requests memory names with command 50 and the body TMFileName, and reads the reply
        /// through GetReplyFromServer. TmArray is then assigned from the local list, converted with
        /// ToArray(typeof(string)). A list holding anything but strings would raise the
        /// InvalidCastException handled below.
        /// </summary>
        void IReferenceConnectorExtension.RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage)
        {
            try
            {
                ArrayList myArray = new ArrayList();
                TalkToServer(50, "TMFileName", 5000);
                String talkBack;
                talkBack = GetReplyFromServer(0);

                transStorage.TmArray = (string[])myArray.ToArray(typeof(string));
            }
            catch (ArgumentNullException e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
            catch (System.InvalidCastException e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
            catch (Exception e2)
            {
                System.Diagnostics.Trace.WriteLine(e2.ToString());
            }
        }


        /// <summary>
        /// TmCount is the count of the list returned by GetReferenceNames, which sends the same
        /// command 50 request as RunGetReferenceNames.
        /// </summary>
        void IReferenceConnectorExtension.RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage)
        {
            ArrayList arrAvailTM = GetReferenceNames();
            transStorage.TmCount = arrAvailTM.Count;
        }
        /// <summary>
        /// Sends command 50 and reads its reply. An exception is traced, and the list is returned
        /// either way.
        /// </summary>
        private ArrayList GetReferenceNames()
        {
            ArrayList myArray = new ArrayList();
            try
            {
                TalkToServer(50, "TMFileName", 5000);
                String talkBack;
                talkBack = GetReplyFromServer(0);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
            return myArray;
        }

        /// <summary>
        /// Sends command 25 with an empty body and returns true only when the status has ErrCode 1.
        /// A fresh instance works here because TalkToServer reads no instance fields and the relay
        /// calls are static.
        /// </summary>
        internal bool DisconnectPrevious()
        {
            try
            {
                WordFastServer myNewServer = new WordFastServer();
                WFCommand ScRslt = myNewServer.TalkToServer(25, "", 5000);
                if (ScRslt.ErrCode != 1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }
            return true;
        }
        #region WordFastConnectorExtension additional methods
        // This function returns a string array with all the source language codes


        private string[] GetSourceLanguages()
        {
            // Sends command 35 and splits the reply on '>' into alternating source and target
            // codes, keeping the even-indexed parts. For example, en>fr>de>es splits into four
            // parts and gives en and de. An odd count drops the last part, so en>fr> gives only
            // en. Any exception yields an empty array.
            string[] theArray;
            try
            {

                TalkToServer(35, "", 5000);
                String talkBack;
                talkBack = GetReplyFromServer(0);
                String[] strLang = talkBack.Split('>');
                theArray = new string[strLang.Length / 2];
                for (int j = 0; j < (strLang.Length / 2); j++)
                {
                    theArray[j] = strLang[j * 2 + 0];
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());

                theArray = new string[0];
            }

            return theArray;

        }

        // This function returns a string array with all the target language codes


        private string[] GetTargetLanguages()
        {
            // Uses the same request and split as GetSourceLanguages but keeps the odd-indexed
            // parts, so en>fr>de>es gives fr and es.
            string[] theArray;
            try
            {

                TalkToServer(35, "", 5000);
                String talkBack;
                talkBack = GetReplyFromServer(0);
                String[] strLang = talkBack.Split('>');
                theArray = new string[strLang.Length / 2];
                for (int j = 0; j < (strLang.Length / 2); j++)
                {
                    theArray[j] = strLang[j * 2 + 1];
                }

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());

                theArray = new string[0];
            }

            return theArray;
        }

        #endregion

        #region Translation methods
        /// <summary>
        /// Escapes the search text, sends it as command 5, unescapes the reply and keeps only rows
        /// rated exactly 100. Rows are separated by '\r', and cells within a row by tabs, with the
        /// rate in cell 0 and the target text in cell 6. The first exact match becomes TargetText.
        /// </summary>
        void IReferenceConnectorExtension.RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage)
        {
            string szResult;
            string[] szLines;
            string[] szCells;
            string[,] aMatches;
            int foundCount = 0;

            translationSource = transStorage.SearchString;
            translationSource = ConvertCharactersBeforeLookup(translationSource);

            try
            {
                TalkToServer(5, translationSource, 5000);

                // The reply is read only after TalkToServer has waited for the status, and is
                // unescaped before it is split.
                szResult = ConvertCharactersAfterLookup(GetReplyFromServer(0));
            }

            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());

                szResult = "";
            }

            szLines = szResult.Split('\r');
            // The text after the last '\r' is not read as a row. For example, a\rb\r splits into
            // a, b and an empty last part, giving two rows. An empty reply gives zero rows and
            // TranslationCount 0.
            int nArrayItems = szLines.Length - 1;

            // Column 0 holds the normalised rate and column 1 holds cell 6. A row whose rate
            // cannot be read keeps null in column 0.
            aMatches = new string[nArrayItems, 2];
            for (int i = 0; i < nArrayItems; i++)
            {

                szCells = szLines[i].ToString().Split('\t');

                for (int j = 0; j < szCells.Length; j++)
                {
                    if (j == 0)
                    {
                        byte bRate = 0;
                        string sRate = szCells[j];

                        // Each continue below moves on to the next cell, not the next row. Cell 6
                        // of such a row is still stored, but the row is never counted.
                        try
                        {
                            // The rate is the first three characters of cell 0 without a percent
                            // sign, so "100%" gives 100, "91%" gives 91 and "74635%" gives 746. A
                            // rate that cannot be read marks no exact match.
                            sRate = sRate.Substring(0, Math.Min(3, sRate.Length)).TrimEnd('%');
                            bRate = byte.Parse(sRate);
                        }
                        catch (System.ArgumentOutOfRangeException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        catch (System.ArgumentNullException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        catch (System.FormatException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        catch (System.OverflowException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        // Parsing and then printing normalises the rate, so 091 becomes 91, and
                        // only a rate that parses to exactly 100 is counted.
                        sRate = bRate.ToString();
                        aMatches[i, 0] = sRate;
                        if (sRate == "100")
                        {
                            foundCount++;
                        }
                    }
                    if (j == 6)
                    {
                        aMatches[i, 1] = szCells[j];
                    }
                }

            }
            // Sized by the count from the first pass, which used the same test against 100, so the
            // fill below cannot overrun.
            String[] foundArray = new string[foundCount];
            // The exact matches fill foundArray in reply order.
            int foundIndex = 0;
            for (int i = 0; i < (szLines.Length - 1); i++)
            {
                if (aMatches[i, 0] == "100")
                {
                    foundArray[foundIndex] = aMatches[i, 1];
                    foundIndex++;
                }
            }
            _aTranslations = foundArray;
            transStorage.TranslationCount = _aTranslations.Length;
            // With no exact match, SourceText and TargetText are left as they were.
            if (_aTranslations.Length != 0)
            {
                // The source as the caller gave it, not its escaped form.
                transStorage.SourceText = transStorage.SearchString;
                transStorage.TargetText = _aTranslations[0];
            }
        }

        /// <summary>
        /// Uses the same request and row parsing as RunGetSingleTranslation, but keeps every row
        /// rated strictly above FuzzyThreshold and also reads the stored source text from cell 4.
        /// For example, with a threshold of 70, rows rated 100, 70 and 85 keep 100 and 85, in reply
        /// order.
        /// </summary>
        void IReferenceConnectorExtension.RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage)
        {
            string szResult, lookupText;
            string[] szLines, szCells;
            FuzzyMatches[] aMatches, foundArray;
            int numberOfFoundFuzzyMatches = 0;
            /* RunGetFuzzyTranslations method uses the parameters of the passed data object to get an arraylist of 
            fuzzy translations for the passed source string */
            lookupText = transStorage.SearchString;
            lookupText = ConvertCharactersBeforeLookup(lookupText);
            try
            {
                TalkToServer(5, lookupText, 5000);
                szResult = ConvertCharactersAfterLookup(GetReplyFromServer(0));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                szResult = "";
            }
            szLines = szResult.Split('\r');
            // One entry per row. The struct entries start with rate 0 and null strings.
            aMatches = new FuzzyMatches[szLines.Length - 1];

            for (int i = 0; i < szLines.Length - 1; i++)
            {
                szCells = szLines[i].ToString().Split('\t');
                for (int j = 0; j < szCells.Length; j++)
                {
                    if (j == 0)
                    {
                        //Workaround for a bug when the fuzzies returned are like 74635% 
                        double bRate = 0;
                        string tempRate = szCells[j];
                        // As in the exact search: up to three characters, without a percent sign.
                        // A rate that cannot be read leaves the row at 0, below any threshold.
                        tempRate = tempRate.Substring(0, Math.Min(3, tempRate.Length)).TrimEnd('%');
                        try
                        {
                            // A failed parse moves on to the next cell, so cells 4 and 6 of that
                            // row are still stored.
                            bRate = double.Parse(tempRate);
                        }
                        catch (System.ArgumentNullException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        catch (System.FormatException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        catch (System.OverflowException e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            continue;
                        }
                        aMatches[i].PercentageMatch = bRate;
                        // This count and the fill loop below use the same strict test, so
                        // foundArray is sized exactly.
                        if (bRate > transStorage.FuzzyThreshold)
                        {
                            numberOfFoundFuzzyMatches++;
                        }
                    }
                    if (j == 4)
                    {
                        aMatches[i].SourceFuzzy = szCells[j];
                    }
                    if (j == 6)
                    {
                        aMatches[i].Match = szCells[j];
                    }
                }
            }
            foundArray = new FuzzyMatches[numberOfFoundFuzzyMatches];
            int k = 0;
            for (int i = 0; i < szLines.Length - 1; i++)
            {
                if (aMatches[i].PercentageMatch > transStorage.FuzzyThreshold)
                {
                    foundArray[k] = aMatches[i];
                    k++;
                }
            }
            // Replaces the previous fuzzy results; RunGetFuzzyTranslationAtIndex reads from this
            // array.
            _aFuzzyTranslations = foundArray;
            transStorage.TranslationCount = _aFuzzyTranslations.Length; ;
        }

        /// <summary>
        /// Copies one stored fuzzy match into transStorage. TranslationNumber must lie between 0
        /// and TranslationCount minus 1 from the last RunGetFuzzyTranslations call. The rate is
        /// truncated to int, so 85.0 gives 85.
        /// </summary>
        void IReferenceConnectorExtension.RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage)
        {
            transStorage.SourceText = _aFuzzyTranslations[transStorage.TranslationNumber].SourceFuzzy;
            transStorage.TargetText = _aFuzzyTranslations[transStorage.TranslationNumber].Match;
            transStorage.PercentageMatch = (int)_aFuzzyTranslations[transStorage.TranslationNumber].PercentageMatch;
        }

        #endregion
        #region WordFastServer Connector utility methods
        /// <summary>
        /// Returns the DisplayName of the culture whose name equals langCode, ignoring case.
        /// Installed cultures are searched first, then neutral ones, and a neutral match replaces
        /// an installed one. An unknown code returns an empty string.
        /// </summary>
        internal string GetFullLangName(string langCode)
        {
            string returnString = "";
            CultureInfo[] ciLang, ciInstalledLang;
            try
            {
                ciLang = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
                ciInstalledLang = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            try
            {
                for (int counter = 0; counter < ciInstalledLang.GetLength(0); counter++)
                {
                    // Each entry is rebuilt from its name, and CultureInfo.ToString gives that
                    // name, such as en-US, so the test compares culture names.
                    CultureInfo ci = new CultureInfo(ciInstalledLang.GetValue(counter).ToString());
                    if (ci.ToString().ToLower() == langCode.ToLower())
                    {
                        returnString = ci.DisplayName;
                        break;
                    }

                }
                for (int counter = 0; counter < ciLang.GetLength(0); counter++)
                {
                    CultureInfo ci = new CultureInfo(ciLang.GetValue(counter).ToString());
                    if (ci.ToString().ToLower() == langCode.ToLower())
                    {
                        returnString = ci.DisplayName;
                        break;
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            catch (System.ArgumentNullException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            catch (System.IndexOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            catch (ArgumentException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            return returnString;
        }
        /// <summary>
        /// Builds display names for every installed culture and then every neutral culture, one
        /// entry per culture, so a culture present in both sets appears twice. Each entry calls
        /// GetFullLangName, which enumerates both sets again, so building the list costs a full
        /// scan per culture.
        /// </summary>
        internal ArrayList GetLangList()
        {
            ArrayList arrLang = new ArrayList();
            CultureInfo[] ciLang, ciInstalledLang;
            try
            {
                ciLang = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
                ciInstalledLang = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return arrLang;
            }
            try
            {
                for (int counter = 0; counter < ciInstalledLang.GetLength(0); counter++)
                {
                    string tempString = ciInstalledLang.GetValue(counter).ToString();
                    CultureInfo ci = new CultureInfo(tempString);
                    string langString = GetFullLangName(tempString);
                    arrLang.Add(langString);
                }
                for (int counter = 0; counter < ciLang.GetLength(0); counter++)
                {
                    string tempString2 = ciLang.GetValue(counter).ToString();
                    CultureInfo ci = new CultureInfo(tempString2);
                    string langString = GetFullLangName(tempString2);
                    arrLang.Add(langString);
                }
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return arrLang;
            }
            catch (System.ArgumentNullException e)
            {
                Trace.WriteLine(e.ToString());
                return arrLang;
            }
            catch (System.IndexOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return arrLang;
            }
            catch (ArgumentException e)
            {
                Trace.WriteLine(e.ToString());
                return arrLang;
            }
            return arrLang;
        }

        /// <summary>
        /// The inverse of GetFullLangName: finds the culture whose DisplayName equals language,
        /// ignoring case, and returns its name. A neutral match replaces an installed one, and no
        /// match gives an empty string.
        /// </summary>
        internal string GetLangCode(string language)
        {
            string returnString = "";
            CultureInfo[] ciLang, ciInstalledLang;
            try
            {
                ciLang = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
                ciInstalledLang = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            try
            {
                for (int counter = 0; counter < ciInstalledLang.GetLength(0); counter++)
                {
                    CultureInfo ci = new CultureInfo(ciInstalledLang.GetValue(counter).ToString());
                    if (ci.DisplayName.ToLower() == language.ToLower())
                    {
                        returnString = ci.ToString();
                        break;
                    }
                }
                for (int counter = 0; counter < ciLang.GetLength(0); counter++)
                {
                    CultureInfo ci = new CultureInfo(ciLang.GetValue(counter).ToString());
                    if (ci.DisplayName.ToLower() == language.ToLower())
                    {
                        returnString = ci.ToString();
                        break;
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            catch (System.ArgumentNullException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            catch (System.IndexOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            catch (ArgumentException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString;
            }
            return returnString;
        }
        /// <summary>
        /// Builds a tab-separated command 10 body from these parts in order: UTC timestamp, user
        /// initials, the character 0, source code, source text, target code followed by a comma,
        /// and target text. It sends the body and reads the reply. Language names go through
        /// GetLangCode, so an unrecognised name sends an empty code. The returned message is the
        /// same whatever the server answers.
        /// </summary>
        private string Publish(string userName, string sourceLang, string source, string targetLang, string target)
        {
            string userID = this.userID(userName);
            string dTimeStr = systemTime();
            string cmdBody;
            string Lang1Code = GetLangCode(sourceLang);
            string Lang2Code = GetLangCode(targetLang);
            cmdBody = dTimeStr + '\t' + userID + '\t' + '0' + '\t' + Lang1Code + '\t' + source + '\t' + Lang2Code + ',' + '\t' + target;
            TalkToServer(10, cmdBody, 5000);
            String talkBack;
            talkBack = GetReplyFromServer(0);
            return "Source and Translation Published";
        }
        /// <summary>
        /// Returns the UTC time as a four-digit year and two-digit month and day, then a ~, then
        /// two-digit hour, minute and second. Each part is padded with leading zeros, so an hour of
        /// 9 and a minute of 5 read 09 and 05.
        /// </summary>
        private string systemTime()
        {

            string strYear, strMonth, strDay, strHour, strMinute, strSecond;
            string returnString = "";
            string returnString2 = "";
            char converter = '0';
            try
            {
                strYear = DateTime.UtcNow.Year.ToString();
                strYear = strYear.PadLeft(4, converter);
                strMonth = DateTime.UtcNow.Month.ToString();
                strMonth = strMonth.PadLeft(2, converter);
                strDay = DateTime.UtcNow.Day.ToString();
                strDay = strDay.PadLeft(2, converter);
                strHour = DateTime.UtcNow.Hour.ToString();
                strHour = strHour.PadLeft(2, converter);
                strMinute = DateTime.UtcNow.Minute.ToString();
                strMinute = strMinute.PadLeft(2, converter);
                returnString = DateTime.UtcNow.Second.ToString();
                returnString = returnString.PadLeft(2, converter);
                returnString2 = strYear + strMonth + strDay + '~' + strHour + strMinute + returnString;
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.ToString());
                return returnString2;
            }
            return returnString2;
        }
        /// <summary>
        /// Joins the first character of each whitespace-separated word, so alpha beta gives ab.
        /// </summary>
        private string userID(string userName)
        {
            string returnString = "";
            string[] allWords = userName.Split();
            foreach (string aWord in allWords)
            {
                returnString += aWord[0];
            }
            return returnString;
        }
        /// <summary>
        /// Escape table: strFrom holds the tokens and strTo the matching characters, at indices 1
        /// to 22. Index 0 is never filled or read.
        /// </summary>
        private string[] strFrom = new string[23];
        private string[] strTo = new string[23];
        /// <summary>
        /// Replaces each table character with its token before the text is sent, filling the table
        /// on first use. The ampersand entry comes first, so an &amp; already in the text is
        /// escaped before any token is inserted, and the tokens added later are not escaped again.
        /// A regex error stops the pass and returns the text converted so far.
        /// </summary>
        private string ConvertCharactersBeforeLookup(string strText)
        {
            if (strTo[1] == null)
            {
                PopulateReplacementArrays();
            }
            for (int i = 1; i < strFrom.Length; i++)
            {
                try
                {
                    strText = Regex.Replace(strText, strTo[i], strFrom[i], RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }
                catch (ArgumentNullException e)
                {
                    Trace.WriteLine(e.ToString());
                    return strText;
                }
                catch (ArgumentException e)
                {
                    Trace.WriteLine(e.ToString());
                    return strText;
                }
            }
            return strText;
        }

        /// <summary>
        /// Turns each token in a server reply back into its character. IgnoreCase lets lowercase
        /// forms such as &amp;'a9; match too. The table is filled by ConvertCharactersBeforeLookup,
        /// which both translation methods call before this one.
        /// </summary>
        private string ConvertCharactersAfterLookup(string strText)
        {
            if (strTo == null)
            {
                PopulateReplacementArrays();
            }
            for (int i = 1; i < strFrom.Length; i++)
            {
                try
                {
                    strText = Regex.Replace(strText, strFrom[i], strTo[i], RegexOptions.IgnoreCase | RegexOptions.Singleline);
                }
                catch (ArgumentNullException e)
                {
                    Trace.WriteLine(e.ToString());
                    return strText;
                }
                catch (ArgumentException e)
                {
                    Trace.WriteLine(e.ToString());
                    return strText;
                }
            }
            return strText;
        }

        /// <summary>
        /// Fills indices 1 to 22 of both arrays in pairs; ConvertCharactersBeforeLookup tests
        /// strTo[1] to tell whether this has run. Both converters use these strings as regex
        /// patterns, so a new entry containing regex metacharacters would need escaping.
        /// </summary>
        private void PopulateReplacementArrays()
        {
            /** Ampersand **/
            strTo[1] = "&";
            strFrom[1] = "&'26;";

            /** Punctuation **/
            strTo[2] = "…";
            strFrom[2] = "&'85;";
            strTo[3] = "‘";
            strFrom[3] = "&'91;";
            strTo[4] = "’";
            strFrom[4] = "&'92;";
            strTo[5] = "“";
            strFrom[5] = "&'93;";
            strTo[6] = "”";
            strFrom[6] = "&'94;";

            /** Other **/
            strTo[7] = "‚";
            strFrom[7] = "&'82;";
            strTo[8] = "–";
            strFrom[8] = "&'96;";
            strTo[9] = "—";
            strFrom[9] = "&'97;";
            strTo[10] = "™";
            strFrom[10] = "&'99;";

            /** Symbols **/
            strTo[11] = "©";
            strFrom[11] = "&'A9;";
            strTo[12] = "®";
            strFrom[12] = "&'AE;";
            strTo[13] = "¼";
            strFrom[13] = "&'BC;";
            strTo[14] = "½";
            strFrom[14] = "&'BD;";
            strTo[15] = "¾";
            strFrom[15] = "&'BE;";

            /** Spaces **/
            strTo[16] = "\u00A0";
            strFrom[16] = "&'A0;";
            strTo[17] = "\u0001";
            strFrom[17] = "&'1;";
            strTo[18] = "\u0002";
            strFrom[18] = "&'2;";
            strTo[19] = "\t";
            strFrom[19] = "&'9;";
            strTo[20] = "\u000B";
            strFrom[20] = "&'B;";
            strTo[21] = "\u001E";
            strFrom[21] = "&'1E;";
            strTo[22] = "\u001F";
            strFrom[22] = "&'1F;";
        }
        #endregion
        #region Dialog methods
        /// <summary>
        /// Does nothing; the connection settings are gathered by the dialog in
        /// RunCreateNewConnection.
        /// </summary>
        void IReferenceConnectorBase.Configure()
        {
        }
        #endregion
    }
    #endregion
}
