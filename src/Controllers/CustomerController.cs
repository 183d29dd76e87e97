/*
 * Serves the customer-profile pages and JSON endpoints, all through one CustomerProfileBLL
 * instance: the list view, paged grid data, a details view, Excel export and delete. Export is a
 * two-step flow: CheckExportData first tells the client whether any rows exist for the given
 * filePath, and Export then builds the spreadsheet from the same filePath. JSON messages use code
 * 1 for success and 0 for failure.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using TO.Business.BMAdmin;
using TO.Business;
using TO.Contract.Customer;
using TO.Web.Core;
using Common;
using Newtonsoft.Json;
using TO.Contract.Excel;
using Newtonsoft.Json.Linq;
using System.Data;

namespace TO.Web.Controllers
{
    public class CustomerController : BaseController
    {
        private CustomerProfileBLL bll = new CustomerProfileBLL(true);

        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="pager"></param>
        /// <param name="queryStr"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult GetList(GridPager pager, string queryStr)
        {
            // The pager is passed by ref so the business layer can set totalRows, which is read
            // afterwards as the grid total.
            var list = bll.GetAllCustomerProfileList(ref pager, queryStr);
            var gridRows = new GridRows<CustomerProfileModel>();
            gridRows.rows = list;
            gridRows.total = pager.totalRows;
            return Json(gridRows);
        }
        /// <summary>
        /// 详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult Details(Guid id)
        {
            var model = bll.GetCustomerProfileById(id);
            return View(model);
        }

        #region Export
        [HttpPost]
        public JsonResult CheckExportData(string filePath)
        {
            var list = bll.GetAllCustomer(filePath);
            // An empty result gets code 0, so the client can stop before calling Export and
            // downloading an empty workbook.
            if (list.Count().Equals(0))
            {
                return Json(JsonHandler.CreateMessage(0, "没有可以导出的数据"));
            }
            return Json(JsonHandler.CreateMessage(1, "可以导出"));
        }
        public ActionResult Export(string filePath)
        {
            var list = bll.GetCustomerProfileForExcel(filePath);
            var jarray = bll.GetExportData(list);

            // The JSON array is turned into text and read back as a DataTable, which is the form
            // ExportExcelResult takes.
            DataTable dt = JsonConvert.DeserializeObject<DataTable>(jarray.ToString());

            // The stamp has 14 digits down to the second, so the name looks like "Person" + 14
            // digits + ".xlsx"; two exports in the same second get the same name.
            string fileName = "Person" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
            return new ExportExcelResult
            {
                SheetName = "客戶列表",
                FileName = fileName,
                ExportData = dt
            };
        }
        #endregion

        #region Delete
        [HttpPost]
        public JsonResult Delete(string id)
        {
            var iResult= bll.DeleteCustomerProfile(id);
            // Any nonzero count from the business layer is reported as success; only 0 is reported
            // as failure.
            if (iResult != 0)
            {
                return Json(JsonHandler.CreateMessage(1, "刪除成功"));
            }
            else
            {
                return Json(JsonHandler.CreateMessage(0, "刪除失败"));
            }
        }
        #endregion
    }
}
