/*
 * Base for MVC controllers: sets the request culture from the route and reads the signed-in
 * account from session. With no account in session it falls back to an empty one, so GetUserId and
 * Token return empty strings when signed out.
 */
using System.Globalization;
using System.Threading;
using System.Web.Mvc;
using System.Web.Routing;
using TO.Contract;

namespace TO.Web.Core
{
    public class BaseController : Controller
    {
        // The request's culture comes from the {lang} route value when there is one.
        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);
            var lang = requestContext.RouteData.Values["lang"] as string;
            if (lang != null)
            {
                // Sets both culture and UI culture, so formatting and resource lookups follow the
                // prefix.
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(lang);
            }
        }

        private AccountModel Account
        {
            get { return Session["Account"] as AccountModel ?? new AccountModel { Id = "", Token = "" }; }
        }

        public string GetUserId()
        {
            return Account.Id;
        }

        public string Token
        {
            get { return Account.Token; }
        }
    }
}
