using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// Scales WinForms UI for 125%, 150%, 175%, and 200% displays.
	///
	/// Icons.Get rasterises the vectors at UIScaler.IconSize.
	/// </summary>
	internal static class UIScaler
	{
		private static float _scaleFactor = 1.0f;
		private static float _dpiScale = 1.0f;
		private static int _iconSize = 16;
		private static int _toolbarIconSize = 20;

		public static float ScaleFactor
		{
			get { return _scaleFactor; }
		}
		public static float DpiScale
		{
			get { return _dpiScale; }
		}

		/// <summary>
		/// The pixel size vector icons are rasterised at: the largest icon size
		/// that fits 16 units scaled by the screen DPI and the chosen scale.
		/// </summary>
		public static int IconSize
		{
			get { return _iconSize; }
		}

		/// <summary>
		/// The pixel size toolbar icons are rasterised at: the next icon size
		/// above IconSize.
		/// </summary>
		public static int ToolbarIconSize
		{
			get { return _toolbarIconSize; }
		}

		private static readonly int[] iconSizes = new[] { 16, 20, 24, 32, 40, 48 };

		public static void Initialize()
		{
			var scale = Properties.Settings.Default.UIScale;
			switch (scale) {
			// The stored setting is an index: 1 to 4 pick 125% to 200%, anything else is 100%.
			case 1: _scaleFactor = 1.25f; break;
			case 2: _scaleFactor = 1.50f; break;
			case 3: _scaleFactor = 1.75f; break;
			case 4: _scaleFactor = 2.00f; break;
			default: _scaleFactor = 1.0f; break;
			}
			using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
				_dpiScale = graphics.DpiX / 96f;
			// At 144 DPI and 125% this wants 30 pixels, which snaps down to 24.
			_iconSize = SnapIconSize(16f * _dpiScale * _scaleFactor);
			_toolbarIconSize = NextIconSize(_iconSize);
		}

		private static int SnapIconSize(float wanted)
		{
			// Below 16 the smallest size is kept, so icons never shrink under 16 pixels.
			int snapped = iconSizes[0];
			foreach (var size in iconSizes)
				if (size <= wanted)
					snapped = size;
			return snapped;
		}

		private static int NextIconSize(int size)
		{
			foreach (var s in iconSizes)
				if (s > size)
					return s;
			// At the largest size there is no bigger one, so toolbar and list icons are both 48.
			return size;
		}

		public static int Scale(int value)
		{
			return (int)Math.Round(value * _scaleFactor);
		}

		public static Font Scale(Font font)
		{
			if (font == null) return null;
			return new Font(font.FontFamily, font.Size * _scaleFactor, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
		}

		/// <summary>
		/// Scale all cell/header styles, row heights, column widths,
		/// and column header heights in a DataGridView.
		/// </summary>
		public static void ApplyScale(DataGridView grid)
		{
			// Fonts and sizes are multiplied in place; calling this twice on one grid scales it
			// twice.
			if (grid == null || _scaleFactor == 1.0f) return;

			grid.DefaultCellStyle = Scaled(grid.DefaultCellStyle);
			grid.ColumnHeadersDefaultCellStyle = Scaled(grid.ColumnHeadersDefaultCellStyle);
			grid.RowHeadersDefaultCellStyle = Scaled(grid.RowHeadersDefaultCellStyle);
			grid.RowsDefaultCellStyle = Scaled(grid.RowsDefaultCellStyle);
			grid.AlternatingRowsDefaultCellStyle = Scaled(grid.AlternatingRowsDefaultCellStyle);
			grid.RowTemplate.DefaultCellStyle = Scaled(grid.RowTemplate.DefaultCellStyle);

			// MinimumHeight is scaled before Height so the new height is not clamped by the old
			// minimum.
			grid.RowTemplate.MinimumHeight = Scale(grid.RowTemplate.MinimumHeight);
			grid.RowTemplate.Height = Scale(grid.RowTemplate.Height);

			if (grid.AutoSizeRowsMode == DataGridViewAutoSizeRowsMode.None) {
				foreach (DataGridViewRow row in grid.Rows)
					row.Height = Scale(row.Height);
			}

			if (grid.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
				grid.ColumnHeadersHeight = Scale(grid.ColumnHeadersHeight);

			if (grid.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.EnableResizing ||
			    grid.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.DisableResizing)
				grid.RowHeadersWidth = Scale(grid.RowHeadersWidth);

			foreach (DataGridViewColumn column in grid.Columns) {
				column.DefaultCellStyle = Scaled(column.DefaultCellStyle);
				column.HeaderCell.Style = Scaled(column.HeaderCell.Style);
				// Kept at 2 or more, the smallest minimum width a DataGridView column accepts.
				column.MinimumWidth = Math.Max(2, Scale(column.MinimumWidth));
				// Proportional/fill columns get reflow from their mode; leave them alone.
				if (column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.None)
					column.Width = Scale(column.Width);
			}
		}

		private static DataGridViewCellStyle Scaled(DataGridViewCellStyle style)
		{
			if (style != null && style.Font != null)
				style.Font = Scale(style.Font);
			return style;
		}

		/// <summary>
		/// Scale a form's base font.
		/// </summary>
		public static void ApplyScale(Form form)
		{
			// Only the chosen scale is applied here; DPI scaling of forms is left to WinForms.
			if (_scaleFactor != 1.0f)
				form.Font = new Font(form.Font.FontFamily, form.Font.Size * _scaleFactor, form.Font.Style);
		}

		/// <summary>
		/// Scale a ToolStrip's icon size.
		/// </summary>
		public static void ApplyIconSize(ToolStrip toolStrip)
		{
			toolStrip.ImageScalingSize = new Size(_toolbarIconSize, _toolbarIconSize);
		}
	}
}
