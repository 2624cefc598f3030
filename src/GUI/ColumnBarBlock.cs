/*
 * Holds one column's header, its share of a total width and a pixel rectangle whose width never
 * drops below MinWidth.
 */
using System.Drawing;

namespace GUI
{
  class ColumnBarBlock
  {
    private double m_Part;

    private string m_Header = "Column";

    public string Header { get { return m_Header; } set { m_Header = value; } }

    private int m_MinWidth = 10;

    public int MinWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
    public void SetRelativeWidth(int total, int part)
    {
      // The share is stored as a fraction: part 50 of total 200 gives 0.25, which Width reports as
      // 25.
      m_Part = (double)part / total;
    }

    public double Width
    {
      get { return 100 * m_Part; }
      set { m_Part = 0.01 * value; }
    }

    private Rectangle m_Block = new Rectangle(0, 0, 20, 20);

    public Rectangle Block
    {
      get { return m_Block; }
    }

    public void SetBlock(int left, int width, int height)
    {
      m_Block.X = left;
      m_Block.Width = System.Math.Max(width, m_MinWidth);
      m_Block.Height = height;
    }
  }
}
