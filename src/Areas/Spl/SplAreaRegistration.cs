/*
 * Registers the Spl area route twice, with and without a leading {lang} segment, so Spl urls work
 * with or without a culture prefix; lang may be zh-CN, en-US or empty.
 */
using System.Web.Mvc;

namespace TO.Web.Areas.Spl
{
    public class SplAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Spl"; }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            foreach (var lang in new[] { "{lang}/", "" })
            {
                context.MapRoute(lang + "Spl", lang + "Spl/{controller}/{action}/{id}",
                    new { action = "Index", id = UrlParameter.Optional }, new { lang = "zh-CN|en-US|" });
            }
        }
    }
}
