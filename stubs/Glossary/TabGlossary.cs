// Stand-in for a third-party glossary connector of 010's GlossaryPrivate: the connection string
// names a tab-separated glossary file (source term, target term, one entry a line).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlossaryExtension;

namespace TabGlossary
{
    [GlossaryExtension(GlossaryExtensionType.GenericGlossary)]
    public class TabGlossary : IGenericGlossary
    {
        private List<string[]> entries = new List<string[]>();
        private List<string[]> hits = new List<string[]>();

        public void OnConfigure()
        {
        }

        /// <summary>A new connection is the glossary file the host names.</summary>
        public void RunCreateNewGlossaryConnection(ref GenericGlossaryTransactionStorage transStorage)
        {
            RunCreateConnectionContext(ref transStorage);
        }

        public void RunCreateConnectionContext(ref GenericGlossaryTransactionStorage transStorage)
        {
            transStorage.Connected = File.Exists(transStorage.ConnectionString ?? "");
            entries = transStorage.Connected
                ? File.ReadAllLines(transStorage.ConnectionString).Select(l => l.Split('\t')).Where(e => e.Length >= 2).ToList()
                : new List<string[]>();
            transStorage.OperationHandled = transStorage.Connected;
        }

        /// <summary>The entries whose source term occurs in the search string.</summary>
        public void RunGetGlossaryHitsCount(ref GenericGlossaryTransactionStorage transStorage)
        {
            string search = transStorage.SearchString ?? "";
            hits = entries.Where(e => search.IndexOf(e[0], System.StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            transStorage.TranslationCount = hits.Count;
            transStorage.OperationHandled = true;
        }

        public void RunGetHitNumber(ref GenericGlossaryTransactionStorage transStorage)
        {
            int number = transStorage.TranslationNumber;
            transStorage.OperationHandled = number >= 0 && number < hits.Count;
            if (transStorage.OperationHandled)
            {
                transStorage.SourceText = hits[number][0];
                transStorage.TargetText = hits[number][1];
            }
        }
    }
}
