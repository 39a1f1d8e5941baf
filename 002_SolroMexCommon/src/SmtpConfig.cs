/*
 * Reads SMTP settings from an XML file named SmtpConfig.xml. SmtpConfig finds the file through the
 * "SmtpConfig" appSetting or the current web request. Its SmtpSetting property parses the file
 * into a new SmtpSetting holder on every access, and Create hands out one shared SmtpConfig
 * instance.
 */
using System;
using System.Xml;
using System.Configuration;
using System.IO;
using System.Web;

namespace SolroMex.Common
{
	/// <summary>
	/// SMTP服务器 配置参数设定
	/// </summary>
	public class SmtpSetting
	{
		/// <summary>
		/// SMTP服务器
		/// </summary>
		private string _server;

		/// <summary>
		/// 是否要验证帐户
		/// </summary>
		private bool _authentication;

		/// <summary>
		/// SMTP用户名
		/// </summary>
		private string _user;

		/// <summary>
		/// 发件人地址
		/// </summary>
		private string _sender;

		/// <summary>
		/// 密码
		/// </summary>
		private string _password;

		/// <summary>
		/// SMTP服务器
		/// </summary>
		public string Server
		{
			get
			{
				return _server;
			}
			set
			{
				_server = value;
			}
		}

		/// <summary>
		/// 是否要验证帐户
		/// </summary>
		public bool Authentication
		{
			get
			{
				return _authentication;
			}
			set
			{
				_authentication = value;
			}
		}

		/// <summary>
		/// SMTP用户名
		/// </summary>
		public string User
		{
			get
			{
				return _user;
			}
			set
			{
				_user = value;
			}
		}

		/// <summary>
		/// 发件人地址
		/// </summary>
		public string Sender
		{
			get
			{
				return _sender;
			}
			set
			{
				_sender = value;
			}
		}

		/// <summary>
		/// 密码
		/// </summary>
		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
			}
		}
	}

	/// <summary>
	/// SMTP服务器 配置参数获取
	/// </summary>
	public class SmtpConfig
	{
		/// <summary>
		/// 配置文件名称
		/// </summary>
		private string Path
		{
			get
			{
				// There are three cases: a blank setting maps "SmtpConfig.xml" against the current
				// request; a relative folder such as "config" becomes MapPath of "config" joined
				// with "SmtpConfig.xml"; a rooted folder is joined with the file name directly.
				// The first two cases need HttpContext.Current.
				string path = ConfigurationManager.AppSettings["SmtpConfig"];
                
                if (string.IsNullOrEmpty(path) || path.Trim().Length == 0)
                {
					path = HttpContext.Current.Request.MapPath("SmtpConfig.xml");
                }
                else if (!System.IO.Path.IsPathRooted(path))
                {
					path = HttpContext.Current.Request.MapPath(System.IO.Path.Combine(path, "SmtpConfig.xml"));
                }
                else
                {
					path = System.IO.Path.Combine(path, "SmtpConfig.xml");
                }
				return path;
			}
		}

		/// <summary>
		/// Smtp参数设置
		/// </summary>
		public SmtpSetting SmtpSetting
		{
			get
			{
				// Nothing is cached, so each read loads and parses the file again; if a named
				// child of the root element is missing, SelectSingleNode returns null and reading
				// InnerText throws NullReferenceException.
				XmlDocument xDoc = new XmlDocument();
				xDoc.Load(Path);
				SmtpSetting config = new SmtpSetting();
				config.Server = xDoc.DocumentElement.SelectSingleNode("smtpserver").InnerText;
				// Convert.ToBoolean accepts "true" or "false" in any letter case and throws
				// FormatException for any other text.
				config.Authentication = System.Convert.ToBoolean(xDoc.DocumentElement.SelectSingleNode("smtpauthentication").InnerText);
				config.User = xDoc.DocumentElement.SelectSingleNode("smtpuser").InnerText;
				config.Sender = xDoc.DocumentElement.SelectSingleNode("sender").InnerText;
				config.Password = xDoc.DocumentElement.SelectSingleNode("password").InnerText;
				return config;
			}
		}

		/// <summary>
		/// 默认配置对象
		/// </summary>
		private static SmtpConfig _instance;

		/// <summary>
		/// 构造函数
		/// </summary>
		private SmtpConfig()
		{
		}

		/// <summary>
		/// 获取默认配置实例
		/// </summary>
		/// <returns></returns>
		public static SmtpConfig Create()
		{
			// The first call creates the instance and later calls return that same one; it holds
			// no settings, because SmtpSetting rereads the file each time.
			if (_instance == null)
			{
				_instance = new SmtpConfig();
			}
			return _instance;
		}
	}
}
