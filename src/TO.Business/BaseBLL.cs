/*
 * Every query opens a fresh connection and disposes it when done, so no connection is held between
 * calls; GetPage runs a count query and a page query over the same FROM clause.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Common;
using Dapper;
using TO.Contract.Common;

namespace TO.Business
{
    // Data access the BLLs share, on the connection string named by the DbContextType.
    public class BaseBLL
    {
        protected readonly DbContextType db;

        public BaseBLL(bool isNew, DbContextType db = DbContextType.MSSQL)
        {
            this.db = db;
        }

        public static IDbConnection Open(DbContextType db)
        {
            // The connection string is looked up by the enum's name, and its ProviderName picks
            // the ADO.NET factory.
            var setting = ConfigurationManager.ConnectionStrings[db.ToString()];
            var conn = DbProviderFactories.GetFactory(setting.ProviderName).CreateConnection();
            conn.ConnectionString = setting.ConnectionString;
            conn.Open();
            return conn;
        }

        protected List<T> Query<T>(string sql, object param = null)
        {
            using (var conn = Open(db)) return conn.Query<T>(sql, param).AsList();
        }

        protected int Execute(string sql, object param)
        {
            using (var conn = Open(db)) return conn.Execute(sql, param);
        }

        // One page of the rows matching where (@q: %queryStr%; all rows when it is empty), newest first.
        protected List<T> GetPage<T>(ref GridPager pager, string table, string where, string queryStr)
        {
            // Skip is (page - 1) * rows, so page 3 at 10 rows skips 20 and page 1 skips 0.
            var param = new { q = "%" + queryStr + "%", skip = (pager.page - 1) * pager.rows, pager.rows };
            string from = " FROM " + table + (string.IsNullOrEmpty(queryStr) ? "" : " WHERE " + where);
            // Counts with the same filter as the page, so totalRows matches the search; the count
            // is written back through ref.
            pager.totalRows = Query<int>("SELECT COUNT(*)" + from, param)[0];
            return Query<T>("SELECT *" + from + " ORDER BY CreateTime DESC OFFSET @skip ROWS FETCH NEXT @rows ROWS ONLY", param);
        }
    }
}
