using System;
using System.Drawing;
using System.Drawing.Text;

namespace LitGraph {
	/// <summary>
	/// Font and colour of a text element. Size is in points at a scale factor of 1; a pane with
	/// IsFontsScaled grows or shrinks it with the pane size.
	/// </summary>
	public class FontSpec {
		private const string Family = "Arial";

		public FontSpec(float size, bool isBold) {
			Size = size;
			IsBold = isBold;
		}

		public Color FontColor { get; set; } = Color.Black;
		public float Size { get; set; }
		public bool IsBold { get; set; }
		public bool IsAntiAlias { get; set; }

		internal Font GetFont(float scaleFactor) {
			return new Font(Family, Math.Max(1f, Size * scaleFactor), IsBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point);
		}

		internal SizeF Measure(Graphics g, string text, float scaleFactor) {
			using (Font font = GetFont(scaleFactor))
				return g.MeasureString(text, font);
		}

		/// <summary>
		/// Draws text aligned on (x, y). With vertical set, the text reads upwards (rotated by -90
		/// degrees) and the alignment applies to the rotated text.
		/// </summary>
		internal void Draw(Graphics g, string text, float scaleFactor, float x, float y, AlignH alignH, AlignV alignV, bool vertical = false) {
			using (Font font = GetFont(scaleFactor))
			using (Brush brush = new SolidBrush(FontColor)) {
				SizeF size = g.MeasureString(text, font);
				TextRenderingHint hint = g.TextRenderingHint;
				g.TextRenderingHint = IsAntiAlias ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
				var state = g.Save();
				g.TranslateTransform(x, y);
				if (vertical)
					g.RotateTransform(-90);
				float dx = alignH == AlignH.Left ? 0 : alignH == AlignH.Center ? -size.Width / 2 : -size.Width;
				float dy = alignV == AlignV.Top ? 0 : alignV == AlignV.Center ? -size.Height / 2 : -size.Height;
				g.DrawString(text, font, brush, dx, dy);
				g.Restore(state);
				g.TextRenderingHint = hint;
			}
		}
	}

	/// <summary>
	/// A text element that can be hidden: the title of a pane or an axis, or a curve's legend text.
	/// </summary>
	public class Label {
		public Label(string text, float fontSize, bool isBold) {
			Text = text;
			FontSpec = new FontSpec(fontSize, isBold);
		}

		public string Text { get; set; }
		public bool IsVisible { get; set; } = true;
		public FontSpec FontSpec { get; set; }
	}

	/// <summary>
	/// An axis title. Unless IsOmitMag is set, a scale magnitude other than 0 is appended to the
	/// text as "(10^mag)".
	/// </summary>
	public class AxisLabel : Label {
		public AxisLabel(string text, float fontSize, bool isBold) : base(text, fontSize, isBold) { }

		public bool IsOmitMag { get; set; }
	}
}
