/*
 * MVC controller that lists rule table rows for a grid and imports rule data from an uploaded
 * Excel workbook. Import checks the file, saves it under upload/Files with a timestamp name, opens
 * it through the ACE OLE DB provider, reads the first sheet the provider lists into a DataTable
 * and passes it to RuleMatchBLL. Each exit of Import writes a service log entry tagged
 * "ImportRuleTableExcel" before returning a JSON message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Mvc;
using TO.Business;
using TO.Business.BMExcel;
using TO.Contract.Common;
using TO.Contract.Excel;
using TO.Web.Core;
using Common;

namespace TO.Web.Areas.Spl.Controllers
{
    public class ExcelReportController : BaseController
    {
        /// <summary>
        /// Created along with each controller instance and used by both actions.
        /// </summary>
        RuleMatchBLL bll = new RuleMatchBLL(true, DbContextType.MSSQL);

        public ActionResult Index()
        {
            return View();

        }
        [HttpPost]
        public JsonResult GetList(GridPager pager, string queryStr)
        {
            // The business layer fills pager.totalRows through the ref parameter, which the total
            // below relies on.
            List<ImportExcelModel> list = bll.GetRuleTableList(ref pager, queryStr);
            GridRows<ImportExcelModel> gridRows = new GridRows<ImportExcelModel>();
            gridRows.rows = list;
            gridRows.total = pager.totalRows;
            return Json(gridRows);
        }
        [HttpPost]
        public JsonResult Import()
        {
            //接收文件
            HttpPostedFileBase file = Request.Files["file"];
            // A request without a "file" field is logged as a failure and returns code 0.
            if (file == null)
            {
                LogHandler.WriteServiceLog(GetUserId(), "導入失敗", "失败", "创建",
                    "ImportRuleTableExcel");
                return Json(JsonHandler.CreateMessage(0, "导入失败"));
            }
            string fileName = file.FileName;
            String path = Server.MapPath("~/upload/Files");
            //获取文件后缀
            string fileExt = System.IO.Path.GetExtension(fileName);
            // Lower-cased with invariant culture, so ".XLSX" is accepted and also picks the Excel
            // 12.0 branch below.
            string lowerExt = fileExt.ToLowerInvariant();
            if (lowerExt != ".xls" && lowerExt != ".xlsx" && lowerExt != ".xlsm" && lowerExt != ".xlsb")
            {
                LogHandler.WriteServiceLog(GetUserId(), "導入失敗", "失败", "创建",
                    "ImportRuleTableExcel");
                return Json(JsonHandler.CreateMessage(0, "导入失败"));
            }
            //上传至服务器文件名
            string serverFileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileExt;
            //保存到服务器本地
            file.SaveAs(path + "/" + serverFileName);

            try
            {
                // ".xls" opens as Excel 8.0 and the other three extensions as Excel 12.0; HDR=YES
                // makes the first row the column names, and IMEX=1 reads mixed-type columns as
                // text.
                string strConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + "/" + serverFileName +
                    ";Extended Properties='" + (lowerExt == ".xls" ? "Excel 8.0" : "Excel 12.0") + ";HDR=YES;IMEX=1';";
                using (OleDbConnection conn = new OleDbConnection(strConn))
                {
                    conn.Open();
                    // Column 2 of the schema rows is the table name; if the workbook lists no
                    // sheets, Rows[0] throws and the catch below answers.
                    DataTable sheetsName = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "Table" }); //得到所有sheet的名字  
                    string firstSheetName = sheetsName.Rows[0][2].ToString(); //得到第一个sheet的名字  
                    string sql = string.Format("SELECT * FROM [{0}]", firstSheetName); //查询字符串  

                    // The adapter opens its own connection from the same connection string rather
                    // than reusing conn.
                    OleDbDataAdapter ada = new OleDbDataAdapter(sql, strConn);
                    DataSet set = new DataSet();
                    ada.Fill(set);
                    DataTable table = set.Tables[0];
                    int res = bll.ImportToDataByExcel(table);
                    // Only a return of 1 is treated as failure; every other value goes on to the
                    // success log.
                    if (res == 1)
                    {
                        LogHandler.WriteServiceLog(GetUserId(), "導入失敗", "失败", "创建",
                            "ImportRuleTableExcel");
                        return Json(JsonHandler.CreateMessage(0, "导入失败"));
                    }

                    LogHandler.WriteServiceLog(GetUserId(), "Id" + ResultHelper.NewId, "成功", "创建",
                        "ImportRuleTableExcel");
                    return Json(JsonHandler.CreateMessage(1, "导入成功"));
                }
            }
            catch (Exception e)
            {
                // Any exception from opening, reading or importing is logged with its full text
                // and answered with code 0.
                LogHandler.WriteServiceLog(GetUserId(), e.ToString(), "失败", "创建",
                    "ImportRuleTableExcel");
                return Json(JsonHandler.CreateMessage(0, "导入失败"));
            }
        }
    }
}
