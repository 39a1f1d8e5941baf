using log4net;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ThoughtWorks.QRCode.Codec;

namespace SolroMex.Common
{
	public class QRCodeHelper
	{
		static ILog log = LogManager.GetLogger("QRCodeHelper");

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Create_CodeImages(string codeNumber, string savePath, int imgSize, string imgName)
		{
			try
			{
				LogHelper.Log4NetInit();//初始化日志
				// Old subfolders are cleared before the new image is written, so a failed encode
				// still leaves them removed.
				DeleteDir(savePath);//删除保存目录下所有的图片
				using (Bitmap EwmImg = Create_ImgCode(codeNumber, imgSize))
				{
					//1*生成二维码图片保存
					return SaveImg(savePath, EwmImg, imgName);
				}
			}
			catch (Exception e)
			{
				// Any failure, including from DeleteDir or the encoder, is logged and reported to
				// the caller as an empty string.
				log.Error("", e);
				return string.Empty;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Create_CodeImages(string codeNumber, string savePath, int imgSize,
			string destImg, int destImgWidth, int destImgHeight, string destImg1, int destImgWidth1, int destImgHeight1, string imgName)
		{
			try
			{
				//删除保存目录下所有的图片
				DeleteDir(savePath);
				// CombinImage draws on the code image and returns it, so disposing it frees both.
				using (Bitmap EwmImg = Create_ImgCode(codeNumber, imgSize))
				{
					Bitmap Qrbitmap;
					Qrbitmap = (Bitmap)CombinImage(EwmImg, destImg, destImgWidth, destImgHeight);//把二维码合并到背景图中
					// The second icon is drawn at the same centre as the first, so it covers the first
					// wherever they overlap.
					Qrbitmap = (Bitmap)CombinImage(Qrbitmap, destImg1, destImgWidth1, destImgHeight1);
					//2*生成二维码图片保存
					return SaveImg(savePath, Qrbitmap, imgName);
				}

			}
			catch (Exception e)
			{
				// Errors from loading or resizing either icon are also logged and end here as an
				// empty string.
				log.Error("", e);
				return string.Empty;
			}
		}

		/// <summary>
		/// 删除保存目录下所有的图片
		/// </summary>
		/// <param name="aimPath">文件夹目录</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DeleteDir(string aimPath)
		{
			try
			{
				if (Directory.Exists(aimPath))
				{
					// The trailing separator is added only when missing, so an already terminated
					// path is not doubled.
					if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
					{
						aimPath += Path.DirectorySeparatorChar;
					}
					string[] dirList = Directory.GetDirectories(aimPath);//直接获取文件夹

					foreach (string str in dirList)
					{
						// Folders whose name contains today's date in yyyy-MM-dd form are kept;
						// every other subfolder is deleted with all its contents. Files lying
						// directly in the folder are never touched.
						if (str.Contains(DateTime.Now.ToString("yyyy-MM-dd")))//如果存储的文件夹名称里包含当天的日期，当天的不删除
						{
							continue;
						}
						// GetDirectories returns full paths, so the path is rebuilt from the
						// folder's own name under the separator-terminated root.
						Directory.Delete(Path.Combine(aimPath, Path.GetFileName(str)), true);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 二维码图片
		/// </summary>
		/// <param name="codeNumber">二维码数据</param>
		/// <param name="size">二维码大小</param>
		/// <returns>返回二维码图片Bitmap</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Bitmap Create_ImgCode(string codeNumber, int size)
		{
			#region 创建初始化二维码编码对象

			//编码对象
			QRCodeEncoder qRCodeEncoder = new QRCodeEncoder();
			//编码字符集
			qRCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
			//图片大小
			qRCodeEncoder.QRCodeScale = size;
			//版本号
			qRCodeEncoder.QRCodeVersion = 0;
			////二维码识别度 一共可以分为三个等级 从低到高的顺序为:L、M、Q、H
			qRCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
			#endregion

			//生成二维码图片
			return qRCodeEncoder.Encode(codeNumber);
		}

		/// <summary>
		/// 保存图片 返回图片名称
		/// </summary>
		/// <param name="img">图片</param>
		/// <returns>图片名称</returns>         
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SaveImg(string strPath, Bitmap img, string imgName)
		{
			var savePath = strPath;
			//目录不存在则创建
			if (!Directory.Exists(savePath))
			{
				Directory.CreateDirectory(savePath);
			}
			// The name is appended to the path, so the path ends with its separator.
			if (savePath[savePath.Length - 1] != Path.DirectorySeparatorChar)
			{
				savePath += Path.DirectorySeparatorChar;
			}
			if (string.IsNullOrWhiteSpace(imgName))
			{
				Random ro = new Random();
				int iro = ro.Next(0, 999);
				string sro = iro.ToString().PadLeft(3, '0');
				DateTime dt = DateTime.Now;
				// Both generators are seeded from the current millisecond, so when they run within
				// the same millisecond sro1 and sro2 come out equal.
				ro = new Random(dt.Millisecond);
				int iro1 = ro.Next(0, 999);
				var sro1 = iro1.ToString().PadLeft(3, '0');
				ro = new Random(DateTime.Now.Millisecond);
				int iro2 = ro.Next(0, 999);
				var sro2 = iro2.ToString().PadLeft(3, '0');
				// The name is today's yyyy-MM-dd folder, then "qrcode_", then yyMMdd, then three 3-digit
				// parts. Next(0, 999) yields 0–998, padded so 7 becomes "007", giving nine digits
				// in all.
				imgName = DateTime.Now.ToString("yyyy-MM-dd") + "/qrcode_" + DateTime.Now.ToString("yyMMdd") + sro + sro1 + sro2 + ".png";

				// A folder named with today's date is created under the save path, and DeleteDir
				// keeps folders carrying today's date.
				if (!Directory.Exists(savePath + DateTime.Now.ToString("yyyy-MM-dd")))
				{
					Directory.CreateDirectory(savePath + DateTime.Now.ToString("yyyy-MM-dd"));
				}
			}
			//保存文件
			img.Save(savePath + imgName, ImageFormat.Png);
			//返回文件名
			return imgName;
		}
		/// <summary>  
		/// 合成带图标的二维码图片  
		/// </summary>  

		/// <param name="imgBack">电子码图片背景</param>  
		/// <param name="destImg">二维码上的图标</param>  
		/// <param name="destImgWidth">图标宽</param>  
		/// <param name="destImgHeight">图标高</param>  
		/// <returns></returns>  
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Image CombinImage(Image imgBack, string destImg, int destImgWidth, int destImgHeight)
		{
			Image img;
			img = Image.FromFile(destImg);
			if (img.Height != destImgHeight || img.Width != destImgWidth)
			{
				// The loaded icon is disposed once resized, which lets go of its file.
				using (Image loaded = img)
				{
					img = KiResizeImage(loaded, destImgWidth, destImgHeight, 0);
				}
			}
			using (img)
			using (Graphics g = Graphics.FromImage(imgBack))
			{
				g.DrawImage(imgBack, 0, 0, imgBack.Width, imgBack.Height);
				// The icon is centred on the code: with a 300 px code and a 60 px icon it is drawn
				// at 150 - 30 = 120.
				g.DrawImage(img, imgBack.Width / 2 - img.Width / 2, imgBack.Height / 2 - img.Height / 2, img.Width, img.Height);

				GC.Collect();
				return imgBack;
			}

		}


		/// <summary>  
		///  合成带图标的二维码图片  
		/// </summary>  
		/// <param name="imgBackUrl">电子码图片背景路径</param>  
		/// <param name="destImg">插入图片名称</param>  
		/// <param name="destImgWidth">插入图片大小</param>  
		/// <param name="destImgHeight">插入图片大小</param>  
		/// <returns></returns>  
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Image CombinImage(string imgBackUrl, string destImg, int destImgWidth, int destImgHeight)
		{
			//=====================Start 二维码上放置一个小图标================
			//要插入的图片
			// A copy of the background is drawn on, so its file is let go at once.
			Image imgback;
			using (Image backFile = Image.FromFile(imgBackUrl))
			{
				imgback = new Bitmap(backFile);       //电子码图片背景
			}

			Image iconImg = Image.FromFile(destImg);
			//插入的图片是否符合尺寸要求
			if (iconImg.Height != destImgHeight || iconImg.Width != destImgWidth)
			{
				using (Image loaded = iconImg)
				{
					iconImg = KiResizeImage(loaded, destImgWidth, destImgHeight, 0);
				}
			}
			using (iconImg)
			using (Graphics gg = Graphics.FromImage(imgback))
			{
				gg.DrawImage(imgback, 0, 0, imgback.Width, imgback.Height);
				// Centres the icon the same way as the other overload, e.g. 300 px background and
				// 60 px icon give 120.
				gg.DrawImage(iconImg, imgback.Width / 2 - iconImg.Width / 2, imgback.Height / 2 - iconImg.Height / 2, iconImg.Width, iconImg.Height);
				gg.Dispose();
			}
			GC.Collect();
			return imgback;
		}



		/// <summary>  
		/// 指定长宽绘制图  
		/// </summary>  
		/// <param name="bmp">原图</param>  
		/// <param name="newW">新宽度</param>  
		/// <param name="newH">新高度</param>  
		/// <param name="Mode">保留着，暂时未用</param>  
		/// <returns>调整后的图片</returns>  
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Image KiResizeImage(Image bmp, int newW, int newH, int Mode)
		{
			try
			{
				// Zero or negative sizes make the Bitmap constructor throw, and the method then
				// returns null instead.
				Image b = new Bitmap(newW, newH);
				using (Graphics g = Graphics.FromImage(b))
				{
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;//设置高质量插值法    

					g.DrawImage(bmp, new Rectangle(0, 0, newW, newH), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
				}
				return b;


			}
			catch
			{
				return null;
			}
		}
	}
}
