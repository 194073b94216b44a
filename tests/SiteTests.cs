using System.Net;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SiteTests
{
    public SiteTests() => Reset();

    internal static void Reset()
    {
        using (var connection = new NpgsqlConnection("Host=localhost;Database=mystore;Username=mystore;Password=mystore"))
        {
            connection.Open();
            new NpgsqlCommand("TRUNCATE \"Products\" RESTART IDENTITY", connection).ExecuteNonQuery();
        }
    }

    static string Send(string method, string path, string body = "")
    {
        using (var web = new WebClient())
            return method == "GET" ? web.DownloadString("http://localhost:8080/" + path) : web.UploadString("http://localhost:8080/" + path, method, body);
    }

    [Fact]
    public void StartPageHasForm1() => Assert.Contains("id=\"form1\"", Send("GET", ""));

    [Fact]
    public void ServiceInsertsListsUpdatesAndDeletes()
    {
        Send("POST", "WebDataService1.svc/Products", "{\"ProductName\":\"b\"}");
        Send("POST", "WebDataService1.svc/Products", "{\"ProductName\":\"a\"}");
        Assert.Equal("[{\"ProductID\":1,\"ProductName\":\"b\"},{\"ProductID\":2,\"ProductName\":\"a\"}]", Send("GET", "WebDataService1.svc/Products?$orderby=ProductID"));
        Send("PUT", "WebDataService1.svc/Products(2)", "{\"ProductName\":\"c\"}");
        Send("DELETE", "WebDataService1.svc/Products(1)");
        Assert.Equal("[{\"ProductID\":2,\"ProductName\":\"c\"}]", Send("GET", "WebDataService1.svc/Products?$orderby=ProductID"));
    }

    [Fact]
    public void DeleteOfMissingKeyIsNotFound()
    {
        var error = Assert.Throws<WebException>(() => Send("DELETE", "WebDataService1.svc/Products(1)"));
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
    }
}
