/*
 * Test fixtures for the running site. Site copies the built site into a temporary folder, starts
 * it through run-site.sh on two free loopback ports and waits until the error page answers. xUnit
 * shares one Site across every class in the "Site" collection and disposes of it after them.
 * Browser drives that site the way a user would, keeping cookies and the last page so that each
 * Post can send that page's hidden fields, such as view state, back again.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace WebSlideProjector.Tests;

/// <summary>
/// A copy of the built site (src/ after `dotnet build`) with its own slides folder, started with
/// run-site.sh as the README does, on free loopback ports.
/// </summary>
public sealed class Site : IDisposable
{
    public readonly string Root, EventLog, Title;
    public readonly Uri Url;
    private readonly Process host;

    public Site()
    {
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "run-site.sh"))) repo = Path.GetDirectoryName(repo);
        string run = Directory.CreateTempSubdirectory("webslideprojector-").FullName;
        Root = Path.Combine(run, "site");
        EventLog = Path.Combine(run, "eventlog");
        foreach (string file in Directory.GetFiles(Path.Combine(repo, "src"), "*", SearchOption.AllDirectories))
        {
            // Drops the repository prefix plus four characters, the separator and "src", so
            // repo/src/bin/x.dll is copied to Root/bin/x.dll.
            string copy = Root + file.Substring(repo.Length + 4);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        var name = AssemblyName.GetAssemblyName(Path.Combine(Root, "bin", "WebSlideProjector.dll"));
        // This is the same "name - version" text that the pages put in their titles.
        Title = $"{name.Name} - {name.Version}";
        var start = new ProcessStartInfo("bash") { ArgumentList = { Path.Combine(repo, "run-site.sh"), Root } };
        // Each port is found free and then released before the site binds to it.
        start.Environment["PORT"] = FreePort().ToString();
        start.Environment["FASTCGI_PORT"] = FreePort().ToString();
        start.Environment["RUN_DIR"] = run;
        host = Process.Start(start);
        Url = new Uri($"http://127.0.0.1:{start.Environment["PORT"]}/");
        using var client = new HttpClient();
        // Polls up to 201 times, 300 ms apart, about a minute in all; after the last failure the
        // exception propagates and the fixture fails.
        for (int i = 0; ; i++)
        {
            try { client.GetAsync(Url + "ErrorPages/Error.aspx").Result.EnsureSuccessStatusCode(); break; }
            catch when (i < 200) { Thread.Sleep(300); }
        }
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Each file anywhere under the event log folder counts as one entry.
    /// </summary>
    public IEnumerable<string> LogEntries() => Directory.GetFiles(EventLog, "*", SearchOption.AllDirectories).Select(File.ReadAllText);

    // Puts a file under the site's slides folder, e.g. "Sub/a.png", and returns its path there.
    public string Slide(string path)
    {
        string file = Path.Combine(Root, "Slides", path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Each file's content is its own relative path, so a test can tell which slide the site
        // served.
        File.WriteAllText(file, path);
        return path;
    }

    public void Dispose() => host.Kill(true);
}

[CollectionDefinition("Site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>A browser session: keeps cookies, follows redirects and posts a page's form back.</summary>
public sealed class Browser
{
    public readonly CookieContainer Cookies = new();
    public Uri Page;
    public string Html;
    private readonly HttpClient client;

    public Browser(Site site) => client = new(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = site.Url };

    public async Task<string> Get(string path) => await Read(await client.GetAsync(path));

    // Posts the hidden fields of the page shown last with the given fields and an optional file.
    public async Task<string> Post(params (string name, string value)[] fields) => await Post(null, fields);

    public async Task<string> Post((string field, string name, string type, byte[] data)? file, params (string name, string value)[] fields)
    {
        var form = new MultipartFormDataContent();
        // Hidden inputs are found by regex, so their name and value must be in double quotes. A
        // field that is also passed in fields is taken from fields instead.
        foreach (Match input in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
        {
            string name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
            string value = Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value;
            if (!fields.Any(f => f.name == name)) form.Add(new StringContent(WebUtility.HtmlDecode(value)), name);
        }
        foreach (var (name, value) in fields) form.Add(new StringContent(value), name);
        // The file argument is a nullable tuple, and the deconstruction pattern matches only when
        // a file was given.
        if (file is var (field, fileName, type, data))
        {
            var content = new ByteArrayContent(data);
            content.Headers.ContentType = new(type);
            form.Add(content, field, fileName);
        }
        return await Read(await client.PostAsync(Page, form));
    }

    private async Task<string> Read(HttpResponseMessage response)
    {
        // The request URI of the final response is the page reached after any redirects, and the
        // next Post goes back to that page.
        Page = response.RequestMessage.RequestUri;
        return Html = await response.Content.ReadAsStringAsync();
    }
}
