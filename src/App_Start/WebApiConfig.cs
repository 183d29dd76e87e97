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
        private readonly HttpConfiguration config;

        public ClassNameControllerSelector(HttpConfiguration config) : base(config)
        {
            this.config = config;
        }

        public override HttpControllerDescriptor SelectController(HttpRequestMessage request)
        {
            string name = GetControllerName(request);
            var type = GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(ApiController).IsAssignableFrom(t));
            return type == null ? base.SelectController(request) : new HttpControllerDescriptor(config, name, type);
        }
    }
}
