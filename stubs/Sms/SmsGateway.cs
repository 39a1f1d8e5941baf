// Stand-in for the SMS gateway that SMSApiBase calls (an outside server): an HttpListener that checks the account, the MD5 password, the number and the content, and keeps a balance.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace SmsGateway
{
    /// <summary>
    /// Answers at the URL given + /SendSingleMsg, /SendMassMsg and /QueryBalance with the gateway's codes: 100 sent, 101 login failed,
    /// 102 bad number, 103 balance too low, 105 content too long (or empty); the balance query answers the balance.
    /// </summary>
    public sealed class Gateway : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string account;
        private readonly string passwordMd5;
        private int balance;

        public Gateway(string url, string account, string passwordMd5, int balance)
        {
            this.account = account;
            this.passwordMd5 = passwordMd5;
            this.balance = balance;
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                NameValueCollection parameters = context.Request.QueryString;
                if (context.Request.HttpMethod == "POST")
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        parameters = HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
                    }
                }
                string api = context.Request.Url.AbsolutePath.Substring(context.Request.Url.AbsolutePath.LastIndexOf('/') + 1);
                byte[] reply = Encoding.UTF8.GetBytes(Answer(api, parameters));
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private string Answer(string api, NameValueCollection parameters)
        {
            lock (this)
            {
                if (parameters["username"] != account || parameters["password_md5"] != passwordMd5)
                {
                    return "101";
                }
                if (api == "QueryBalance")
                {
                    return balance.ToString();
                }
                string[] mobiles = (parameters["mobile"] ?? "").Split(',');
                foreach (string mobile in mobiles)
                {
                    if (!Regex.IsMatch(mobile, "^1[0-9]{10}$"))
                    {
                        return "102";
                    }
                }
                string content = parameters["content"] ?? "";
                if (content.Length == 0 || content.Length > 500)
                {
                    return "105";
                }
                if (balance < mobiles.Length)
                {
                    return "103";
                }
                balance -= mobiles.Length;
                return "100";
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
