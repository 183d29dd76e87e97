/*
 * MVC controller for bank message records, working through one BankInformationBLL field. The GET
 * actions render views, with Details and Edit first loading a record by id. GetList returns one
 * page of records as grid JSON. The Create, Edit and Delete POST actions pass the call to the
 * business layer and turn a nonzero result into message code 1 and zero into code 0. Import stores
 * an uploaded image under upload/BankImage and returns its site-relative URL.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Mvc;
using TO.Business;
using TO.Business.BMBank;
using TO.Contract;
using TO.Contract.Bank;
using TO.Contract.Common;
using TO.Web.Core;
using System.Collections.Generic;
using Common;

namespace TO.Web.Areas.Spl.Controllers
{
    public class BankMessageController : BaseController
    {
        /// <summary>
        /// Built along with each controller instance, so no business object is shared between
        /// controller instances.
        /// </summary>
        BankInformationBLL bll = new BankInformationBLL(true,DbContextType.MSSQL);

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        public JsonResult GetList(GridPager pager, string queryStr)
        {
            // The pager goes by ref so the business layer can fill pager.totalRows, which is read
            // below; it must be read after this call.
            List<BankMessageModel> list = bll.GetList(ref pager, queryStr);
            GridRows<BankMessageModel> gridRows = new GridRows<BankMessageModel>();
            gridRows.rows = list;
            gridRows.total = pager.totalRows;
            return Json(gridRows);
        }

      
        //新增
        [HttpPost, ValidateInput(false)]
        public JsonResult Create(BankMessageModel model)
        { 
            // Request validation is off for this action, so the posted model may hold HTML markup;
            // any nonzero return counts as created.
            int result = bll.CreateBankProductInformation(model);
            if (result != 0)
            {
                return Json(JsonHandler.CreateMessage(1, "新增成功"));
            }
            return Json(JsonHandler.CreateMessage(0, "新增失败"));
        }

        //上传图片
        [HttpPost]
        public ActionResult Import()
        {
            //接收文件
            HttpPostedFileBase file = Request.Files["file"];
            // A request without a form field named "file" ends here with code 0.
            if (file == null)
            {
                return Json(JsonHandler.CreateMessage(0, "图片上传失败"));
            }
            //实现图片上传，保存到服务器本地
            Hashtable hashtable = new Hashtable();
            // The extension check below lower-cases the extension first, so ".PNG" passes the same
            // as ".png".
            string fileName = file.FileName;
            // Physical folder on the server; the URL returned on success points at the same folder
            // through its site-relative form.
            String path = Server.MapPath("~/upload/BankImage");
            //获取文件后缀
            string fileExt = System.IO.Path.GetExtension(fileName);
            //==.png .jpg .jpeg .gif
            if (fileExt.ToLower() == ".png" || fileExt.ToLower() == ".jpg" || fileExt.ToLower() == ".jpeg" || fileExt.ToLower() == ".gif")
            {
                //上传至服务器图片名
                string serverFileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileExt;
                //保存到服务器本地
                file.SaveAs(path + "/" + serverFileName);
                //将可以访问的文件路径返回给editor编辑器
                hashtable.Clear();
                // Both branches send code "0", so a caller tells success from failure by the
                // "state" key.
                hashtable.Add("state", "success");
                // The saved name is 17 timestamp digits (yyyyMMddHHmmssfff) plus the original
                // extension, so two uploads in the same millisecond get the same name.
                hashtable.Add("url", "/upload/BankImage" + "/" + serverFileName);
                hashtable.Add("msg", "上传成功！");
                hashtable.Add("code", "0");
                return Json(hashtable);
            }
            else
            {
                // Any other extension is rejected before saving, and this reply carries no "url"
                // key.
                hashtable.Clear();
                hashtable.Add("state", "fail");
                hashtable.Add("msg", "上传失敗！");
                hashtable.Add("code", "0");
                return Json(hashtable);
            }

        }


        //详情
        public ActionResult Details(string id)
        {
            var model = bll.GetBankInformationByID(id);
            return View(model);
        }


        //编辑
        public ActionResult Edit(string id)
        {
            var model = bll.GetBankInformationByID(id);
            return View(model);
        }


        [HttpPost, ValidateInput(false)]
        public JsonResult Edit(BankMessageModel model)
        {
            // Same rule as Create: only a zero result reports failure.
            var result = bll.UpdateBankProductInformation(model);
            if (result != 0)
            {
                return Json(JsonHandler.CreateMessage(1, "更新成功"));
            }
            return Json(JsonHandler.CreateMessage(0, "更新失败"));
        }

        //删除
        [HttpPost]
        public JsonResult Delete(string id)
        {
            // The id is passed as a string, as it came from the request.
            var result = bll.DeleteBankProductInformation(id);
            if (result != 0)
            {
                return Json(JsonHandler.CreateMessage(1, "刪除成功"));
            }
            return Json(JsonHandler.CreateMessage(0, "刪除失败"));
        }

    }
}
