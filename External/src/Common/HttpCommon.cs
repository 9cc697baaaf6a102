/*
 * Manages a temporary folder under the user's Personal special folder and downloads http or https
 * files into it under unique names. RemoveTempFile sets the shared SaveFolder and then empties or
 * creates it, so it has to run before Download, which builds its save path from SaveFolder.
 */
using System;
using System.Net;

namespace External.Common
{
    public class HttpCommon
    {
        /// <summary>
        /// Shared by both methods and set only in RemoveTempFile; while it is unset it is null and
        /// formats as an empty folder part in Download.
        /// </summary>
        static string SaveFolder { get; set; }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="downloadFile">下载地址</param>
        /// <param name="folder">保存文件夹</param>
        /// <returns>本地保存地址</returns>
        public static string Download(string downloadFile, string folder = "WordCompare")
        {
            Uri downloadUri;
            // Only absolute http or https URIs pass; relative paths, other schemes and unparsable
            // strings are rejected before any request is made.
            if (!Uri.TryCreate(downloadFile, UriKind.Absolute, out downloadUri)
                || (downloadUri.Scheme != Uri.UriSchemeHttp && downloadUri.Scheme != Uri.UriSchemeHttps))
            {
                throw new ArgumentException("不支持的下载地址: " + downloadFile, "downloadFile");
            }
            // The name is a new GUID plus the extension of the URI path, so an AbsolutePath of
            // /files/a.docx is saved as <SaveFolder>\<guid>.docx, and downloads with the same file
            // name never overwrite each other.
            var saveLocal = string.Format(@"{0}\{1}{2}", SaveFolder, Guid.NewGuid().ToString(), System.IO.Path.GetExtension(downloadUri.AbsolutePath));
            using (WebClient myWebClient = new WebClient())
            {
                myWebClient.DownloadFile(downloadUri, saveLocal);
            }
            return saveLocal;
        }

        /// <summary>
        /// 移除temp文件
        /// </summary>
        public static void RemoveTempFile(string folder = "WordCompare")
        {
            SaveFolder = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), folder);
            if (System.IO.Directory.Exists(SaveFolder))
            {
                var fsEntries = System.IO.Directory.GetFileSystemEntries(SaveFolder);
                foreach (var item in fsEntries)
                {
                    try
                    {
                        // An error on one entry is swallowed so that a locked file does not stop
                        // the remaining entries from being removed.
                        System.IO.File.Delete(item);
                    }
                    catch (Exception)
                    {
                    }

                }
            }
            else
            {
                System.IO.Directory.CreateDirectory(SaveFolder);
            }
        }
    }
}
