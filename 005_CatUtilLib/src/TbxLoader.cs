/*
 * Loads a TBX term base file into a grid of rows by language columns and exposes it through
 * COM-visible getters. Load reads the raw text, empties the first XCSContent paragraph, parses the
 * XML, collects the language codes from the lang attributes of langSet (or langSec) elements, and
 * sizes the grid by summing a per-entry row count. PopulateTBXTermList then fills rows entry by
 * entry. Entries with at most one term per language take one row through AddTermEntry and
 * GetTbxString. Entries with synonyms take a block of cross-paired rows through AddSynonymEntry,
 * GetTbxSynonyms and PopulateGlossarySynonyms. Each cell holds the term text, optionally followed
 * by the context flag and '<#>key<@>value' metadata pairs, and the getters read the fields that
 * Load set, so they depend on a prior Load.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Globalization;

namespace CatUtilLib
{
    /// <summary>
    /// Visible to COM; the public getters hand results back through ref parameters, and the
    /// instance keeps its languages and term grid between a Load and the getter calls that follow
    /// it.
    /// </summary>
    [ComVisible(true)]
    public class TbxLoader : ITbxLoaderInterface1
    {
        /// <summary>
        /// array containing the list of languages present in this file, 1 entry per language
        /// </summary>
        private string[] tbxLanguages;
        /// <summary>
        /// an array containing the hash value of the contents of the tbxLanguages array
        /// </summary>
        private int[] tbxLanguageHashes;
        /// <summary>
        /// the main 2D array of terms that contains all translatable terms from the TBX, and their translation in each present language.
        /// </summary>
        private string[,] termList;
        /// <summary>
        /// Next free row of termList. AddTermEntry advances it by one per entry and
        /// PopulateGlossarySynonyms by the entry's row count, which is the same per-entry count
        /// that Load summed to size the grid.
        /// </summary>
        private int indexTermList;
        /// <summary>
        /// Fixed culture used for most lowercasing of language codes and element names, so the
        /// stored language list and the names compared against the hash fields do not vary with the
        /// thread's current culture.
        /// </summary>
        private CultureInfo CultureInformation = new CultureInfo("en-IE");
        #region Hash Values
        /// <summary>
        /// Names are matched by comparing these hashes with the hash of a node's local name; the
        /// hashes are computed in the same process as the names they are compared with, so equal
        /// strings always give equal values.
        /// </summary>
        private int _xmlLangHash = "lang".GetHashCode();

        private int _langSecHash = "langSec".GetHashCode();

        private int _langSetHash = "langSet".GetHashCode();

        private int _termEntryHash = "termEntry".GetHashCode();

        private int _conceptEntryHash = "conceptEntry".GetHashCode();

        private int _noteHash = "note".GetHashCode();

        private int _descripHash = "descrip".GetHashCode();

        private int _typeHash = "type".GetHashCode();

        /// <summary>
        /// tig, ntig and termsec are the three child kinds that PopulateSynonymCountArray counts as
        /// one term each, and that GetTbxString and GetTbxSynonyms read terms from.
        /// </summary>
        private int _tigHash = "tig".GetHashCode();

        private int _termHash = "term".GetHashCode();

        /// <summary>
        /// Most lookups lowercase the local name before hashing, which is why multiword names such
        /// as descripNote are written here in lowercase.
        /// </summary>
        private int _descripNoteHash = "descripnote".GetHashCode();

        private int _termNoteHash = "termnote".GetHashCode();

        /// <summary>
        /// Used for id attributes on term elements, both inside termSec and directly under an
        /// entry, where the id value becomes a metadata key.
        /// </summary>
        private int _idHash = "id".GetHashCode();

        /// <summary>
        /// descripgrp wraps further descrip, descripNote, termNote and note elements, which are
        /// read one level down with the same key rules.
        /// </summary>
        private int _descripGrpHash = "descripgrp".GetHashCode();

        private int _nTigHash = "ntig".GetHashCode();

        /// <summary>
        /// termgrp inside an ntig holds the term itself plus metadata that belongs to that term
        /// group.
        /// </summary>
        private int _termGrpHash = "termgrp".GetHashCode();

        private int _termSecHash = "termsec".GetHashCode();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TbxLoader"/> class.
        /// </summary>
        public TbxLoader()
        {
            indexTermList = 0;
        }
        /// <summary>
        /// Determines whether the specified term has been marked as Blacklisted in the Term Base, using its ReliabilityCode or Term Status.
        /// </summary>
        /// <param name="szTerm">The sz term.</param>
        /// <returns>
        ///   <c>true</c> if the specified term has been marked as Blacklisted; otherwise, <c>false</c>.
        /// </returns>
        private bool IsBlacklistedTerm(string szTerm)
        {
            string _term = szTerm;
            // Spaces are removed and case is folded, so metadata such as '<#>Term
            // Status<@>Blacklisted' becomes '<#>termstatus<@>blacklisted' and matches the test
            // below.
            _term = _term.Replace(" ", "").ToLower();
            // The markers take the '<#>key<@>value' form that GetTbxString and GetTbxSynonyms
            // append, e.g. <termNote type="termStatus">blacklisted</termNote> gives
            // '<#>termStatus<@>blacklisted', which after folding is found here.
            if (_term.Contains("<#>reliabilitycode<@>1")||_term.Contains("<#>termstatus<@>blacklisted"))
                return true;
            return false;
        }
        /// <summary>
        /// Fixes the term group issue.
        /// </summary>
        /// <param name="szTBXInput">The sz TBX input.</param>
        /// <returns>System.String.</returns>
        private string FixTermGroupIssue(string szTBXInput)
        {
            // Text without the marker is returned untouched, so the scan below only runs for files
            // that contain it somewhere.
            if (!szTBXInput.Contains("XCSContent"))
                return szTBXInput;
            string szInput = szTBXInput;
            // The search is textual, so every tag whose name begins with p is examined, not only p
            // elements.
            int indexOfStart=szInput.IndexOf("<p");
            while(-1!=indexOfStart)
            {
                // szPTag runs from '<p' up to but not including the next '>', i.e. the tag name
                // and its attributes.
                var indexOfClose=szInput.IndexOf(">", indexOfStart + 1);
                if(-1!= indexOfClose)
                {
                    string szPTag=szInput.Substring(indexOfStart, indexOfClose - indexOfStart);
                    // Only a p tag whose own text contains XCSContent has its content removed;
                    // other tags are passed over.
                    if (szPTag.IndexOf("XCSContent")!=-1)
                    {
                        // The first '</p>' after the tag is taken as its end; nested p elements
                        // are not counted, so the cut stops at the first closing tag.
                        int indexOfEnd = szInput.IndexOf("</p>", indexOfStart + 1);
                        if(-1!=indexOfEnd)
                        {
                            // Removes everything between '>' and '</p>', e.g. '<p
                            // class="XCSContent">abc</p>' becomes '<p class="XCSContent"></p>';
                            // the break means only the first such element is emptied.
                            szInput=szInput.Remove(indexOfClose+1, indexOfEnd-indexOfClose-1);
                            break;
                        }
                    }
                    
                }
                // The search resumes one character after the previous start, so a '<p' with no
                // closing '>' is simply skipped.
                indexOfStart = szInput.IndexOf("<p",indexOfStart+1);
            }
            return szInput;
        }
        /// <summary>
        /// Rebuilds the language list and term grid from the file and returns false if reading,
        /// parsing or filling throws, with the exception swallowed. A failure before the new fields
        /// are assigned leaves those from an earlier Load in place.
        /// </summary>
        public bool Load(string fileName)
        {
            try
            {
                // A set, so a language appearing in many langSets is listed once; the order of the
                // array made from it becomes the column order of termList.
                HashSet<string> tbxLanguageList = new HashSet<string>();
                string szTBXDoc = System.IO.File.ReadAllText(fileName);
                // Runs on the raw text before parsing, so the removed paragraph content never
                // reaches the XML tree.
                szTBXDoc = FixTermGroupIssue(szTBXDoc);

                XDocument tbxDoc = XDocument.Parse(szTBXDoc);
                int numOfTIGTranslations = 0;
                XElement tbxRootNode = tbxDoc.Root;
                // All lookups use the root element's namespace, so elements in another namespace
                // are not found.
                XNamespace tbxNamespace = tbxDoc.Root.Name.Namespace;

                // langSet is tried first; langSec is read only when the document has no langSet at
                // all.
                var languageSetNodes = tbxRootNode.Descendants(tbxNamespace + "langSet");
                if (0==languageSetNodes.Count())
                {
                    languageSetNodes = tbxRootNode.Descendants(tbxNamespace + "langSec");
                }
                foreach (var linguisticSetNode in languageSetNodes)
                {
                    foreach (var attribute in linguisticSetNode.Attributes())
                    {
                        // Matches any attribute whose local name is lang, which includes xml:lang.
                        if (attribute.Name.LocalName.GetHashCode() == _xmlLangHash)
                        {
                            // Lowercased with the fixed culture, e.g. 'EN-US' and 'en-US' collapse
                            // into one entry 'en-us'.
                            tbxLanguageList.Add(attribute.Value.ToLower(CultureInformation));
                        }
                    }
                }

                tbxLanguages = tbxLanguageList.ToArray();
                // One hash per column in the same order as tbxLanguages; every later language
                // lookup compares attribute values against these hashes.
                tbxLanguageHashes = new int[tbxLanguageList.Count()];
                // Scratch array reused for every entry; PopulateSynonymCountArray zeros it before
                // each count.
                int[] languageHashes = new int[tbxLanguages.Length];
                for (int i =0; i < tbxLanguages.Length;i++)
                {
                    tbxLanguageHashes[i] = tbxLanguages[i].GetHashCode();
                }
                // Same fallback as for languages: conceptEntry is read only when there is no
                // termEntry.
                var termEntryNodes = tbxRootNode.Descendants(tbxNamespace + "termEntry");
                if (0 == termEntryNodes.Count())
                {
                    termEntryNodes = tbxRootNode.Descendants(tbxNamespace + "conceptEntry");
                }


                // The counting loop and PopulateTBXTermList walk the same entries in the same
                // order, because the tree is not changed between the two passes.
                var termNodes = termEntryNodes.ToArray();


                foreach (var item in termNodes)
                {
                    // Per-language term counts for this entry, then the rows it will occupy; e.g.
                    // counts [2,3] add 6 rows, while counts [1,1] add 1.
                    PopulateSynonymCountArray(item, ref languageHashes);
                    numOfTIGTranslations += TermEntryTranslationCount(languageHashes);
                }

                // The grid is allocated with exactly the summed row count, so the fill methods
                // must advance indexTermList by the same per-entry counts used here.
                if (!PopulateTBXTermList(termEntryNodes, numOfTIGTranslations))
                    return false;
            }

            catch (Exception)
            {
                // Any exception, such as a missing file or malformed XML, ends here as false.
                return false;
            }
            return true;
        }

        /// <summary>A sample method that iterates through termEntry nodes, populate
        /// source and target terms and return true on success.
        /// </summary>
        /// <returns>A bool value</returns>
        private bool PopulateTBXTermList(IEnumerable<XElement> termEntryNodes, int tigCount)
        {
            // An exception during allocation or filling returns false; rows written before it stay
            // in termList.
            try
            {
                // Rows run across all entries in document order, from the first row of the new
                // array.
                termList = new string[tigCount, tbxLanguages.Length];
                indexTermList = 0;
                foreach (XElement termEntryNode in termEntryNodes.ToArray())
                {
                    // All child elements of the entry, not only langSets; entry-level note and
                    // descrip elements are read as metadata by the add methods.
                    var langSetNodes = termEntryNode.Elements();
                    // A fresh count array per entry, with one slot per language as
                    // PopulateSynonymCountArray expects.
                    int[] numOfTranslationsPerLang = new int[tbxLanguages.Length];
                    PopulateSynonymCountArray(termEntryNode, ref numOfTranslationsPerLang);
                    int maxSynCount = maxTranslationCount(numOfTranslationsPerLang);
                    // An entry with at most one term per language fills a single row; a larger
                    // maximum uses the cross-paired block. All-zero counts give a maximum of 0 and
                    // also go to AddSynonymEntry, which then builds one row because
                    // TermEntryTranslationCount returns 1.
                    if (1 == maxSynCount)
                        AddTermEntry(langSetNodes);
                    else
                        AddSynonymEntry(langSetNodes, numOfTranslationsPerLang, maxSynCount);
                }
            }
            catch (Exception exc)
            {
                exc.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one row at indexTermList: each child whose attribute value names a language puts
        /// its GetTbxString term into that language's column. Entry metadata accumulates in
        /// szMetaData in child order, so a note or descrip before a langSet is attached to it and
        /// to every later langSet, while one after it is not.
        /// </summary>
        private void AddTermEntry(IEnumerable<XElement> langSetNodes)
        {
            string szMetaData = "";
            string szFlag = "**CATALYST_CONTEXT_FLAG**";
            foreach (var langSetNode in langSetNodes.ToArray())
            {
                var attribs = langSetNode.Attributes().ToArray(); 
                // Hash of the element's lowercased local name, used to recognise note and descrip
                // elements at entry level.
                int _attributeHash = langSetNode.Name.LocalName.ToLower().GetHashCode();
                if (_attributeHash == _noteHash)
                {
                    // XName.ToString includes the namespace in braces when there is one, e.g.
                    // '{ns}note', so the key may differ from the bare local name.
                    szMetaData += "<#>" + langSetNode.Name?.ToString()+"<@>"+langSetNode.Value;
                }
                foreach (var attribute in attribs)
                {
                    // Every attribute value is tested as a language code, whatever the attribute's
                    // name.
                    int langTermHash = attribute.Value.ToLower(CultureInformation).GetHashCode();
                    int _attributeInnerHash = attribute.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                    // A descrip with a type attribute adds '<#>type value<@>descrip text' to the
                    // entry metadata.
                    if ((_attributeHash == _descripHash) && _attributeInnerHash == _typeHash)
                    {
                        szMetaData += "<#>" + attribute.Value + "<@>" + langSetNode.Value;
                    }
                    
                    // Column index that moves in step with the position in tbxLanguageHashes while
                    // the loop searches for the matching language.
                    int langHashIndex = 0;
                    foreach (var item in tbxLanguageHashes)
                    {
                        if (item == langTermHash)
                        {
                            string targetTerm = "";
                            // GetTbxString reads the term from tig, ntig or termSec children;
                            // metadata placed directly under the langSet is not read there.
                            GetTbxString(langSetNode, ref targetTerm);
                            // The blacklist test sees only term-level metadata, because entry
                            // metadata is appended afterwards; a skipped term leaves its cell
                            // null.
                            if (string.IsNullOrEmpty(targetTerm)||IsBlacklistedTerm(targetTerm))
                                continue;
                            // With an existing flag, entry metadata goes right after it, e.g. 'T'
                            // + flag + '<#>a<@>b' with entry metadata '<#>n<@>x' becomes 'T' +
                            // flag + '<#>n<@>x<#>a<@>b'; without one, the flag and metadata are
                            // appended.
                            if ("" != szMetaData)
                            {
                                if (targetTerm.Contains(szFlag))
                                    targetTerm = targetTerm.Replace(szFlag, szFlag + szMetaData);
                                else
                                    targetTerm = targetTerm + szFlag + szMetaData;
                            }
                            // A later child naming the same language overwrites this cell.
                            termList[indexTermList, langHashIndex] = targetTerm;
                            break;
                        }
                        langHashIndex++;
                    }
                }
            }
            // One row per entry, matching the 1 that TermEntryTranslationCount gives when no
            // language has more than one term.
            indexTermList++;
        }

        /// <summary>
        /// Returns through tmText the term of one langSet, followed by the context flag and
        /// '&lt;#&gt;key&lt;@&gt;value' pairs when metadata is present. Children are read in order
        /// and each tig, ntig or termSec holding a term overwrites tmText; an exception is
        /// swallowed and leaves whatever was built so far.
        /// </summary>
        private void GetTbxString(XElement langSetNode, ref string tmText)
        {
            string szFlag = "**CATALYST_CONTEXT_FLAG**";
            // Reset so an empty string comes back when no term is found.
            tmText = "";
            try
            {
                var termNoteNodes = langSetNode.Elements();
                foreach (var tigNode in termNoteNodes)
                {
                    // tig: the term sits directly inside, beside descrip, descripNote, termNote,
                    // note or descripGrp siblings.
                    if (_tigHash == tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                    {
                        var tigElementNodes = tigNode.Elements();
                        string szTermMetadata = "";
                        foreach (var tigElementNode in tigElementNodes)
                        {
                            if (_termHash == tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                            {
                                tmText = tigElementNode.Value;                              
                            }
                            else
                            {
                                int _localElementHash = tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                // Only a type attribute turns one of these into a key, e.g.
                                // <descrip type="context">text</descrip> yields
                                // '<#>context<@>text'; without a type the element adds nothing.
                                if (_localElementHash == _descripHash|| _localElementHash == _descripNoteHash || _localElementHash == _termNoteHash)
                                {
                                    var localAttributes = tigElementNode.Attributes();
                                    foreach (var localAttribute in localAttributes)
                                    {
                                        if (_typeHash==localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                                        {
                                            szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                        }
                                    }
                                }
                                else if(_localElementHash == _noteHash)
                                {
                                    // A note has no type, so its full element name serves as key
                                    // and its text as value.
                                    szTermMetadata += "<#>" + tigElementNode.Name?.ToString() + "<@>" + tigElementNode.Value;
                                }
                                else if(_localElementHash == _descripGrpHash)
                                {
                                    // descripGrp is read one level deep; its descrip-like and note
                                    // children use the same key rules as above.
                                    var localElementNodes = tigElementNode.Elements();
                                    foreach (var localElementNode in localElementNodes)
                                    {
                                        int _localElementNodeHash = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                        if (_localElementNodeHash == _descripHash || _localElementNodeHash == _descripNoteHash || _localElementNodeHash == _termNoteHash)
                                        {
                                            var localAttributes = localElementNode.Attributes();
                                            foreach (var localAttribute in localAttributes)
                                            {
                                                if (_typeHash == localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                                                {
                                                    szTermMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                }
                                            }
                                        }
                                        else if (_localElementNodeHash == _noteHash)
                                        {
                                            szTermMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                        }
                                    }
                                }
                            }
                        }
                        // The flag is added only when there is both a term and metadata, so a term
                        // with no metadata stays plain.
                        if (tmText.Length > 0 && szTermMetadata.Length > 0)
                            tmText = tmText + szFlag + szTermMetadata;
                    }
                    else if (_nTigHash == tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                    {
                        // ntig: the term sits in termGrp; ntig-level children go into
                        // szTermMetadata and termGrp-level children into szTermGroupMetadata.
                        var tigElementNodes = tigNode.Elements();
                        string szTermMetadata = "";
                        foreach (var tigElementNode in tigElementNodes)
                        {
                            if (_termGrpHash == tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                            {
                                var termGrpNodes = tigElementNode.Elements();
                                string szTermGroupMetadata = "";
                                foreach (var termGrpNode in termGrpNodes)
                                {
                                    int _nodeHash = termGrpNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                    if (_termHash == _nodeHash)
                                    {
                                        tmText = termGrpNode.Value;
                                    }
                                    else 
                                    {
                                        
                                        if (_nodeHash == _descripHash || _nodeHash == _descripNoteHash || _nodeHash == _termNoteHash)
                                        {
                                            var localAttributes = termGrpNode.Attributes();
                                            foreach (var localAttribute in localAttributes)
                                            {
                                                if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                {
                                                    szTermGroupMetadata += "<#>" + localAttribute.Value + "<@>" + termGrpNode.Value;
                                                }
                                            }
                                        }
                                        else if (_nodeHash == _noteHash)
                                        {
                                            szTermGroupMetadata += "<#>" + termGrpNode.Name?.ToString() + "<@>" + termGrpNode.Value;
                                        }
                                        else if (_nodeHash == _descripGrpHash)
                                        {
                                            var localElementNodes = termGrpNode.Elements();
                                            foreach (var localElementNode in localElementNodes)
                                            {
                                                int _localNodeHash = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                                if (_localNodeHash == _descripHash || _localNodeHash == _descripNoteHash || _localNodeHash == _termNoteHash)
                                                {
                                                    var localAttributes = localElementNode.Attributes();
                                                    foreach (var localAttribute in localAttributes)
                                                    {
                                                        if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                        {
                                                            szTermGroupMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                        }
                                                    }
                                                }
                                                else if (_localNodeHash == _noteHash)
                                                {
                                                    szTermGroupMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                                }
                                            }
                                        }
                                    }
                                }
                                // The flag is added here only when the termGrp itself has
                                // metadata; szTermMetadata then holds only the ntig-level metadata
                                // read before this termGrp.
                                if (tmText.Length > 0 && szTermGroupMetadata.Length > 0)
                                    tmText = tmText + szFlag + szTermMetadata + szTermGroupMetadata;
                            }
                            else
                            {
                                if (tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _descripHash || tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _descripNoteHash || tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _termNoteHash)
                                {
                                    var localAttributes = tigElementNode.Attributes();
                                    foreach (var localAttribute in localAttributes)
                                    {
                                        if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                        {
                                            szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                        }
                                    }
                                }
                                else if (tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _noteHash)
                                {
                                    szTermMetadata += "<#>" + tigElementNode.Name?.ToString() + "<@>" + tigElementNode.Value;
                                }
                                else if (tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _descripGrpHash)
                                {
                                    var localElementNodes = tigElementNode.Elements();
                                    foreach (var localElementNode in localElementNodes)
                                    {
                                        int _localNodeHash = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                        if (_localNodeHash == _descripHash || _localNodeHash == _descripNoteHash || _localNodeHash == _termNoteHash)
                                        {
                                            var localAttributes = localElementNode.Attributes();
                                            foreach (var localAttribute in localAttributes)
                                            {
                                                if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                {
                                                    szTermMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                }
                                            }
                                        }
                                        else if (_localNodeHash == _noteHash)
                                        {
                                            szTermMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                        }
                                    }
                                }
                            }
                        }
                        // Splices all ntig-level metadata right after the flag; when the term has
                        // no flag, Replace finds nothing and that metadata is not added.
                        if (tmText.Length > 0)
                            tmText = tmText.Replace(szFlag, szFlag+ szTermMetadata);
                    }
                    else if(_termSecHash== tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                    {
                        // termSec: term, descrip-like, note and descripGrp children are read
                        // directly, without a termGrp level.
                        var tigElementNodes = tigNode.Elements();
                        string szTermMetadata = "";
                        foreach (var tigElementNode in tigElementNodes)
                        {
                            int _nodeHash = tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                            if(_termHash == _nodeHash)
                            {
                                tmText = tigElementNode.Value;
                                var localAttributes = tigElementNode.Attributes();
                                foreach (var localAttribute in localAttributes)
                                {
                                    // An id attribute on the term becomes a key with the term text
                                    // as value, e.g. id="t1" on 'cat' gives '<#>t1<@>cat'.
                                    if(localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode()==_idHash)
                                    {
                                        szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                    }
                                }
                            }
                            else if (_nodeHash == _descripHash || _nodeHash == _descripNoteHash || _nodeHash == _termNoteHash)
                            {
                                var localAttributes = tigElementNode.Attributes();
                                foreach (var localAttribute in localAttributes)
                                {
                                    // Int32.GetHashCode returns the value itself, so hashing twice
                                    // compares the same number as the single hash used elsewhere.
                                    if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode().GetHashCode() == _typeHash)
                                    {
                                        szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                    }
                                }
                            }
                            else if (_nodeHash == _noteHash)
                            {
                                szTermMetadata += "<#>" + tigElementNode.Name?.ToString() + "<@>" + tigElementNode.Value;
                            }
                            else if (_nodeHash == _descripGrpHash)
                            {
                                var localElementNodes = tigElementNode.Elements();
                                foreach (var localElementNode in localElementNodes)
                                {
                                    int _localNodeHash = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                    if (_localNodeHash == _descripHash || _localNodeHash == _descripNoteHash || _localNodeHash == _termNoteHash)
                                    {
                                        var localAttributes = localElementNode.Attributes();
                                        foreach (var localAttribute in localAttributes)
                                        {
                                            if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                            {
                                                szTermMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                            }
                                        }
                                    }
                                    else if (_localNodeHash == _noteHash)
                                    {
                                        szTermMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                    }
                                }
                            }
                        }
                        // As for tig, the flag is added only when the termSec produced metadata.
                        if (tmText.Length > 0 && szTermMetadata.Length > 0)
                            tmText = tmText + szFlag + szTermMetadata;
                    }

                }

            }
            catch (Exception exc)
            {
                // Any exception ends the read of this langSet; callers then test tmText only for
                // emptiness.
                exc.ToString();
            }
        }

        /// <summary>
        /// Gets the number of term rows loaded from this Term Base.
        /// </summary>
        /// <param name="langCount">The number of term rows.</param>
        public void GetPairsCount(ref int langCount)
        {
            // Rows allocated by Load, i.e. the summed row count, including rows whose cells were
            // left null by skipped terms; termList is null until a Load reaches the allocation,
            // and this call then throws.
            langCount = termList.GetLength(0); // number of rows               
        }
        /// <summary>
        /// Gets the number of languages present in this Term Base.
        /// </summary>
        /// <param name="langCount">The language count.</param>
        public void GetLanguageCount(ref int langCount)
        {
            // Needs a Load that got past parsing; before that tbxLanguages is null.
            langCount = tbxLanguages.Length;
        }
        /// <summary>
        /// Gets the array of languages present in this Term Base.
        /// </summary>
        /// <param name="languageList">The language list.</param>
        public void GetTbxLanguages(ref string[] languageList)
        {
            // Copies into a new array, so later changes to the caller's array do not reach the
            // stored list; positions match the columns returned by GetTbxTerms.
            int index = 0;
            languageList = new string[tbxLanguages.Length];
            foreach (var item in tbxLanguages)
            {
                languageList[index] = item;
                index++;
            }
        }
        /// <summary>
        /// Gets the terms of the given row, one entry per language.
        /// </summary>
        /// <param name="termIndex">The row index.</param>
        /// <param name="transTermList">The terms of the row.</param>
        /// <returns>A bool result.</returns>
        public bool GetTbxTerms(int termIndex, ref string[] transTermList)
        {
            // A new array with one cell per language for every call; languages without a term in
            // that row give null, and an out-of-range termIndex throws from the array access
            // rather than returning false.
            transTermList= new string[tbxLanguages.Length];
            for (int i = 0; i < tbxLanguages.Length; ++i)
            {
                transTermList[i] = termList[termIndex, i];
            }
            return true;
        }
        /// <summary>
        /// Builds a block of rows pairing every term of the first language with the terms of the
        /// others, then hands it to PopulateGlossarySynonyms. The block has
        /// TermEntryTranslationCount rows, e.g. counts [2,3] give 6 rows.
        /// </summary>
        private void AddSynonymEntry(IEnumerable<XElement> langSetNodes, int[] numOfTranslationsPerLang, int maxTranslationCount)
        {
            // bFoundLanguage is cleared only for children without attributes, but langpos is reset
            // for each child, so the test below still needs a language match in the current child.
            bool bFoundLanguage = false;
            int langPairAddedCount = 0;
            int numOfTranslationCount = TermEntryTranslationCount(numOfTranslationsPerLang);
            string[,] termEntrySynonyms = new string[numOfTranslationCount, tbxLanguages.Length];
            
            // Entry metadata accumulates in child order, as in AddTermEntry, and is attached to
            // every synonym of later langSets.
            string szMetaData = "";
            string szFlag = "**CATALYST_CONTEXT_FLAG**";
            
            foreach (var langSetNode in langSetNodes.ToArray())
            {

                int langpos = -1;
                var attribs = langSetNode.Attributes();
                int _langSetNodeHash = langSetNode.Name.LocalName.ToLower().GetHashCode();
                if (_langSetNodeHash == _noteHash)
                {
                    szMetaData += "<#>" + langSetNode.Name?.ToString() + "<@>" + langSetNode.Value;
                }


                if (0 == attribs.Count())
                    bFoundLanguage = false;
                foreach (var attr in attribs)
                {
                    int _attributeHash = attr.Name.LocalName.ToLower(CultureInformation).GetHashCode();

                    // Besides descrip with type, an id on a term element directly under the entry
                    // is also recorded as entry metadata.
                    if ((_langSetNodeHash == _descripHash && _typeHash == _attributeHash) || (_langSetNodeHash == _termHash && _idHash == _attributeHash))
                    {
                        szMetaData += "<#>" + attr.Value + "<@>" + langSetNode.Value;
                    }

                    // Any attribute whose lowercased value equals a language code selects the
                    // column; with several, the last match wins.
                    int langHash = attr.Value.ToLower().GetHashCode();
                    for (int i = 0; i < tbxLanguageHashes.Length; i++)
                    {
                        if (langHash == tbxLanguageHashes[i])
                        {
                            bFoundLanguage = true;
                            langpos = i; //store position of translation
                            break;
                        }
                    }
                }

                if (bFoundLanguage && -1 < langpos)
                {
                    // Sized by PopulateSynonymCountArray's count of tig, ntig and termSec children
                    // for this language, which GetTbxSynonyms fills in order.
                    string[] transTerms = new string[numOfTranslationsPerLang[langpos]];
                    foreach (var attribute in attribs)
                    {
                        var attrHash = attribute.Value.ToLower(CultureInformation).GetHashCode();
                        for(int lang=0;lang< tbxLanguageHashes.Length;lang++)
                        {
                            if (tbxLanguageHashes[lang] == attrHash)
                            {
                                // Slots for children without a term stay null and are skipped
                                // below.
                                GetTbxSynonyms(langSetNode, ref transTerms);
                                for (int t = 0; t < transTerms.Length; t++)
                                {
                                    string transTerm = transTerms[t];
                                    // As in AddTermEntry, the blacklist test runs before entry
                                    // metadata is appended, so only term-level markers exclude a
                                    // synonym.
                                    if (string.IsNullOrEmpty(transTerm)||IsBlacklistedTerm(transTerm))
                                        continue;
                                    if("" != szMetaData)
                                    {
                                        if (transTerm.Contains(szFlag))
                                            transTerm = transTerm.Replace(szFlag, szFlag + szMetaData);
                                        else
                                            transTerm = transTerm + szFlag + szMetaData;
                                    }
                                    // Spreads this synonym over the block's rows; the two branches
                                    // below together produce every pairing of first-language and
                                    // other-language terms.
                                    for (int r = 0; r < termEntrySynonyms.GetLength(0); r++)
                                    {
                                        // Column 0, the first language in tbxLanguages, is split
                                        // into equal runs: synonym t writes every row from
                                        // t*rows/n on, and later synonyms overwrite the tail. With
                                        // 6 rows and 2 synonyms, t=0 writes rows 0-5 and t=1 rows
                                        // 3-5, leaving A A A B B B; a skipped synonym leaves the
                                        // previous one in its run.
                                        if (0 == lang)// Source Language -> So we have to force Catalyst to behave
                                        {
                                            if (r >= (t * termEntrySynonyms.GetLength(0) / transTerms.Length))
                                            {
                                                termEntrySynonyms[r, lang] = transTerm;
                                            }
                                        }
                                        else if (t == r % transTerms.Length)
                                        {
                                            // Takes the first empty cell at or after r, so an
                                            // earlier write in this column is kept; one cell is
                                            // filled per qualifying r.
                                            for (int rIndex = r; rIndex < termEntrySynonyms.GetLength(0); rIndex++)
                                            {
                                                if (string.IsNullOrEmpty(termEntrySynonyms[rIndex, lang]))
                                                {
                                                    termEntrySynonyms[rIndex, lang] = transTerm;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                    langPairAddedCount++;
                }
            }
            // Copies the block into termList and advances indexTermList by its row count.
            PopulateGlossarySynonyms(termEntrySynonyms, numOfTranslationsPerLang);
        }

        /// <summary>
        /// Copies the synonym block into termList starting at indexTermList, one column per
        /// language.
        /// </summary>
        private void PopulateGlossarySynonyms(string[,] termEntrySynonyms, int[] numOfSynonymsPerLang)
        {
            try
            {
                int iTermEntrySynonymRows = termEntrySynonyms.GetLength(0);
                for (int i = 0; i < iTermEntrySynonymRows; i++)
                {
                    for (int j = 0; j < numOfSynonymsPerLang.Length; j++)
                    {
                        // An out-of-range write ends the copy in the catch, keeping the rows
                        // copied so far.
                        termList[indexTermList + i, j] = termEntrySynonyms[i, j];
                    }
                }
            }
            catch (Exception exc)
            {
                exc.ToString();
            }
            // The counter moves by TermEntryTranslationCount even after a failed copy; that equals
            // the block's row count and the count Load added for this entry, so the next entry
            // starts on its own rows.
            indexTermList = indexTermList + TermEntryTranslationCount(numOfSynonymsPerLang);
        }

        /// <summary>
        /// Like GetTbxString, but each tig, each termGrp inside an ntig and each termSec that holds
        /// a term fills the next slot of transTerms in document order. An exception ends the scan
        /// quietly, keeping the slots filled so far.
        /// </summary>
        private void GetTbxSynonyms(XElement langSetNode, ref string[] transTerms)
        {
            try
            {
                string szFlag = "**CATALYST_CONTEXT_FLAG**";
                string tbxTranslatedMatchedPair = "";
                int transNum = 0;

                    var tigNodes = langSetNode.Elements();
                        foreach (var tigNode in tigNodes)
                            {
                                if (_tigHash== tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                                {                                    
                                    var tigElementNodes = tigNode.Elements();
                                    string szTermMetadata="";
                                    foreach (var tigElementNode in tigElementNodes)
                                    {
                                        int _nodeHash = tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                        if (_termHash == _nodeHash)                                        
                                            tbxTranslatedMatchedPair = tigElementNode.Value;                                        
                                        else
                                        {
                                            if(_nodeHash == _descripHash|| _nodeHash == _descripNoteHash || _nodeHash == _termNoteHash)
                                            {
                                                var localAttributes = tigElementNode.Attributes();
                                                foreach (var localAttribute in localAttributes)
                                                {
                                                    if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                    {
                                                        szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                                    }
                                                }
                                            }
                                            else if (_nodeHash == _noteHash)
                                                szTermMetadata += "<#>"+tigElementNode.Name?.ToString()+"<@>"+tigElementNode.Value;
                                            else if (_nodeHash == _descripGrpHash)
                                            {
                                                var localElementNodes = tigElementNode.Elements();
                                                foreach (var localElementNode in localElementNodes)
                                                {
                                                    int _nodeHashLocal = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                                    if (_nodeHashLocal == _descripHash || _nodeHashLocal == _descripNoteHash || _nodeHashLocal == _termNoteHash)
                                                    {
                                                        var localAttributes = localElementNode.Attributes();
                                                        foreach (var localAttribute in localAttributes)
                                                        {
                                                            if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                            {
                                                                szTermMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                            }
                                                        }
                                                    }
                                                    else if (_nodeHashLocal == _noteHash)
                                                    {
                                                        szTermMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // A tig fills a slot only when it has a term; the flag is
                                    // added only when the tig has metadata.
                                    if(tbxTranslatedMatchedPair.Length>0)
                                    {
                                        if (szTermMetadata.Length > 0)
                                            tbxTranslatedMatchedPair = tbxTranslatedMatchedPair + szFlag + szTermMetadata;                                        
                                        transTerms[transNum] = tbxTranslatedMatchedPair;
                                        transNum++;
                                    }
                                }
                                else if (_nTigHash == tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                                {
                                    var tigElementNodes = tigNode.Elements();
                                    string szTermMetadata = "";
                                    foreach (var tigElementNode in tigElementNodes)
                                    {
                                        int _nodehash = tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                        // Each termGrp with a term fills the next slot; metadata
                                        // read from the ntig before it is carried into that slot.
                                        if (_nodehash == _termGrpHash)
                                        {
                                            var termGrpNodes = tigElementNode.Elements();
                                            string szTermGroupMetadata = "";
                                            foreach (var termGrpNode in termGrpNodes)
                                            {
                                                int _nodeHash = termGrpNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                                if (_termHash == _nodeHash)
                                                    tbxTranslatedMatchedPair = termGrpNode.Value;
                                                else
                                                {
                                                    if (_nodeHash == _descripHash || _nodeHash == _descripNoteHash || _nodeHash == _termNoteHash)
                                                    {
                                                        var localAttributes = termGrpNode.Attributes();
                                                        foreach (var localAttribute in localAttributes)
                                                        {
                                                            if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                            {
                                                                szTermGroupMetadata += "<#>" + localAttribute.Value + "<@>" + termGrpNode.Value;
                                                            }
                                                        }
                                                    }
                                                    else if (_nodeHash == _noteHash)
                                                        szTermGroupMetadata += "<#>" + termGrpNode.Name?.ToString() + "<@>" + termGrpNode.Value;
                                                    else if (_nodeHash == _descripGrpHash)
                                                    {
                                                        var localElementNodes = termGrpNode.Elements();
                                                        foreach (var localElementNode in localElementNodes)
                                                        {
                                                            int _nodeHashLocal = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                                            if (_nodeHashLocal == _descripHash || _nodeHashLocal == _descripNoteHash || _nodeHashLocal == _termNoteHash)
                                                            {
                                                                var localAttributes = localElementNode.Attributes();
                                                                foreach (var localAttribute in localAttributes)
                                                                {
                                                                    if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash) 
                                                                    {
                                                                        szTermGroupMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                                    }
                                                                }
                                                            }
                                                            else if (_nodeHashLocal == _noteHash)
                                                            {
                                                                szTermGroupMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (tbxTranslatedMatchedPair.Length > 0)
                                            {
                                                // As in GetTbxString, the flag with the ntig
                                                // metadata read so far and the termGrp metadata is
                                                // added only when the termGrp has metadata of its
                                                // own.
                                                if (szTermGroupMetadata.Length > 0)
                                                    tbxTranslatedMatchedPair = tbxTranslatedMatchedPair + szFlag + szTermMetadata + szTermGroupMetadata;                                                
                                                transTerms[transNum] = tbxTranslatedMatchedPair;
                                                transNum++;
                                            }
                                        }
                                        else 
                                        {
                                            if (_nodehash == _descripHash || _nodehash == _descripNoteHash || _nodehash == _termNoteHash)
                                            {
                                                var localAttributes = tigElementNode.Attributes();
                                                foreach (var localAttribute in localAttributes)
                                                {
                                                    if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                    {
                                                        szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                                    }
                                                }
                                            }
                                            else if (_nodehash == _noteHash)
                                                szTermMetadata += "<#>" + tigElementNode.Name?.ToString() + "<@>" + tigElementNode.Value;
                                            else if (_nodehash == _descripGrpHash)
                                            {
                                                var localElementNodes = tigElementNode.Elements();
                                                foreach (var localElementNode in localElementNodes)
                                                {
                                                    int _localNodeHash = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                                    if (_localNodeHash == _descripHash || _localNodeHash == _descripNoteHash || _localNodeHash == _termNoteHash)
                                                    {
                                                        var localAttributes = localElementNode.Attributes();
                                                        foreach (var localAttribute in localAttributes)
                                                        {
                                                            if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                            {
                                                                szTermMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                            }
                                                        }
                                                    }
                                                    else if(_localNodeHash == _noteHash)
                                                    {
                                                        szTermMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                                    }
                                                }
                                            }
                                        }
                                        if (tbxTranslatedMatchedPair.Length > 0)
                                        {
                                            // An ntig's own metadata is spliced in after the flag
                                            // of the term that was already stored. This is why
                                            // transNum - 1 is used here. The stored term is
                                            // rebuilt from the unchanged pair each time, so the
                                            // metadata gathered so far goes in once. If the flag
                                            // is absent from the term, Replace changes nothing and
                                            // that metadata is dropped.
                                            transTerms[transNum-1] = tbxTranslatedMatchedPair.Replace(szFlag, szFlag+szTermMetadata);
                                        }
                                    }
                                }
                                else if (_termSecHash == tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode())
                                {
                                    // termSec: the term with its id-based key, plus the same
                                    // descrip, note and descripGrp rules, fills one slot.
                                    var tigElementNodes = tigNode.Elements();
                                    string szTermMetadata = "";
                                    foreach (var tigElementNode in tigElementNodes)
                                    {
                                        int _nodeHash = tigElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                        if (_termHash == _nodeHash)
                                        {
                                            tbxTranslatedMatchedPair  = tigElementNode.Value;
                                            tbxTranslatedMatchedPair = tigElementNode.Value;
                                            var localAttributes = tigElementNode.Attributes();
                                            foreach (var localAttribute in localAttributes)
                                            {
                                                if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _idHash)
                                                {
                                                    szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                                }
                                            }
                                        }
                                        else if (_nodeHash == _descripHash || _nodeHash == _descripNoteHash || _nodeHash == _termNoteHash)
                                        {
                                            var localAttributes = tigElementNode.Attributes();
                                            foreach (var localAttribute in localAttributes)
                                            {
                                                if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode().GetHashCode() == _typeHash)
                                                {
                                                    szTermMetadata += "<#>" + localAttribute.Value + "<@>" + tigElementNode.Value;
                                                }
                                            }
                                        }
                                        else if (_nodeHash == _noteHash)
                                            szTermMetadata += "<#>" + tigElementNode.Name?.ToString() + "<@>" + tigElementNode.Value;
                                        else if (_nodeHash == _descripGrpHash)
                                        {
                                            var localElementNodes = tigElementNode.Elements();
                                            foreach (var localElementNode in localElementNodes)
                                            {
                                                int _localNodeHash = localElementNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                                                if (_localNodeHash == _descripHash || _localNodeHash == _descripNoteHash || _localNodeHash == _termNoteHash)
                                                {
                                                    var localAttributes = localElementNode.Attributes();
                                                    foreach (var localAttribute in localAttributes)
                                                    {
                                                        if (localAttribute.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _typeHash)
                                                        {
                                                            szTermMetadata += "<#>" + localAttribute.Value + "<@>" + localElementNode.Value;
                                                        }
                                                    }
                                                }
                                                else if (_localNodeHash == _noteHash)
                                                {
                                                    szTermMetadata += "<#>" + localElementNode.Name?.ToString() + "<@>" + localElementNode.Value;
                                                }
                                            }
                                        }
                                    }
                                    // A termSec fills at most one slot, and only when it has a
                                    // term.
                                    if (tbxTranslatedMatchedPair.Length > 0)
                                    {
                                        if (szTermMetadata.Length > 0)
                                            tbxTranslatedMatchedPair = tbxTranslatedMatchedPair + szFlag + szTermMetadata;                                        
                                        transTerms[transNum] = tbxTranslatedMatchedPair;
                                        transNum++;
                                    }
                                }

                            }
            }
            catch (Exception exc)
            {
                exc.ToString();
            }
        }

        /// <summary>
        /// Calculates the number of total translations between Source and Target
        /// languages by multiplying the synonyms of each other. Returns the value.
        /// </summary>
        /// <returns>An int result</returns>
        private static int TermEntryTranslationCount(int[] numOfTranslationsPerLanguage)
        {
            // Returns 1 when no language has more than one term; otherwise the largest count times
            // the sum of all other counts. E.g. [2,1,3]: the largest is 3 at index 2, so 3*2 + 3*1
            // = 9. A language with zero terms adds nothing, so [2,0] gives 0.
            int iGlossaryLength = 0;
            try
            {
                iGlossaryLength = 0;
                foreach (int numOfTrans in numOfTranslationsPerLanguage)
                {
                    if (numOfTrans > 1)
                    {
                        iGlossaryLength = 1;
                        break;
                    }
                }

                if (iGlossaryLength == 0)
                    return 1;

                iGlossaryLength = 0;
                // Ties go to the first index holding the largest value, because Array.IndexOf
                // returns the first match; e.g. [3,3] gives 3*3 = 9.
                int maxValueIndex = GetMaxValueIndex(numOfTranslationsPerLanguage);
                for (int i = 0; i < numOfTranslationsPerLanguage.Length; i++)
                {

                    if (maxValueIndex != i)
                        iGlossaryLength += numOfTranslationsPerLanguage[maxValueIndex] * numOfTranslationsPerLanguage[i];
                }
            }
            catch (Exception exc)
            {
                exc.ToString();
            }
            return iGlossaryLength;
        }

        /// <returns>An int result</returns>
        private static int maxTranslationCount(int[] numOfTranslationsPerLang)
        {
            // Starts at 0, so an empty array or all-zero counts give 0, which PopulateTBXTermList
            // routes to AddSynonymEntry.
            int count = 0;
            try
            {
                foreach (var i in numOfTranslationsPerLang)
                {
                    if (i > count)
                        count = i;
                }
            }
            catch (Exception exc)
            {
                exc.ToString();
            }
            return count;
        }

        /// <returns>An int result</returns>
        private static int GetMaxValueIndex(int[] numOfTranslationsPerLang)
        {
            // Max throws on an empty array; TermEntryTranslationCount calls this only after
            // finding a count above 1, so the array is not empty there.
            int maxValue = numOfTranslationsPerLang.Max();
            return Array.IndexOf(numOfTranslationsPerLang, maxValue);
        }

        /// <summary>
        /// Counts, per language, the tig, ntig and termSec children under each child of the entry,
        /// adding them to the slot whose language matches the child's lang attribute. Slots are
        /// zeroed first, so one array can be reused across entries, and two langSets with the same
        /// language add up.
        /// </summary>
        private void PopulateSynonymCountArray(XElement termEntryNode, ref int[] numOfSynonymsPerLang)
        {
            try
            {
                for (int i = 0; i < tbxLanguages.Length; i++)
                {
                    numOfSynonymsPerLang[i] = 0;
                }
                var langSetNodes = termEntryNode.Elements();
                foreach (XElement langSetNode in langSetNodes)
                {
                    int iSynonymCount = 0;
                    // Childless elements such as an entry-level note or descrip contribute
                    // nothing.
                    if (langSetNode.HasElements)
                    {
                        var tigNodes = langSetNode.Elements();
                        foreach (var tigNode in tigNodes)
                        {
                            int _nodeHash = tigNode.Name.LocalName.ToLower(CultureInformation).GetHashCode();
                            if (_tigHash == _nodeHash || _nTigHash == _nodeHash || _termSecHash == _nodeHash)
                                iSynonymCount++;
                        }
                        var attribs = langSetNode.Attributes();
                        // With several lang attributes the last one wins; the value is lowercased
                        // with the fixed culture to match the stored hashes.
                        string lang = "";
                        foreach (var attrib in attribs)
                        {
                            if (attrib.Name.LocalName.ToLower(CultureInformation).GetHashCode() == _xmlLangHash)
                            {
                                lang = attrib.Value.ToLower(CultureInformation);
                            }
                        }
                        for (int i = 0; i < tbxLanguageHashes.Length; i++)
                        {
                            // E.g. a langSet with xml:lang="EN" and two tig children adds 2 to the
                            // slot of 'en'.
                            if (tbxLanguageHashes[i] == lang.GetHashCode())
                                numOfSynonymsPerLang[i] = numOfSynonymsPerLang[i] + iSynonymCount;
                        }                                
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception leaves the counts made up to that point in the array.
                exc.ToString();
            }
        }
    } // end class
}
