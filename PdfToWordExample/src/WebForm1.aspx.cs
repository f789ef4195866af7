using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.util;
using System.IO;
using Novacode;

namespace PdfToWordExample
{
    public class WebForm1 : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected FileUpload fuloadpdf;
        protected Button btnConvertPdf;

        protected void btnConvertPdf_OnClick(object sender, System.EventArgs e)
        {
            // Nothing is stored or converted when no file was posted.
            if (fuloadpdf.HasFile)
            {
                PDDocument doc = null;

                // Removing the dashes leaves 32 hex digits, which become the shared base name of
                // the saved PDF and the .doc file.
                string guid = System.Guid.NewGuid().ToString().Replace("-", string.Empty);

                // A root-relative path maps to the docs folder under the site root, not beside
                // this page.
                string pdfFileName = Server.MapPath("/docs/" + guid + ".pdf");

                fuloadpdf.SaveAs(pdfFileName);

                // loading the pdf
                doc = PDDocument.load(pdfFileName);

                String text;
                try
                {
                    // creating an instance of PDFTextStripper class
                    PDFTextStripper stripper = new PDFTextStripper();

                    // the PDFSTripper object reads the whole
                    // PDF document, if we need read any specific
                    // portion of PDF document or in any specific sequence
                    // we need to implement our own logic
                    text = stripper.getText(doc);
                }
                finally
                {
                    // closing the PDF document, also when reading it throws
                    doc.close();
                }

                string FileName = Server.MapPath("/docs/" + guid + ".doc");

                // The output takes the .doc extension, although DocX writes its own document
                // format into it.
                using (var document = DocX.Create(FileName))
                {
                    document.InsertParagraph(text);

                    document.Save();
                }

                // Word is started on the server machine, not in the user's browser.
                System.Diagnostics.Process.Start("WINWORD.EXE", FileName);

            }
        }
    }
}
