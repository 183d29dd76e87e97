/*
 * Serves the sign-in page and checks posted credentials through AgentLoginBLL; a match gets a new
 * token and is stored as Session["Account"], where BaseController reads it.
 */
using System.Web.Mvc;
using Common;
using TO.Business.BMAdmin;
using TO.Web.Core;

namespace TO.Web.Controllers
{
    public class AccountController : BaseController
    {
        AgentLoginBLL bll = new AgentLoginBLL(true);

        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public JsonResult Login(string userName, string password)
        {
            var account = bll.Login(userName, password);
            // No matching user: reply with type 0 and leave the session as it was.
            if (account == null)
            {
                return Json(JsonHandler.CreateMessage(0, "用户名或密码错误"));
            }
            account.Token = ResultHelper.NewId;
            Session["Account"] = account;
            return Json(JsonHandler.CreateMessage(1, "登录成功"));
        }
    }
}
