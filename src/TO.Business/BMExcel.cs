/*
 * Stores and searches keyword-to-customer-name rules in RuleTable. Reads are paged LIKE searches
 * over both columns. Imports turn each DataTable row into one insert inside a single transaction,
 * so an import keeps either all rows or none.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;
using Dapper;
using TO.Contract.Common;
using TO.Contract.Excel;

namespace TO.Business.BMExcel
{
    public class RuleMatchBLL : BaseBLL
    {
        public RuleMatchBLL(bool isNew, DbContextType db) : base(isNew, db)
        {
        }

        public List<ImportExcelModel> GetRuleTableList(ref GridPager pager, string queryStr)
        {
            // The one queryStr value is bound as @q to both LIKE conditions, and no wildcards are
            // added here.
            return GetPage<ImportExcelModel>(ref pager, "RuleTable", "Keyword LIKE @q OR CustomerName LIKE @q", queryStr);
        }

        // Inserts Keyword and CustomerName in one transaction: 0 when done, 1 on no row or any error.
        public int ImportToDataByExcel(DataTable table)
        {
            using (var conn = Open(db))
            using (var tran = conn.BeginTransaction())
            {
                try
                {
                    // Dapper runs the statement once per list item and returns the summed
                    // affected-row count. The positional VALUES list relies on RuleTable's column
                    // order.
                    int rows = conn.Execute("INSERT INTO RuleTable VALUES (@Id, @Keyword, @CustomerName, @CreateTime)",
                        table.Rows.Cast<DataRow>().Select(row => new ImportExcelModel
                        {
                            Id = ResultHelper.NewId,
                            Keyword = row["Keyword"].ToString(),
                            CustomerName = row["CustomerName"].ToString(),
                            CreateTime = DateTime.Now
                        }).ToList(), tran);
                    tran.Commit();
                    // An empty table commits nothing and returns 1.
                    return rows > 0 ? 0 : 1;
                }
                catch (Exception)
                {
                    // A missing Keyword or CustomerName column also lands here, and the
                    // uncommitted transaction is rolled back on disposal.
                    return 1;
                }
            }
        }
    }
}
