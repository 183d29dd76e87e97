using System;

namespace TO.Contract.Excel
{
    // A matching rule imported from Excel: a keyword and the customer it points to.
    public class ImportExcelModel
    {
        public string Id { get; set; }
        public string Keyword { get; set; }
        public string CustomerName { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
