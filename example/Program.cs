using System;
using System.IO;
using DOCGEN;

/// <summary>
/// Writes the final PDF of a stored document: Example.exe DOCUMENTID OUTPUT.pdf, with the
/// connection string in DOCGEN_CONNECTIONSTRING.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        string connectionstring = Environment.GetEnvironmentVariable("DOCGEN_CONNECTIONSTRING")
            ?? "Host=127.0.0.1;Username=docgen;Password=docgen;Database=docgen";
        string pdf = new DocGet(connectionstring).GetDocAsFinalPDF(args[0]).dokument;
        File.WriteAllBytes(args[1], Convert.FromBase64String(pdf));
    }
}
