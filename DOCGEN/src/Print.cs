/*
 * Hands one fixed Word file and a target PDF path to OnDocOffice, then returns true.
 */
using OfficePrinter;




namespace DOCGEN
{
    public class print
    {





        public bool printWord()
        {
            OnDocOffice Off = new OnDocOffice();
            Off.PrintWordToPDF(@"X:\docdemo\0FNH8OFO.docx", @"X:\docdemo\0FNH8OFO.docx.pdf");

            return true;
        }

    }
}
