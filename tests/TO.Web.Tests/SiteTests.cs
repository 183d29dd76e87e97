/*
 * End-to-end tests that call the running site over HTTP. xUnit builds a new instance per test, so
 * each test gets its own client, cookie-held session and tag, and starts signed out.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using ClosedXML.Excel;
using Npgsql;
using Xunit;

// Talks HTTP to the site that ./run.sh test started.
public class SiteTests
{
    /// <summary>
    /// Substrings of the { type, message } reply for success and failure.
    /// </summary>
    const string Ok = "\"type\":1", Fail = "\"type\":0";
    /// <summary>
    /// Redirects are not followed, so a test can read the Location header itself.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false })
    {
        // The port comes from PORT, or 8080 when it is unset.
        BaseAddress = new Uri("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/")
    };
    /// <summary>
    /// Unique per test; used as search text so rows from other tests never match.
    /// </summary>
    readonly string tag = Guid.NewGuid().ToString("N");

    /// <summary>
    /// Blocks on the task; GetStringAsync throws on a non-success status, whereas Send returns any
    /// body.
    /// </summary>
    string Get(string url) => client.GetStringAsync(url).Result;

    string Post(string url, string form = "") => Send(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));

    string Send(string url, HttpContent content) => client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;

    string Upload(string url, string name, byte[] data) => Send(url, new MultipartFormDataContent { { new ByteArrayContent(data), "file", name } });

    /// <summary>
    /// Always asks for page 1 of 10 rows.
    /// </summary>
    string List(string url, string query) => Post(url, "page=1&rows=10&queryStr=" + query);

    void SignIn() => Assert.Contains(Ok, Post("Account/Login", "userName=admin&password=admin123"));

    static byte[] Workbook(params string[][] rows)
    {
        var stream = new MemoryStream();
        using (var book = new XLWorkbook())
        {
            // Each inner array becomes a row starting at A1, so the first row holds the headers.
            book.AddWorksheet("Rules").Cell(1, 1).InsertData(rows);
            book.SaveAs(stream);
        }
        return stream.ToArray();
    }

    [Fact]
    public void PlaceholderApi()
    {
        // The segment is a full class name, resolved by ClassNameControllerSelector.
        Assert.Equal("[\"value1\",\"value2\"]", Get("api/CustomerMatchController1"));
        Assert.Equal("\"value\"", Get("api/CustomerMatchController1/5"));
    }

    [Fact]
    public void ConfigScriptHoldsApiUrlAndToken()
    {
        Assert.Contains("Config.apiUrl = '/api/';  Config.token = '';", Get("Home/ConfigJs"));
        SignIn();
        // After sign-in, the token is the 32-hex NewId stored on the account.
        Assert.Matches("Config.token = '[0-9a-f]{32}'", Get("Home/ConfigJs"));
    }

    [Fact]
    public void SignInOpensTheShell()
    {
        // Signed out, the shell redirects to the sign-in page.
        Assert.Equal("/Account", client.GetAsync("Home/Index").Result.Headers.Location.ToString());
        Assert.Contains(Fail, Post("Account/Login", "userName=admin&password=wrong"));
        SignIn();
        Assert.Contains("管理员", Get("Home/Index"));
    }

    [Fact]
    public void MenusFollowSessionAndCulture()
    {
        // Signed out, the top menu reply is just "0".
        Assert.Equal("\"0\"", Post("Home/GetTopMenu"));
        SignIn();
        // Without a prefix the menu is Chinese and its links carry zh-CN; the en-US prefix
        // switches both.
        Assert.Contains("客户管理\",\"attributes\":\"zh-CN/Customer/Index", Post("Home/GetTopMenu"));
        Assert.Contains("Customers\",\"attributes\":\"en-US/Customer/Index", Post("en-US/Home/GetTopMenu"));
        Assert.Contains("\"state\":\"closed\"", Post("Home/GetTreeByEasyui/0"));
        Assert.Contains("zh-CN/Spl/ExcelReport/Index\",\"iconCls\":null,\"state\":\"open\"", Post("Home/GetTreeByEasyui/Spl"));
        Assert.Contains("/en-US/Spl/ExcelReport/GetList", Get("en-US/Spl/ExcelReport/Index"));
    }

    [Fact]
    public void ShellFollowsTheMenuLayout()
    {
        SignIn();
        Assert.Contains("class=\"accordion\"", Get("Home/Index"));
        Post("Home/SetThemes", "menu=topmenu&topmenu=true");
        Assert.Contains("class=\"topmenu\"", Get("Home/Index"));
    }

    [Fact]
    public void CustomersListExportDelete()
    {
        using (var conn = new NpgsqlConnection("Host=127.0.0.1;Port=54329;Database=to_web;Username=postgres"))
        {
            conn.Open();
            // Inserts two profiles directly, both with FilePath set to the tag and with names A
            // and B plus the tag.
            new NpgsqlCommand($"INSERT INTO CustomerProfile VALUES ('{Guid.NewGuid()}', 'A{tag}', '1', '{tag}', now()), ('{Guid.NewGuid()}', 'B{tag}', '2', '{tag}', now())", conn).ExecuteNonQuery();
        }
        SignIn();
        Assert.EndsWith("\"total\":2}", List("Customer/GetList", tag));
        // Splitting {"rows":[{"Id":"…" on quotes puts the first row's Id at index 5.
        string id = List("Customer/GetList", "B" + tag).Split('"')[5];
        Assert.Contains("B" + tag, Get("Customer/Details/" + id));

        Assert.Contains(Fail, Post("Customer/CheckExportData", "filePath=none"));
        Assert.Contains(Ok, Post("Customer/CheckExportData", "filePath=" + tag));
        var sheet = new XLWorkbook(new MemoryStream(client.GetByteArrayAsync("Customer/Export?filePath=" + tag).Result)).Worksheet("客戶列表");
        // The header plus the two tagged rows.
        Assert.Equal(3, sheet.RowsUsed().Count());
        Assert.Contains(sheet.Column(2).CellsUsed(), c => c.GetString() == "B" + tag);

        Assert.Contains(Ok, Post("Customer/Delete", "id=" + id));
        // The second delete finds no row and fails.
        Assert.Contains(Fail, Post("Customer/Delete", "id=" + id));
    }

    [Fact]
    public void BankMessageRoundTrip()
    {
        // No sign-in is done before these calls.
        Assert.Contains(Ok, Post("Spl/BankMessage/Create", "BankName=Bank&ProductName=" + tag + "&Content=<p>1</p>"));
        string id = List("Spl/BankMessage/GetList", tag).Split('"')[5];
        Assert.Contains("<p>1</p>", Get("Spl/BankMessage/Details/" + id));
        Assert.Contains(Ok, Post("Spl/BankMessage/Edit/" + id, "ProductName=" + tag + "&Content=<b>2</b>"));
        Assert.Contains("<b>2</b>", Get("Spl/BankMessage/Details/" + id));
        Assert.Contains(Ok, Post("Spl/BankMessage/Delete", "id=" + id));
        Assert.Contains(Fail, Post("Spl/BankMessage/Delete", "id=" + id));
    }

    [Fact]
    public void ImageUploadTakesPicturesOnly()
    {
        var png = new byte[] { 137, 80, 78, 71 };
        var url = Upload("Spl/BankMessage/Import", "a.jpg", png).Split('"')[15];
        // A second upload under another name must leave the first file intact at its url.
        Upload("Spl/BankMessage/Import", "b.jpg", new byte[1]);
        Assert.Equal(png, client.GetByteArrayAsync(url).Result);
        // The same bytes with a non-image extension are refused.
        Assert.Contains("\"fail\"", Upload("Spl/BankMessage/Import", "a.txt", png));
    }

    [Fact]
    public void RuleTableImport()
    {
        SignIn();
        Assert.Contains(Ok, Upload("Spl/ExcelReport/Import", "r.xlsx", Workbook(new[] { "Keyword", "CustomerName" }, new[] { tag, "c" }, new[] { tag, "d" })));
        Assert.EndsWith("\"total\":2}", List("Spl/ExcelReport/GetList", tag));
        // A file that isn't a workbook gets the import failure message.
        Assert.Contains("导入失败", Upload("Spl/ExcelReport/Import", "r.txt", new byte[1]));
        // A sheet without the CustomerName column is rejected.
        Assert.Contains(Fail, Upload("Spl/ExcelReport/Import", "r.xlsx", Workbook(new[] { "Keyword" }, new[] { tag })));
    }
}
