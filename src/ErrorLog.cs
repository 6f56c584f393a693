/*
 * Appends a timestamped error record with product version, OS and bitness to errors.log. Write
 * builds the record first, then under a lock tries each folder GetFolders yields, rotating an
 * oversized log before appending.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// Журнал ошибок программы.
	///
	/// Пишется в папку CommonAppDataPath, а за неимением доступа — во временную папку.
	/// </summary>
	internal static class ErrorLog
	{
		private static readonly object sync = new object();
		/// <summary>
		/// Once the log exceeds 1,048,576 bytes, the next write moves it to errors.log.old,
		/// replacing the previous one.
		/// </summary>
		private const long MaxSize = 1024 * 1024;

		/// <summary>Пишет событие. Возвращает путь к файлу либо null.</summary>
		public static string Write(Exception exception, string context)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("==== " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " ====");
			sb.AppendLine("Версия: " + Application.ProductVersion + ", " + Environment.OSVersion
				+ (Environment.Is64BitProcess ? ", x64" : ", x86"));
			if (!string.IsNullOrEmpty(context)) sb.AppendLine(context);
			if (exception != null) sb.AppendLine(exception.ToString());
			sb.AppendLine();

			lock (sync)
			{
				foreach (string folder in GetFolders())
				{
					try
					{
						Directory.CreateDirectory(folder);
						string file = Path.Combine(folder, "errors.log");

						// Не даём журналу расти бесконечно.
						FileInfo fi = new FileInfo(file);
						if (fi.Exists && fi.Length > MaxSize)
						{
							string oldFile = file + ".old";
							if (File.Exists(oldFile)) File.Delete(oldFile);
							File.Move(file, oldFile);
						}

						File.AppendAllText(file, sb.ToString(), Encoding.UTF8);
						return file;
					}
					catch (Exception)
					{
						// следующая папка
					}
				}
			}
			// Reached only when every folder threw.
			return null;
		}

		private static System.Collections.Generic.IEnumerable<string> GetFolders()
		{
			string common = null;
			try
			{
				// Replaces the version part of the path with a fixed string so every build shares
				// one folder; if this throws, only the temp folder is tried.
				common = Application.CommonAppDataPath.Replace(Application.ProductVersion, "2.1.0.0");
			}
			catch (Exception) { }

			if (common != null) yield return common;
			yield return Path.Combine(Path.GetTempPath(), "FenroNo");
		}
	}
}
