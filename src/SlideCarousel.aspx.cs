/*
 * Lets a user manage the slide folder through a web file manager, behind the session login when
 * AppSettings.SlideCarouselLoginMode is on. Page_Load shows the allowed extensions and size limit
 * and, on the first load, mounts AppSettings.SlideShowFolder as the manager's root. The manager's
 * events then check uploads, new folders and renames against the slide settings; a failed check
 * cancels the operation and shows an alert. Page errors redirect to Error.aspx, and so do failures
 * of the slide show button, which passes its message through Session["SiteError"].
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetSources.Web.UI.Buttons;
using IZ.WebFileManager;
using WebSlideProjector.Configuration;
using WebSlideProjector.Extensions;

namespace WebSlideProjector
{
    public partial class SlideCarousel : BoxContextPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each redirect ends the response, so the cast below runs only when a user is in
            // session.
            if (AppSettings.SlideCarouselLoginMode)
            {
                if (null == Session["User"])
                {
                    Response.Redirect("~/Login.aspx?ReturnUrl=SlideCarousel.aspx");
                }
                UserBLL user = (UserBLL)Session["User"];
                if (false == user.Authorized)
                {
                    Response.Redirect("~/Login.aspx?ReturnUrl=SlideCarousel.aspx");
                }
            }
            if (!Page.IsPostBack)
            {
                this.TitleSpan.InnerText = string.Format("{0} - {1}: Slide Carousel", AppSettings.AssemblyName, AppSettings.AssemblyVersion);
                this.Title = string.Format("{0} - {1}: Slide Carousel", AppSettings.AssemblyName, AppSettings.AssemblyVersion);
                this.SlideFileExt.InnerText = AppSettings.SlideShowFileExtensions;
                this.SlideFileMaxSize.InnerText = AppSettings.SlideShowMaxImageSizeKB;
                slideShowWebFileManager();
            }
        }

        #region Web Form UI event handlers
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            // Page_Error is attached before base.OnInit, so it is in place before any later page
            // stage can raise Error.
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            Error += new System.EventHandler(this.Page_Error);
        }

        protected void Page_Error(object sender, System.EventArgs e)
        {
            Response.Redirect("~/ErrorPages/Error.aspx" , true);
        }
        #endregion

        private void slideShowWebFileManager()
        {
            RootDirectory rootDirectory = new RootDirectory();
            rootDirectory.DirectoryPath = AppSettings.SlideShowFolder;
            rootDirectory.ShowRootIndex = false;
            rootDirectory.Text = "Slides";

            WebFileManager1.RootDirectories.Add(rootDirectory);
        }

        #region WebFileManager UI event handlers
        protected void WebFileManager1_FileUploading(object sender, UploadFileCancelEventArgs e)
        {
            // Checks run in order: name, extension, MIME type, size. The first failure cancels the
            // upload, sets the client message and returns.
            var filename = e.PostedFile.FileName;

            // A relative URI string fails this test when it holds characters such as spaces, so
            // "my slide.jpg" is refused while "my-slide.jpg" passes.
            if (!Uri.IsWellFormedUriString(e.SaveName, UriKind.Relative))
            {
                e.Cancel = true;
                e.ClientMessage = "New image's name is not URI friendly";
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }

            // Path.GetExtension keeps the dot, so "beach.jpg" gives ".jpg" and the set's entries
            // must be in that form.
            var ext = Path.GetExtension(filename);
            var fileExts = AppSettings.SlideShowFileExtensionSet;
            if (false == fileExts.Contains(ext))
            {
                e.Cancel = true;
                e.ClientMessage = string.Format("Allowed file extensions for slides: {0}.", string.Join(", ", fileExts));
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }
            // The content type is the one the browser sent with the upload.
            var contentType = e.PostedFile.ContentType;
            var fileTypes = AppSettings.SlideShowFileTypes;
            if (false == fileTypes.Contains(contentType))
            {
                e.Cancel = true;
                e.ClientMessage = string.Format("Allowed file types for slides: {0}.", string.Join(", ", fileTypes));
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }
            int size = e.PostedFile.ContentLength;
            // Convert.ToInt32 throws on a non-numeric setting, and that exception ends in the
            // page's error handling.
            int maxKB = Convert.ToInt32(AppSettings.SlideShowMaxImageSizeKB);
            // A kilobyte counts as 1000 bytes here: with a limit of 500, a file of 500,000 bytes
            // passes and one of 500,001 bytes is refused.
            if (size > maxKB * 1000)
            {
                e.Cancel = true;
                e.ClientMessage = string.Format("Maximum image size: {0} KiloBytes (KB).", maxKB);
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }

            // ---------------------------------
            e.ClientMessage = string.Format("Loading: {0}", filename);
            // ---------------------------------
        }

        protected void WebFileManager1_FileUploaded(object sender, UploadFileEventArgs e)
        {
            MessageBox.Show("Image was successfully uploaded.", Popup.Icon.Info);
        }

        protected void WebFileManager1_NewFolderCreating(object sender, NewFolderCancelEventArgs e)
        {
            // The destination's virtual path is tested as a whole, so a space anywhere in it
            // cancels the new folder.
            var name = e.DestinationDirectory.VirtualPath;
            if (!Uri.IsWellFormedUriString(name, UriKind.Relative))
            {
                e.Cancel = true;
                e.ClientMessage = "New folder's name is not URI friendly";
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }
        }

        protected void WebFileManager1_ItemRenaming(object sender, RenameCancelEventArgs e)
        {
            // The item's attributes on disk decide whether a folder or a file is being renamed.
            bool directoryOperation = (File.GetAttributes(e.FileManagerItem.PhysicalPath) & FileAttributes.Directory) == FileAttributes.Directory;

            var newName = e.NewName;
            if (!Uri.IsWellFormedUriString(newName, UriKind.Relative))
            {
                e.Cancel = true;
                e.ClientMessage = string.Format("New {0} name is not URI friendly", directoryOperation ? "directory" : "file");
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }
            // Folders only need a URI friendly name; files must also keep an allowed extension, so
            // renaming "a.jpg" to "a.txt" is cancelled.
            if (directoryOperation)
            {
                return;
            }

            // Check File Name
            var fileExts = AppSettings.SlideShowFileExtensionSet;
            var fileExt = Path.GetExtension(newName);
            if (false == fileExts.Contains(fileExt))
            {
                e.Cancel = true;
                e.ClientMessage = "New file name is not an image.";
                MessageBox.Show(e.ClientMessage, Popup.Icon.Alert);
                return;
            }
        }
        #endregion

        #region UI event handlers
        protected void SlideShowButton_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Redirect with true throws ThreadAbortException to end the request; it is caught
                // apart so the handler below only sees other failures.
                Response.Redirect("~/Default.aspx", true);
            }
            catch (ThreadAbortException)
            {
                // "ignore"
            }
            catch (Exception ex)
            {
                HttpContext context = HttpContext.Current;
                string url = context.Request.Url.ToString();
                string errorMessageHtml = ex.ToErrorMessageHTML(url, MethodInfo.GetCurrentMethod().Name);
                // Error.aspx reads this entry, shows it once and clears it.
                Session["SiteError"] = errorMessageHtml;
                Response.Redirect("~/ErrorPages/Error.aspx", true);
            }
        }
        #endregion

        #region Error handling
        protected override void OnError(EventArgs e)
        {
            // An unhandled page error sends the browser to the shared error page.
            Response.Redirect("~/ErrorPages/Error.aspx" , true);

            base.OnError(e);
        }
        #endregion
    }
}
