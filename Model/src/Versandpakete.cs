/*
 * Describes a nested structure: a container holds a list of packages, and each package holds its
 * own strings, a flag and a list of documents. None of the lists is created here, so each stays
 * null until code assigns one.
 */
using System.Collections.Generic;

namespace Model
{
    public class Versandpakete
    {
        public List<Versandpaket> paket { get; set; }
    }
    public class Versandpaket
    {
        public string bezeichnung { get; set; }
        public string PaketNr { get; set; }
        public string Versandoption { get; set; }
        public string Mitteilung { get; set; }
        public string GAS { get; set; }
        public string GASAdresse { get; set; }
        public List<Versanddokument> Dokument { get; set; }
        /// <summary>
        /// A new package starts with this flag false until code sets it.
        /// </summary>
        public bool verified { get; set; } = false;
    }
    public class Versanddokument
    {
        public string DokumentID { get; set; }
        public string Bezeichnung { get; set; }
        public string Partnernr { get; set; }
        /// <summary>
        /// This is the only constructor, so every document is built with all three strings given.
        /// </summary>
        public Versanddokument(string dokumentID, string bezeichnung, string partnernr)
        {
            DokumentID = dokumentID;
            Bezeichnung = bezeichnung;
            Partnernr = partnernr;
        }
    }
}
