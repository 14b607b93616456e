/*
 * End-to-end tests of the slide carousel. They log in through the carousel button, then upload,
 * create folders and rename through the file manager control, checking both the message the page
 * returns and what ends up on disk. Each test uses its own Browser and a folder named with a new
 * Guid, so runs do not collide.
 */
using Xunit;

namespace WebSlideProjector.Tests;

[Collection("Site")]
public class SlideCarouselTests(Site site)
{
    private static async Task<string> LogIn(Browser browser, string password)
    {
        await browser.Get("Default.aspx");
        // An image button posts its click coordinates as name.x and name.y.
        await browser.Post(("SlideCarouselButton.x", "1"), ("SlideCarouselButton.y", "1"));
        return await browser.Post(("Login1$UserName", "admin"), ("Login1$Password", password), ("Login1$LoginButton", "Log In"));
    }

    /// <summary>
    /// Posts what the file manager's form sends: the file, the chosen folder as the selected item,
    /// and the upload action under the control's own name.
    /// </summary>
    private static Task<string> Upload(Browser browser, string folder, string name, string type, int size) =>
        browser.Post(("WebFileManager1$file", name, type, new byte[size]), ("WebFileManager1$item", folder), ("WebFileManager1", "upload"));

    private static Task<string> Act(Browser browser, string action, string item, string name) =>
        browser.Post(("WebFileManager1$item", item), ("WebFileManager1$name", name), ("WebFileManager1", action));

    [Fact]
    public async Task LoginRefusesWrongDetailsAndOpensTheCarousel()
    {
        var anonymous = new Browser(site);
        await anonymous.Get("SlideCarousel.aspx");
        Assert.Equal("/Login.aspx", anonymous.Page.AbsolutePath);
        var browser = new Browser(site);
        Assert.Contains("Invalid login details. Please try again.", await LogIn(browser, "wrong"));
        Assert.Equal("/Login.aspx", browser.Page.AbsolutePath);
        string html = await LogIn(browser, "slides");
        Assert.Equal("/SlideCarousel.aspx", browser.Page.AbsolutePath);
        Assert.Contains($"<span id=\"TitleSpan\">{site.Title}: Slide Carousel</span>", html);
        Assert.Matches("Logged in as\\s*<span[^>]*>admin</span>", html);
        Assert.Contains("<span id=\"SlideFileExt\">.jpg, .jpeg, .png, .gif</span>", html);
        Assert.Contains("<span id=\"SlideFileMaxSize\">2000</span>", html);
        // The auth cookie logs the user in again at once.
        await browser.Get("Default.aspx");
        await browser.Post(("SlideCarouselButton.x", "1"), ("SlideCarouselButton.y", "1"));
        Assert.Equal("/SlideCarousel.aspx", browser.Page.AbsolutePath);
    }

    [Fact]
    public async Task UploadLandsInTheChosenFolderUnlessARuleRefusesIt()
    {
        var browser = new Browser(site);
        await LogIn(browser, "slides");
        string folder = $"Up{Guid.NewGuid():N}", saved = Path.Combine(site.Root, "Slides", folder);
        site.Slide(folder + "/keep.txt");
        // The folder is given keep.txt first so that it exists before the upload.
        Assert.Contains("alert(\"Image was successfully uploaded.\")", await Upload(browser, "/Slides/" + folder, "new.png", "image/png", 10));
        Assert.Equal(10, new FileInfo(Path.Combine(saved, "new.png")).Length);

        Assert.Contains("name is not URI friendly", await Upload(browser, "/Slides/" + folder, "bad name.png", "image/png", 10));
        Assert.Contains("Allowed file extensions for slides: .jpg, .jpeg, .png, .gif.", await Upload(browser, "/Slides/" + folder, "bad.bmp", "image/bmp", 10));
        Assert.Contains("Allowed file types for slides: ", await Upload(browser, "/Slides/" + folder, "bad.jpg", "text/plain", 10));
        // A file of 2,000,001 bytes, one byte over 2000 × 1000, is refused with the maximum size
        // message.
        Assert.Contains("Maximum image size: 2000 KiloBytes (KB).", await Upload(browser, "/Slides/" + folder, "big.gif", "image/gif", 2000 * 1000 + 1));
        // Only the first upload was saved; none of the refused uploads left a file behind.
        Assert.Equal(["keep.txt", "new.png"], Directory.GetFiles(saved).Select(Path.GetFileName).Order());
    }

    [Fact]
    public async Task FoldersAreCreatedAndItemsRenamedUnlessARuleRefusesIt()
    {
        var browser = new Browser(site);
        await LogIn(browser, "slides");
        string name = $"Made{Guid.NewGuid():N}", folder = Path.Combine(site.Root, "Slides", name);
        Assert.Contains("alert(\"New folder\\u0027s name is not URI friendly\")", await Act(browser, "newfolder", "", "bad name"));
        Assert.False(Directory.Exists(Path.Combine(site.Root, "Slides", "bad name")));
        await Act(browser, "newfolder", "", name);
        Assert.True(Directory.Exists(folder));

        site.Slide($"{name}/old.png");
        // The rename to a name that is not an image is refused and old.png stays, as the next
        // rename shows.
        Assert.Contains("New file name is not an image.", await Act(browser, "rename", $"/Slides/{name}/old.png", "old.txt"));
        await Act(browser, "rename", $"/Slides/{name}/old.png", "renamed.jpg");
        Assert.Equal([Path.Combine(folder, "renamed.jpg")], Directory.GetFiles(folder));
    }
}
