using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace FenroNo
{
	/// <summary>
	/// Reads a recipe composition from a plain text file (the format is described in README,
	/// section "Recipe composition from a text file") and finds the database products
	/// for its lines.
	/// </summary>
	public static class RecipeTextImport
	{
		private const string NameKey = "название:";
		private const string OutputKey = "выход:";
		private const string CompositionKey = "состав:";
		private const string TechnologyKey = "технология:";

		/// <summary>
		/// Reads and parses a file. A file that cannot be read, is not text or holds neither a
		/// composition nor a technology raises RecipeImportException.
		/// </summary>
		public static ImportedRecipe ReadFile(string path)
		{
			byte[] bytes;
			try
			{
				bytes = File.ReadAllBytes(path);
			}
			catch (Exception ex)
			{
				throw new RecipeImportException("Не удалось прочитать файл «" + Path.GetFileName(path) + "»: " + ex.Message);
			}
			string text;
			try
			{
				// UTF-8 (with or without BOM) first; a file saved in the Windows Russian code page
				// is not valid UTF-8 and is read as cp1251.
				text = new UTF8Encoding(false, true).GetString(bytes);
			}
			catch (DecoderFallbackException)
			{
				text = Encoding.GetEncoding(1251).GetString(bytes);
			}
			return Parse(text);
		}

		/// <summary>
		/// Parses the text of a recipe file: "Название:" and "Выход:" lines, composition lines
		/// "name; gross; net; output" (a line without ';' or tab is a section heading), and
		/// everything after "Технология:" as the technology.
		/// </summary>
		public static ImportedRecipe Parse(string text)
		{
			if (text.IndexOf('\0') >= 0)
			{
				throw new RecipeImportException("Файл не является текстовым.");
			}
			var recipe = new ImportedRecipe();
			recipe.Format = "текст";
			if (text.Length > 0 && text[0] == '\uFEFF')
			{
				text = text.Substring(1);
			}
			string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			StringBuilder technology = null;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				if (technology != null)
				{
					technology.AppendLine(line.TrimEnd());
					continue;
				}
				string trimmed = line.Trim();
				string lower = trimmed.ToLowerInvariant();
				if (trimmed == string.Empty || lower == CompositionKey)
				{
					continue;
				}
				if (lower.StartsWith(TechnologyKey))
				{
					technology = new StringBuilder();
					string rest = trimmed.Substring(TechnologyKey.Length).Trim();
					if (rest != string.Empty)
					{
						technology.AppendLine(rest);
					}
					continue;
				}
				if (lower.StartsWith(NameKey))
				{
					recipe.Name = trimmed.Substring(NameKey.Length).Trim();
					continue;
				}
				if (lower.StartsWith(OutputKey))
				{
					recipe.Output = ParseNumber(trimmed.Substring(OutputKey.Length), i + 1, "выход", recipe.Warnings);
					continue;
				}
				string[] fields = trimmed.Split(';', '\t');
				if (fields.Length == 1)
				{
					recipe.Rows.Add(new ImportedRecipeRow { Name = trimmed, IsHeader = true });
					continue;
				}
				string name = fields[0].Trim();
				if (name == string.Empty)
				{
					recipe.Warnings.Add("Строка " + (i + 1) + ": нет названия ингредиента, строка пропущена.");
					continue;
				}
				if (fields.Length > 4)
				{
					recipe.Warnings.Add("Строка " + (i + 1) + ": лишние поля после выхода не загружены.");
				}
				var row = new ImportedRecipeRow { Name = name };
				row.Brutto = fields.Length > 1 ? ParseNumber(fields[1], i + 1, "брутто", recipe.Warnings) : null;
				row.Netto = fields.Length > 2 ? ParseNumber(fields[2], i + 1, "нетто", recipe.Warnings) : null;
				row.Output = fields.Length > 3 ? ParseNumber(fields[3], i + 1, "выход", recipe.Warnings) : null;
				recipe.Rows.Add(row);
			}
			if (technology != null)
			{
				recipe.Technology = technology.ToString().Trim();
			}
			if (recipe.IsEmpty)
			{
				throw new RecipeImportException("В файле не найдены ни состав, ни технология рецептуры.");
			}
			return recipe;
		}

		/// <summary>
		/// An empty field is no value; text that is not a number (dot or comma decimals) is no
		/// value and a warning.
		/// </summary>
		private static double? ParseNumber(string field, int lineNumber, string what, List<string> warnings)
		{
			string value = field.Trim();
			if (value == string.Empty)
			{
				return null;
			}
			double result;
			if (double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			warnings.Add("Строка " + lineNumber + ": «" + value + "» в поле «" + what + "» не является числом.");
			return null;
		}

		/// <summary>
		/// Candidates are the ingredients and semi-finished goods, each with the number of recipe
		/// lines that use it.
		/// </summary>
		public static ProductMatcher CreateProductMatcher()
		{
			var usage = new Dictionary<int, int>();
			foreach (DataRow detail in DataCache.MainDataSet.RECIPEDETAIL.Rows)
			{
				if (detail.RowState == DataRowState.Deleted)
				{
					continue;
				}
				int productId = (int)detail["PRODUCTID"];
				int count;
				usage.TryGetValue(productId, out count);
				usage[productId] = count + 1;
			}
			var matcher = new ProductMatcher();
			foreach (DataRow product in DataCache.MainDataSet.PRODUCT.Rows)
			{
				if (product.RowState == DataRowState.Deleted)
				{
					continue;
				}
				int productType = (int)product["PRODUCTTYPE"];
				if (productType == 0 || productType == 1)
				{
					int count;
					usage.TryGetValue((int)product["ID"], out count);
					matcher.Add(product, product["NAME"].ToString(), count);
				}
			}
			return matcher;
		}

		/// <summary>
		/// The PRODUCT row that best matches the name, or null when none reaches the matcher's
		/// threshold.
		/// </summary>
		public static DataRow FindProduct(string name, ProductMatcher matcher, out int score)
		{
			ProductMatcher.Candidate candidate = matcher.Find(name, out score);
			return candidate != null ? (DataRow)candidate.Item : null;
		}
	}
}
