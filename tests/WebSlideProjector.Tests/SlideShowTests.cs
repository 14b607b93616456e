/*
 * Tests of the slide show page: which images it lists, how a timer postback refreshes that list
 * and the transition mode, and how a missing slides folder is reported. Slides parses the JSON
 * array in the hidden field hiddenSlidesJSON into a map from each slide's title, its path under
 * the slides folder, to its image URL.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebSlideProjector.Tests;

[Collection("Site")]
public class SlideShowTests(Site site)
{
    public static string Hidden(string html, string id) =>
        WebUtility.HtmlDecode(Regex.Match(html, $"id=\"{id}\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value);

    public static Dictionary<string, string> Slides(string html) =>
        JsonDocument.Parse(Hidden(html, "hiddenSlidesJSON")).RootElement.EnumerateArray()
            .ToDictionary(s => s.GetProperty("title").GetString(), s => s.GetProperty("image").GetString());

    [Fact]
    public async Task SlideShowListsTheImagesUnderItsFolder()
    {
        site.Slide("top.jpg");
        site.Slide("Sub/inner.png");
        site.Slide("Exempt/skipped.jpg");
        site.Slide("notes.txt");
        string html = await new Browser(site).Get("Default.aspx");
        Assert.Matches($"<title>\\s*{Regex.Escape(site.Title)}\\s*</title>", html);
        var slides = Slides(html);
        Assert.Contains("top.jpg", slides.Keys);
        Assert.Contains("Sub/inner.png", slides.Keys);
        Assert.DoesNotContain(slides.Keys, t => t.StartsWith("Exempt/") || t.EndsWith(".txt"));
        using var client = new HttpClient();
        // Each slide file holds its own path, so the content served at each image URL must equal
        // that path.
        foreach (var (title, image) in slides)
        {
            Assert.Equal($"{site.Url}Slides/{title}", image);
            Assert.Equal(File.ReadAllText(Path.Combine(site.Root, "Slides", title)), await client.GetStringAsync(image));
        }
    }

    [Fact]
    public async Task RefreshListsNewImagesAndChangesTheTransition()
    {
        var browser = new Browser(site);
        Assert.Contains("\"interval\":300000", await browser.Get("Default.aspx"));
        string added = site.Slide($"added{Guid.NewGuid():N}.gif");
        // __EVENTTARGET names the timer, so the postback is handled as its tick. The transition
        // mode sent is 4, and the test accepts only 5 or 6 back.
        string html = await browser.Post(("__EVENTTARGET", "timerSlidesRefresh"), ("hiddenSlidesTransistionMode", "4"));
        Assert.Contains(added, Slides(html).Keys);
        Assert.InRange(int.Parse(Hidden(html, "hiddenSlidesTransistionMode")), 5, 6);
    }

    [Fact]
    public async Task MissingSlidesFolderIsReportedInThePageAndLogged()
    {
        string slides = Path.Combine(site.Root, "Slides");
        // The folder is moved away and restored in finally, because the same site serves the other
        // tests.
        Directory.Move(slides, slides + ".away");
        try
        {
            string html = await new Browser(site).Get("Default.aspx");
            Assert.Contains("DirectoryNotFoundException", html);
            Assert.Contains("id=\"hiddenSlidesJSON\"", html);
            Assert.Contains(site.LogEntries(), e => e.Contains("/Default.aspx: _Default.getSlidesJSONString()"));
        }
        finally
        {
            Directory.Move(slides + ".away", slides);
        }
    }
}
