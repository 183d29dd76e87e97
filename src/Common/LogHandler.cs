/*
 * Inserts one SysLog row per call on its own MSSQL connection, disposed after use; values are
 * positional, so they follow the table's column order.
 */
using System;
using Dapper;
using TO.Business;
using TO.Contract.Common;

namespace Common
{
    public static class LogHandler
    {
        public static void WriteServiceLog(string oper, string message, string result, string type, string module)
        {
            using (var conn = BaseBLL.Open(DbContextType.MSSQL))
            {
                conn.Execute("INSERT INTO SysLog VALUES (@oper, @message, @result, @type, @module, @Now)",
                    new { oper, message, result, type, module, DateTime.Now });
            }
        }
    }
}
