using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ScriptEditor.Controls
{
	/// <summary>
	/// Hosts one child filling the area inside a 9-pixel grip strip on the side facing the editor;
	/// clicking the grip folds or unfolds, dragging elsewhere on the strip resizes.
	/// </summary>
	internal class DockedContent : System.Windows.Forms.UserControl
	{
		public DockedContent()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
		}

		// FrameContent Property (the contained control)
		public System.Windows.Forms.Control FrameContent
		{
			get
			{
				if (this.Controls == null || this.Controls.Count == 0) return null;
				return this.Controls[0];
			}
			set
			{
				if (value == null)
				{
					this.Controls.Clear();
					return;
				}
				// Setting the control already shown does nothing; any other value replaces every
				// current child.
				if (this.Controls.Count == 0)
				{
					this.Controls.Add(value);
					value.Dock = DockStyle.Fill;
				}
				else if (!(this.Controls.Count == 1 && this.Controls[0] == value))
				{
					this.SuspendLayout();
					this.Controls.Clear();
					this.Controls.Add(value);
					value.Dock = DockStyle.Fill;
					this.ResumeLayout(true);
				}
			}
		}

		#region nested variables
		//Size information
		int m_maxwidth = 400;
		/// <summary>
		/// Breadth restored on unfolding, a width or a height depending on the dock side.
		/// </summary>
		int m_prevwidth = 150;

		//Internal States
		bool m_folded = false;
		bool m_dragging = false;
		int m_dragstartx;
		int m_dragstartwidth;

		//GFX vars
		System.ComponentModel.IContainer components;
		Rectangle recFoldGrip;
		#endregion

		#region control properties
		/// <summary>
		/// The absolute maximum horizontal and vertical distance the content can span.
		/// </summary>
		public int MaximumBreadth
		{
			get { return m_maxwidth; }
			set { m_maxwidth = value; }
		}

		/// <summary>
		/// Forces a refresh of the entire window.
		/// </summary>
		void ForceSystemWideUpdate()
		{
			var sysForm = this.FindForm();
			if (sysForm != null)
				sysForm.Refresh();
		}

		/// <summary>
		/// Gets or sets Boolean value defining wether or not the window is collapsed.
		/// </summary>
		public bool Closed
		{
			get
			{
				return m_folded;
			}
			set
			{
				if (value != m_folded)
				{
					if(value)
					{
						switch (this.Dock)
						{
							case DockStyle.Left:
							case DockStyle.Right:
								
								m_prevwidth = this.Width;
								
								// 9 matches the grip strip padding, so only the grip stays visible
								// when folded.
								this.Width = 9;
								break;
							case DockStyle.Top:
							case DockStyle.Bottom:

								m_prevwidth = this.Height;
								this.Height = 9;
								break;
							default:
								// An undocked or filled panel is not resized; only the restore
								// breadth is reset, e.g. 150 when the maximum is 400.
								m_prevwidth = System.Math.Min(m_maxwidth, 150);
								break;
						}
					}
					else
					{
						switch (this.Dock)
						{
							case DockStyle.Left:
							case DockStyle.Right:
								this.Width = m_prevwidth;
								break;
							case DockStyle.Top:
							case DockStyle.Bottom:
								this.Height = m_prevwidth;
								break;
						}
					}
					m_folded = value;
					m_dragging = false;
					this.Refresh();
				}
			}
		}
		#endregion

		#region events
		void DockChangedEvent(Object sender, System.EventArgs e)
		{
			switch (this.Dock)
			{
				case DockStyle.Left:
					// The 9-pixel side holds the grip; the child, docked to fill, stays inside
					// this padding.
					this.Padding = new Padding(1, 1, 9, 1);
					break;
				case DockStyle.Right:
					this.Padding = new Padding(9, 1, 1, 1);
					break;
				case DockStyle.Bottom:
					this.Padding = new Padding(1, 9, 1, 1);
					break;
				case DockStyle.Top:
					this.Padding = new Padding(1, 1, 1, 9);
					break;
			}
		}
		/// <summary>
		/// Only presses inside the right padding strip count; the grip's vertical span comes from
		/// the last paint.
		/// </summary>
		void MouseDownEvent(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//Check if the click was in the border-area
			if (e.X < this.Width - this.Padding.Right) return;

			//Check if the click was on the button
			if (e.Y >= recFoldGrip.Top && e.Y <= recFoldGrip.Bottom)
			{
				if (m_folded)
					this.Width = m_prevwidth;
				else
				{
					m_prevwidth = this.Width;
					// Folded width equals the strip width, which MouseUpEvent reads back as
					// folded.
					this.Width = this.Padding.Right;
				}
				m_folded = !m_folded;
				this.Refresh();
				m_dragging = false;
				return;
			}

			//Begin adjusting item size
			m_dragging = true;
			// Kept in screen coordinates so the reference point does not move as the control
			// resizes under the cursor.
			m_dragstartx = this.PointToScreen(new Point(e.X, e.Y)).X;
			m_dragstartwidth = this.Width;
		}
		void MouseMoveEvent(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_dragging)
			{
				//Modify if we are dragging.
				Point ptScreen = this.PointToScreen(new Point(e.X, e.Y));
				int offset = m_dragstartx - ptScreen.X;
				// E.g. drag started at screen x 500 with width 200; cursor now at 530 gives offset
				// -30 and breadth 230.
				int newbreadth = m_dragstartwidth - offset;

				//Limit to Maximum & Minimum
				newbreadth = System.Math.Max(newbreadth, this.Padding.Right);
				newbreadth = System.Math.Min(newbreadth, m_maxwidth);
				this.Width = newbreadth;
				// The whole form is refreshed so neighbouring controls repaint while the panel
				// changes size.
				ForceSystemWideUpdate();
			}
			else
			{
				//Change the cursor if mouse is over button.
				if (e.Y >= recFoldGrip.Top && e.Y <= recFoldGrip.Bottom)
					this.Cursor = Cursors.Default;
				else
					this.Cursor = Cursors.VSplit;
			}
		}
		void MouseUpEvent(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_dragging = false;
			// Releasing at the strip width counts as folded; any other width unfolds.
			m_folded = (this.Width == this.Padding.Right);
			this.Refresh();
		}
		void SizeChangedEvent(Object sender, System.EventArgs e)
		{
			// The grip is centred on the current size, so every resize repaints.
			this.Refresh();
		}
		void PaintEvent(Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			switch (this.Dock)
			{
				case DockStyle.Top:
				case DockStyle.Bottom:
					break;
					case DockStyle.Left:
					case DockStyle.Right:
					break;
					default:
					// Without an edge dock no grip is drawn, and recFoldGrip keeps its last
					// position.
					System.Drawing.Drawing2D.HatchBrush sbNoDock = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal, Color.OrangeRed, Color.Orange);
					e.Graphics.FillRectangle(sbNoDock, this.ClientRectangle);
					sbNoDock.Dispose();
					return;
			}

			e.Graphics.Clear(this.BackColor);

			var rec = this.ClientRectangle;
			switch(this.Dock)
			{
				case DockStyle.Left:
					// Grip centred along the height, 2 pixels in from the inner edge.
					recFoldGrip = new Rectangle(this.ClientRectangle.Right - Properties.Resources.Dock_Grip.Width - 2, Convert.ToInt32((this.Height / 2) - (Properties.Resources.Dock_Grip.Height / 2)), Properties.Resources.Dock_Grip.Width, Properties.Resources.Dock_Grip.Height);
					e.Graphics.DrawImage(Properties.Resources.Dock_Grip, recFoldGrip);
					rec.Width -= this.Padding.Right;
					break;
				case DockStyle.Right:
					recFoldGrip = new Rectangle(this.ClientRectangle.Left + 2, Convert.ToInt32((this.Height / 2) - (Properties.Resources.Dock_Grip.Height / 2)), Properties.Resources.Dock_Grip.Width, Properties.Resources.Dock_Grip.Height);
					e.Graphics.DrawImage(Properties.Resources.Dock_Grip, recFoldGrip);
					rec.Width -= this.Padding.Left;
					rec.X += this.Padding.Left;
					break;
				case DockStyle.Bottom:
					recFoldGrip = new Rectangle(Convert.ToInt32((this.Width / 2) - (Properties.Resources.Dock_Grip2.Width / 2)), this.ClientRectangle.Top + 2, Properties.Resources.Dock_Grip2.Width, Properties.Resources.Dock_Grip2.Height);
					e.Graphics.DrawImage(Properties.Resources.Dock_Grip2, recFoldGrip);
					rec.Height -= this.Padding.Top;
					rec.Y += this.Padding.Top;
					break;
				case DockStyle.Top:
					recFoldGrip = new Rectangle(Convert.ToInt32((this.Width / 2) - (Properties.Resources.Dock_Grip2.Width / 2)), this.ClientRectangle.Bottom - Properties.Resources.Dock_Grip2.Height - 2, Properties.Resources.Dock_Grip2.Width, Properties.Resources.Dock_Grip2.Height);
					e.Graphics.DrawImage(Properties.Resources.Dock_Grip2, recFoldGrip);
					rec.Height -= this.Padding.Bottom;
					break;
			}
			if (!m_folded)
			{
				//Draw the outlining border
				ControlPaint.DrawBorder(e.Graphics, rec, this.ForeColor, ButtonBorderStyle.Solid);

			}
		}
		#endregion

		#region disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockedContent));
			this.SuspendLayout();
			// 
			// DockedContent
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "DockedContent";
			this.DockChanged += new System.EventHandler(this.DockChangedEvent);
			this.SizeChanged += new System.EventHandler(this.SizeChangedEvent);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintEvent);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownEvent);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MouseMoveEvent);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MouseUpEvent);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
