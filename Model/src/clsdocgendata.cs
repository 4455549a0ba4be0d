/*
 * Gathers the inputs for creating one document: string fields, three booleans, a creation mode
 * chosen from a four-member enum, and a DataTable of document values. The object does no checking,
 * so a property left unset keeps its language default.
 */
using System.Data;

namespace Model
{
    /// <summary>
    /// An unset erstellungsart property reads as DokumentBearbeiten, the first member, which has
    /// the value 0.
    /// </summary>
    public enum Erstellungsart
    {
        DokumentBearbeiten,
        DokumentSpäterBearbeiten,
        DokumentAlsPDF,
        DokumentAlsPDFArchivieren
    }
    public class clsdocgendata
    {
        public string bezeichnung { get; set; }
        public string dokumenttypnr { get; set; }
        public string partnernr { get; set; }
        public string inhaberadresse { get; set; }
        public string zustelladresse { get; set; }
        public string postzustellung { get; set; }
        public string dokumentdatum { get; set; }
        public string ersteller { get; set; }
        public string zustaendigkube { get; set; }
        public string zustaendigmitarbeiter { get; set; }
        public bool frormularOhneUnterschrift { get; set; }
        public string unterschriftLinks { get; set; }
        public string unterschriftRehts { get; set; }
        public bool digitaleunterschrift { get; set; }
        public string team { get; set; }
        public string verantwortlich { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string properties.
        /// </summary>
        public string logo { get; set; } = "";
        public Erstellungsart erstellungsart { get; set; }
        /// <summary>
        /// Stays null until a table is assigned.
        /// </summary>
        public DataTable dokumentwerte { get; set; }
    }
}
