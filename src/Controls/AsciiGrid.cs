/*
 * Lays out 256 fixed-size cells, one per character code, in rows that fill the control's width,
 * and paints each with its code number and the text from AsciiCell.GetAsciiData. It also tracks
 * one active cell. SetupGrid rebuilds the cell rectangles whenever the size or cell dimensions
 * change, while the text tags are built once at load. Painting, hit testing and arrow-key moves
 * all read these two arrays. Every change of selection goes through the ActiveCell setter, which
 * repaints, scrolls the parent to the cell and raises GridCellActivated; a double click raises
 * GridCellClicked instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows.Forms;
using Rhino;

namespace Controls
{
	/// <summary>
	/// Displays a grid of ASCII characters that is selectable.  When a cell becomes active,
	/// the GridCellActivated event sends its index; a double click on a cell raises
	/// the GridCellClicked event.
	/// </summary>
	internal class AsciiGrid : UserControl
	{

		#region   "Constructors and destructors"

		public AsciiGrid()
		{
			InitializeComponent();

			FormUtilities.InitializeUserControl(this);
		}

		#endregion


		#region   "Public delegates and events"

		public delegate void GridCellActivatedEventHandler(int iAsciiIndex);

		public event GridCellActivatedEventHandler GridCellActivated;

		public delegate void GridCellClickedEventHandler(int iAsciiIndex);

		public event GridCellClickedEventHandler GridCellClicked;

		#endregion


		#region   "Private fields"

		/// <summary>
		/// One rectangle per code, indexed by code, in this control's client coordinates.
		/// </summary>
		private Rectangle[] m_Cells;
		private int m_CellWidth = 20;
		private int m_CellHeight = 25;
		/// <summary>
		/// Index of the highlighted cell, or -1 when no cell is active; the keyboard moves do
		/// nothing while it is -1.
		/// </summary>
		private int m_Active = -1;
		/// <summary>
		/// Display text per code, taken from slot 1 of GetAsciiData, so control codes appear as
		/// abbreviations such as NUL.
		/// </summary>
		private string[] m_Tags;

		#endregion


		#region   "Public properties and functions"

		public int CellWidth
		{
			get
			{
				return m_CellWidth;
			}
			// The value is clamped with RhinoMath.Clamp between 10 and 50, then the layout is
			// rebuilt and repainted so the rows reflow at once; CellHeight does the same.
			set
			{
				m_CellWidth = RhinoMath.Clamp(value, 50, 10);
				SetupGrid();
				Refresh();
			}
		}

		public int CellHeight
		{
			get
			{
				return m_CellHeight;
			}
			set
			{
				m_CellHeight = RhinoMath.Clamp(value, 50, 10);
				SetupGrid();
				Refresh();
			}
		}


		public int ActiveCell
		{
			get
			{
				return m_Active;
			}
			// The new value is stored and painted first, then scrolled into view, and only then
			// are listeners told. The event fires even when the value is unchanged, and also for
			// -1, which removes the highlight.
			set
			{
				m_Active = value;
				Refresh();
				EnsureVisible(value);

				// Notify the handler, if one is assigned.
				if (!(GridCellActivated == null))
					GridCellActivated(value);
			}
		}

		/// <summary>
		/// Make sure the cell is visible in the parent scrollable window
		/// </summary>
		/// <param name="index"></param>
		/// <remarks></remarks>
		private void EnsureVisible(int index)
		{
			// Out-of-range values such as -1 return here, so clearing the selection never scrolls.
			if ((index < 0 | index > 255))
				return;

			Rectangle cell = m_Cells[index];
			// Scrolling happens only when the direct parent is a ScrollableControl.
			var scrollable = Parent as ScrollableControl;
			if ((scrollable == null))
				return;
			// AutoScrollPosition reads back negative offsets but is set with positive ones, hence
			// Math.Abs. A cell above the view is scrolled to the top. A cell whose bottom plus 10
			// pixels lies below the view is scrolled just far enough: with a 100-pixel view at
			// offset 0 and a cell ending at 150, the view moves to 60.
			if (Math.Abs(scrollable.AutoScrollPosition.Y) > cell.Y)
			{
				scrollable.AutoScrollPosition = new Point(0, cell.Y);
			}
			else if (Math.Abs(scrollable.AutoScrollPosition.Y) + scrollable.Height < cell.Bottom + 10)
			{
				scrollable.AutoScrollPosition = new Point(0, cell.Bottom + 10 - scrollable.Height);
			}
			scrollable.Update();
		}

		/// <summary>
		/// Activates the first cell showing the given character.
		/// </summary>
		/// <param name="iChar"></param>
		/// <remarks></remarks>
		public void SelectByChar(string iChar)
		{
			// Searches from code 0, so the first code whose tag equals the string wins; a string
			// that matches no tag leaves the selection unchanged.
			for ( int i = 0; i <= m_Tags.GetUpperBound(0); i++ )
			{
				if ((m_Tags[i] == iChar))
				{
					ActiveCell = i;
					return;
				}
			}
		}

		#endregion


		#region   "Private functions"

		private void SetupTags()
		{
			m_Tags = new string[256];
			for (int i = 0; i <= m_Tags.GetUpperBound(0); i++)
			{
				string[] data = AsciiCell.GetAsciiData(i);
				m_Tags[i] = data[1];
			}
		}

		/// <summary>
		/// Places cells left to right and starts a new row when the next cell would cross the
		/// control's width, so the layout depends only on Width and the cell size.
		/// </summary>
		private void SetupGrid()
		{
			m_Cells = new Rectangle[256];
			int x = 0;
			int y = 0;
			for ( int i = 0; i <= m_Cells.GetUpperBound(0); i++ )
			{
				m_Cells[i] = new Rectangle(x, y, m_CellWidth, m_CellHeight);
				x = x + m_CellWidth;
				double Shift;
				// With a width of 200 and cells 20 wide, ten cells fit: after the cell at x 180, x
				// becomes 200, and 220 exceeds 200, so the next cell starts a new row.
				if ((x + m_CellWidth > Width))
				{
					x = 0;
					y = y + m_CellHeight;
					Shift = 0.5;
				}
				else
				{
					Shift = 1.5;
				}
				// After codes 31 and 126 a forced break adds a gap of about half a row between
				// groups. With a height of 25, a row that just wrapped adds Convert.ToInt32(12.5)
				// = 12 to y, and otherwise Convert.ToInt32(37.5) = 38 is added, because
				// Convert.ToInt32 rounds halves to even.
				if ((i == 31 | i == 126))
				{
					x = 0;
					y = y + Convert.ToInt32(Shift * m_CellHeight);
				}
			}
		}

		/// <summary>
		/// Left and Right step by code rather than by screen position, wrapping between 0 and 255.
		/// </summary>
		private void SelLeft()
		{
			switch (m_Active)
			{
				case -1:
					{
						return;
					}
				case 0:
					{
						ActiveCell = 255;
						return;
					}
				default:
					{
						ActiveCell = m_Active - 1;
						return;
					}
			}
		}

		private void SelRight()
		{
			switch (m_Active)
			{
				case -1:
					{
						return;
					}
				case 255:
					{
						ActiveCell = 0;
						return;
					}
				default:
					{
						ActiveCell = m_Active + 1;
						return;
					}
			}
		}


		/// <summary>
		/// Moves to the nearest cell in the same pixel column by measuring the gap between facing
		/// edges, so the extra gaps from SetupGrid are crossed. Only gaps of zero or more count, so
		/// at the top of a column nothing qualifies and the selection stays. If the next row has no
		/// cell in that column, the search moves on to the nearest row that does.
		/// </summary>
		private void SelTop()
		{
			if (m_Active == -1)
				return;

			int BestIndex = -1;
			int BestDist = 100000000;
			for ( int i = 0; i <= m_Cells.GetUpperBound(0); i++ )
			{
				if ((m_Cells[i].Left == m_Cells[m_Active].Left))
				{
					// This cell is in the same column
					int Dist = m_Cells[m_Active].Top - m_Cells[i].Bottom;
					if ((Dist >= 0 & Dist < BestDist))
					{
						// The new cell is closer, and located above the active cell
						BestDist = Dist;
						BestIndex = i;
					}
				}
			}
			if ((BestIndex >= 0))
				ActiveCell = BestIndex;
		}

		/// <summary>
		/// Mirror of SelTop, measuring from the active cell's bottom to each candidate's top.
		/// </summary>
		private void SelBottom()
		{
			if (m_Active == -1)
				return;

			int BestIndex = -1;
			int BestDist = 100000000;
			for ( int i = 0; i <= m_Cells.GetUpperBound(0); i++ )
			{
				if ((m_Cells[i].Left == m_Cells[m_Active].Left))
				{
					// This cell is in the same column
					int Dist = m_Cells[i].Top - m_Cells[m_Active].Bottom;
					if ((Dist >= 0 & Dist < BestDist))
					{
						// The new cell is closer, and located below the active cell
						BestDist = Dist;
						BestIndex = i;
					}
				}
			}
			if ((BestIndex >= 0))
				ActiveCell = BestIndex;
		}

		/// <summary>
		/// Returns -1 for a point between or beyond the cells.
		/// </summary>
		private int GetCellIndex(int X, int Y)
		{
			for (int i = 0; i <= m_Cells.GetUpperBound(0); i++)
			{
				if (m_Cells[i].Contains(X, Y))
					return i;
			}
			return -1;
		}

		#endregion


		#region   "Event Handlers and Painting"

		/// <summary>
		/// Tags do not depend on size, so they are built only once, at load.
		/// </summary>
		private void OnLoadEvent(object sender, EventArgs e)
		{
			SetupTags();
		}

		private void OnKeyDownEvent(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
					SelLeft();
					break;
				case Keys.Right:
					SelRight();
					break;
				case Keys.Up:
					SelTop();
					break;
				case Keys.Down:
					SelBottom();
					break;
			}
		}

		/// <summary>
		/// A press outside every cell sets ActiveCell to -1, which clears the highlight and still
		/// raises GridCellActivated.
		/// </summary>
		private void MouseDownEvent(object sender, MouseEventArgs e)
		{
			ActiveCell = GetCellIndex(e.X, e.Y);
		}

		private void MouseDoubleClickEvent(object sender, MouseEventArgs e)
		{
			// Points outside all cells are ignored; the mouse-down before the double click has
			// already made the cell active.
			int Ind = GetCellIndex(e.X, e.Y);
			if ((Ind == -1))
				return;

			if (GridCellClicked != null)
				GridCellClicked(Ind);
		}

		private void PaintEvent(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Control);

			// Initial color definition used by painting
			using var outlinePen = new Pen(SystemColors.ControlDarkDark, 1);
			using var outlineSolidBrush = new SolidBrush(SystemColors.Control);
			using var bkgrdSolidBrush = new SolidBrush(SystemColors.Window);
			using var fontSolidBrush = new SolidBrush(ForeColor);
			using var asciiSolidBrush = new SolidBrush(SystemColors.ControlDark);
			using var asciiFont = new Font(Font.FontFamily, 6f, FontStyle.Regular, GraphicsUnit.Point);

			// Paint the grid
			for (int i = 0; i <= m_Cells.GetUpperBound(0); i++)
			{
				// Setup color by current active state
				SolidBrush thisBkgrdSolidBrush = bkgrdSolidBrush;
				Pen thisOutlinePen = outlinePen;
				SolidBrush thisOutlineSolidBrush = outlineSolidBrush;
				SolidBrush theAsciiSolidBrush = asciiSolidBrush;
				SolidBrush thefontSolidBrush = fontSolidBrush;
				// The active cell gets new highlight brushes, and its code-number brush reuses the
				// font brush, so disposing three brushes at the end of the loop frees all of them.
				// The shared brushes are disposed by the using declarations when the method ends.
				if ((i == m_Active))
				{
					thisBkgrdSolidBrush = new SolidBrush(SystemColors.Highlight);
					thisOutlineSolidBrush = new SolidBrush(SystemColors.Highlight);
					thefontSolidBrush = new SolidBrush(SystemColors.HighlightText);
					theAsciiSolidBrush = thefontSolidBrush;
				}

				Rectangle cell = m_Cells[i];
				e.Graphics.FillRectangle(thisBkgrdSolidBrush, cell);
				// A 10-pixel strip across the top of the cell holds the code number, which is
				// drawn in the 6-point font.
				e.Graphics.FillRectangle(
					thisOutlineSolidBrush, new Rectangle(cell.X, cell.Y, cell.Width, 10)
				);
				e.Graphics.DrawRectangle(thisOutlinePen, cell);

				// The text is centred horizontally and raised 1.2 text heights from the cell
				// bottom; a cell at x 40 that is 20 wide, holding text 8 wide, starts the text at
				// 46.
				SizeF size = e.Graphics.MeasureString(m_Tags[i], Font);
				e.Graphics.DrawString(
					m_Tags[i], Font, thefontSolidBrush,
					cell.X + 0.5f * cell.Width - 0.5f * size.Width,
					cell.Bottom - 1.2f * size.Height
				);
				e.Graphics.DrawString(Convert.ToString(i), asciiFont, theAsciiSolidBrush, cell.X + 1, cell.Y + 1);
				if ((i == m_Active))
				{
					thisBkgrdSolidBrush.Dispose();
					thisOutlineSolidBrush.Dispose();
					thefontSolidBrush.Dispose();
				}
			}
		}

		/// <summary>
		/// A new width reflows the rows, so the grid is rebuilt and the height set to just cover
		/// cell 255. If setting Height raises SizeChanged again, the layout depends only on Width,
		/// so the second pass gives the same height and stops.
		/// </summary>
		private void SizeChangedEvent(object sender, EventArgs e)
		{
			SetupGrid();
			Height = m_Cells[255].Bottom + 1;
			Refresh();
		}

		#endregion


		#region "Component Designer generated code"

		/// <summary>
		/// Required by the Windows Form Designer
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Disposes the designer container when one exists, then lets the base class dispose the
		/// control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// NOTE: The following procedure is required by the Windows Form Designer.
		/// </summary>
		/// <remarks>
		/// Do not modify it using the code editor. You can modify it using the Windows Form Designer.
		/// </remarks>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AsciiGrid));
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "AsciiGrid";
			this.Load += new EventHandler(OnLoadEvent);
			this.SizeChanged += new EventHandler(SizeChangedEvent);
			this.Paint += new PaintEventHandler(PaintEvent);
			this.KeyDown += new KeyEventHandler(OnKeyDownEvent);
			this.MouseDoubleClick += new MouseEventHandler(MouseDoubleClickEvent);
			this.MouseDown += new MouseEventHandler(MouseDownEvent);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
