/*
 * A PictureBox that draws with bicubic scaling, a half-pixel offset and high-quality compositing.
 * These are set on the Graphics before the base class paints the image.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace FenroNo
{
    class SmoothPictureBox : PictureBox
    {
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pe.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;

            base.OnPaint(pe);
        }
    }
}
