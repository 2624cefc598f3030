/*
 * Draws a strip of file tabs, one for each open script document, followed by a "new file" button,
 * and turns clicks, right-clicks and file drops into calls on Documents. Each document event
 * rebuilds the tab list from Documents.OpenDocuments and invalidates the control. Each paint then
 * lays out every tab rectangle again from measured text before drawing, so mouse hit tests use the
 * rectangles from the most recent paint. Inactive tabs are drawn first, then the bottom strip,
 * then the active tab on top. A nested context menu stores the id of the tab it was opened on and
 * acts on that id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ScriptEditor.Forms;
using ScriptEditor.Model;

using Rhino.UI;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The file tab control for open script file indications and management in the editor.
  /// </summary>
  class FileTabControl : Control
  {
    /// <summary>
    /// Radius of the rounded top-right corner; m_diagonal, its diameter, also sets how far the
    /// slanted left edge of TabEdge is shifted.
    /// </summary>
    private readonly int m_radius;
    private readonly int m_diagonal;
    private TabContextMenu m_context_menu;
    private Bitmap m_active_close_bitmap;
    private Bitmap m_inactive_close_bitmap;
    private Bitmap m_new_file_bitmap;

    /// <summary>
    /// Tab order follows Documents.OpenDocuments, laid out left to right.
    /// </summary>
    private readonly List<TabItem> m_tabs = new();
    /// <summary>
    /// Stays empty until the first layout pass, and DrawNewFileButton draws nothing while it is
    /// empty.
    /// </summary>
    private Rectangle m_new_rectangle = Rectangle.Empty;

    public FileTabControl()
    {
      // Blank placeholders, so painting has bitmaps in design mode or before the handle exists;
      // the handle-created handler replaces them with the icons.
      m_active_close_bitmap = new (16, 16, PixelFormat.Format24bppRgb);
      m_inactive_close_bitmap = new (16, 16, PixelFormat.Format24bppRgb);
      m_new_file_bitmap = new (16, 16, PixelFormat.Format24bppRgb);
      HandleCreated += FileTabControl_HandleCreated;
      m_radius = 3;
      m_diagonal = 2 * m_radius;
      // All drawing happens in OnPaint with double buffering, and ResizeRedraw repaints on resize
      // because the layout depends on ClientSize.
      SetStyle(
        ControlStyles.UserPaint
        | ControlStyles.ResizeRedraw
        | ControlStyles.UserMouse
        | ControlStyles.AllPaintingInWmPaint
        | ControlStyles.OptimizedDoubleBuffer,
        true);

      // All six events share one handler, which ignores the id and rebuilds the whole list.
      DocumentEvents.OnCloseDocument += ScriptEvent;
      DocumentEvents.OnDocumentModifiedStateChange += ScriptEvent;
      DocumentEvents.OnNewDocument += ScriptEvent;
      DocumentEvents.OnOpenDocument += ScriptEvent;
      DocumentEvents.OnSetActiveDocument += ScriptEvent;
      DocumentEvents.OnDocumentNameChange += ScriptEvent;
    }

    private void FileTabControl_HandleCreated(object sender, EventArgs e)
    {
      // Design mode keeps the blank placeholders and makes no Rhino DPI call.
      if (DesignMode)
        return;

      var scaled_size = RhinoWindows.Forms.Dpi.ScaleInt(16);
      m_active_close_bitmap = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Close.ico", scaled_size);
      m_inactive_close_bitmap = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.CloseGray.ico", scaled_size);
      m_new_file_bitmap = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.New.ico", scaled_size);
    }

    private void ScriptEvent(Guid scriptId)
    {
      // New items start with empty rectangles, so a click that arrives before the next paint hits
      // no tab.
      m_tabs.Clear();

      var openDocs = Documents.OpenDocuments;
      if (openDocs != null)
      {
        foreach (var file in openDocs)
          m_tabs.Add(new TabItem(file));
      }

      Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (!Enabled)
        return;
      // Hover state is not stored; every move repaints, and OnPaint reads the current mouse
      // position.
      Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      // Repaints so a hover highlight disappears once the mouse has left.
      Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (!Enabled)
        return;
      // Only the right button is handled here; left clicks act on mouse up.
      if (e.Button != MouseButtons.Right)
        return;

      var tab = GetTabAtPoint(e.X);
      if (tab == null)
        return;

      // Created on first use and then reused for every tab.
      if (m_context_menu == null)
        m_context_menu = new();

      m_context_menu.ShowMenu(tab.m_fileId, this, e.Location);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (!Enabled)
        return;

      if (MouseButtons.Left == e.Button)
      {
        var tab = GetTabAtPoint(e.X);
        if (tab != null)
        {
          // The close box lies inside the tab, so it is tested first and a click there closes the
          // document without activating it.
          if (tab.m_close_rectangle.Contains(e.Location))
          {
            Documents.ScriptCloseEventHelper(tab.m_fileId);
            return;
          }
        }
      }

      if (e.Button == MouseButtons.Left)
      {
        var tab = GetTabAtPoint(e.X);
        if (tab != null)
        {
          Documents.SetActiveDoc(tab.m_fileId);
          return;
        }

        // Reached only when the click x is on no tab.
        if (m_new_rectangle.Contains(e.Location))
        {
          Documents.NewDefaultRhinoScript(true);
        }
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      var back_brush = new SolidBrush(BackColor);
      e.Graphics.FillRectangle(back_brush, Bounds);
      back_brush.Dispose();

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

      // Layout is redone on every paint, so tab widths follow the current names and font.
      ComputeFileTabRectangles(e.Graphics);

      var client = PointToClient(Control.MousePosition);
      DrawNewFileButton(e.Graphics, client);

      TabItem active_tab = null;
      if (m_tabs.Count > 0)
      {
        // Runs from right to left so that each tab covers the slanted left edge of the tab to its
        // right, which extends past its own rectangle.
        for (int i = m_tabs.Count - 1; i >= 0; i--)
        {
          var tab = m_tabs[i];
          // The active tab is held back and drawn after the bottom strip, so it paints over that
          // strip.
          if (tab.m_File != null && tab.m_File == Documents.ActiveDocument)
          {
            active_tab = tab;
            continue;
          }

          DrawFileTab(e.Graphics, tab, client);
        }
      }

      DrawBottomEdge(e.Graphics);

      if (active_tab != null)
        DrawFileTab(e.Graphics, active_tab, client);
      return;
    }

    private void ComputeFileTabRectangles(Graphics g)
    {
      // Unscaled defaults apply in design mode, where no DPI scaling is done.
      var y = 2;
      var ytop = 4;
      var text_offset = 8;

      var close_width = m_active_close_bitmap?.Width ?? 16;

      var new_width = 40;

      if(!DesignMode)
      {
        y = RhinoWindows.Forms.Dpi.ScaleInt(2);
        ytop = RhinoWindows.Forms.Dpi.ScaleInt(4);
        text_offset = RhinoWindows.Forms.Dpi.ScaleInt(8);
        new_width = RhinoWindows.Forms.Dpi.ScaleInt(40);
      }

      int left = 0;
      for (int i = 0; i < m_tabs.Count; i++)
      {
        SizeF width = g.MeasureString(m_tabs[i].m_DisplayName, Font);
        // Width is text plus text_offset, close width and ytop; for example 60 + 8 + 16 + 4 = 88.
        // Each tab starts at the previous tab's Right.
        Rectangle tab_rect = new Rectangle(left, ClientRectangle.Y + y, (int)(width.Width + text_offset + close_width + ytop), ClientSize.Height - ytop);

        // Right-aligned with a ytop margin and centred vertically; for a tab spanning 0 to 88 with
        // a close box 16 wide, x = 88 - 16 - 4 = 68.
        Rectangle close_button_rect = new Rectangle(tab_rect.Right - close_width - ytop, tab_rect.Top + tab_rect.Height / 2 - close_width / 2, close_width, close_width);
        m_tabs[i].m_tab_rectangle = tab_rect;
        m_tabs[i].m_close_rectangle = close_button_rect;

        left = tab_rect.Right;
      }

      // Sits ytop past the last tab, or at x = ytop when there are no tabs.
      m_new_rectangle = new Rectangle(left + ytop, ClientRectangle.Y + y, new_width, ClientSize.Height - ytop);

      return;
    }

    private void DrawFileTab(Graphics g, TabItem tab, Point mouseClientPosition)
    {
      // Skips items that have not been laid out yet.
      if (tab == null || tab.m_tab_rectangle.IsEmpty)
        return;

      var inflate = MainWindow.ScaleInt(2);
      var text_top = MainWindow.ScaleInt(3);
      var text_left = MainWindow.ScaleInt(5);

      var rect = tab.m_tab_rectangle;

      var gray = new Pen(MutateColor(BackColor, 0.5));
      var highlight = new Pen(Color.FromArgb(180, Color.White));
      var brush = new SolidBrush(ForeColor);

      var gradient_rect = rect;
      gradient_rect.Inflate(inflate, inflate);
      // Brightness factors for the top and bottom of the gradient. The default is 1 to 0.8, the
      // active tab 1.2 to 1.0, and a hovered tab uses the stronger 1.7 to 0.7 contrast.
      double upper = 1;
      double lower = 0.8;

      if (tab.m_fileId == Documents.ActiveDocument.Id)
      {
        upper = 1.2;
        lower = 1.0;
      }
      else if (rect.Contains(mouseClientPosition) && mouseClientPosition.X < tab.m_close_rectangle.Left)
      {
        // Hover counts only left of the close box, so pointing at the close icon does not light up
        // the whole tab.
        upper = 1.7;
        lower = 0.7;
      }

      // Uses the rectangle inflated by two scaled pixels, so the path edges fall inside the
      // gradient's span.
      var grad_brush = new LinearGradientBrush(gradient_rect, MutateColor(BackColor, upper), MutateColor(BackColor, lower), LinearGradientMode.Vertical);

      // The highlight path is the outline inset by one pixel and drawn in translucent white,
      // before the gray outline.
      var path = TabEdge(rect);
      var highlight_path = TabHighlight(rect);
      g.FillPath(grad_brush, path);
      g.DrawPath(highlight, highlight_path);
      g.DrawPath(gray, path);
      g.DrawString(tab.m_DisplayName, Font, brush, rect.X + text_left, rect.Y + text_top);

      // The close icon switches to the active bitmap while the mouse is over it.
      if (tab.m_close_rectangle.Contains(mouseClientPosition))
        g.DrawImage(m_active_close_bitmap, tab.m_close_rectangle);
      else
        g.DrawImage(m_inactive_close_bitmap, tab.m_close_rectangle);

      grad_brush.Dispose();
      brush.Dispose();
      gray.Dispose();
      highlight.Dispose();
      path.Dispose();
      highlight_path.Dispose();
    }

    private void DrawNewFileButton(Graphics g, Point mouseClientPosition)
    {
      if (m_new_rectangle.IsEmpty)
        return;

      var rect = m_new_rectangle;

      var shift = 1;
      if(!DesignMode)
        shift = RhinoWindows.Forms.Dpi.ScaleInt(1);

      // Centres the icon; it is drawn at the bitmap's own size and is not stretched to fit the
      // rectangle.
      var image_x = rect.Left + rect.Width / 2 - m_new_file_bitmap.Width / 2;
      var image_y = rect.Top + rect.Height / 2 - m_new_file_bitmap.Height / 2;

      var gray = new Pen(MutateColor(BackColor, 0.5));
      var highlight = new Pen(Color.FromArgb(180, Color.White));
      var brush = new SolidBrush(ForeColor);

      // Resting gradient is 1.5 to 1.0; hover uses 1.7 to 0.7, the same as hovered tabs.
      var upper = 1.5;
      var lower = 1.0;

      if (rect.Contains(mouseClientPosition))
      {
        upper = 1.7;
        lower = 0.7;
      }

      var grad_brush = new LinearGradientBrush(rect, MutateColor(BackColor, upper), MutateColor(BackColor, lower), LinearGradientMode.Vertical);

      var path = TabEdge(rect);
      var highlight_path = TabHighlight(rect);
      g.FillPath(grad_brush, path);
      g.DrawPath(highlight, highlight_path);
      g.DrawPath(gray, path);

      g.DrawImage(m_new_file_bitmap, image_x, image_y, m_new_file_bitmap.Width, m_new_file_bitmap.Height);

      grad_brush.Dispose();
      brush.Dispose();
      gray.Dispose();
      highlight.Dispose();
      path.Dispose();
      highlight_path.Dispose();
    }

    /// <summary>
    /// Fills a band of strip_height rows starting strip_offset above the bottom, then draws gray,
    /// white and gray lines at offsets 0, one and three.
    /// </summary>
    private void DrawBottomEdge(Graphics g)
    {
      var gray = new Pen(MutateColor(BackColor, 0.5));
      var highlight = new Pen(Color.FromArgb(180, Color.White));
      var brush = new SolidBrush(BackColor);

      var one = 1;
      var three = 3;
      var strip_offset = 4;
      var strip_height = 5;
      if (!DesignMode)
      {
        one = RhinoWindows.Forms.Dpi.ScaleInt(1);
        three = RhinoWindows.Forms.Dpi.ScaleInt(3);
        strip_offset = RhinoWindows.Forms.Dpi.ScaleInt(4);
        strip_height = RhinoWindows.Forms.Dpi.ScaleInt(5);
      }

      // Example: client height 30 gives bottom 26; the band covers rows 26 to 30, and anything
      // past the edge is clipped.
      var bottom = ClientRectangle.Bottom - strip_offset;
      // Starts at -one and runs three past the width, so the band spans the full strip width with
      // no gap at either end.
      g.FillRectangle(brush, -one, bottom, ClientSize.Width + three, strip_height);
      g.DrawLine(gray, -one, bottom, ClientRectangle.Right, bottom);
      g.DrawLine(highlight, -one, bottom + one, ClientRectangle.Right, bottom + one);
      g.DrawLine(gray, -one, bottom + three, ClientRectangle.Right, bottom + three);

      gray.Dispose();
      highlight.Dispose();
      brush.Dispose();
    }

    /// <summary>
    /// Scales R, G and B by factor, rounds with Convert.ToInt32 (halves go to the even integer),
    /// and clamps each channel to 0–255. Alpha is dropped, so the result is opaque. Example: 200 ×
    /// 1.7 = 340, which is clamped to 255, and 100 × 0.5 = 50.
    /// </summary>
    private Color MutateColor(Color col, double factor)
    {
      int r = Convert.ToInt32(col.R * factor);
      int g = Convert.ToInt32(col.G * factor);
      int b = Convert.ToInt32(col.B * factor);

      r = Rhino.RhinoMath.Clamp(r, 0, 255);
      g = Rhino.RhinoMath.Clamp(g, 0, 255);
      b = Rhino.RhinoMath.Clamp(b, 0, 255);

      return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Open path running up a slanted left edge, along the top, around a quarter arc and down the
    /// right side, with no bottom segment; FillPath closes it implicitly. For height 20 and radius
    /// 3 the left edge starts 11 pixels left of rect.Left.
    /// </summary>
    private GraphicsPath TabEdge(Rectangle rect)
    {
      GraphicsPath path = new GraphicsPath();
      path.AddLine(
        rect.Left - rect.Height + m_diagonal + m_radius,
        rect.Bottom,
        rect.Left + m_diagonal,
        rect.Top);
      path.AddLine(
        rect.Left + m_diagonal,
        rect.Top,
        rect.Right - m_radius,
        rect.Top);
      // The arc lies in an m_diagonal square in the top-right corner; starting at 270 degrees and
      // sweeping 90, it runs from the top edge to the right edge.
      path.AddArc(
        rect.Right - m_diagonal,
        rect.Y,
        m_diagonal,
        m_diagonal,
        270,
        90);
      path.AddLine(
        rect.Right,
        rect.Y + m_radius,
        rect.Right,
        rect.Bottom);
      return path;
    }

    private GraphicsPath TabHighlight(Rectangle rect)
    {
      var one = 1;
      if(!DesignMode)
        one = RhinoWindows.Forms.Dpi.ScaleInt(1);

      // A negative inflate moves each side inward by one, so width and height shrink by two.
      rect.Inflate(-one, -one);
      return TabEdge(rect);
    }

    private TabItem GetTabAtPoint(int iXOnClient)
    {
      // Layout runs here only when there are no tabs, which sets m_new_rectangle for the button
      // test. Otherwise the rectangles from the last paint are used.
      if (m_tabs == null || m_tabs.Count == 0)
      {
        using Graphics graphics = CreateGraphics();
        ComputeFileTabRectangles(graphics);
      }

      // Only x matters; y is fixed at mid-height, so any click in a tab's column finds that tab.
      Point point_for_check = new Point(iXOnClient, this.Height / 2);

      // Tabs do not overlap, and Contains excludes the right edge, so a click on a shared border
      // goes to the right-hand tab.
      foreach (var tab in m_tabs)
      {
        if (tab.m_tab_rectangle.Contains(point_for_check))
          return tab;
      }

      return null;
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
      if (Enabled)
      {
        // Only file drops are accepted, and opened as copies. Anything else gets no drop effect.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
          e.Effect = DragDropEffects.Copy;
        else
          e.Effect = DragDropEffects.None;
      }
      // The base call runs in every case, so DragEnter handlers still receive the event.
      base.OnDragEnter(e);
    }

    protected override void OnDragDrop(DragEventArgs e)
    {
      if (Enabled && e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        // Each dropped path is opened in turn; a null payload opens nothing.
        string[] asFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
        if (asFiles != null)
        {
          for (int i = 0; i < asFiles.Length; i++)
            Documents.OpenDocument(asFiles[i]);
        }
      }

      base.OnDragDrop(e);
    }

    /// <summary>
    /// A snapshot of one document taken at rebuild time; the display name is copied, so a rename
    /// shows only after ScriptEvent rebuilds the list.
    /// </summary>
    class TabItem
    {
      public readonly ScriptDocument m_File;
      /// <summary>
      /// The layout pass rewrites these on every paint; the hit tests and the drawing code read
      /// them.
      /// </summary>
      public Rectangle m_tab_rectangle = Rectangle.Empty;
      public Rectangle m_close_rectangle = Rectangle.Empty;
      public readonly Guid m_fileId = Guid.Empty;
      public readonly string m_DisplayName = string.Empty;

      public TabItem(ScriptDocument script)
      {
        // Reads script without a null check, so callers must pass a document.
        m_DisplayName = script.DisplayName;
        m_fileId = script.Id;
        m_File = script;
      }
    }

    class TabContextMenu : ContextMenuStrip
    {
      /// <summary>
      /// ShowMenu sets this before every Show, and every per-file handler acts on it.
      /// </summary>
      Guid m_fileId;
      readonly ToolStripMenuItem m_close_all_other;


      public TabContextMenu()
      {
        var items = new List<ToolStripItem>();

        var save = new ToolStripMenuItem("Save");
        save.Click += OnMenuSaveEvent;
        items.Add(save);

        var save_as = new ToolStripMenuItem("Save As...");
        save_as.Click += OnMenuSaveAsEvent;
        items.Add(save_as);

        var close = new ToolStripMenuItem("Close");
        close.Click += OnMenuCloseEvent;
        items.Add(close);

        var sep0 = new ToolStripSeparator();
        items.Add(sep0);

        var save_all = new ToolStripMenuItem("Save All");
        save_all.Click += OnMenuSaveAllEvent;
        items.Add(save_all);

        var close_all = new ToolStripMenuItem("Close All");
        close_all.Click += OnMenuCloseAllEvent;
        items.Add(close_all);

        // Kept as a field so ShowMenu can enable or disable it each time the menu opens.
        m_close_all_other = new("Close all others");
        m_close_all_other.Click += OnMenuCloseAllOthersEvent;
        items.Add(m_close_all_other);

        this.Items.AddRange(items.ToArray());
      }

      public void ShowMenu(Guid fileId, Control parent, Point location)
      {
        m_fileId = fileId;

        // Closing all others makes sense only when more than one document is open.
        m_close_all_other.Enabled = (Documents.DocumentCount > 1);
        Show(parent, location);
      }

      private void OnMenuSaveEvent(object sender, EventArgs e)
      {
        // The second argument selects Save (false) or Save As (true), as the two handlers show.
        Documents.SaveDocument(m_fileId, false);
      }

      private void OnMenuSaveAsEvent(object sender, EventArgs e)
      {
        Documents.SaveDocument(m_fileId, true);
      }

      private void OnMenuCloseEvent(object sender, EventArgs e)
      {
        Documents.ScriptCloseEventHelper(m_fileId);
      }

      private void OnMenuSaveAllEvent(object sender, EventArgs e)
      {
        Documents.SaveAll(false);
      }

      private void OnMenuCloseAllEvent(object sender, EventArgs e)
      {
        // If the save prompt returns false, nothing is closed.
        if (!SaveModifiedFilesDialog.RequestSaveAllModified(false))
          return;

        // Closes over a fixed array copy, so the loop does not depend on Documents.OpenDocuments
        // staying the same while documents close.
        var openScripts = Documents.OpenDocuments.ToArray();
        foreach(var openScript in openScripts)
          Documents.CloseDocument(openScript.Id);
      }

      private void OnMenuCloseAllOthersEvent(object sender, EventArgs e)
      {
        if (!SaveModifiedFilesDialog.RequestSaveAllModified(false, m_fileId))
          return;

        // Same as Close All, but the document the menu was opened on stays open.
        var openScripts = Documents.OpenDocuments.ToArray();
        foreach (var openScript in openScripts)
          if(openScript.Id != m_fileId)
            Documents.CloseDocument(openScript.Id);
      }

    }
  }
}
