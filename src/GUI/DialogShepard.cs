using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows;

namespace GUI
{
  /// <summary>
  /// Keeps tool windows ("sheep") at a fixed offset from a base window and shows or hides them with
  /// it. Sheep are identified by the title they had when they were added.
  /// </summary>
  class DialogShepard
  {
    /// <summary>
    /// Holds one attached form and its offset from the owner's top-left corner.
    /// </summary>
    private class FlockForm
    {
      Form m_Form;
      Point m_Offset;
      private readonly string m_Title;

      public FlockForm(Form nForm, Point nOffset)
      {
        m_Form = nForm;
        Offset = nOffset;
        // The title is cached so it can still serve as the lookup and settings key after the form
        // has been disposed or renamed.
        m_Title = nForm.Text;
      }

      private bool IsValidDialog() { return m_Form != null && !m_Form.IsDisposed; }

      /**
       * @return Window frame itself.
       */

      public Form Dialog
      {
        get { return m_Form; }
      }

      public Point Offset
      {
        private get { return m_Offset; }
        set { m_Offset = value; }
      }

      public string CachedTitle { get { return m_Title; } }

      /**
       * Slaughter self.
       */

      public void Slaughter()
      {
        // Each step may throw once the form or owner is gone; the failures are swallowed so that
        // the reference is always cleared.
        try
        {
          m_Form.Owner.RemoveOwnedForm(m_Form);
        }
        catch { }

        try
        {
          m_Form.Hide();
          m_Form.Close();
          m_Form.Dispose();
        }
        catch { }

        m_Form = null;
      }

      /// <summary>
      /// Moves the form to owner location plus offset, then clamps it onto the screen that holds
      /// most of it. For example, a 300-wide form whose target X is 1900 on a screen ending at 1920
      /// is placed at X 1620.
      /// </summary>
      public void UpdatePosition()
      {
        if (!IsValidDialog() || m_Form.Owner == null) { return; }
        var parentLocation = m_Form.Owner.Location;
        var childLocation = new Point(parentLocation.X + Offset.X, parentLocation.Y + Offset.Y);
        var screen = FindMatchingScreen(new Rectangle(childLocation, new Size(m_Form.Width, m_Form.Height)));
        childLocation.X = System.Math.Max(childLocation.X, screen.Bounds.X);
        childLocation.Y = System.Math.Max(childLocation.Y, screen.Bounds.Y);
        // Min is applied after Max, so a form larger than the screen ends up aligned to the right
        // or bottom edge.
        childLocation.X = System.Math.Min(childLocation.X, screen.Bounds.Right - m_Form.Width);
        childLocation.Y = System.Math.Min(childLocation.Y, screen.Bounds.Bottom - m_Form.Height);
        m_Form.Location = childLocation;
      }

      public void RememberPosition()
      {
        // The settings key includes the title, so two forms with the same title share one saved
        // position.
        EditScriptPlugIn.ThePlugIn.Settings.SetPoint(string.Format("Sheep_loc_{0}", m_Title), Offset);
      }

      /**
       * Recovers position.
       */

      public void RecoverPosition()
      {
        if (!IsValidDialog()) { return; }
        // The current offset is passed as the default, so a form with no saved position keeps
        // (0,0).
        m_Offset = EditScriptPlugIn.ThePlugIn.Settings.GetPoint(string.Format("Sheep_loc_{0}", m_Title), m_Offset);
      }
    }

    /// <summary>
    /// creates new DialogShepard that will be attached to specified form.
    /// </summary>
    /// <param name="nBase">Base window</param>
    public DialogShepard(Form nBase)
    {
      m_BaseWindow = nBase;
      m_BaseWindow.VisibleChanged += BaseWindowVisibleChanged;
    }
    /// <summary>
    /// Shows the shepard, normally the app-window.
    /// </summary>
    public void ShowShepard()
    {
      if (m_BaseWindow == null) { return; }
      // When linked, the base window is owned by the application main window and therefore stays
      // above it.
      if (Utility.PersistentSettings.LinkToRhinoMainWnd)
      {
        if (!m_BaseWindow.Visible) { m_BaseWindow.Show(RhinoWinApp.MainWindow); }
      }
      else
      {
        if (!m_BaseWindow.Visible) { m_BaseWindow.Show(); }
      }
      EditScriptPlugIn.ThePlugIn.MainForm.Select();
    }

    /// <summary>
    /// Hides the shepard
    /// </summary>
    public void HideShepard()
    {
      if (m_BaseWindow == null) { return; }
      Rhino.RhinoApp.SetFocusToMainWindow();
      m_BaseWindow.Hide();
    }

    private readonly Form m_BaseWindow;
    private readonly List<FlockForm> m_Flock = new List<FlockForm>();
    /// <summary>
    /// Sheep visibility follows the base window in both directions.
    /// </summary>
    private void BaseWindowVisibleChanged(object sender, System.EventArgs e)
    {
      if (m_Flock.Count == 0) { return; }
      if (m_BaseWindow.Visible)
      {
        foreach (FlockForm s in m_Flock)
        {
          s.Dialog.Visible = true;
        }
      }
      else
      {
        foreach (FlockForm s in m_Flock)
        {
          s.Dialog.Visible = false;
        }
      }
    }
    /// <summary>
    /// How many forms are attached as children to this instance
    /// </summary>
    public int FlockSize
    {
      get
      {
        return m_Flock.Count;
      }
    }

    /// <summary>
    /// Checks whether specified child form is still attached to this instance.
    /// </summary>
    /// <param name="iTitle">Name of form</param>
    /// <returns>True, if it is in dialogshepard; false if not</returns>
    public bool IsSheep(string iTitle)
    {
      foreach (FlockForm f in m_Flock)
      {
        if (f.CachedTitle == iTitle) { return true; }
      }
      return false;
    }

    /// <summary>
    /// Separates an attached form from this instance
    /// </summary>
    /// <param name="iTitle">Title of form to remove from list</param>
    /// <returns>True, if form was removed properly, false otherwise.</returns>
    public bool SlaughterSheep(string iTitle)
    {
      // Returns right after Remove, so the list is never enumerated again after it has changed.
      // The form leaves the list before it is disposed, so its Disposed event finds nothing to
      // slaughter again.
      try
      {
        foreach (FlockForm f in m_Flock)
        {
          // form is in list
          if (f.CachedTitle == iTitle)
          {
            f.RememberPosition();
            bool removed = m_Flock.Remove(f);
            f.Slaughter();
            return removed;
          }
        }
        //form is NOT in list?
        return false;
      }
      catch (System.Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Adds a form as it should be attached to this instance. Form will only move if this instance moves, but not otherwise.
    /// </summary>
    /// <param name="nDialog">Form to add, this form will be attached</param>
    public void AddSheep(Form nDialog)
    {
      // Handlers are attached before the form is moved, so the move made by UpdatePosition also
      // stores the offset again.
      nDialog.LocationChanged += m_Sheep_LocationChanged;
      nDialog.Disposed += m_Sheep_Disposed;
      FlockForm f = new FlockForm(nDialog, new Point(0, 0));
      // Owner is set before UpdatePosition, which does nothing while the form has no owner.
      m_BaseWindow.AddOwnedForm(nDialog);
      nDialog.Owner = m_BaseWindow;
      f.RecoverPosition();
      f.UpdatePosition();
      m_Flock.Add(f);
      nDialog.Show(m_BaseWindow);
    }
    /// <summary>
    /// finds the screen that is the best match for this point on either monitor
    /// </summary>
    /// <param name="iLocation">location you are looking for</param>
    /// <returns>a Screen that contains the specified point, otherwise the first screen</returns>
    public static Screen FindMatchingScreen(Point iLocation)
    {
      Screen[] screens = Screen.AllScreens;

      if (screens.Length == 1) { return screens[0]; }

      foreach (Screen s in screens)
      {
        if (s.Bounds.Contains(iLocation)) { return s; }
      }
      return screens[0];
    }

    /// <summary>
    /// finds the screen that is the best match for a rectangle / the screen that covers at least half of the rectangle is returned
    /// </summary>
    /// <param name="iRectangle">bounds you are looking for</param>
    /// <returns>a Screen that covers at least half of the specified rectangle, otherwise the first screen</returns>
    public static Screen FindMatchingScreen(Rectangle iRectangle)
    {
      Screen[] screens = Screen.AllScreens;

      if (screens.Length == 1) { return screens[0]; }

      foreach (Screen s in screens)
      {
        if (OverlapFactor(iRectangle, s.Bounds) >= 0.5) { return s; }
      }
      return screens[0];
    }
    /// <summary>
    /// Returns the fraction of iRectangle that lies inside iClip, from 0 to 1. For example, a
    /// 100x100 rectangle with 60x100 inside gives 0.6.
    /// </summary>
    private static double OverlapFactor(Rectangle iRectangle, Rectangle iClip)
    {
      Rectangle r1 = iRectangle;
      r1.Intersect(iClip);
      // Width times Height is computed in int before widening to long.
      long s1 = iRectangle.Width * iRectangle.Height;
      long s2 = r1.Width * r1.Height;
      // The product is only tested against zero; an empty rectangle or no overlap both give 0.
      if (s1 * s2 == 0) { return 0.0; }
      return (double)s2 / s1;
    }

    private bool m_PreventSheepUpdate;

    /// <summary>
    /// Stores the offset when the user drags a sheep, so the next UpdatePosition keeps the new
    /// placement.
    /// </summary>
    private void m_Sheep_LocationChanged(object sender, System.EventArgs e)
    {
      if (m_PreventSheepUpdate) { return; }
      foreach (FlockForm f in m_Flock)
      {
        if (ReferenceEquals(f.Dialog, sender))
        {
          f.Offset = new Point(f.Dialog.Left - m_BaseWindow.Left, f.Dialog.Top - m_BaseWindow.Top);
          return;
        }
      }
    }
    /// <summary>
    /// Removes a disposed form from the flock. RememberPosition runs twice on this path, because
    /// SlaughterSheep calls it again.
    /// </summary>
    void m_Sheep_Disposed(object sender, System.EventArgs e)
    {
      foreach (FlockForm f in m_Flock)
      {
        if (ReferenceEquals(f.Dialog, sender))
        {
          f.RememberPosition();
          SlaughterSheep(f.CachedTitle);
          return;
        }
      }
    }
  }
}
