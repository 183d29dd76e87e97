// Stand-in for System.Data.OleDb with the ACE OLE DB provider, which exists only on Windows: the
// members ExcelReportController calls, reading the workbook named by Data Source with ExcelDataReader.
// Each sheet is a table "Name$"; HDR=YES takes the first row as column names; Excel 8.0 reads .xls only.
using System.Data.Common;
using System.IO;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection : IDisposable
    {
        private readonly string connectionString;
        private DataSet sheets;

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Open()
        {
            sheets = Read(connectionString);
        }

        // One row a sheet: TABLE_NAME in column 2, TABLE_TYPE "Table".
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var table = new DataTable();
            foreach (var name in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                table.Columns.Add(name);
            foreach (DataTable sheet in sheets.Tables)
                table.Rows.Add(null, null, sheet.TableName, "Table");
            return table;
        }

        public void Dispose()
        {
        }

        internal static DataSet Read(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string properties = builder["Extended Properties"].ToString().ToUpperInvariant();
            bool header = properties.Contains("HDR=YES");
            var set = new DataSet();
            using (var file = File.OpenRead(builder["Data Source"].ToString()))
            using (var reader = properties.Contains("EXCEL 8.0") ? ExcelReaderFactory.CreateBinaryReader(file) : ExcelReaderFactory.CreateReader(file))
            {
                do
                {
                    var table = set.Tables.Add(reader.Name + "$");
                    for (int row = 0; reader.Read(); row++)
                    {
                        var values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = reader.GetValue(i);
                            if (row == 0) table.Columns.Add(header ? Convert.ToString(values[i]) : "F" + (i + 1));
                        }
                        if (row > 0 || !header) table.Rows.Add(values);
                    }
                } while (reader.NextResult());
            }
            return set;
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string sql;
        private readonly string connectionString;

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
        {
            sql = selectCommandText;
            connectionString = selectConnectionString;
        }

        // Adds the sheet named in "SELECT * FROM [Name$]" to the set.
        public int Fill(DataSet dataSet)
        {
            var sheet = OleDbConnection.Read(connectionString).Tables[sql.Split('[', ']')[1]];
            dataSet.Tables.Add(sheet.Copy());
            return sheet.Rows.Count;
        }
    }
}
