/*
 * Escape brackets the wildcard and bracket characters and doubles single quotes, so Contains can
 * put typed text into a LIKE pattern literally.
 */
using System.Text;

namespace FenroNo
{
	/// <summary>
	/// Builds row filter text that matches typed text literally.
	/// </summary>
	internal static class FilterText
	{
		public static string Contains(string columnName, string text)
		{
			return "ISNULL(" + columnName + ", '') LIKE '%" + Escape(text) + "%'";
		}

		public static string Escape(string text)
		{
			var builder = new StringBuilder(text.Length + 8);
			foreach (var character in text) {
				switch (character) {
				case '[':
				case ']':
				case '%':
				case '*':
					// Example: 50% becomes 50[%], so the percent sign matches itself instead of
					// any run of characters.
					builder.Append('[').Append(character).Append(']');
					break;
				case '\'':
					builder.Append("''");
					break;
				default:
					builder.Append(character);
					break;
				}
			}
			return builder.ToString();
		}
	}
}
