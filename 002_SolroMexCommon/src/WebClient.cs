/*
 * Sends HTTP GET and POST requests through HttpWebRequest and returns the response body as bytes,
 * as text decoded with Encoding, or as a file on disk. Each public call builds a request with
 * GetHttpWebRequest, optionally writes a body with WriteStream, then reads and, for gzip or
 * deflate, decompresses the reply in GetStreamByte. Cookies live in one static container shared by
 * all instances; the static constructor fills it from a binary file under the user's cookie
 * folder. Extra request headers are queued in RequestHeaders and used by the next request only,
 * and the upload and download progress events fire once per buffer-sized chunk.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using System.IO.Compression;

namespace SolroMex.Common
{
	/// <summary>
	/// 自制Http发送类
	/// </summary>
	public class WebClient
	{
		/// <summary>
		/// Starts null, so it must be set before GetHtml or either Post overload is called.
		/// </summary>
		private Encoding encoding;
		private string respHtml = null;
		private WebProxy proxy;
		/// <summary>
		/// Static, so every instance and every request shares the same cookies, and assigning
		/// CookieContainer on any instance replaces them for all.
		/// </summary>
		private static CookieContainer cookieContainer;
		/// <summary>
		/// GetHttpWebRequest copies these headers onto each request.
		/// </summary>
		private WebHeaderCollection requestHeaders = new WebHeaderCollection();
		/// <summary>
		/// Null until the first response has been read; each later response replaces it.
		/// </summary>
		private WebHeaderCollection responseHeaders;
		/// <summary>
		/// Starts at zero and must be set above zero before any request, because it sizes both the
		/// read buffer and each upload chunk.
		/// </summary>
		private int bufferSize;
		private EventHandler<UploadEventArgs> uploadHandler;
		private EventHandler<DownloadEventArgs> downloadHandler;

		/// <summary>
		/// Runs once per AppDomain, before first use, so cookies from the file are loaded before
		/// any request is made; a file that cannot be read leaves no cookies.
		/// </summary>
		static WebClient()
		{
			LoadCookies();
		}

		#region public property

		/// <summary>
		/// 缓冲区大小
		/// </summary>
		public int BufferSize
		{
			get { return bufferSize; }
			set { bufferSize = value; }
		}

		/// <summary>
		/// 返回的Http Header
		/// </summary>
		public WebHeaderCollection ResponseHeaders
		{
			get { return responseHeaders; }
		}

		/// <summary>
		/// 请求的Http Header
		/// </summary>
		public WebHeaderCollection RequestHeaders
		{
			get { return requestHeaders; }
		}

		/// <summary>
		/// 代理
		/// </summary>
		public WebProxy Proxy
		{
			get { return proxy; }
			set { proxy = value; }
		}

		/// <summary>
		/// 页面编码
		/// </summary>
		public Encoding Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}

		/// <summary>
		/// 请求返回的html
		/// </summary>
		public string RespHtml
		{
			get { return respHtml; }
			set { respHtml = value; }
		}

		/// <summary>
		/// cookie
		/// </summary>
		public CookieContainer CookieContainer
		{
			get
			{
				return WebClient.cookieContainer;
			}
			set
			{
				WebClient.cookieContainer = value;
			}
		}

		#endregion
		
		/// <summary>
		/// 请求并获取返回的html
		/// </summary>
		/// <returns>返回的html</returns>
		public string GetHtml(string url)
		{			

			HttpWebRequest webRequest = GetHttpWebRequest(url, HttpMethod.GET);

			// The body is decompressed first when Content-Encoding is gzip or deflate, then
			// decoded with Encoding; the text is also kept in RespHtml.
			respHtml = encoding.GetString(GetStreamByte(webRequest));
			
			return respHtml;
		}


		/// <summary>
		/// 使用get方式请求某个资源数据
		/// </summary>
		/// <param name="url">资源的url</param>
		/// <param name="filename">保存的文件名</param>
		public void DownloadFile(string url, string filename)
		{
			var webRequest = GetHttpWebRequest(url, HttpMethod.GET);

			// The whole body is held in memory, so the file is only created once the response has
			// been read without error.
			byte[] buff = GetStreamByte(webRequest);

			FileStream fs = null;
			try
			{
				// FileMode.Create overwrites an existing file of the same name.
				fs = new FileStream(filename, FileMode.Create, FileAccess.Write);

				fs.Write(buff, 0, buff.Length);

			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}


		/// <summary>
		/// 使用get方式请求某个资源的流数据
		/// </summary>
		/// <param name="url">资源的url</param>
		public byte[] GetData(string url)
		{
			var webRequest = GetHttpWebRequest(url, HttpMethod.GET);

			return GetStreamByte(webRequest);
		}

		/// <summary>
		/// 请求并获取返回的html
		/// </summary>
		/// <param name="postData">传送的数据</param>
		/// <returns>返回的html</returns>
		public string Post(string url, string postData)
		{
			// The string is sent as given, so the caller must already have form-encoded it.
			byte[] data = encoding.GetBytes(postData);

			return Post(url, data);
		}

		public string Post(string url, byte[] postData)
		{
			HttpWebRequest webRequest = GetHttpWebRequest(url, HttpMethod.POST);

			webRequest.ContentType = "application/x-www-form-urlencoded";

			// With write buffering turned off in GetHttpWebRequest, the length has to be set
			// before WriteStream opens the request stream.
			webRequest.ContentLength = postData.Length;

			webRequest.KeepAlive = true;

			WriteStream(webRequest, postData);
			
			respHtml = encoding.GetString(GetStreamByte(webRequest));
			return respHtml;
		}

		/// <summary>
		/// 请求并获取返回的html。表单提交，可以是文件上传等等
		/// </summary>
		/// <param name="url">网页的url</param>
		/// <param name="multipartForm">表单实体类</param>
		/// <returns>返回的html</returns>
		public string Post(string url, MultipartForm multipartForm)
		{
			HttpWebRequest webRequest = GetHttpWebRequest(url, HttpMethod.POST);

			// Both the content type and the body come from the form object, so they stay matched.
			webRequest.ContentType = multipartForm.ContentType;

			webRequest.ContentLength = multipartForm.FormData.Length;

			webRequest.KeepAlive = true;

			WriteStream(webRequest, multipartForm.FormData);

			respHtml = encoding.GetString(GetStreamByte(webRequest));
			return respHtml;
		}

		/// <summary>
		/// 获取请求返回后的流数据
		/// </summary>
		/// <param name="webRequest">httprequest实例</param>
		/// <returns>返回后的流数据</returns>
		private byte[] GetStreamByte(HttpWebRequest webRequest)
		{
			// Redirects are not followed, so the caller can read the Location header from
			// ResponseHeaders.
			HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

			Stream respStream = webResponse.GetResponseStream();

			responseHeaders = webResponse.Headers;

			DownloadEventArgs args = new DownloadEventArgs();

			// TotalBytes stays 0 when the server sends no Content-Length; for a compressed reply
			// it counts compressed bytes.
			if (responseHeaders[HttpResponseHeader.ContentLength] != null)
				args.TotalBytes = Convert.ToInt32(responseHeaders[HttpResponseHeader.ContentLength]);

			MemoryStream memStream = new MemoryStream();

			int bytesRead = 0;

			byte[] buff = new byte[bufferSize];

			// The response is closed even when a read or a progress handler fails.
			try
			{
				while ((bytesRead = respStream.Read(buff, 0, buff.Length)) > 0)
				{
					memStream.Write(buff, 0, bytesRead);

					//调用进度
					if (downloadHandler != null)
					{
						args.BytesReceived = args.BytesReceived + bytesRead;

						// A fresh copy per chunk is needed because buff is reused by the next
						// Read.
						args.ReceivedData = new byte[bytesRead];

						Array.Copy(buff, args.ReceivedData, bytesRead);

						this.downloadHandler(this, args);
					}
				}
			}
			finally
			{
				respStream.Close();
			}

			if (ResponseHeaders[HttpResponseHeader.ContentEncoding] != null)
			{
				MemoryStream mStream = new MemoryStream();

				bytesRead = 0;

				buff = new byte[100];

				memStream.Position = 0;

				// ToLower lets "GZIP" match as well; any other encoding falls through and the raw
				// bytes are returned.
				switch (ResponseHeaders[HttpResponseHeader.ContentEncoding].ToLower())
				{
					case "gzip":
						{
							GZipStream gzipStream = new GZipStream(memStream, CompressionMode.Decompress);
							while ((bytesRead = gzipStream.Read(buff, 0, buff.Length)) > 0)
							{
								mStream.Write(buff, 0, bytesRead);
							}
							return mStream.ToArray();
						}
					case "deflate":
						{
							DeflateStream deflateStream = new DeflateStream(memStream,
									CompressionMode.Decompress);

							while ((bytesRead = deflateStream.Read(buff, 0, buff.Length)) > 0)
							{
								mStream.Write(buff, 0, bytesRead);
							}

							return mStream.ToArray();
						}
				}
			}

			return memStream.ToArray();
		}

		/// <summary>
		/// 将数据传送到对方的服务器
		/// </summary>
		/// <param name="webRequest">一个HttpWebRequest</param>
		/// <param name="postData">传送的数据</param>
		private void WriteStream(HttpWebRequest webRequest, byte[] postData)
		{
			Stream writer;

			// Writing goes straight to the connection in chunks, so the upload events track bytes
			// actually handed to the stream.
			writer = webRequest.GetRequestStream();

			int alreadySent = 0;

			UploadEventArgs args = new UploadEventArgs();
			args.TotalBytes = postData.Length;


			int leftLen;
		
			// For example, 2500 bytes with BufferSize 1024 are sent as 1024, 1024 and 452,
			// reporting BytesSent 1024, 2048 and 2500.
			while ((leftLen = (postData.Length - alreadySent)) > 0)
			{
				
				int bytesToSend = bufferSize;

				if (bytesToSend > leftLen)
				{
					bytesToSend = leftLen;
				}

				writer.Write(postData, alreadySent, bytesToSend);

				alreadySent = alreadySent + bytesToSend;

				//调用进度
				if (uploadHandler != null)
				{
					args.BytesSent = alreadySent;
					this.uploadHandler(this, args);
				}

				
			}
			// Closing the stream ends the body; GetStreamByte then calls GetResponse on the same
			// request.
			writer.Close();
		}

		/// <summary>
		/// 设置Http Header，请求对方服务器
		/// </summary>
		private HttpWebRequest GetHttpWebRequest(string url, string method)
		{
			Uri uri = new Uri(url);

			HttpWebRequest webRequest = null;

			if (uri.Scheme == "https")
			{
				// The callback is process-wide, so it applies to every HTTPS request in the
				// AppDomain, and it accepts a certificate only when there are no policy errors.
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
			}

			// Also a static setting, replaced on every call for all later requests.
			HttpWebRequest.DefaultCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.Revalidate);
			webRequest = (HttpWebRequest)WebRequest.Create(uri);
			webRequest.AllowAutoRedirect = false;
			// This is why each Post sets ContentLength before writing.
			webRequest.AllowWriteStreamBuffering = false;
			webRequest.Method = method;
			//proxy
			if (proxy != null)
			{
				webRequest.Proxy = proxy;
			}

			// Attaching the shared container lets cookies set by one response be sent on later
			// requests.
			webRequest.CookieContainer = cookieContainer;

			//将请求的Http Header设置到httprequest上
			foreach (string key in requestHeaders.Keys)
			{
				webRequest.Headers.Add(key, requestHeaders[key]);
			}

			// Clearing means headers added to RequestHeaders are sent once; they must be added
			// again before each request that needs them.
			requestHeaders.Clear();

			return webRequest;
		}

		private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			return errors == SslPolicyErrors.None;
		}

		/// <summary>
		/// 存储cookie
		/// </summary>
		private static void SaveCookies()
		{
			// Serializes the whole shared container to the same file that LoadCookies reads,
			// overwriting it.
			string file = Environment.GetFolderPath(Environment.SpecialFolder.Cookies)
					+ "\\sinaweibo.sg";

			FileStream fs = null;
			try
			{
				fs = new FileStream(file, FileMode.Create);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, WebClient.cookieContainer);

			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		/// <summary>
		/// 加载cookie
		/// </summary>
		private static void LoadCookies()
		{
			// Created before the file is checked, so a missing or unreadable file still leaves a
			// usable empty container.
			WebClient.cookieContainer = new CookieContainer();

			string file = Environment.GetFolderPath(Environment.SpecialFolder.Cookies)
					+ "\\sinaweibo.sg";

			if (!File.Exists(file))
			{
				return;
			}

			FileStream fs = null;
			try
			{
				fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);

				BinaryFormatter bf = new BinaryFormatter();
				// Any type name outside the binder's list throws, and the catch below keeps the
				// empty container.
				bf.Binder = new CookieBinder();

				WebClient.cookieContainer = (CookieContainer)bf.Deserialize(fs);

			}
			catch (Exception)
			{
				// A truncated, broken or foreign file keeps the empty container.
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}

		}

		/// <summary>
		/// Lets the cookie file name only the types that a saved CookieContainer is made of.
		/// </summary>
		private sealed class CookieBinder : SerializationBinder
		{
			private static readonly string[] allowed = { "System.Net.CookieContainer", "System.Net.PathList", "System.Net.PathList+PathListComparer",
				"System.Net.CookieCollection", "System.Net.Cookie", "System.Net.CookieVariant", "System.Uri", "System.Object", "System.Collections.Hashtable",
				"System.Collections.SortedList", "System.Collections.SortedList+SyncSortedList", "System.Collections.SortedList+ValueList",
				"System.Collections.Comparer", "System.Collections.ArrayList", "System.Globalization.CompareInfo" };

			public override Type BindToType(string assemblyName, string typeName)
			{
				// The check uses the type name only, ignoring assemblyName.
				if (Array.IndexOf(allowed, typeName) < 0)
				{
					throw new SerializationException(typeName + " is not part of a cookie container.");
				}
				// Passing true makes an unresolvable name throw instead of returning null.
				return Type.GetType(typeName + ", " + assemblyName, true);
			}
		}

		/// <summary>
		/// Raised from WriteStream after each chunk, with BytesSent as the running total.
		/// </summary>
		public event EventHandler<UploadEventArgs> UploadProgressChanged
		{
			add { uploadHandler += value; }
			remove { uploadHandler -= value; }
		}

		/// <summary>
		/// Raised from GetStreamByte after each read, before any decompression.
		/// </summary>
		public event EventHandler<DownloadEventArgs> DownloadProgressChanged
		{
			add { downloadHandler += value; }
			remove { downloadHandler -= value; }
		}
	}
}
