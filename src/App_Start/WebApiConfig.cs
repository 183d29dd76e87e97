/*
 * Maps Web API urls api/{controller}/{id} and replaces the controller selector, so the
 * {controller} segment is first matched against the exact class names of ApiController types in
 * this assembly. Only when none match does the default selector run, which looks for a class named
 * after the segment plus "Controller".
 */
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace TO.Web
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
            config.Services.Replace(typeof(IHttpControllerSelector), new ClassNameControllerSelector(config));
        }
    }

    // Also finds an API controller by its whole class name, as for CustomerMatchController1.
    public class ClassNameControllerSelector : DefaultHttpControllerSelector
    {
        private readonly ILookup<string, HttpControllerDescriptor> byClassName;

        public ClassNameControllerSelector(HttpConfiguration config) : base(config)
        {
            // Built once at start-up by reflection; a lookup allows two classes with one name, and
            // FirstOrDefault then takes the first.
            byClassName = typeof(WebApiConfig).Assembly.GetTypes().Where(t => typeof(ApiController).IsAssignableFrom(t))
                .ToLookup(t => t.Name, t => new HttpControllerDescriptor(config, t.Name, t));
        }

        public override HttpControllerDescriptor SelectController(HttpRequestMessage request)
        {
            return byClassName[GetControllerName(request)].FirstOrDefault() ?? base.SelectController(request);
        }
    }
}
