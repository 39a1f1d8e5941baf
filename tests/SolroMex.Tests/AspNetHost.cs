using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;

namespace SolroMex.Tests
{
    /// <summary>
    /// Does the ASP.NET host's part: an application domain over a folder with this test's assemblies in bin/ and a
    /// web.config, in which a HostRunner makes request contexts for the code under test.
    /// </summary>
    public static class AspNetHost
    {
        private static HostRunner runner;

        public static int SmtpPort { get; private set; }

        public static string Folder { get; private set; }

        public static HostRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    Folder = Path.Combine(Path.GetTempPath(), "solromex-host-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(Path.Combine(Folder, "bin"));
                    string output = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
                    foreach (string file in Directory.GetFiles(output, "*", SearchOption.AllDirectories))
                    {
                        string copy = Path.Combine(Folder, "bin") + file.Substring(output.Length);
                        Directory.CreateDirectory(Path.GetDirectoryName(copy));
                        File.Copy(file, copy);
                    }
                    File.Copy(Path.Combine(output, "SmtpConfig.xml"), Path.Combine(Folder, "SmtpConfig.xml"));
                    SmtpPort = FreePort();
                    File.WriteAllText(Path.Combine(Folder, "web.config"), string.Format(File.ReadAllText(Path.Combine(output, "host.config")), SmtpPort, Path.Combine(output, "platform-test.db")));
                    runner = (HostRunner)ApplicationHost.CreateApplicationHost(typeof(HostRunner), "/", Folder);
                }
                return runner;
            }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Lives in the ASP.NET application domain; each call runs there.
    /// </summary>
    public class HostRunner : MarshalByRefObject
    {
        private class Request : SimpleWorkerRequest
        {
            private readonly string cookie;

            public Request(string cookie) : base("default.aspx", "", new StringWriter())
            {
                this.cookie = cookie;
            }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderCookie)
                {
                    return cookie;
                }
                return index == HeaderUserAgent ? "test-agent" : base.GetKnownRequestHeader(index);
            }
        }

        /// <summary>
        /// Starts a request that carries the cookie header given, with a session.
        /// </summary>
        public void BeginRequest(string cookieHeader)
        {
            HttpContext context = new HttpContext(new Request(cookieHeader));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
        }

        /// <summary>
        /// The cookie header a browser sends back after the current request.
        /// </summary>
        public string ResponseCookies()
        {
            List<string> pairs = new List<string>();
            foreach (string name in HttpContext.Current.Response.Cookies.AllKeys)
            {
                pairs.Add(name + "=" + HttpContext.Current.Response.Cookies[name].Value);
            }
            return string.Join("; ", pairs);
        }

        public int SessionTimeout()
        {
            return HttpContext.Current.Session.Timeout;
        }

        /// <summary>
        /// Runs a method of a class of the tests in this domain and hands back what it returns.
        /// </summary>
        public object Run(Func<object> job)
        {
            return job();
        }
    }
}
