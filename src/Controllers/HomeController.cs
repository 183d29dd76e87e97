/*
 * Builds the main shell's navigation and client configuration for the user stored in
 * Session["Account"]. The menu endpoints fetch modules through HomeBLL and map each one to a
 * SysModuleNavModel node. The current thread culture decides whether a node gets the Chinese or
 * the English name, and which culture prefix goes before its URL. Calls without a session get the
 * JSON string "0" instead. GetTopMenu asks for the children of parent "0", while GetTreeByEasyui
 * asks for the children of a given id. ConfigJs emits a script that exposes the culture, API URL
 * and token to the page, and Index sends callers without a session to the account login.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Common;
using TO.Contract;
using TO.Business;
using TO.Business.BMSys;
using TO.Business.BMAdmin;
using TO.Contract.Sys;
using TO.Web.Core;
using System.Threading;
using System.Text;

namespace TO.Web.Controllers
{
    public class HomeController : BaseController
    {
        #region BLL
        AgentLoginBLL Lbll = new AgentLoginBLL(true);
        HomeBLL Hbll = new HomeBLL(true);
        SysUserConfigBLL Sbll = new SysUserConfigBLL(true);
        #endregion


        public JsonResult GetTopMenu()
        {
            var info = Thread.CurrentThread.CurrentCulture;
            string infoName = info.Name;
            if (Session["Account"] != null)
            {
                var user = (AccountModel)Session["Account"];

                var menulist = Hbll.GetMenuByPersonId(user.Id, "0");
                // A culture name containing "zh" (for example "zh-TW") or an empty name gives Name
                // and "zh-CN/" + Url. Any other culture, for example "en-GB", gives EnglishName
                // and "en-US/" + Url.
                var sysTopMenu = menulist.Select(r => new SysModuleNavModel
                {
                    id = r.Id,
                    text = (infoName.IndexOf("zh") > -1 || infoName == "") ? r.Name : r.EnglishName,
                    attributes = ((infoName.IndexOf("zh") > -1 || infoName == "") ? "zh-CN" : "en-US") + '/' + r.Url,
                    iconCls = r.Iconic
                });

                return Json(sysTopMenu);
            }
            else
            {
                // AllowGet lets this "0" be returned to GET requests; the client treats it as
                // having no logged-in user.
                return Json("0", JsonRequestBehavior.AllowGet);
            }
        }
        public JsonResult GetTreeByEasyui(string id)
        {
            var info = Thread.CurrentThread.CurrentCulture;
            string infoName = info.Name;
            if (Session["Account"] != null)
            {
                var user = (AccountModel)Session["Account"];
                var menulist = Hbll.GetMenuByPersonId(user.Id, id);
                // Each node costs one extra Hbll.GetList query. A node with children is marked
                // "closed", so the tree can expand it later by calling back here with its id; a
                // node without children is "open".
                var sysTopMenu = menulist.Select(r => new SysModuleNavModel
                {
                    id = r.Id,
                    text = (infoName.IndexOf("zh") > -1 || infoName == "") ? r.Name : r.EnglishName,
                    attributes = ((infoName.IndexOf("zh") > -1 || infoName == "") ? "zh-CN" : "en-US") + '/' + r.Url,
                    iconCls = r.Iconic,
                    state = Hbll.GetList(r.Id).Count > 0 ? "closed" : "open"
                });

                return Json(sysTopMenu);
            }
            else
            {
                return Json("0", JsonRequestBehavior.AllowGet);
            }

        }

        [HttpPost]
        public JsonResult SetThemes(string theme, string menu, bool topmenu)
        {
            // Only the menu value is kept in session for later requests, and the reply is always
            // "1".
            Session["menu"] = menu;
            return Json("1", JsonRequestBehavior.AllowGet);
        }
        public ActionResult TopInfo()
        {
            if (Session["Account"] != null)
            {
                var user = (AccountModel)Session["Account"];//current user
                return View(user);
            }
            else
                return View();
        }

        public JavaScriptResult ConfigJs()
        {
            var info = Thread.CurrentThread.CurrentCulture;
            var js = new StringBuilder();
            // The script defines _YMGlobal, or reuses it if it already exists, and attaches a
            // Config object whose static fields hold the values formatted in below.
            js.Append("var _YMGlobal;");
            js.Append("(function(_YMGlobal) {");
            js.Append("    var Config = (function() {");
            js.Append("        function Config() {}");
            js.AppendFormat("  Config.currentCulture = '{0}';", info.Name);
            js.AppendFormat("  Config.apiUrl = '{0}';", ConfigHelper.GetWebApi("CashApplyApi"));
            // Token is the property inherited from BaseController; it is inserted into the script
            // as a single-quoted literal.
            js.AppendFormat("  Config.token = '{0}';", Token);
            js.Append("       return Config;");
            js.Append("   })();");
            js.Append("   _YMGlobal.Config = Config;");
            js.Append(" })(_YMGlobal || (_YMGlobal = { }));");
            return JavaScript(js.ToString());
        }
        public ActionResult Index()
        {
            if(Session["Account"] != null)
            {
                // These ViewBag values feed the shell layout, and the user model is passed as
                // well, so the page needs a session to render.
                ViewBag.IsEnable = 1;
                ViewBag.NewMesTime = 3000;
                ViewBag.WebName = "BankMatchSysterm";
                ViewBag.ComName = "PriteVel";
                ViewBag.CopyRight = "版权所有 管理系统 © Copyright 2009 - 2017. PriteVel.com. All Rights Reserved.";
                ViewBag.OnlineCount = 100;
                var user = (AccountModel)Session["Account"];
                return View(user);
            } else
            {
                // Without a session the user is sent to Account/Index instead of the shell.
                return RedirectToAction("Index", "Account");
            }            
        }
        /// <summary>
        /// 系统桌面
        /// </summary>
        /// <returns></returns>
        public ActionResult Desktop()
        {
            //此页面的菜单布局
            ViewBag.Value = "accordion,topmenu";
            return View();
        }
    }
}
