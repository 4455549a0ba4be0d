/*
 * Carries one document's settings as mostly string properties, plus two booleans and two lists of
 * per-field values and macros. Options such as Lock, Direct_to_Archive and Result_as_PDF are plain
 * strings, so whatever reads them decides which text counts as on or off.
 */
using System.Collections.Generic;

namespace Model
{
    public class clsDocData
    {
        public string Dokumentid { get; set; }
        public string DokumenttypNr { get; set; }
        public string VorlageNr { get; set; }
        public string DokumentDatum { get; set; }
        public string Termin { get; set; }
        public string Bezeichnung { get; set; }
        public string PartnerNr { get; set; }
        public string Ersteller { get; set; }
        public string Verantwortlich { get; set; }
        public string Zustaendig { get; set; }
        public string Team { get; set; }
        public string Unterschrift_Links { get; set; }
        public string Unterschrift_Rechts { get; set; }
        public string Status { get; set; }
        public string As_Faksimile { get; set; }
        public string Lock { get; set; }
        public string Direct_to_Archive { get; set; }
        public string Result_as_PDF { get; set; }
        public bool Barcode { get; set; }
        /// <summary>
        /// The explicit false equals the default that Barcode gets implicitly.
        /// </summary>
        public bool PrintLogo { get; set; } = false;
        public string UseEDOKA_Values { get; set; }
        /// <summary>
        /// Both lists stay null until assigned, so readers must not assume an empty list.
        /// </summary>
        public List<clsDocValue> DocValues { get; set; }
        public List<clsDocMacro> DocMacros { get; set; }
    }
}
