/*
 * Creates one shared UserTokenManager when the web application starts and clears it when the
 * application ends; the other lifecycle handlers do nothing.
 */
namespace WebConfigConsole.Web
{
    using System;

    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Static, so every request and session shares one instance. It is null before
        /// Application_Start runs and after Application_End.
        /// </summary>
        public static UserTokenManager UserTokenManager;

        protected void Application_Start(object sender, EventArgs e)
        {
            UserTokenManager = new UserTokenManager();
        }

        protected void Session_Start(object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_End(object sender, EventArgs e)
        {
            UserTokenManager = null;
        }
    }
}
