/*
 * Tests the shared WebClient against a small HttpListener server in the same process, which gives
 * each path its own reply and records every request's content type and body. One test runs GET and
 * POST, gzip decoding, progress events, a file download, a multipart upload, and cookies and
 * request headers across calls. It then writes serialized cookie files and reads them back through
 * a WebClient built in a separate AppDomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using SolroMex.Common;
using Xunit;

namespace SolroMex.Tests
{
    public class WebClientTests : TestBase
    {
        /// <summary>
        /// A small web server on 127.0.0.1 for the client: each path answers in its own way, and every request body is kept.
        /// </summary>
        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// The port comes from AspNetHost.FreePort, and the trailing slash is needed because
            /// HttpListener prefixes must end with one.
            /// </summary>
            public readonly string Url = "http://127.0.0.1:" + AspNetHost.FreePort() + "/";
            /// <summary>
            /// Each entry is the request's content type, a newline, then the body, so tests can
            /// check the content type with StartsWith and the body with EndsWith or Contains.
            /// </summary>
            public readonly List<string> Bodies = new List<string>();

            public Server()
            {
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread keeps a request that never arrives from holding the test
                // process open.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                try
                {
                    // Requests are handled one at a time. The loop ends only when Dispose closes
                    // the listener and GetContext throws, and the empty catch blocks below absorb
                    // that exception.
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        {
                            Bodies.Add(context.Request.ContentType + "\n" + reader.ReadToEnd());
                        }
                        byte[] reply;
                        switch (context.Request.Url.AbsolutePath)
                        {
                            case "/gzip":
                                MemoryStream packed = new MemoryStream();
                                // Disposing the GZipStream writes the last compressed block, so
                                // the bytes must be read only after this block ends. ToArray still
                                // works on the closed MemoryStream.
                                using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress))
                                {
                                    byte[] text = Encoding.UTF8.GetBytes("unpacked text");
                                    gzip.Write(text, 0, text.Length);
                                }
                                reply = packed.ToArray();
                                context.Response.AddHeader("Content-Encoding", "gzip");
                                break;
                            case "/login":
                                context.Response.AppendCookie(new Cookie("sid", "abc123", "/"));
                                reply = Encoding.UTF8.GetBytes("welcome");
                                break;
                            case "/whoami":
                                // Echoes the Cookie and X-Agent request headers, so the test can
                                // see what the client sent.
                                reply = Encoding.UTF8.GetBytes("cookie: " + context.Request.Headers["Cookie"] + "; agent: " + context.Request.Headers["X-Agent"]);
                                break;
                            case "/big":
                                reply = new byte[10000];
                                // A fixed seed gives the same 10000 bytes on every request, so the
                                // GetData result and the downloaded file can be compared byte for
                                // byte.
                                new Random(1).NextBytes(reply);
                                break;
                            default:
                                reply = Encoding.UTF8.GetBytes("页面 " + context.Request.HttpMethod);
                                break;
                        }
                        // The length is set before any body bytes are written, so the reply is not
                        // chunked.
                        context.Response.ContentLength64 = reply.Length;
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        /// <summary>
        /// The cookie header for 127.0.0.1 of a WebClient that loads its cookies, in a new domain, from the cookie file given.
        /// </summary>
        private static string CookiesLoadedFrom(byte[] file)
        {
            // Under Mono the cookie folder is "", so the file lies in the working folder.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Cookies) + "\\sinaweibo.sg";
            File.WriteAllBytes(path, file);
            // A fresh domain is used for each call, and only the cookie header string comes back,
            // through the domain data slot. The finally block unloads the domain and removes the
            // file even if the callback throws.
            AppDomain domain = AppDomain.CreateDomain("cookies", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ReadCookies);
                return (string)domain.GetData("cookies");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(path);
            }
        }

        private static void ReadCookies()
        {
            // This method captures no state, so DoCallBack can run it inside the other domain. The
            // result is placed where GetData in the caller reads it.
            AppDomain.CurrentDomain.SetData("cookies", new Common.WebClient().CookieContainer.GetCookieHeader(new Uri("http://127.0.0.1/")));
        }

        [Fact]
        public void GetPostDownloadAndCookies()
        {
            using (Server server = new Server())
            {
                Common.WebClient client = new Common.WebClient { Encoding = Encoding.UTF8, BufferSize = 4096 };
                Assert.Equal("页面 GET", client.GetHtml(server.Url + "page"));
                Assert.Equal("unpacked text", client.GetHtml(server.Url + "gzip"));

                List<int> received = new List<int>();
                client.DownloadProgressChanged += (sender, e) => received.Add(e.BytesReceived);
                byte[] data = client.GetData(server.Url + "big");
                Assert.Equal(10000, data.Length);
                // The last progress event must report the full 10000 bytes.
                Assert.Equal(10000, received[received.Count - 1]);
                string file = Path.Combine(Path.GetTempPath(), "solromex-download.bin");
                client.DownloadFile(server.Url + "big", file);
                Assert.Equal(data, File.ReadAllBytes(file));

                List<int> sent = new List<int>();
                client.UploadProgressChanged += (sender, e) => sent.Add(e.BytesSent);
                Assert.Equal("页面 POST", client.Post(server.Url + "form", "a=1&b=二"));
                Assert.EndsWith("a=1&b=二", server.Bodies[server.Bodies.Count - 1]);
                client.Post(server.Url + "bytes", new byte[10000]);
                // The form body "a=1&b=二" is 9 UTF-8 bytes (six ASCII characters plus three for
                // 二), so it gives a single event. The 10000-byte post with BufferSize 4096 reports
                // 4096, 8192 and then the remaining 1808 bytes for a total of 10000.
                Assert.Equal(new[] { 9, 4096, 8192, 10000 }, sent);

                MultipartForm form = new MultipartForm();
                form.AddString("title", "月报");
                form.AddFile("upload", "report.csv", Encoding.UTF8.GetBytes("id,score\n1,20"));
                client.Post(server.Url + "upload", form);
                string upload = server.Bodies[server.Bodies.Count - 1];
                Assert.StartsWith("multipart/form-data; boundary=", upload);
                Assert.Contains("name=\"title\"\r\n\r\n月报\r\n", upload);
                Assert.Contains("filename=\"report.csv\"", upload);
                Assert.Contains("id,score\n1,20", upload);

                // The sid cookie from /login must be sent to /whoami in the next request.
                client.GetHtml(server.Url + "login");
                client.RequestHeaders.Add("X-Agent", "back-office");
                Assert.Equal("cookie: sid=abc123; agent: back-office", client.GetHtml(server.Url + "whoami"));
                // The second /whoami call is expected to carry no X-Agent, so the header added
                // above applies to one request only, while the cookie persists.
                Assert.Equal("cookie: sid=abc123; agent: ", client.GetHtml(server.Url + "whoami"));
            }

            // A saved cookie file is read back; a broken one leaves the client without cookies.
            CookieContainer saved = new CookieContainer();
            saved.Add(new Cookie("sid", "kept", "/", "127.0.0.1"));
            MemoryStream stream = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, saved);
            Assert.Equal("sid=kept", CookiesLoadedFrom(stream.ToArray()));
            // A file the client cannot read as a cookie container is expected to give an empty
            // header, not an exception.
            Assert.Equal("", CookiesLoadedFrom(new byte[] { 0, 1, 0, 0 }));
        }
    }
}
