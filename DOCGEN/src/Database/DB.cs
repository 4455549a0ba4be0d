/*
 * Reads and writes through a new Npgsql connection for each call, so a DB object keeps only its
 * connection string and the result of its last table query. Stored files go in as bytes and come
 * back as Base64, together with their type and extension. New rows are built from the string and
 * bool properties of clsDocData by reflection.
 */
using Model;
using Npgsql;
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Database
{
    /// <summary>
    /// Reads and writes the EDOKA documents in PostgreSQL (schema.sql beside this file).
    /// </summary>
    public class DB
    {
        public string connectionstring = "";
        /// <summary>
        /// Each Get_Tabledata call replaces this DataSet rather than adding to it, and callers read
        /// the tables from here.
        /// </summary>
        public DataSet dsdaten = new DataSet();

        public DB()
        {
        }

        public DB(string connectionstring)
        {
            this.connectionstring = connectionstring;
        }

        public void Get_Tabledata(string sql)
        {
            dsdaten = new DataSet();
            using (NpgsqlConnection conn = new NpgsqlConnection(connectionstring))
            {
                // Fill opens the closed connection itself and closes it again, so no Open call is
                // needed here.
                new NpgsqlDataAdapter(sql, conn).Fill(dsdaten);
            }
        }

        public clsdok GetDocumentAsBase64(string id)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(connectionstring))
            using (NpgsqlCommand cmd = new NpgsqlCommand("select dokument, doktype, extension from dokument where dokumentid::text = @id", conn))
            {
                // dokumentid is cast to text in the query, so the id is always bound as a string;
                // a null id is sent as an empty string.
                cmd.Parameters.AddWithValue("id", id ?? "");
                conn.Open();
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    // An id without a row gives a clsdok of three empty strings, not null.
                    if (!reader.Read())
                        return new clsdok("", "", "");
                    return new clsdok(Convert.ToBase64String((byte[])reader["dokument"]), reader["doktype"].ToString(), reader["extension"].ToString());
                }
            }
        }

        /// <summary>
        /// Stores the document's data fields, each in the column of its name, and returns the new
        /// dokumentid. Dokumentid and UseEDOKA_Values are no fields of the document.
        /// </summary>
        public string Create_EDOKA_Doc(clsDocData docdata)
        {
            PropertyInfo[] felder = typeof(clsDocData).GetProperties()
                .Where(p => (p.PropertyType == typeof(string) || p.PropertyType == typeof(bool)) && p.Name != "Dokumentid" && p.Name != "UseEDOKA_Values")
                .ToArray();
            // PostgreSQL folds the unquoted names to lower case, so Bezeichnung lands in the
            // column bezeichnung, where the tests read it back.
            string sql = "insert into dokument (" + string.Join(", ", felder.Select(p => p.Name))
                + ") values (" + string.Join(", ", felder.Select(p => "@" + p.Name)) + ") returning dokumentid";
            using (NpgsqlConnection conn = new NpgsqlConnection(connectionstring))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                foreach (PropertyInfo feld in felder)
                    cmd.Parameters.AddWithValue(feld.Name, feld.GetValue(docdata) ?? DBNull.Value);
                conn.Open();
                // returning dokumentid makes ExecuteScalar give the new key, which comes back as a
                // string.
                return cmd.ExecuteScalar().ToString();
            }
        }
    }
}
