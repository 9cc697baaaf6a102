/*
 * Downloads two documents and has Microsoft Word compare them word by word into a new document.
 * Execute clears the temp folder first, which also sets the folder the downloads go to, then hands
 * both local paths to Compare. Compare drives Word through COM interop. When it finishes or fails,
 * it kills the Word processes that did not exist before the call and have no window title.
 */
using External.Common;
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Reflection;

namespace External.Office.Word
{
    public class WordCompare
    {
        public void Execute(string originalUrl, string revisedUrl)
        {
            HttpCommon.RemoveTempFile();
            var oPath = HttpCommon.Download(originalUrl);
            var rPath = HttpCommon.Download(revisedUrl);
            Compare(oPath, rPath);
        }

        public void Compare(string originalPath, string revisedPath)
        {
            // Snapshot of the Word process IDs running before this call, used in the finally block
            // so that Word instances the user already had open are not killed.
            var existingWordIds = System.Diagnostics.Process.GetProcessesByName("winword").Select(w => w.Id).ToList();
            //创建word组件 
            var app = new ApplicationClass();
            app.Visible = true;

            try
            {
                object visible = true;
                object readOnly = false;
                object originalName = originalPath;//第一个需对比的文档
                // Type.Missing keeps Word's default for each optional Open argument. The third and
                // fourth slots (ReadOnly, AddToRecentFiles) get false, and only the first document
                // passes visible in the Visible slot.
                object missing = Type.Missing;

                //打开第一个需对比文档 
                Document doc = app.Documents.Open(ref originalName, 
                                                ref missing, 
                                                ref readOnly, 
                                                ref readOnly, 
                                                ref missing, 
                                                ref missing,
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref visible, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing);
                //设置第二个需对比的文档名 
                object revisedName = revisedPath;
                //打开第二个需对比文档 
                Document docB = app.Documents.Open(ref revisedName,
                                                ref missing, 
                                                ref readOnly, 
                                                ref readOnly, 
                                                ref missing,
                                                ref missing, 
                                                ref missing, 
                                                ref missing,
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing, 
                                                ref missing,
                                                ref missing, 
                                                ref missing);
                //直接对比俩个word文档 
                app.CompareDocuments(doc, docB,
                    WdCompareDestination.wdCompareDestinationNew,
                    WdGranularity.wdGranularityWordLevel,
                    //wdGranularityWordLevel 按字对比
                    true, true,
                    true, true,
                    true, true,
                    true, true,
                    true, true,
                    "", true
                );

                //关闭打开的对比文档 
                doc.Close(ref missing, ref missing, ref missing);
                // Only the two source documents are closed. The new document made by
                // CompareDocuments stays open in the visible Word window; in that call, the
                // trailing empty string and true are the revised author and the flag to ignore
                // comparison warnings.
                docB.Close(ref missing, ref missing, ref missing);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Processes are listed again after the work, so any Word instance started by this
                // call, including one left behind by a failure, can be found.
                var winwordProcess = System.Diagnostics.Process.GetProcessesByName("winword");
                try
                {
                    foreach (var p in winwordProcess)
                    {
                        var caption = p.MainWindowTitle;
                        // A process is killed only if its ID was not in the earlier snapshot and
                        // its main window title is empty; one showing a titled window keeps
                        // running.
                        if (string.IsNullOrEmpty(caption) && !existingWordIds.Contains(p.Id))
                            p.Kill();
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reading or killing processes are ignored, so cleanup does not
                    // replace an exception from the try block.
                    ex.ToString();
                }
            }
        }
    }
}
