/*
 * Collapsible block that hosts a single child control docked to the top. Its expanded height is
 * the child's height plus the top and bottom padding.
 */
using System.Windows.Forms;

namespace ScriptEditor.Controls
{
	internal class CollapseContainer : CollapseBlock
	{
		public Control Content
		{
			get
			{
				if (Controls.Count == 0)
					return null;
				else
					return Controls[0];
			}
			set
			{
				// Assigning Content removes any existing child first, so Controls[0] is always the
				// current content.
				Controls.Clear();
				Controls.Add(value);

				value.Dock = DockStyle.Top;
				ComputeUI();
			}
		}

		protected override int DesiredHeight()
		{
			var ctrl = Content;

			// With a 100-pixel child and the base padding of 18 top and 8 bottom, the expanded
			// height is 126.
			return ctrl == null ? CollapsedHeight : ctrl.Height + Padding.Top + Padding.Bottom;
		}

		protected override void PaintGuts()
		{
          // Don't need to paint
		}
	}
}
