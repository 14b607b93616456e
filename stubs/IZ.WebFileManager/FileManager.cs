// Stand-in for the IZ.WebFileManager control, written from its callers in src/SlideCarousel.aspx.cs.
// It lists the folders and files of its root directories and lets the user upload a file into the
// chosen folder, create a folder in it, or rename the chosen file or folder. Each operation raises
// its event first and is carried out on disk only when the handler did not cancel it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IZ.WebFileManager
{
    [Serializable]
    public class RootDirectory
    {
        public string DirectoryPath { get; set; }
        public bool ShowRootIndex { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A file or folder under one of the root directories.</summary>
    public class FileManagerItemInfo
    {
        public string VirtualPath { get; set; }
        public string PhysicalPath { get; set; }
    }

    public class FileManagerCancelEventArgs : CancelEventArgs
    {
        public string ClientMessage { get; set; }
    }

    public class UploadFileCancelEventArgs : FileManagerCancelEventArgs
    {
        public HttpPostedFile PostedFile { get; set; }
        public string SaveName { get; set; }
    }

    public class UploadFileEventArgs : EventArgs
    {
    }

    public class NewFolderCancelEventArgs : FileManagerCancelEventArgs
    {
        public FileManagerItemInfo DestinationDirectory { get; set; }
    }

    public class RenameCancelEventArgs : FileManagerCancelEventArgs
    {
        public FileManagerItemInfo FileManagerItem { get; set; }
        public string NewName { get; set; }
    }

    public class FileManager : WebControl, IPostBackEventHandler
    {
        public event EventHandler<UploadFileCancelEventArgs> FileUploading;
        public event EventHandler<UploadFileEventArgs> FileUploaded;
        public event EventHandler<NewFolderCancelEventArgs> NewFolderCreating;
        public event EventHandler<RenameCancelEventArgs> ItemRenaming;

        // Kept in the view state: the page adds its roots on the first load only.
        public List<RootDirectory> RootDirectories
        {
            get
            {
                var roots = ViewState["RootDirectories"] as List<RootDirectory>;
                if (roots == null)
                {
                    ViewState["RootDirectories"] = roots = new List<RootDirectory>();
                }
                return roots;
            }
        }

        private FileManagerItemInfo item(string virtualPath)
        {
            return new FileManagerItemInfo { VirtualPath = virtualPath, PhysicalPath = Page.MapPath(virtualPath) };
        }

        // The posted choice, e.g. "/Slides/a/b.jpg"; only items under a root are taken.
        private FileManagerItemInfo selectedItem()
        {
            string virtualPath = Page.Request.Form[UniqueID + "$item"];
            if (string.IsNullOrEmpty(virtualPath))
            {
                return null;
            }
            var selected = item(virtualPath);
            bool underRoot = RootDirectories.Any(r => selected.PhysicalPath.StartsWith(item(ResolveUrl(r.DirectoryPath)).PhysicalPath + Path.DirectorySeparatorChar));
            return underRoot ? selected : null;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            var selected = selectedItem();
            // Uploads and new folders go into the chosen folder, the chosen file's folder or the first root.
            var folder = selected == null ? item(ResolveUrl(RootDirectories[0].DirectoryPath))
                : Directory.Exists(selected.PhysicalPath) ? selected : item(VirtualPathUtility.GetDirectory(selected.VirtualPath));
            string name = Page.Request.Form[UniqueID + "$name"];
            switch (Page.Request.Form[UniqueID])
            {
                case "upload":
                    HttpPostedFile file = Page.Request.Files[UniqueID + "$file"];
                    var uploading = new UploadFileCancelEventArgs { PostedFile = file, SaveName = Path.GetFileName(file.FileName) };
                    FileUploading?.Invoke(this, uploading);
                    if (!uploading.Cancel)
                    {
                        file.SaveAs(Path.Combine(folder.PhysicalPath, uploading.SaveName));
                        FileUploaded?.Invoke(this, new UploadFileEventArgs());
                    }
                    break;
                case "newfolder":
                    var creating = new NewFolderCancelEventArgs { DestinationDirectory = item(VirtualPathUtility.AppendTrailingSlash(folder.VirtualPath) + name) };
                    NewFolderCreating?.Invoke(this, creating);
                    if (!creating.Cancel)
                    {
                        Directory.CreateDirectory(creating.DestinationDirectory.PhysicalPath);
                    }
                    break;
                case "rename":
                    if (selected == null)
                    {
                        break;
                    }
                    var renaming = new RenameCancelEventArgs { FileManagerItem = selected, NewName = name };
                    ItemRenaming?.Invoke(this, renaming);
                    if (!renaming.Cancel)
                    {
                        string target = Path.Combine(Path.GetDirectoryName(selected.PhysicalPath), renaming.NewName);
                        if (Directory.Exists(selected.PhysicalPath)) Directory.Move(selected.PhysicalPath, target);
                        else File.Move(selected.PhysicalPath, target);
                    }
                    break;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            Page.Form.Enctype = "multipart/form-data";
            base.OnPreRender(e);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (var root in RootDirectories)
            {
                writer.Write("<div class=\"root\">{0}</div>", HttpUtility.HtmlEncode(root.Text));
                renderFolder(writer, ResolveUrl(root.DirectoryPath));
            }
            writer.Write("<input type=\"file\" name=\"{0}$file\" /> <input type=\"text\" name=\"{0}$name\" placeholder=\"New name\" />", UniqueID);
            writer.Write(" <button type=\"submit\" name=\"{0}\" value=\"upload\">Upload</button>", UniqueID);
            writer.Write(" <button type=\"submit\" name=\"{0}\" value=\"newfolder\">New folder</button>", UniqueID);
            writer.Write(" <button type=\"submit\" name=\"{0}\" value=\"rename\">Rename</button>", UniqueID);
        }

        private void renderFolder(HtmlTextWriter writer, string virtualPath)
        {
            string physicalPath = Page.MapPath(virtualPath);
            writer.Write("<ul>");
            foreach (string path in Directory.GetDirectories(physicalPath).OrderBy(p => p).Concat(Directory.GetFiles(physicalPath).OrderBy(p => p)))
            {
                string name = Path.GetFileName(path), itemPath = virtualPath.TrimEnd('/') + "/" + name;
                bool folder = Directory.Exists(path);
                writer.Write("<li><label><input type=\"radio\" name=\"{0}$item\" value=\"{1}\" />{2}</label>", UniqueID, HttpUtility.HtmlAttributeEncode(itemPath), HttpUtility.HtmlEncode(folder ? name + "/" : name));
                if (folder)
                {
                    renderFolder(writer, itemPath);
                }
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }
}
