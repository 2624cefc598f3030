/*
 * A header bar that spreads an array of ColumnBarBlock columns across its width, paints each
 * header with divider lines, and lets the user drag a divider to resize the two neighbouring
 * columns. Each column's Width is read as a percentage of the bar. Redistribute turns those
 * percentages into pixel blocks from left to right and raises ColumnLayoutChanged. It runs when
 * the collection is set, on the first paint, on resize and during drags. A drag starts on
 * MouseDown, which records the nearest column edge. MouseMove with the left button resizes the
 * columns on each side of that edge, and MouseUp or a move with no button pressed ends it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Rhino;
using GUI;

namespace ScriptEditor.Controls
{
	/// <summary>
	/// The Columnbar class
	/// </summary>
	internal class ColumnBar : UserControl
	{
		/// <summary>
		/// A null array means no columns; every member checks for it or goes through ColumnCount.
		/// </summary>
		private ColumnBarBlock[] m_Columns;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Makes the first paint run Redistribute once. Later layouts come from resizing, dragging
		/// or assigning the collection.
		/// </summary>
		private bool bPerformRedistribute = true;
		/// <summary>
		/// Edge k lies between column k-1 and column k, so edges 0 and Length are the outer bounds
		/// of the bar.
		/// </summary>
		private int m_columnEdgeDragIndex = -1; // -1 means no drag

		/// <summary>
		///  Declare the event handler type
		/// </summary>
		public delegate void ColumnLayoutChangedEventHandler(object sender);
		/// <summary>
		/// Raised at the end of each Redistribute call that has columns to lay out.
		/// </summary>
		public event ColumnLayoutChangedEventHandler ColumnLayoutChanged	;

		#region Constructors and Initialization
		public ColumnBar()
		{
			InitializeComponent();
			RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
		}

		public ColumnBarBlock[] ColumnCollection
		{
			get => m_Columns;

			set
			{
				m_Columns = value;
				Redistribute();
				Refresh();
			}
		}

		public int ColumnCount
		{
			get
			{
				if (m_Columns == null)
					return 0;

				return m_Columns.Length;
			}
		}
		#endregion

		/// <summary>
		/// Pixel widths are truncated, and the last column ignores its percentage and takes every
		/// remaining pixel, so rounding losses collect there. With Width 401 and two 50% columns,
		/// the first column gets 200 pixels and the second 201.
		/// </summary>
		void Redistribute()
		{
			if (m_Columns == null)
				return;

			int px_offset = 0;

			// parse through the array of columns
			for (int col_index = 0; col_index < m_Columns.Length; col_index++)
			{
				// Width 400 and a column Width of 25 give (int)(400 * 0.25) = 100 pixels.
				int px_width = (int)(Width * (0.01 * m_Columns[col_index].Width));

				// if this is the last column
				if (col_index == (m_Columns.Length - 1))
					px_width = (Width - px_offset);

				// set column block
				m_Columns[col_index].SetBlock(px_offset, px_width, Height);

				// take given width
				px_offset += m_Columns[col_index].Block.Width;
			}

			// Fire Layout changed event
      ColumnLayoutChanged?.Invoke(this);
		}

		public Rectangle ColumnBlock(int index)
		{
			if (m_Columns == null)
				return Rectangle.Empty;

			// Any index outside 0 to Length-1 gives an empty rectangle instead of throwing.
			if (index < 0 || index > m_Columns.GetUpperBound(0))
				return Rectangle.Empty;
			else
				return m_Columns[index].Block;
		}

		#region UI Events

		void PaintEvent(object sender, PaintEventArgs e)
		{
			// Covers the first paint only; the flag is cleared right after and nothing sets it
			// again.
			if (bPerformRedistribute)
				Redistribute();
			bPerformRedistribute = false;

			// Paint back ground
			e.Graphics.Clear(BackColor);

			// Headers are centred in their blocks, kept on one line and trimmed with an ellipsis
			// when too wide. A dark and a light line are drawn after every column except the last.
			if (ColumnCount > 0)
			{
				// Create a string-format to deal with text clipping
				using var strformat = new StringFormat();
				using SolidBrush fore = new SolidBrush(ForeColor);
				using Pen dark = new Pen(SystemColors.ControlDark), light = new Pen(SystemColors.ControlLightLight);

				strformat.Alignment = StringAlignment.Center;
				strformat.LineAlignment = StringAlignment.Center;
				strformat.Trimming = StringTrimming.EllipsisCharacter;
				strformat.FormatFlags = StringFormatFlags.NoWrap;

				// Draw all columns
				for (int col_index = 0; col_index <= m_Columns.GetUpperBound(0); col_index++)
				{
					// Write Header Text
					e.Graphics.DrawString(
						m_Columns[col_index].Header,
						Font,
						fore,
						m_Columns[col_index].Block,
						strformat);

					// Dividing lines
					if (col_index < m_Columns.GetUpperBound(0))
					{
						// Darker vertical line
						e.Graphics.DrawLine(
							dark,
							m_Columns[col_index].Block.Right,
							m_Columns[col_index].Block.Top,
							m_Columns[col_index].Block.Right,
							m_Columns[col_index].Block.Bottom);

						// Lighter vertical line
						e.Graphics.DrawLine(
							light,
							m_Columns[col_index].Block.Right + 1,
							m_Columns[col_index].Block.Top,
							m_Columns[col_index].Block.Right + 1,
							m_Columns[col_index].Block.Bottom);
					}
				}
			}

			// Bottom dash line
			using var line = new Pen(SystemColors.ControlText);
			// The dashed bottom line is drawn even when there are no columns.
			line.DashStyle = DashStyle.Dash;

			e.Graphics.DrawLine(
				line,
				0, Height - 1,
				Width, Height - 1);
		}

		void SizeChangedEvent(object sender, EventArgs e)
		{
			Redistribute();
			Refresh();
		}

		/// <summary>
		/// Scans the columns from left to right and returns the first edge within 9 pixels of the
		/// mouse x. A column's left edge returns its own index, and its right edge returns the next
		/// index. With blocks [0,100) and [100,200), x = 95 gives 1 and x = 3 gives 0.
		/// </summary>
		int GetColumnEdgeIndex(int mouseX)
		{
			if (m_Columns == null)
				return -1;

			for (int colIndex = 0; colIndex < m_Columns.Length; colIndex++)
			{
				if (Math.Abs(m_Columns[colIndex].Block.Left - mouseX) < 10)
					return colIndex;
				else if (Math.Abs(m_Columns[colIndex].Block.Right - mouseX) < 10)
					return colIndex + 1;
			}

			return -1;
		}

		void MouseDownEvent(object sender, MouseEventArgs e)
		{
			m_columnEdgeDragIndex = GetColumnEdgeIndex(e.X);
		}

		void MouseMoveEvent(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				#region No Button

				// If there isn't any mouse button currently pressed we should define
				// the mouse-cursor, depending on if we are on a column-edge
				case MouseButtons.None:
					// Moving without a pressed button always ends any drag, even if MouseUp was
					// missed.
					m_columnEdgeDragIndex = -1;

					int column_edge = GetColumnEdgeIndex(e.X);
					// Only inner edges, 1 to Length-1, get the split cursor. With no columns the
					// edge is -1, so the first test fails before m_Columns is read.
					if (column_edge > 0 && column_edge < m_Columns.Length)
						Cursor = Cursors.VSplit;
				else
					Cursor = Cursors.Default;

				break;

				#endregion

				#region Left Button

				// In case the left button is pressed we adjust the columns width.
				case MouseButtons.Left:
					// Only an inner edge can be dragged; outer edges and -1 are ignored.
					if (m_columnEdgeDragIndex >= 1 && m_columnEdgeDragIndex < m_Columns.Length)
					{
						var leftCol = m_Columns[m_columnEdgeDragIndex - 1];
						var rightCol = m_Columns[m_columnEdgeDragIndex];

						// Clamps the divider so each column keeps its MinWidth. For a left block 0
						// to 100 with MinWidth 20 and a right block 100 to 200 with MinWidth 30,
						// newX stays within 20 to 170.
						var newX = RhinoMath.Clamp(e.X, leftCol.Block.Left + leftCol.MinWidth, rightCol.Block.Right - rightCol.MinWidth);

					// The two new widths always add up to the pair's old combined span, so columns
					// further out keep their positions.
					leftCol.SetRelativeWidth(Width, newX - leftCol.Block.Left);
					rightCol.SetRelativeWidth(Width, rightCol.Block.Right - newX);

					Redistribute();
					Refresh();
				}

				break;

				#endregion
			}
		}

		void MouseUpEvent(object sender, MouseEventArgs e)
		{
			m_columnEdgeDragIndex = -1;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnBar));
			SuspendLayout();
			// 
			// ColumnBar
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Name = "ColumnBar";
			Paint += PaintEvent;
			MouseMove += MouseMoveEvent;
			MouseDown += MouseDownEvent;
			MouseUp += MouseUpEvent;
			SizeChanged += SizeChangedEvent;
			ResumeLayout(false);
		}
	}
}
