/*
 * Builds the workbook in memory with ClosedXML, then copies the bytes to the response.
 */
using System.Data;
using System.IO;
using System.Web.Mvc;
using ClosedXML.Excel;

namespace TO.Web.Core
{
    // Sends ExportData as one sheet named SheetName in an .xlsx download named FileName.
    public class ExportExcelResult : ActionResult
    {
        public string SheetName { get; set; }
        public string FileName { get; set; }
        public DataTable ExportData { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            // The xlsx MIME type plus an attachment disposition makes browsers download the file
            // rather than display it.
            response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            response.AddHeader("Content-Disposition", "attachment; filename=" + FileName);
            using (var workbook = new XLWorkbook())
            using (var stream = new MemoryStream())
            {
                // Adds the DataTable with its column names as the header row, so two records give
                // three used rows.
                workbook.Worksheets.Add(ExportData, SheetName);
                workbook.SaveAs(stream);
                stream.WriteTo(response.OutputStream);
            }
        }
    }
}
