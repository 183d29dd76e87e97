using System.Collections.Generic;

namespace Common
{
    // Paging posted by a grid; the query fills in totalRows.
    public class GridPager
    {
        public int page { get; set; }
        public int rows { get; set; }
        public int totalRows { get; set; }
    }

    public class GridRows<T>
    {
        public List<T> rows { get; set; }
        public int total { get; set; }
    }
}
