/*
 * Collapsible block that shows a plain text message. Its expanded height comes from measuring the
 * wrapped message against the inner width, and it draws the text only while expanded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ScriptEditor.Controls
{
	internal class CollapseTextBlock : CollapseBlock
	{
		private string m_Text = "<content>";

		public string Message
        {
            get => m_Text;
	        set => m_Text = value;
        }

		protected override int DesiredHeight()
		{
      // The inner width leaves out the border and the corner diameter. Width 197 with radius 4
      // gives 187. The 100000 height lets MeasureString wrap the text without limiting its height.
      float desiredWidth = Width - 2 - (2*CornerRadius);
      SizeF  size        = new SizeF(desiredWidth, 100000);
      SizeF  strSize     = m_Graphics.MeasureString(m_Text, Font, size);
      int    h           = Convert.ToInt32(strSize.Height);

      // Only the top padding is added, so the space below the text comes from the measurement
      // alone.
      h += Padding.Top;

			return h;
		}

		protected override void PaintGuts()
		{
			// Text is drawn from (5, 12), inside the border, and is clipped to the rectangle below
			// that offset.
			if (!m_Collapsed)
        using (SolidBrush fore = new SolidBrush(ForeColor)) m_Graphics.DrawString(m_Text, Font, fore, new RectangleF(5, 12, Width - 10, Height - 12));
		}
	}
}
