/*
 * Runs the External program end to end against a local HttpListener and checks its link parser and
 * its downloader. RunCompareLink serves two documents, calls the assembly's entry point with a
 * syexternal compare link, and waits for both requests. The first test runs a link twice and
 * expects only the second pair of files to remain in the WordCompare folder under the user's
 * documents.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using External;
using External.Common;
using Xunit;

namespace Tests
{
    public class ExternalTests
    {
        // Serves each path's bytes from 127.0.0.1 while the program runs with a link to the two files.
        static void RunCompareLink(string originalText, string revisedText)
        {
            // Binding to port 0 makes the system choose a free port, which HttpListener then takes
            // once the probe is stopped.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var serving = Task.Run(() =>
            {
                // Exactly two requests are answered, one per document; any path other than /a.docx
                // gets the revised text.
                for (var i = 0; i < 2; i++)
                {
                    var context = listener.GetContext();
                    var body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/a.docx" ? originalText : revisedText);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // The revised address ends in ?v=2 and a trailing slash, so the request path is
            // /b.docx and the query stays part of the value.
            var link = string.Format("syexternal://action:compare&original:http://127.0.0.1:{0}/a.docx&revised:http://127.0.0.1:{0}/b.docx?v=2/", port);
            typeof(Params).Assembly.EntryPoint.Invoke(null, new object[] { new[] { link } });
            // The wait is capped at ten seconds and its result is ignored; the folder assertions
            // decide the outcome.
            serving.Wait(TimeSpan.FromSeconds(10));
            listener.Close();
        }

        [Fact]
        public void CompareLinkDownloadsBothDocumentsIntoAnEmptiedFolder()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "WordCompare");
            RunCompareLink("first original", "first revised");
            RunCompareLink("second original", "second revised");

            // Sorting makes the comparison independent of the order and names of the files.
            var texts = Directory.GetFiles(folder).Select(File.ReadAllText).OrderBy(t => t);
            Assert.Equal(new[] { "second original", "second revised" }, texts);
            Assert.All(Directory.GetFiles(folder), f => Assert.Equal(".docx", Path.GetExtension(f)));
        }

        [Fact]
        public void ParamsKeepsValuesWholeAndTrimsTheTrailingSlash()
        {
            var param = new Params(new[] { "syexternal://action:compare&original:http://127.0.0.1:8000/a.docx&revised:http://127.0.0.1:8000/b.docx/" });

            Assert.Equal("compare", param["action"]);
            Assert.Equal("http://127.0.0.1:8000/a.docx", param["original"]);
            Assert.Equal("http://127.0.0.1:8000/b.docx", param["revised"]);
            var query = new Params(new[] { "syexternal://action:compare&original:http://127.0.0.1:8000/A.docx?id=1&v=2" });
            // The & inside the query is expected to stay in the value rather than start a new
            // parameter.
            Assert.Equal("http://127.0.0.1:8000/A.docx?id=1&v=2", query["original"]);
        }

        [Fact]
        public void DownloadRefusesAddressesThatAreNotHttp()
        {
            Assert.Throws<ArgumentException>(() => HttpCommon.Download("ftp://127.0.0.1/a.docx"));
        }
    }
}
