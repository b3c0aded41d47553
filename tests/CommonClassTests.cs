/*
 * Exercises proxyinsert against a real settings file: creating then updating it, saving an empty
 * value, filling in a bare root, and passing a parse failure to the caller. Each test reads the
 * file back and checks element text by name.
 */
using System;
using System.IO;
using System.Xml;
using ExcelAddin.Common;
using Xunit;

public class CommonClassTests
{
    public CommonClassTests()
    {
        // Each test instance points XDG_CONFIG_HOME at a new temporary name, which gives it its
        // own settings path where the runtime derives ApplicationData from that variable.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
    }

    static CommonClass Insert(string server, string port, string user, string password)
    {
        var common = new CommonClass { Proxyserver = server, Proxyport = port, username = user, password = password };
        common.proxyinsert();
        return common;
    }

    static XmlElement Excel(string path)
    {
        var document = new XmlDocument();
        document.Load(path);
        // Indexing the returned root by name gives its first child element of that name, or null.
        return document.DocumentElement;
    }

    [Fact]
    public void FirstCallCreatesTheFolderAndFileAndSecondUpdatesIt()
    {
        string path = Insert("proxy.local", "8080", "alice", "secret").path;
        Assert.Equal("proxy.local", Excel(path)["ProxyServer"].InnerText);

        Assert.Equal(path, Insert("other.local", "3128", "bob", "hidden").path);
        var excel = Excel(path);
        Assert.Equal(new[] { "other.local", "3128", "bob", "hidden" },
            new[] { excel["ProxyServer"].InnerText, excel["ProxyPort"].InnerText, excel["ProxyUsername"].InnerText, excel["ProxyPassword"].InnerText });
    }

    [Fact]
    public void EmptyValuesAreSavedAndAFileWithoutProxyValuesGetsThem()
    {
        string path = Insert("proxy.local", "8080", "alice", "").path;
        Assert.Equal("proxy.local", Excel(path)["ProxyServer"].InnerText);
        Assert.Equal("", Excel(path)["ProxyPassword"].InnerText);

        // Rewriting the file as a bare root makes it non-empty, so the next call takes the update
        // branch and must append all four children.
        File.WriteAllText(path, "<Excel />");
        Assert.Equal("secret", Excel(Insert("proxy.local", "8080", "alice", "secret").path)["ProxyPassword"].InnerText);
    }

    [Fact]
    public void AFileThatIsNotXmlThrowsToTheCaller()
    {
        string path = Insert("proxy.local", "8080", "alice", "secret").path;
        File.WriteAllText(path, "not xml");
        Assert.Throws<XmlException>(() => Insert("proxy.local", "8080", "alice", "secret"));
    }
}
