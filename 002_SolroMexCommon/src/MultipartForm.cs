/*
 * Builds a multipart/form-data body in memory. AddString and AddFile append parts to one
 * MemoryStream, each opened with the boundary, and FormData returns a copy followed by the closing
 * boundary. Send ContentType with the same instance's body, since both use its boundary.
 */
using System;
using System.IO;
using System.Text;

namespace SolroMex.Common
{
	/// <summary>
	/// multipart/form-data 表单
	/// </summary>
	public class MultipartForm
	{
		/// <summary>
		/// Fixed for the instance's lifetime, and no field or file content may contain it.
		/// </summary>
		private readonly string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
		private readonly MemoryStream stream = new MemoryStream();
		private readonly Encoding encoding = Encoding.UTF8;

		public string ContentType
		{
			get { return "multipart/form-data; boundary=" + boundary; }
		}

		/// <summary>
		/// The fields added so far, with the closing boundary.
		/// </summary>
		public byte[] FormData
		{
			get
			{
				// The closing line is never written to the stream, so reading FormData leaves the
				// form open for more fields.
				byte[] end = encoding.GetBytes("--" + boundary + "--\r\n");
				byte[] data = new byte[stream.Length + end.Length];
				Array.Copy(stream.ToArray(), data, stream.Length);
				Array.Copy(end, 0, data, stream.Length, end.Length);
				return data;
			}
		}

		/// <summary>
		/// 添加文本字段
		/// </summary>
		public void AddString(string name, string value)
		{
			Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" + value + "\r\n");
		}

		/// <summary>
		/// 添加文件
		/// </summary>
		public void AddFile(string name, string fileName, byte[] fileData)
		{
			Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
			// File bytes go in raw, with no encoding, between the part header and its trailing
			// CRLF.
			stream.Write(fileData, 0, fileData.Length);
			Write("\r\n");
		}

		private void Write(string text)
		{
			byte[] bytes = encoding.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
