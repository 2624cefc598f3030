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

		/// <summary>
		/// Docked top or bottom the breadth is the height; docked left or right, the width.
		/// </summary>
		bool IsDockedAcross()
		{
			return this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom;
		}

		int Breadth
		{
			get { return IsDockedAcross() ? this.Height : this.Width; }
			set { if (IsDockedAcross()) this.Height = value; else this.Width = value; }
		}

		/// <summary>
		/// The padding strip on the side facing the editor, which holds the grip.
		/// </summary>
		Rectangle GripStrip()
		{
			switch (this.Dock)
			{
				case DockStyle.Right: return new Rectangle(0, 0, this.Padding.Left, this.Height);
				case DockStyle.Bottom: return new Rectangle(0, 0, this.Width, this.Padding.Top);
				case DockStyle.Top: return new Rectangle(0, this.Height - this.Padding.Bottom, this.Width, this.Padding.Bottom);
				default: return new Rectangle(this.Width - this.Padding.Right, 0, this.Padding.Right, this.Height);
			}
		}

		int StripBreadth()
		{
			return IsDockedAcross() ? GripStrip().Height : GripStrip().Width;
		}

		bool OnFoldGrip(Point p)
		{
			if (IsDockedAcross())
				return p.X >= recFoldGrip.Left && p.X <= recFoldGrip.Right;
			return p.Y >= recFoldGrip.Top && p.Y <= recFoldGrip.Bottom;
		}

		/// <summary>
		/// A point's screen coordinate across the strip, negated where the content grows towards
		/// smaller coordinates (docked right or bottom), so that it grows with the breadth.
		/// </summary>
		int Reach(Point p)
		{
			Point screen = this.PointToScreen(p);
			switch (this.Dock)
			{
				case DockStyle.Right: return -screen.X;
				case DockStyle.Top: return screen.Y;
				case DockStyle.Bottom: return -screen.Y;
				default: return screen.X;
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
		/// Only presses inside the grip strip count; the grip's span along the strip comes from the
		/// last paint.
		/// </summary>
		void MouseDownEvent(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//Check if the click was in the border-area
			if (!GripStrip().Contains(e.Location)) return;

			//Check if the click was on the button
			if (OnFoldGrip(e.Location))
			{
				if (m_folded)
					Breadth = m_prevwidth;
				else
				{
					m_prevwidth = Breadth;
					// Folded breadth equals the strip breadth, which MouseUpEvent reads back as
					// folded.
					Breadth = StripBreadth();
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
			m_dragstartx = Reach(new Point(e.X, e.Y));
			m_dragstartwidth = Breadth;
		}
		void MouseMoveEvent(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_dragging)
			{
				//Modify if we are dragging.
				int offset = m_dragstartx - Reach(new Point(e.X, e.Y));
				// E.g. drag started at screen x 500 with width 200; cursor now at 530 gives offset
				// -30 and breadth 230.
				int newbreadth = m_dragstartwidth - offset;

				//Limit to Maximum & Minimum
				newbreadth = System.Math.Max(newbreadth, StripBreadth());
				newbreadth = System.Math.Min(newbreadth, m_maxwidth);
				Breadth = newbreadth;
				// The whole form is refreshed so neighbouring controls repaint while the panel
				// changes size.
				ForceSystemWideUpdate();
			}
			else
			{
				//Change the cursor if mouse is over button.
				if (OnFoldGrip(e.Location))
					this.Cursor = Cursors.Default;
				else
					this.Cursor = IsDockedAcross() ? Cursors.HSplit : Cursors.VSplit;
			}
		}
		void MouseUpEvent(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_dragging = false;
			// Releasing at the strip breadth counts as folded; any other breadth unfolds.
			m_folded = (Breadth == StripBreadth());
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
			using Bitmap grip = IsDockedAcross() ? Properties.Resources.Dock_Grip2 : Properties.Resources.Dock_Grip;
			switch(this.Dock)
			{
				case DockStyle.Left:
					// Grip centred along the height, 2 pixels in from the inner edge.
					recFoldGrip = new Rectangle(this.ClientRectangle.Right - grip.Width - 2, Convert.ToInt32((this.Height / 2) - (grip.Height / 2)), grip.Width, grip.Height);
					e.Graphics.DrawImage(grip, recFoldGrip);
					rec.Width -= this.Padding.Right;
					break;
				case DockStyle.Right:
					recFoldGrip = new Rectangle(this.ClientRectangle.Left + 2, Convert.ToInt32((this.Height / 2) - (grip.Height / 2)), grip.Width, grip.Height);
					e.Graphics.DrawImage(grip, recFoldGrip);
					rec.Width -= this.Padding.Left;
					rec.X += this.Padding.Left;
					break;
				case DockStyle.Bottom:
					recFoldGrip = new Rectangle(Convert.ToInt32((this.Width / 2) - (grip.Width / 2)), this.ClientRectangle.Top + 2, grip.Width, grip.Height);
					e.Graphics.DrawImage(grip, recFoldGrip);
					rec.Height -= this.Padding.Top;
					rec.Y += this.Padding.Top;
					break;
				case DockStyle.Top:
					recFoldGrip = new Rectangle(Convert.ToInt32((this.Width / 2) - (grip.Width / 2)), this.ClientRectangle.Bottom - grip.Height - 2, grip.Width, grip.Height);
					e.Graphics.DrawImage(grip, recFoldGrip);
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
