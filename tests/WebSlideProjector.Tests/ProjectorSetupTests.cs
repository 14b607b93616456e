/*
 * Exercises the setup page: saved settings reach the slide show and the settings cookie, the
 * cookie restores them in a new session unless its version no longer matches, and a number that is
 * not valid is refused.
 */
using System.Net;
using Xunit;

namespace WebSlideProjector.Tests;

[Collection("Site")]
public class ProjectorSetupTests(Site site)
{
    private static async Task<string> Save(Browser browser, string interval, string random)
    {
        await browser.Get("ProjectorSetup.aspx");
        return await browser.Post(("IntervalSecondsTextBox", interval), ("RefreshMinutesTextBox", "5"), ("TransistionMilliSecondsTextBox", "800"),
            ("RandomModeRBL", random), ("ControlsModeRBL", "true"), ("MouseCursorModeRBL", "false"), ("SaveButton", "Save"));
    }

    private static Browser WithCookie(Site site, Cookie cookie)
    {
        var browser = new Browser(site);
        // A new browser has no session cookie, so its request starts a new session that carries
        // only the copied settings cookie.
        browser.Cookies.Add(site.Url, new Cookie(cookie.Name, cookie.Value));
        return browser;
    }

    [Fact]
    public async Task SavedSettingsRunTheSlideShowAndComeBackInANewSession()
    {
        var browser = new Browser(site);
        Assert.Contains($"{site.Title}: Projector Setup", await browser.Get("ProjectorSetup.aspx"));
        string html = await Save(browser, "7", "true");
        Assert.Equal("/Default.aspx", browser.Page.AbsolutePath);
        Assert.Contains("data-interval=\"7\" data-speed=\"800\"", html);
        Assert.Contains("data-random=\"true\"", html);
        var cookie = browser.Cookies.GetCookies(site.Url)["SlideShowSettings"];
        Assert.Contains("IntervalSeconds=7", cookie.Value);

        Assert.Contains("data-interval=\"7\"", await WithCookie(site, cookie).Get("Default.aspx"));
        // Altering the version field makes the cookie stale: the slide show then falls back to the
        // interval of 10 and sends a replacement cookie without the altered version.
        cookie.Value = cookie.Value.Replace("Version=", "Version=0.");
        var stale = WithCookie(site, cookie);
        Assert.Contains("data-interval=\"10\"", await stale.Get("Default.aspx"));
        Assert.DoesNotContain("Version=0.", stale.Cookies.GetCookies(site.Url)["SlideShowSettings"].Value);
    }

    [Fact]
    public async Task ValueThatIsNotAWholeNumberAboveZeroIsRefused()
    {
        var browser = new Browser(site);
        Assert.Contains("must be whole numbers above 0.", await Save(browser, "0", "true"));
        // The refused save leaves the session's own values, so the slide show still uses an
        // interval of 10.
        Assert.Contains("data-interval=\"10\"", await browser.Get("Default.aspx"));
    }
}
