using System;
using System.Collections.Generic;

namespace FenroNo
{
	public class RecipeImportException : Exception
	{
		public RecipeImportException(string message) : base(message) { }
	}

	/// <summary>
	/// One row of an imported recipe: an ingredient with its gross, net and
	/// output quantities and, when matched, its product Uid; or a header row.
	/// </summary>
	public class ImportedRecipeRow
	{
		public string Name;
		public bool IsHeader;
		public double? Brutto;
		public double? Netto;
		public double? Output;
		public Guid? ProductUid;
		public string Unit;

		public bool HasNumbers
		{
			// A row with only a name and unit has no numbers, such as a header or unmatched line.
			get { return Brutto != null || Netto != null || Output != null; }
		}
	}

	public class ImportedRecipe
	{
		public string Name;
		public double? Output;
		public string Technology;
		public bool IsEmpty
		{
			// Warnings, Name and Output do not count; a recipe with only a name is empty.
			get { return Rows.Count == 0 && string.IsNullOrWhiteSpace(Technology); }
		}

		/// <summary>
		/// Starts empty rather than null, so readers need no null check.
		/// </summary>
		public string Format = string.Empty;
		public List<ImportedRecipeRow> Rows = new List<ImportedRecipeRow>();
		public List<string> Warnings = new List<string>();
	}
}
