/*
 * Checks that the error page shows the site title and that its button leads back to the slide
 * show, and that a request for a missing page is written to the event log.
 */
using Xunit;

namespace WebSlideProjector.Tests;

[Collection("Site")]
public class ErrorPageTests(Site site)
{
    [Fact]
    public async Task ErrorPageShowsItsTitleAndGoesBackToTheSlideShow()
    {
        var browser = new Browser(site);
        Assert.Contains($"<span id=\"TitleSpan\">{site.Title}: Error</span>", await browser.Get("ErrorPages/Error.aspx"));
        await browser.Post(("SlideShowButton.x", "1"), ("SlideShowButton.y", "1"));
        Assert.Equal("/Default.aspx", browser.Page.AbsolutePath);
    }

    [Fact]
    public async Task MissingPageIsWrittenToTheEventLog()
    {
        // A new name on each run keeps log entries from earlier runs from matching.
        string page = $"Missing{Guid.NewGuid():N}.aspx";
        await new Browser(site).Get(page);
        Assert.Contains(site.LogEntries(), e => e.Contains($"/{page}: Application_Error") && e.Contains("does not exist"));
    }
}
