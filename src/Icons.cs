/*
 * Draws the app's vector icons and sizes a toolbar text box. Initialize scans the embedded SVG
 * resources once to learn each icon's design sizes. Get returns a cached bitmap for a name, size,
 * color and badge, or else calls Render. Render fills the glyph, and an optional badge glyph over
 * a white disc, through DrawGlyph. DrawGlyph and GetPath both pick the design size with
 * DesignSizeFor, so a parsed path and its scale factor always match. ToolStripStretch recomputes a
 * text box's width whenever its toolbar lays out or resizes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FenroNo
{
	/// <summary>
	/// The icon set: one color per object type. Each icon is stored as an SVG
	/// resource in several design sizes, rasterised on demand and cached per
	/// name, size, color and badge.
	/// </summary>
	internal static class Icons
	{
		/// <summary>
		/// A resource named with this prefix plus add_16.svg is read as icon add at design size 16.
		/// </summary>
		private const string ResourcePrefix = "FenroNo.Icons.";

		/// <summary>
		/// Callers pass these colors to Get; Add and Delete also color the badges that Render
		/// draws.
		/// </summary>
		public static readonly Color Neutral = Color.FromArgb(74, 85, 96);
		public static readonly Color Folder = Color.FromArgb(217, 150, 43);
		public static readonly Color Ingredient = Color.FromArgb(47, 124, 192);
		public static readonly Color Semi = Color.FromArgb(107, 122, 136);
		public static readonly Color Product = Color.FromArgb(181, 100, 30);
		public static readonly Color Recipe = Color.FromArgb(91, 102, 112);
		public static readonly Color DefaultRecipe = Color.FromArgb(217, 166, 43);
		public static readonly Color Plan = Color.FromArgb(46, 139, 122);
		public static readonly Color Organization = Color.FromArgb(113, 89, 168);
		public static readonly Color Add = Color.FromArgb(46, 158, 79);
		public static readonly Color Delete = Color.FromArgb(192, 57, 43);
		public static readonly Color Tool = Color.FromArgb(224, 123, 57);

		// Every design size the resources contain, per icon.
		private static readonly Dictionary<string, List<int>> availableSizes = new Dictionary<string, List<int>>();
		/// <summary>
		/// Keyed by name and design size; DrawGlyph only transforms clones, so these paths stay in
		/// design units.
		/// </summary>
		private static readonly Dictionary<string, GraphicsPath> pathCache = new Dictionary<string, GraphicsPath>();
		/// <summary>
		/// Entries are never removed, so each distinct key keeps its bitmap for the life of the
		/// process.
		/// </summary>
		private static readonly Dictionary<string, Bitmap> bitmapCache = new Dictionary<string, Bitmap>();
		private static bool initialized;

		/// <summary>
		/// These overloads only choose the pixel size from UIScaler and default the badge to none.
		/// </summary>
		public static Bitmap Get(string name, Color color)
		{
			return Get(name, color, UIScaler.IconSize, IconBadge.None);
		}

		public static Bitmap Get(string name, Color color, IconBadge badge)
		{
			return Get(name, color, UIScaler.IconSize, badge);
		}

		public static Bitmap GetToolbar(string name, Color color)
		{
			return Get(name, color, UIScaler.ToolbarIconSize, IconBadge.None);
		}

		public static Bitmap GetToolbar(string name, Color color, IconBadge badge)
		{
			return Get(name, color, UIScaler.ToolbarIconSize, badge);
		}

		public static Bitmap Get(string name, Color color, int size, IconBadge badge)
		{
			// The color enters the key as its ARGB value, so two equal colors with different names
			// share one bitmap.
			var key = name + "|" + size + "|" + color.ToArgb() + "|" + badge;
			Bitmap cached;
			// Every caller with the same key gets the same Bitmap instance; disposing it would
			// break later callers.
			if (bitmapCache.TryGetValue(key, out cached))
				return cached;

			cached = Render(name, color, size, badge);
			bitmapCache[key] = cached;
			return cached;
		}

		private static Bitmap Render(string name, Color color, int size, IconBadge badge)
		{
			// An alpha channel keeps everything outside the glyph transparent.
			var bitmap = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (var g = Graphics.FromImage(bitmap))
			{
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

				DrawGlyph(g, name, color, new RectangleF(0, 0, size, size));

				if (badge != IconBadge.None)
				{
					// At size 16 the badge box is 8 pixels square at (8, 8) and the white disc
					// grows 1.12 pixels past it on each side; the part past the edge is clipped.
					float badgeSize = size * 0.5f;
					var badgeBox = new RectangleF(size - badgeSize, size - badgeSize, badgeSize, badgeSize);
					float backing = size * 0.07f;
					using (var brush = new SolidBrush(Color.White))
						g.FillEllipse(brush, badgeBox.X - backing, badgeBox.Y - backing, badgeBox.Width + 2 * backing, badgeBox.Height + 2 * backing);
					// Any badge other than Add draws the delete glyph.
					if (badge == IconBadge.Add)
						DrawGlyph(g, "add", Icons.Add, badgeBox);
					else
						DrawGlyph(g, "badge_delete", Icons.Delete, badgeBox);
				}
			}

			return bitmap;
		}

		private static void DrawGlyph(Graphics g, string name, Color color, RectangleF box)
		{
			// The badge box is half the bitmap size, so it may get a smaller design variant than
			// the main glyph.
			var source = GetPath(name, box.Width);
			if (source == null)
				return;

			// The cached path is shared between colors and control sizes.
			using (var path = (GraphicsPath)source.Clone())
			using (var transform = new System.Drawing.Drawing2D.Matrix())
			using (var brush = new SolidBrush(color))
			{
				// Bounds are taken in design units before the transform; a path with no area is
				// not filled.
				var bounds = path.GetBounds();
				float designSize = DesignSizeFor(name, box.Width);
				// With the default prepend order the scale applies first, then the move to the box
				// origin; at design size 16 in a 20 pixel box the factor is 1.25.
				transform.Translate(box.X, box.Y);
				transform.Scale(box.Width / designSize, box.Height / designSize);
				path.Transform(transform);
				if (bounds.Width > 0 && bounds.Height > 0)
					g.FillPath(brush, path);
			}
		}

		/// <summary>
		/// The design size that gets drawn for a target bitmap size: the largest
		/// variant that is still no larger than the target, or the smallest one
		/// when none fits.
		/// </summary>
		private static float DesignSizeFor(string name, float targetSize)
		{
			Initialize();
			List<int> sizes;
			// An unknown name yields 0, so GetPath returns null and the bitmap stays transparent.
			if (!availableSizes.TryGetValue(name, out sizes) || sizes.Count == 0)
				return 0f;
			// Sizes are sorted ascending. With variants 16, 24 and 32, a target of 20 gives 16,
			// and a target of 12 also gives 16.
			int best = sizes[0];
			foreach (int size in sizes)
				if (size <= targetSize && size > best)
					best = size;
			return best;
		}

		private static GraphicsPath GetPath(string name, float targetSize)
		{
			Initialize();
			float designSize = DesignSizeFor(name, targetSize);
			if (designSize <= 0f)
				return null;

			var resource = name + "_" + (int)designSize;
			GraphicsPath cached;
			if (pathCache.TryGetValue(resource, out cached))
				return cached;

			var svg = ReadResource(resource + ".svg");
			if (svg == null)
				return null;

			// The nonzero winding rule keeps overlapping subpaths drawn in the same direction
			// filled.
			cached = new GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
			// Every d attribute preceded by whitespace is parsed in document order and joined into
			// one path.
			foreach (Match group in Regex.Matches(svg, "\\sd=\"([^\"]*)\""))
				using (var part = SvgPath.Parse(group.Groups[1].Value))
					if (part.PointCount > 0)
						cached.AddPath(part, false);
			// An entry is cached even when no path data was found, so the resource is not read
			// again.
			pathCache[resource] = cached;
			return cached;
		}

		private static void Initialize()
		{
			if (initialized)
				return;
			initialized = true;

			foreach (var resource in Assembly.GetExecutingAssembly().GetManifestResourceNames())
			{
				if (!resource.StartsWith(ResourcePrefix) || !resource.EndsWith(".svg"))
					continue;
				// Strips the prefix and the four-character .svg suffix. For example,
				// badge_delete_16 splits at its last underscore into badge_delete and 16, so names
				// may contain underscores.
				var stem = resource.Substring(ResourcePrefix.Length, resource.Length - ResourcePrefix.Length - 4);
				var split = stem.LastIndexOf('_');
				int size;
				// A stem without a numeric suffix is not an icon variant.
				if (split < 0 || !int.TryParse(stem.Substring(split + 1), out size))
					continue;
				var name = stem.Substring(0, split);
				if (!availableSizes.ContainsKey(name))
					availableSizes[name] = new List<int>();
				availableSizes[name].Add(size);
			}
			// DesignSizeFor relies on ascending order for its smallest-size fallback.
			foreach (var sizes in availableSizes.Values)
				sizes.Sort();
		}

		private static string ReadResource(string fileName)
		{
			using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourcePrefix + fileName))
			{
				// A missing resource gives a null stream.
				if (stream == null)
					return null;
				using (var reader = new StreamReader(stream))
					return reader.ReadToEnd();
			}
		}
	}

	/// <summary>
	/// Makes a toolbar's text box fill the width that the toolbar's other
	/// items leave free, and keeps it so on every layout and resize.
	/// </summary>
	internal class ToolStripStretch
	{
		/// <summary>
		/// Both are unscaled pixels, passed through UIScaler.Scale before use.
		/// </summary>
		private const int MinWidth = 60;
		private const int Gap = 6;

		private readonly ToolStrip strip;
		private readonly ToolStripTextBox box;
		/// <summary>
		/// Setting the box size raises another Layout; this flag stops that from re-entering.
		/// </summary>
		private bool stretching;

		public static void Attach(ToolStrip strip, ToolStripTextBox box)
		{
			// The event subscriptions keep the instance alive.
			new ToolStripStretch(strip, box);
		}

		private ToolStripStretch(ToolStrip strip, ToolStripTextBox box)
		{
			this.strip = strip;
			this.box = box;
			strip.Layout += strip_Layout;
			strip.SizeChanged += strip_SizeChanged;
		}

		private void strip_Layout(object sender, LayoutEventArgs e)
		{
			stretch();
		}

		private void strip_SizeChanged(object sender, EventArgs e)
		{
			stretch();
		}

		private void stretch()
		{
			if (stretching)
				return;
			stretching = true;
			try
			{
				// With AutoSize on, the assigned size would be replaced.
				box.AutoSize = false;
				// Example at 100%: display width 400, box margin 2 and two items each 98 wide with
				// margin 2 give 400 - 2 - 200 - 6 = 192.
				var width = strip.DisplayRectangle.Width - box.Margin.Horizontal;
				foreach (ToolStripItem item in strip.Items)
					if (item != box && item.Available)
						width -= itemWidth(item) + item.Margin.Horizontal;
				width -= UIScaler.Scale(Gap);
				var target = Math.Max(UIScaler.Scale(MinWidth), width);
				var height = box.TextBox.PreferredHeight;
				// Assigning only on change avoids an extra layout pass.
				if (box.Width != target || box.Height != height)
					box.Size = new Size(target, height);
				// Mono lays a hosted text box out at its preferred width, which it gives as 0; the
				// minimum and maximum size make that width the target.
				box.TextBox.MinimumSize = box.TextBox.MaximumSize = new Size(target, 0);
			}
			finally
			{
				stretching = false;
			}
		}

		private static int itemWidth(ToolStripItem item)
		{
			// An item not yet laid out still counts by its preferred width.
			return Math.Max(item.Width, item.GetPreferredSize(Size.Empty).Width);
		}
	}
}
