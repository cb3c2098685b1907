using System;
using System.Linq;
using System.Text;
using ReferenceConnector;
using System.Threading;

namespace FenmeTro
{
    /// <summary>
    /// This class handles all calls to this connector library
    /// </summary>
    [ReferenceConnectorAttribute ( ReferenceConnectorType.GenericTm ), ConnectorIdentifier ( "TalbeRio TM Server v5" )]
    public class FenmeTro : IReferenceConnectorExtension2
    {
        #region IReferenceConnectorExtension Members

        public void BuildTranslationList ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            vConnectionObj.StartSearch ( ref transStorage );
        }//RunBuildTranslationList


        public void GetPluginBusyStatus ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            transStorage.PluginIsBusy = vConnectionObj.GetBusyStatus ();
        }//RunGetPluginBusyStatus


        /// <summary>
        /// Run getting the translation count.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void GetTranslationCount ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            int aIndex = transStorage.SourceSegmentNumber;

            // A segment with no cached search result reports zero translations instead of
            // throwing.
            if ( !vConnectionObj.searchResultsMap.ContainsKey ( aIndex ) )
            {
                transStorage.TranslationCount = 0;
                return;
            }

            // The count is the smaller of resultNum and the cached segments, the range
            // RunGetFuzzyTranslationFromMap accepts.
            transStorage.TranslationCount = Math.Min ( vConnectionObj.searchResultsMap[aIndex].resultNum, vConnectionObj.searchResultsMap[aIndex].segments.Length );
        }//RunGetTranslationCount


        /// <summary>
        /// Clear the cached list of translations
        /// </summary>
        public void ResetTranslationList ()
        {
            vConnectionObj.searchResultsMap.Clear ();
        }//ResetTranslationList


        /// <summary>
        /// Run getting the fuzzy translation at the specified index.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunGetFuzzyTranslationFromMap ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            try
            {
                int aIndex = transStorage.SourceSegmentNumber;
                int transNum = transStorage.TranslationNumber;

                if ( !vConnectionObj.searchResultsMap.ContainsKey ( aIndex ) )
                {
                    return;
                }

                // The index has to be below both the reported resultNum and the real segment array
                // length; either one on its own is not enough.
                if ( transNum < 0 || transNum >= vConnectionObj.searchResultsMap[aIndex].resultNum )
                {
                    return;
                }

                if ( vConnectionObj.searchResultsMap[aIndex].segments.Length <= transNum )
                {
                    return;
                }

                TalbeRioTMV5Protocol.SearchSegment[] segmentMap = vConnectionObj.searchResultsMap[aIndex].segments;

                if ( segmentMap[transNum].attributes != null )
                {
                    // Find returns a default Attribute when there is no catalyst_data attribute,
                    // so CatalystData becomes null.
                    TalbeRioTMV5Protocol.Attribute attr = segmentMap[transNum].attributes.Find ( x => x.name == "catalyst_data" );
                    transStorage.CatalystData = attr.value;
                }

                transStorage.SourceXliff = vConnectionObj.searchResultsMap[aIndex].segments[transNum].source;
                transStorage.TargetXliff = vConnectionObj.searchResultsMap[aIndex].segments[transNum].target;
                transStorage.SourceText = transStorage.SourceXliff;
                transStorage.TargetText = transStorage.TargetXliff;
                // Every match is reported as 100 percent, in line with the other lookup methods.
                transStorage.PercentageMatch = 100;
            }
            catch ( Exception exc )
            {

            }
        }//RunGetFuzzyTranslationFromMap


        /// <summary>
        /// Set the thread pool size according to the maximum and mimimum threads value
        /// </summary>
        public void SetThreadPoolSize ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            // The same value is used for worker and I/O completion threads. ThreadPool ignores a
            // value outside its allowed range, for example a maximum below the processor count,
            // and keeps the old setting.
            ThreadPool.SetMinThreads ( transStorage.MinThreads, transStorage.MinThreads );
            ThreadPool.SetMaxThreads ( transStorage.MaxThreads, transStorage.MaxThreads );
        }//SetThreadPoolSize


        /// <summary>
        /// Run updating the source and target translations.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void UpdateTranslation ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            vConnectionObj.StartCleanup ( transStorage );
        }//RunUpdateTranslation


        /// <summary>
        /// Waits for any pending service response to return
        /// </summary>
        public void WaitOnTask ()
        {
            vConnectionObj.WaitOnTask ();
        }//RunWaitOnTask

        #endregion

        #region IReferenceConnectorExtension Members

        /// <summary>
        /// Run creating a new connection.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunCreateConnectionContext ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            try
            {
                if ( transStorage.ConnectionString.StartsWith ( connectionPrefix ) )
                {
                    // Strip the prefix written by RunCreateNewConnection, leaving the
                    // semicolon-separated fields. A string without the prefix is parsed as it
                    // stands and keeps its TransactType.
                    transStorage.ConnectionString = transStorage.ConnectionString.Substring ( connectionPrefix.Length, transStorage.ConnectionString.Length - connectionPrefix.Length );
                    transStorage.TransactType = ReferenceConnectorType.GenericTm;
                }//if
            }
            catch ( ArgumentOutOfRangeException exc )
            {
                return;
            }
            catch ( ArgumentNullException exc )
            {
                return;
            }

            // Field order must match the order RunCreateNewConnection appends: server, user,
            // password, TM name, TM update password, source language, target language. Fields past
            // the seventh are ignored; missing trailing fields leave the earlier values on
            // vConnectionObj.
            string[] connectionString = transStorage.ConnectionString.Split ( ';' );

            int index = 0;

            foreach ( string type in connectionString )
            {

                switch ( index )
                {
                    case 0: vConnectionObj.ServerName = type;
                        break;
                    case 1: vConnectionObj.UserName = type;
                        break;
                    case 2: vConnectionObj.Password = type;
                        break;
                    case 3: vConnectionObj.TmName = type;
                        break;
                    case 4: vConnectionObj.TmUpdatePassword = type;
                        break;
                    case 5: vConnectionObj.SourceLang = type;
                        break;
                    case 6: vConnectionObj.TargetLang = type;
                        break;
                }//switch

                index++;
            }//foreach

            // CleaningUp has to be copied before RunConnect, and the same flag later picks the
            // language comparison rule below.
            vConnectionObj.CleaningUp = transStorage.CleaningUp;
            vConnectionObj.RunConnect ();
            transStorage.Connected = vConnectionObj.ConnectedSuccess;

            // A queued error takes precedence over ErrorMsg, and only the first queued error is
            // reported.
            if ( vConnectionObj.HasErrors () )
            {
                ReferenceConnectorTransactionStorage err = vConnectionObj.GetError ( 0 );
                transStorage.ErrorMsg = err.ErrorMsg;
            }//if
            else if ( vConnectionObj.ErrorMsg != "" )
            {
                transStorage.ErrorMsg = vConnectionObj.ErrorMsg;
            }//else if

            // The language check runs only when connecting raised no error, so a connection error
            // is never replaced by a mismatch message.
            if ( String.IsNullOrEmpty ( transStorage.ErrorMsg ) )
            {
                try
                {
                    // Compare languages.
                    int srclang = Int32.Parse ( transStorage.SourceLanguage );
                    // The project languages arrive as numeric culture IDs in string form; a
                    // non-numeric value throws and is reported through the catch below as a failed
                    // connection.
                    int tgtlang = Int32.Parse ( transStorage.TargetLanguage );

                    System.Globalization.CultureInfo cNativeSrc = new System.Globalization.CultureInfo ( srclang );
                    System.Globalization.CultureInfo cNativeTgt = new System.Globalization.CultureInfo ( tgtlang );
                    string srcLang = cNativeSrc.DisplayName;
                    string tgtLang = cNativeTgt.DisplayName;

                    string newTgtLang = vConnectionObj.TargetLang;

                    // Norwegian uses a different language ID than TalbeRioTM does.
                    if ( newTgtLang == "no-NO" )
                        newTgtLang = "no";

                    // The memory's languages are culture names such as "en-US", whereas the
                    // project's are numeric IDs, so both sides are turned into CultureInfo before
                    // comparing.
                    System.Globalization.CultureInfo cNewSrc = new System.Globalization.CultureInfo ( vConnectionObj.SourceLang );
                    System.Globalization.CultureInfo cNewTgt = new System.Globalization.CultureInfo ( newTgtLang );

                    // The storage language fields are replaced with display names of the memory's
                    // languages, whether or not they match the project.
                    transStorage.SourceLanguage = cNewSrc.DisplayName;
                    transStorage.TargetLanguage = cNewTgt.DisplayName;

                    if ( ( string.Empty != srcLang ) && ( string.Empty != tgtLang ) )
                    {
                        bool matches = false;
                        // In normal use every culture is reduced to its neutral parent, so "en-US"
                        // matches "en-GB". When cleaning up, a side is reduced only if one of its
                        // two cultures is already neutral, so "en-US" matches "en" but not
                        // "en-GB".
                        if ( !transStorage.CleaningUp )
                        {
                            if ( cNativeSrc.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                cNativeSrc = cNativeSrc.Parent;
                            if ( cNativeTgt.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                cNativeTgt = cNativeTgt.Parent;
                            if ( cNewSrc.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                cNewSrc = cNewSrc.Parent;
                            if ( cNewTgt.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                cNewTgt = cNewTgt.Parent;
                        }//if
                        else
                        {
                            if ( ( cNativeSrc.Parent == System.Globalization.CultureInfo.InvariantCulture ) ||
                                ( cNewSrc.Parent == System.Globalization.CultureInfo.InvariantCulture ) )
                            {
                                if ( cNativeSrc.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                    cNativeSrc = cNativeSrc.Parent;
                                if ( cNewSrc.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                    cNewSrc = cNewSrc.Parent;
                            }//if
                            if ( ( cNativeTgt.Parent == System.Globalization.CultureInfo.InvariantCulture ) ||
                                ( cNewTgt.Parent == System.Globalization.CultureInfo.InvariantCulture ) )
                            {
                                if ( cNativeTgt.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                    cNativeTgt = cNativeTgt.Parent;
                                if ( cNewTgt.Parent != System.Globalization.CultureInfo.InvariantCulture )
                                    cNewTgt = cNewTgt.Parent;
                            }//if		
                        }//else

                        // Both source and target must match; if either differs the connection is
                        // marked as failed even though RunConnect succeeded.
                        matches = cNewTgt.Equals ( cNativeTgt ) && cNewSrc.Equals ( cNativeSrc );

                        if ( !matches )
                        {
                            transStorage.Connected = false;
                            transStorage.ErrorMsg = Strings.msgLanguageMismatch;
                        }//if

                        // Set us up for later authentication in GLTM
                        transStorage.Credentials = vConnectionObj.UserName + ";" + vConnectionObj.Password + ";" +
                            vConnectionObj.TmName + ";" + vConnectionObj.TmUpdatePassword + ";";
                    }//if
                }//try
                catch ( Exception exc )
                {
                    // Any failure while parsing or building cultures, such as an unknown culture
                    // name, ends up as a failed connection carrying the exception message.
                    transStorage.ErrorMsg = exc.Message;
                    transStorage.Connected = false;
                }//catch
            }//if
        }//RunCreateConnectionContext


        /// <summary>
        /// Run creating a new connection.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunCreateNewConnection ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            try
            {
                // Bring up UI for configuration
                TalbeRioDialog connectionDialog1 = new TalbeRioDialog ();
                connectionDialog1.SetCleaningUp ( transStorage.CleaningUp );

                try
                {
                    connectionDialog1.ShowDialog ();
                }//try
                catch ( Exception exc )
                {
                    //Suppress this exception. Prefer silent failure
                    transStorage.Connected = false;
                    return;
                }//catch

                // The dialog builds and connects its own protocol object, which replaces this
                // connector's object and any cached search results or errors it held.
                vConnectionObj = connectionDialog1.vConnectionObj;
                transStorage.Connected = vConnectionObj.ConnectedSuccess;

                // This prefix must stay identical to connectionPrefix so that
                // RunCreateConnectionContext can recognise and strip it later.
                StringBuilder sb = new StringBuilder ( "GenericTM:" + "TalbeRio TM Server v5" + "://" );
                try
                {
                    if ( transStorage.Connected )
                    {
                        sb.Append ( vConnectionObj.ServerName );
                        sb.Append ( ";" );
                        sb.Append ( vConnectionObj.UserName );
                        sb.Append ( ";" );
                        sb.Append ( vConnectionObj.Password );
                        sb.Append ( ";" );
                        sb.Append ( vConnectionObj.TmName );
                        sb.Append ( ";" );
                        sb.Append ( vConnectionObj.TmUpdatePassword );
                        sb.Append ( ";" );
                        sb.Append ( vConnectionObj.SourceLang );
                        sb.Append ( ";" );
                        sb.Append ( vConnectionObj.TargetLang );

                        transStorage.Credentials = vConnectionObj.UserName + ";" + vConnectionObj.Password + ";" +
                            vConnectionObj.TmName + ";" + vConnectionObj.TmUpdatePassword + ";";
                    }//if
                    else
                    {
                        // An empty connection string means the dialog produced no connection; the
                        // check at the end of the method relies on this.
                        sb.Length = 0;
                    }//else
                }//try
                catch ( ArgumentOutOfRangeException exc )
                {
                    transStorage.Connected = false;
                    return;
                }//catch

                transStorage.ConnectionString = sb.ToString ();
                transStorage.TransactType = ReferenceConnectorType.GenericTm;
            }//try
            catch ( Exception exc )
            {
                transStorage.Connected = false;
                return;
            }//catch

            //Signal that we now have a valid connection
            if ( transStorage.ConnectionString.Length > 0 )
            {
                transStorage.Connected = true;
            }//if
        }//RunCreateNewConnection

        #region translations

        /// <summary>
        /// Run getting the fuzzy translation at the specified index.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunGetFuzzyTranslationAtIndex ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            //Index is stored in transStorage.TranslationNumber
            int transNum = transStorage.TranslationNumber;

            //Check for invalid index lookup. Since array was built on the search run, this should never occur, 
            //but is here for easier debugging in the event of a data mismatch
            if ( transNum < 0 || transNum >= vConnectionObj.aSearchResults.Count )
            {
                return;
            }//if

            transStorage.SourceXliff = vConnectionObj.aSearchResults[transNum].SourceXliff;
            transStorage.TargetXliff = vConnectionObj.aSearchResults[transNum].TranslationXliff;
            transStorage.CatalystData = vConnectionObj.aSearchResults[transNum].CatalystData;
            transStorage.SourceText = transStorage.SourceXliff;
            transStorage.TargetText = transStorage.TargetXliff;
            transStorage.PercentageMatch = 100; // GLTM does not support percentage matches

        }//RunGetFuzzyTranslationAtIndex


        /// <summary>
        /// Run getting the fuzzy translations.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunGetFuzzyTranslations ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            vConnectionObj.SearchStr = transStorage.SearchString;
            vConnectionObj.SearchStrXliff = transStorage.SourceXliff;
            vConnectionObj.MinimumPercentage = transStorage.FuzzyThreshold;

            // The search blocks, and the result count is read from aSearchResults once it returns;
            // RunGetFuzzyTranslationAtIndex depends on this list staying in place.
            vConnectionObj.RunSearch ();

            // Set translation count
            transStorage.TranslationCount = vConnectionObj.aSearchResults.Count;
        }//RunGetFuzzyTranslations


        /// <summary>
        /// Run getting the number of reference mediums in the current connection
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunGetReferenceCount ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            // This distinction is not supported on GLTM.
            transStorage.TmCount = 1;
        }//RunGetReferenceCount


        /// <summary>
        /// Run getting the names of all mediums in the current connection
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunGetReferenceNames ( ref ReferenceConnectorTransactionStorage transStorage )
        {
        }//RunGetReferenceNames


        /// <summary>
        /// Run getting the only translation.
        /// </summary>
        /// <param name="transStorage">Current connector storage data</param>
        public void RunGetSingleTranslation ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            vConnectionObj.SearchStr = transStorage.SearchString;
            vConnectionObj.SearchStrXliff = transStorage.SourceXliff;

            vConnectionObj.RunSearch ();

            // Set translation count
            transStorage.TranslationCount = vConnectionObj.aSearchResults.Count;

            // If no results, return
            if ( vConnectionObj.aSearchResults.Count == 0 )
                return;

            // Only the first result is returned; CatalystData is left unchanged, unlike the fuzzy
            // lookups.
            transStorage.SourceXliff = vConnectionObj.aSearchResults[0].SourceXliff;
            transStorage.TargetXliff = vConnectionObj.aSearchResults[0].TranslationXliff;
            transStorage.SourceText = transStorage.SourceXliff;
            transStorage.TargetText = transStorage.TargetXliff;
            transStorage.PercentageMatch = 100; //ALWAYS 100% because GLTM does not support percentage matches

        }//RunGetSingleTranslation

        #endregion //translations

        #region plugin configuration options

        public void Configure ()
        {
        }

        #endregion

        #region errors

        public void HasErrors ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            transStorage.HasErrors = vConnectionObj.HasErrors ();
        }//HasErrors


        public void GetErrorCount ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            transStorage.ErrorCount = vConnectionObj.GetErrorCount ();
        }//GetErrorCount


        public void GetError ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            // SourceSegmentNumber serves as the error index here, not as a segment number.
            ReferenceConnectorTransactionStorage err = vConnectionObj.GetError ( transStorage.SourceSegmentNumber );

            // The caller's storage object is swapped for the error entry as a whole, so fields set
            // earlier on it are gone.
            transStorage = err;
        }//GetError


        public void ClearErrors ( ref ReferenceConnectorTransactionStorage transStorage )
        {
            vConnectionObj.ClearErrors ();
        }//ClearErrors

        #endregion

        #endregion

        #region Member Data

        /// <summary>
        /// Reference connection object that handles all TalbeRio connections
        /// </summary>
        private TalbeRioTMV5Protocol vConnectionObj = new TalbeRioTMV5Protocol ();

        /// <summary>
        /// Connection prefix identifying the connection type
        /// </summary>
        private string connectionPrefix = "GenericTM:" + "TalbeRio TM Server v5" + "://";

        #endregion


    }

}
