using System.Collections.Generic;
using System.IO;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    public static class FileCollector
    {
        /// <summary>
        /// Gets the file list. (Only in path)
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="recursive">Value indicating if search should go recursive.</param>
        /// <returns>The file list.</returns>
        public static FileInfo[] GetFileList(string path, bool recursive)
        {
            List<FileInfo> fileList = new List<FileInfo>();

            fileList.AddRange(GetDirectoryFiles(path, recursive));
            
            return fileList.ToArray();
        }

        /// <summary>
        /// Gets the directory files.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="recursive">Value indicating if search should go recursive.</param>
        /// <returns>The file list.</returns>
        private static FileInfo[] GetDirectoryFiles(string path, bool recursive)
        {
            List<FileInfo> files = new List<FileInfo>();

            // Depth-first: files from subfolders come before the folder's own files.
            if(recursive)
            {
                string[] directories = Directory.GetDirectories(path);

                foreach (string directory in directories)
                {
                    files.AddRange(GetDirectoryFiles(directory, recursive));
                }
            }

            // A missing or unreadable folder throws here, which aborts the whole listing rather
            // than skipping that folder. An empty folder adds nothing.
            string[] subFiles = Directory.GetFiles(path);

            foreach (string file in subFiles)
            {
                files.Add(new FileInfo(file));
            }

            return files.ToArray();
        }
    }
}
