using System;
using System.IO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;
using Syncfusion.DocToPDFConverter;

namespace DOCGEN.Klassen
{
    public class SyncFPDF
    {




        public SyncFPDF()
        {

            
        }
    }

    public class SyncFPowerPoint
    {
        public bool create_nativ(String property, String value, String base64, String originalfile, String destfile)
        {

            using FileStream copyfilestream = new FileStream(originalfile, FileMode.Open, FileAccess.Read);

            using Syncfusion.Presentation.IPresentation pres = Syncfusion.Presentation.Presentation.Open(originalfile);

            try
            {
                // The property is added and then given its value. If the add fails because the
                // property is there already, the catch gives the existing property the value.
                pres.CustomDocumentProperties.Add(property);
                pres.CustomDocumentProperties[property].Value = value;
            }
            catch
            {
                pres.CustomDocumentProperties[property].Value = value;
            }

            copyfilestream.Close();
            copyfilestream.Dispose();

            // The source file is only read and the result is saved to destfile, so originalfile is
            // left as it was.
            pres.Save(destfile);

            return true;


        }
    }






}
