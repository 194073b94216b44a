/*
 * Drives the Silverlight client page through the stub host, clicking the named elements in order
 * and checking the TextBlock text printed after each click. Each test starts from the Products
 * table that SiteTests.Reset empties.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using Xunit;

public class PageTests
{
    public PageTests() => SiteTests.Reset();

    static string Click(params string[] names)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        FrameworkElement.Main(new[] { "../../../001_CRUD1/src/CRUD/CRUD1/CRUDSilverlight/Page.xaml" }.Concat(names).ToArray());
        return output.ToString();
    }

    [Theory]
    [InlineData("insert", "added", "Windows Vista\nWindows Vista\nWindows Vista")]
    [InlineData("update", "updated", "Visual Studio 2008 Professional\nWindows Vista")]
    [InlineData("delete", "deleted", "Windows Vista")]
    public void ClickThenView(string name, string done, string view)
    {
        // Two inserts first give the action rows to work on, and the final view shows what is
        // left: three rows after a third insert, two after an update, one after a delete.
        var output = Click("insert", "insert", name, "view");
        Assert.Contains("has been " + done + " successfully", output);
        Assert.EndsWith("View\n" + view + "\n", output);
    }

    [Fact]
    public void UpdateOfMissingProductSaysNotUpdated() => Assert.DoesNotContain("updated", Click("update"));

    [Fact]
    public void DeleteOfMissingProductThrows() => Assert.Throws<WebException>(() => Click("delete"));
}
