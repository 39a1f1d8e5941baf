using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using SolroMex.Common;
using Xunit;

namespace SolroMex.Tests
{
    /// <summary>
    /// Drives every MailSender.Send form inside the ASP.NET host against a local aiosmtpd server
    /// whose Mailbox handler stores each message as a file.
    /// </summary>
    public class MailTests : TestBase
    {
        // Runs in the ASP.NET domain, where SmtpConfig finds SmtpConfig.xml through the request.
        private static object SendAll()
        {
            string attachment = Path.Combine(Path.GetTempPath(), "report.txt");
            File.WriteAllText(attachment, "numbers");
            SmtpSetting setting = SmtpConfig.Create().SmtpSetting;
            MailSender.Send(setting.Server, "a@solromex.local", "first@solromex.local", "one", "<b>first</b>", true, Encoding.UTF8, false, attachment);
            // The attachment's file is let go once the mail is sent.
            using (new FileStream(attachment, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
            }
            MailSender.Send("second@solromex.local", "two", "second body");
            MailSender.Send("third@solromex.local", "ops@solromex.local", "three", "third body");
            new MailSender().Send("four", "fourth body");
            return new[] { setting.Server, setting.Authentication.ToString(), setting.User, setting.Sender };
        }

        [Fact]
        public void TheFourSendFormsDeliver()
        {
            HostRunner host = AspNetHost.Runner;
            string mailbox = Path.Combine(AspNetHost.Folder, "mailbox");
            using (Process smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + AspNetHost.SmtpPort + " -c aiosmtpd.handlers.Mailbox " + mailbox) { UseShellExecute = false }))
            {
                try
                {
                    // Waits until the server accepts connections: up to 100 tries 100 ms apart,
                    // about ten seconds.
                    for (int tries = 0; ; tries++)
                    {
                        try
                        {
                            new TcpClient("127.0.0.1", AspNetHost.SmtpPort).Close();
                            break;
                        }
                        catch (SocketException)
                        {
                            Assert.True(tries < 100, "the SMTP server did not start");
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    // SendAll reads its settings through the request, so a request has to be begun
                    // first.
                    host.BeginRequest(null);
                    Assert.Equal(new[] { "localhost", "True", "service@solromex.local", "service@solromex.local" }, (string[])host.Run(SendAll));
                }
                finally
                {
                    // Killed in finally so that a failed send does not leave the server holding
                    // the port.
                    smtp.Kill();
                }
            }
            string[] messages = Directory.GetFiles(Path.Combine(mailbox, "new")).Select(File.ReadAllText).ToArray();
            // Four sends produce five files. Boss and cashier, asserted below, are named by no
            // call.
            Assert.Equal(5, messages.Length);
            Assert.Contains(messages, m => m.Contains("first@solromex.local") && m.Contains("report.txt"));
            // A send with no sender goes out from the configured Sender.
            Assert.Contains(messages, m => m.Contains("To: second@solromex.local") && m.Contains("From: service@solromex.local"));
            Assert.Contains(messages, m => m.Contains("To: third@solromex.local") && m.Contains("From: ops@solromex.local"));
            Assert.Contains(messages, m => m.Contains("To: boss@solromex.local") && m.Contains("Back office"));
            Assert.Contains(messages, m => m.Contains("To: cashier@solromex.local"));
        }
    }
}
