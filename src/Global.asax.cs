/*
 * On start-up, creates the upload folders (a no-op when they exist), then registers area routes,
 * Web API routes and the default MVC route in that order. Routes are tried in registration order,
 * so the Spl and api urls are claimed before the catch-all {controller}/{action}/{id}.
 */
using System.IO;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace TO.Web
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            Directory.CreateDirectory(Server.MapPath("~/upload/BankImage"));
            Directory.CreateDirectory(Server.MapPath("~/upload/Files"));
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Register);
            foreach (var lang in new[] { "{lang}/", "" })
            {
                RouteTable.Routes.MapRoute(lang + "Default", lang + "{controller}/{action}/{id}",
                    new { controller = "Home", action = "Index", id = UrlParameter.Optional }, new { lang = "zh-CN|en-US|" });
            }
        }
    }
}
