using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace FenroNo
{
	/// <summary>
	/// Restores a grid's saved column widths and saves new ones after a
	/// manual resize.
	///
	/// A column is remembered either as a factor of its default width or,
	/// for a filling column, as its fill weight. All grids are kept in one
	/// Newtonsoft.Json document in the user's application data folder.
	/// </summary>
	internal static class GridLayout
	{
		private const string fileName = "gridcolumns.json";
		private const string widthMode = "W";
		private const string fillMode = "F";

		private const int saveDelay = 2000;

		// One map for all of gridcolumns.json rather than a file per grid.
		private static Dictionary<string, Dictionary<string, ColumnState>> layouts;
		private static Timer saveTimer;

		private sealed class ColumnState
		{
			public string Mode { get; set; }
			public float Value { get; set; }
		}

		private sealed class GridBinding
		{
			private readonly DataGridView grid;
			private readonly string key;
			private readonly Dictionary<string, int> defaultWidths = new Dictionary<string, int>();
			private bool restoring;

			public GridBinding(DataGridView grid, string key)
			{
				this.grid = grid;
				this.key = key;
			}

			public void Apply()
			{
				restoring = true;
				try {
					UIScaler.ApplyScale(grid);
					// Baselines are recorded after scaling, so saved factors stay valid when the
					// scale setting changes.
					foreach (DataGridViewColumn column in grid.Columns)
						defaultWidths[ColumnKey(column)] = column.Width;
					// Restore runs with restoring set so the widths it applies are not saved back
					// as user changes.
					Restore();
				}
				finally {
					restoring = false;
				}
				grid.ColumnWidthChanged += grid_ColumnWidthChanged;
			}

			private void Restore()
			{
				var saved = Saved(key, false);
				if (saved == null)
					return;
				foreach (DataGridViewColumn column in grid.Columns) {
					ColumnState state;
					if (!saved.TryGetValue(ColumnKey(column), out state) || state == null || state.Value <= 0)
						continue;
					// The mode is only applied when the column is still of that
					// kind: a grid that stopped filling a column should not have
					// a pixel width forced on it, and vice versa.
					if (state.Mode == widthMode && column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.None) {
						int baseline = defaultWidths[ColumnKey(column)];
						// A saved factor of 1.5 on a 100 pixel default gives 150 pixels, never
						// below the column's minimum.
						int width = (int)Math.Round(baseline * state.Value);
						column.Width = Math.Max(column.MinimumWidth, width);
					}
					else if (state.Mode == fillMode && column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
						column.FillWeight = Math.Min(state.Value, 65535);
				}
			}

			private void grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
			{
				if (restoring)
					return;
				var state = StateOf(e.Column);
				if (state == null)
					return;
				var all = Saved(key, true);
				var columnKey = ColumnKey(e.Column);
				ColumnState previous;
				// Unchanged values skip the write, so programmatic width changes that land on the
				// stored value cause no save.
				if (all.TryGetValue(columnKey, out previous) && previous != null && previous.Mode == state.Mode && previous.Value == state.Value)
					return;
				all[columnKey] = state;
				ScheduleSave();
			}

			private ColumnState StateOf(DataGridViewColumn column)
			{
				var state = new ColumnState();
				switch (column.InheritedAutoSizeMode) {
				case DataGridViewAutoSizeColumnMode.None:
					int baseline;
					if (!defaultWidths.TryGetValue(ColumnKey(column), out baseline) || baseline <= 0)
						return null;
					state.Mode = widthMode;
					state.Value = (float)column.Width / baseline;
					return state;
				case DataGridViewAutoSizeColumnMode.Fill:
					state.Mode = fillMode;
					state.Value = column.FillWeight;
					return state;
				default:
					return null;
				}
			}
		}

		/// <summary>
		/// Scales the grid, restores its saved columns and saves later
		/// resizes under the given key.
		/// </summary>
		public static void Attach(DataGridView grid, string key)
		{
			if (grid == null || string.IsNullOrEmpty(key))
				return;
			new GridBinding(grid, key).Apply();
		}

		private static string ColumnKey(DataGridViewColumn column)
		{
			if (!string.IsNullOrEmpty(column.Name))
				return column.Name;
			if (!string.IsNullOrEmpty(column.DataPropertyName))
				return column.DataPropertyName;
			// Unnamed columns fall back to their position, so reordering such columns mixes up
			// their saved widths.
			return "column" + column.Index;
		}

		private static Dictionary<string, ColumnState> Saved(string key, bool create)
		{
			LoadFile();
			Dictionary<string, ColumnState> grid;
			if (!layouts.TryGetValue(key, out grid) && create) {
				grid = new Dictionary<string, ColumnState>();
				layouts[key] = grid;
			}
			return grid;
		}

		private static string FilePath()
		{
			// The version part of the path is fixed so layouts survive application updates.
			return Path.Combine(Application.UserAppDataPath.Replace(Application.ProductVersion, "2.1.0.0"), fileName);
		}

		private static void LoadFile()
		{
			if (layouts != null)
				return;
			layouts = new Dictionary<string, Dictionary<string, ColumnState>>();
			try {
				var path = FilePath();
				if (!File.Exists(path))
					return;
				// Any read or parse failure leaves an empty map, and the next save overwrites the
				// file.
				var loaded = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, ColumnState>>>(File.ReadAllText(path, Encoding.UTF8));
				if (loaded != null)
					layouts = loaded;
			}
			catch {
				// A lost column layout is cosmetic and the file is rewritten
				// on the next resize.
			}
		}

		private static void SaveFile()
		{
			if (layouts == null)
				return;
			try {
				var path = FilePath();
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, JsonConvert.SerializeObject(layouts, Formatting.Indented), Encoding.UTF8);
			}
			catch {
			}
		}

		// Saves once resizing has been quiet for two seconds; ApplicationExit
		// flushes a save that is still pending.
		private static void ScheduleSave()
		{
			if (saveTimer == null) {
				saveTimer = new Timer();
				saveTimer.Interval = saveDelay;
				saveTimer.Tick += (a, b) => {
					saveTimer.Stop();
					SaveFile();
				};
				Application.ApplicationExit += (a, b) => {
					if (saveTimer.Enabled) {
						saveTimer.Stop();
						SaveFile();
					}
				};
			}
			// Restarting the timer on every change delays the save until resizing has been quiet
			// for two seconds.
			saveTimer.Stop();
			saveTimer.Start();
		}
	}
}
