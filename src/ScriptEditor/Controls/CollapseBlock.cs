/*
 * Draws a collapsible panel by hand: a rounded border, a plus/minus toggle icon at the top left
 * and an optional title beside the icon, with the subclass's own content drawn inside. Folding or
 * unfolding flips m_Collapsed and calls ComputeUI. ComputeUI sets the height, either the fixed
 * CollapsedHeight or the subclass's DesiredHeight, and shows or hides the child controls. It then
 * rebuilds the cached Graphics, the border path and the button rectangle, and repaints. PaintEvent
 * draws everything through that cached m_Graphics and ends by calling the subclass's PaintGuts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ScriptEditor.Controls
{
  internal abstract class CollapseBlock : UserControl
  {
    protected string m_Title;

    protected bool m_DrawTitle = true;
    protected int m_Radius = 4;
    protected bool m_Collapsed = true;
    protected Rectangle m_ButtonRec;
    protected GraphicsPath m_BorderPath;
    protected Graphics m_Graphics;
    /// <summary>
    /// Guard shared by every instance, because it is static: while any block is inside ComputeUI,
    /// calls from any block return at once.
    /// </summary>
    private static bool static_ComputeUI_BlockRecompute;

    private System.ComponentModel.IContainer components;
    private ImageList lstCollapseIcons;
    protected abstract void PaintGuts();
    protected abstract int DesiredHeight();

    protected CollapseBlock()
    {
      InitializeComponent();
      RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
    }

    public void FoldUnfold()
    {
      FoldUnfold(FoldUnfoldFlag.Toggle);
    }

    /// <summary>
    /// Fold returns early when the block is already collapsed and Unfold returns early when it is
    /// already expanded. Toggle, or any other value, always flips the state and recomputes.
    /// </summary>
    public void FoldUnfold(FoldUnfoldFlag flag)
    {
      switch (flag)
      {
        case FoldUnfoldFlag.Fold:
          if (m_Collapsed) return;
          break;

        case FoldUnfoldFlag.Unfold:
          if (!m_Collapsed) return;
          break;
      }

      // Note the toggle function is not thread safe.
      m_Collapsed = !m_Collapsed;
      ComputeUI();
    }

    /// <summary>
    /// With the default radius of 4 this is 10 + 8 = 18 pixels, just tall enough for the button and
    /// the top and bottom corner arcs.
    /// </summary>
    protected int CollapsedHeight => (10 + (2 * m_Radius));

    protected void ComputeUI()
    {
      // Setting Height below raises SizeChanged, which calls ComputeUI again. This flag makes that
      // nested call return, so the layout is not rebuilt recursively.
      if (static_ComputeUI_BlockRecompute) return;
      static_ComputeUI_BlockRecompute = true;

      if (m_Collapsed)
      {
        Height = CollapsedHeight;

        foreach (object Ctrl in Controls)
          ((Control)Ctrl).Visible = false;
      }
      else
      {
        // DesiredHeight runs before m_Graphics is rebuilt further down. A subclass that measures
        // text therefore uses the Graphics from the previous pass or from LoadEvent.
        Height = DesiredHeight();

        foreach (object Ctrl in Controls)
          ((Control)Ctrl).Visible = true;
      }

      m_Graphics?.Dispose();
      // The Graphics is recreated on every pass so it matches the control's current size.
      // PaintEvent draws through this object rather than through the Graphics in its event
      // arguments.
      m_Graphics = CreateGraphics();
      m_Graphics.SmoothingMode = SmoothingMode.HighQuality;
      m_Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

      // For radius 4: ofs = 5, dia = 8 and pad = 9.
      int ofs = (m_Radius + 1);
      int dia = (2 * m_Radius);
      int pad = (dia + 1);

      m_BorderPath?.Dispose();
      m_BorderPath = new GraphicsPath();
      // The four corner arcs run clockwise from the top right, and CloseAllFigures joins them with
      // straight edges. The top edge sits at y = 5, which leaves room for the button and title to
      // straddle it. With Width 197 and Height 18, the right arcs start at x = 187 and the bottom
      // arcs at y = 9.
      m_BorderPath.AddArc(Width - pad - 1, 5, dia, dia, 270, 90);
      m_BorderPath.AddArc(Width - pad - 1, Height - pad, dia, dia, 0, 90);
      m_BorderPath.AddArc(1, Height - pad, dia, dia, 90, 90);
      m_BorderPath.AddArc(1, 5, dia, dia, 180, 90);
      m_BorderPath.CloseAllFigures();

      // A 9x9 button at x = 3 + ofs (8 for radius 4) and y = 1, so it spans y 1 to 10 and crosses
      // the border's top edge at y = 5.
      m_ButtonRec = new Rectangle(3 + ofs, 1, 9, 9);

      Refresh();
      static_ComputeUI_BlockRecompute = false;
    }

    /// <summary>
    /// Only a real change of state recomputes the layout; assigning the current value does nothing.
    /// </summary>
    public bool Collapsed
    {
      get => m_Collapsed;
	  set
      {
        if (value == m_Collapsed) return;

        // Directly modify the internal variable
        m_Collapsed = value;
        ComputeUI();
      }
    }

    /// <summary>
    /// Unlike Collapsed, this setter recomputes even when the value is unchanged.
    /// </summary>
    public int CornerRadius
    {
      get => m_Radius;
	  set
      {
        m_Radius = value;
        ComputeUI();
      }
    }

	public string Title
    {
      get => m_Title;
	  set
      {
        m_Title = value;
        ComputeUI();
      }
    }

    public bool DisplayTitle
    {
      get => m_DrawTitle;
	  set => m_DrawTitle = value;
    }

    #region UI Events

    void LoadEvent(object sender, EventArgs e)
    {
      m_Graphics = CreateGraphics();
      ComputeUI();
    }

    void PaintEvent(object sender, PaintEventArgs e)
    {
      // Clear background
      m_Graphics.Clear(BackColor);

      // Draw border
      using var p = new Pen(ForeColor, 1);
      m_Graphics.DrawPath(p, m_BorderPath);

      // Draw button
      m_Graphics.DrawImage(m_Collapsed ? lstCollapseIcons.Images[1] : lstCollapseIcons.Images[0], m_ButtonRec.Location);

      // Draw title
      if (m_Title != null)
      {
        if (m_Title.Length > 0)
        {
          var size = m_Graphics.MeasureString(m_Title, Font);

          using SolidBrush back = new SolidBrush(BackColor), fore = new SolidBrush(ForeColor);
          // Blanks a strip behind the title, starting just right of the button, so the border's
          // top line does not run through the text.
          m_Graphics.FillRectangle(back, m_ButtonRec.Right + 3, 0, size.Width + 2, 8);
          m_Graphics.DrawString(m_Title, Font, fore, m_ButtonRec.Right + 4, -1);
        }
      }

      // The subclass content is drawn last, so it lies on top of the border and title.
      PaintGuts();
    }

    void MouseDownEvent(object sender, MouseEventArgs e)
    {
      // Only presses inside the 9x9 button rectangle toggle the block.
      if(m_ButtonRec.Contains(e.X, e.Y))
        FoldUnfold(FoldUnfoldFlag.Toggle);
    }

    void MouseDoubleClickEvent(object sender, MouseEventArgs e)
    {
      Point m;
      Point p;

      // The event's own coordinates are not used; the screen cursor position is converted to
      // client coordinates instead.
      m = Cursor.Position;
      p = PointToClient(m);

      // Double-clicks on the button return here and are left to MouseDownEvent; a double-click
      // anywhere else in the block toggles it.
      if(m_ButtonRec.Contains(p.X, p.Y)) return;

      FoldUnfold(FoldUnfoldFlag.Toggle);
    }

    void SizeChangedEvent(object sender, EventArgs e)
    {
      // A resize must rebuild the border path, because its arcs are placed from the current Width
      // and Height.
      ComputeUI();
    }


    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(CollapseBlock));
      lstCollapseIcons = new ImageList(components);
      SuspendLayout();
      // 
      // lstCollapseIcons
      // 
      lstCollapseIcons.ImageStream = ((ImageListStreamer)(resources.GetObject("lstCollapseIcons.ImageStream")));
      lstCollapseIcons.TransparentColor = System.Drawing.Color.Fuchsia;
      lstCollapseIcons.Images.SetKeyName(0, "Minus.png");
      lstCollapseIcons.Images.SetKeyName(1, "Plus.png");
      // 
      // CollapseBlock
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Name = "CollapseBlock";
      Padding = new System.Windows.Forms.Padding(8, 18, 8, 8);
      Size = new System.Drawing.Size(197, 148);
      Load += LoadEvent;
      Paint += PaintEvent;
      MouseDoubleClick += MouseDoubleClickEvent;
      MouseDown += MouseDownEvent;
      SizeChanged += new EventHandler(SizeChangedEvent);
      ResumeLayout(false);
    }
  }
}
