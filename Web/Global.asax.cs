using System;
using System.Web;
using System.Web.Routing;

namespace ASP
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }

    // The name ASP.NET gives the class generated from Global.asax; the App_Web_* partials refer to it.
    public class global_asax : Global { }
}
