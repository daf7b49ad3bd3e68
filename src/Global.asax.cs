/*
 * ASP.NET application class whose Application_Start handler runs no code.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Stemplingsur_Weblogg
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {

        }
    }
}
