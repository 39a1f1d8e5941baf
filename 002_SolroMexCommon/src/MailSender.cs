/*
 * Sends email through System.Net.Mail in two ways. The static Send overloads take server and
 * sender either from arguments or from SmtpConfig, and they all end in the full static Send. That
 * method builds one message with optional attachments and sends it. The instance Send instead uses
 * SMTP values read once from appSettings by the static constructor, and mails the same subject and
 * body separately to each address in the comma-separated "to" setting.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Mail;

namespace SolroMex.Common
{
    /// <summary>
    /// Email发送操作类
    /// </summary>
    public class MailSender
    {
        private static readonly string smtpServer;
        private static readonly string smtpServerUsername;
        private static readonly string smtpServerPassword;
        private static readonly int smtpServerPort;
        private static readonly string smtpServerName;
        private static readonly string to;

        /// <summary>
        /// Runs once before the class is first used, so every static field is fixed from then on;
        /// Convert.ToInt32 turns a missing smtpServerPort setting (null) into 0.
        /// </summary>
        static MailSender()
        {
            smtpServer = ConfigurationManager.AppSettings["smtpServer"];
            smtpServerUsername = ConfigurationManager.AppSettings["smtpServerUsername"];
            smtpServerPassword = ConfigurationManager.AppSettings["smtpServerPassword"];
            smtpServerPort = Convert.ToInt32(ConfigurationManager.AppSettings["smtpServerPort"]);
            smtpServerName = ConfigurationManager.AppSettings["smtpServerName"];
            to = ConfigurationManager.AppSettings["to"];
        }

        /// <summary>
        /// 发送方法
        /// </summary>
        /// <param name="Server">SMTP Server</param>
        /// <param name="Sender">发件人名称</param>
        /// <param name="Recipient">收件人名称</param>
        /// <param name="Subject">邮件主题</param>
        /// <param name="Body">邮件内容</param>
        /// <param name="IsBodyHtml">邮件内容形式是否为HTML</param>
        /// <param name="Encoding">编码方式</param>
        /// <param name="IsAuthentication">是否验证SMTP User Name和Password</param>
        /// <param name="Files">附件列表</param>
        public static void Send(string server, string sender, string recipient, string subject, string body, bool isBodyHtml, Encoding encoding, bool isAuthentication, params string[] files)
        {
            // The client, the message and its attachments are disposed once sent, which closes the
            // attachments' files (Mono's MailMessage.Dispose leaves the attachments open).
            using (SmtpClient smtp = new SmtpClient(server))
            using (MailMessage mail = new MailMessage(sender, recipient))
            using (mail.Attachments)
            {
                mail.IsBodyHtml = isBodyHtml;
                mail.SubjectEncoding = encoding;
                mail.Attachments.Clear();

                // The shorter overloads pass null for files, and this check lets them send without
                // attachments; otherwise each path is opened as an Attachment and added in order.
                if (files != null && files.Length > 0)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        Attachment data = new Attachment(files[i]);
                        mail.Attachments.Add(data);
                    }
                }
                // Credentials come from the XML configuration, not from the arguments; each
                // SmtpSetting access loads the file again, so this line reads it twice.
                if (isAuthentication)
                {
                    smtp.Credentials = new NetworkCredential(SmtpConfig.Create().SmtpSetting.User, SmtpConfig.Create().SmtpSetting.Password);
                }

                mail.Subject = subject;
                mail.Body = body;
                mail.BodyEncoding = encoding;
                smtp.Send(mail);
            }
        }

        /// <summary>
        /// 配置文件发送 
        /// </summary>
        public static void Send(string recipient, string subject, string body)
        {
            // Encoding.Default is the platform's default encoding, while the four-argument
            // overload uses UTF8; both force HTML bodies and authentication.
            Send(SmtpConfig.Create().SmtpSetting.Server, SmtpConfig.Create().SmtpSetting.Sender, recipient, subject, body, true, Encoding.Default, true, null);
        }

        /// <summary>
        /// 配置文件发送
        /// </summary>
        public static void Send(string Recipient, string Sender, string Subject, string Body)
        {
            // Only the server comes from the XML file here and the sender is the caller's; note
            // that the parameter order is recipient, then sender.
            Send(SmtpConfig.Create().SmtpSetting.Server, Sender, Recipient, Subject, Body, true, Encoding.UTF8, true, null);
        }

        /// <summary>
        /// 335配置文件发送
        /// </summary>
        public void Send(string subject, string body)
        {
            SmtpClient smtpClient;
            smtpClient = new SmtpClient(smtpServer, smtpServerPort);
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpClient.Credentials = new System.Net.NetworkCredential(smtpServerUsername, smtpServerPassword);

            MailMessage objMail;
            List<string> to;

            to = StringPlus.GetSubStringList(StringPlus.ToDBC(MailSender.to), ',');

            // Each recipient gets its own MailMessage with a single To address, and the one
            // SmtpClient is reused for all of them before it is disposed after the loop.
            foreach (string toObj in to)
            {
                objMail = new MailMessage();
                objMail.To.Add(new MailAddress(toObj));
                objMail.From = new MailAddress(smtpServerUsername, smtpServerName);
                objMail.Body = body;
                objMail.Subject = subject;
                objMail.BodyEncoding = Encoding.UTF8;
                objMail.IsBodyHtml = true;
                smtpClient.Send(objMail);
                objMail.Dispose();
            }
            smtpClient.Dispose();
        }
    }
}
