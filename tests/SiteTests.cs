/*
 * Checks the site and its data service over HTTP on localhost:8080 and truncates the Products
 * table before each test, so that keys start again at 1. Parallel runs are turned off because
 * every test shares that table and those keys.
 */
using System.Net;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SiteTests
{
    public SiteTests() => Reset();

    internal static void Reset()
    {
        using var connection = new NpgsqlConnection("Host=localhost;Database=mystore;Username=mystore;Password=mystore");
        connection.Open();
        new NpgsqlCommand("TRUNCATE \"Products\" RESTART IDENTITY", connection).ExecuteNonQuery();
    }

    const string Products = "WebDataService1.svc/Products";

    static string Send(string method, string path, string body = "")
    {
        using var web = new WebClient { BaseAddress = "http://localhost:8080/" };
        return method == "GET" ? web.DownloadString(path) : web.UploadString(path, method, body);
    }

    [Fact]
    public void StartPageHasForm1() => Assert.Contains("id=\"form1\"", Send("GET", ""));

    [Fact]
    public void ServiceInsertsListsUpdatesAndDeletes()
    {
        Send("POST", Products, "{\"ProductName\":\"b\"}");
        Send("POST", Products, "{\"ProductName\":\"a\"}");
        // "b" is posted first and gets ProductID 1, then "a" gets 2, so ordering by ProductName
        // lists 2 before 1.
        Assert.Equal("[{\"ProductID\":2,\"ProductName\":\"a\"},{\"ProductID\":1,\"ProductName\":\"b\"}]", Send("GET", Products + "?$orderby=ProductName"));
        Send("PUT", Products + "(2)", "{\"ProductName\":\"c\"}");
        Send("DELETE", Products + "(1)");
        Assert.Equal("[{\"ProductID\":2,\"ProductName\":\"c\"}]", Send("GET", Products + "?$orderby=ProductID"));
    }

    [Fact]
    public void DeleteOfMissingKeyIsNotFound()
    {
        // The table was just reset, so no row has key 1. The service answers 404, which WebClient
        // raises as a WebException.
        var error = Assert.Throws<WebException>(() => Send("DELETE", Products + "(1)"));
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
    }
}
