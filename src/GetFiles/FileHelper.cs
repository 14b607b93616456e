using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WebSlideProjector.GetFiles
{
    public static class FileHelper
    {
        /// <summary>
        /// Every file under root at any depth, skipping the folders whose name is in exemptFolders.
        /// </summary>
        public static IEnumerable<string> GetFilesRecursive(string root, HashSet<string> exemptFolders)
        {
            var folders = Directory.GetDirectories(root).Where(d => !exemptFolders.Contains(Path.GetFileName(d)));
            return Directory.GetFiles(root).Concat(folders.SelectMany(d => GetFilesRecursive(d, exemptFolders)));
        }
    }
}
