/*
 * Declares the ASP.NET application class; its application start handler runs no code.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace PdfToWordExample
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {

        }     
    }
}
