/*
 * Walks a menu strip's items depth-first and clicks the first menu item whose shortcut matches the
 * pressed keys. A match comes either from the item's ShortcutKeys value or from a display string
 * naming Home, End, Page Up or Page Down. The public overload starts the search at each top-level
 * item. The private overload tests one item and then recurses into its drop-down entries, stopping
 * at the first click.
 */
using System;
using System.Windows.Forms;

namespace GUI
{
  static class MenuShortcutManager
  {
    /// <summary>
    /// Generates ShortcutKey-Commands, when ShortcutKey is pressed.
    /// This catches a few <i>known</i> keys that are not clicked by shortcut usually:
    /// Home, End, PageUp and PageDown
    /// </summary>
    /// <param name="iKeys">keys that were pressed</param>
    /// <param name="iBase">menu base</param>
    /// <returns></returns>
    public static bool GenerateShortcutCommand(Keys iKeys, MenuStrip iBase)
    {

      foreach (var o in iBase.Items)
      {
        ToolStripMenuItem f = o as ToolStripMenuItem;
        // Separators and other items that are not menu items are skipped.
        if (f != null) { if (GenerateShortcutCommand(iKeys, f)) { return true; } }
      }
      return false;
    }

    private static bool GenerateShortcutCommand(Keys iKeys, ToolStripMenuItem iItem)
    {
      if (iItem.ShortcutKeys == iKeys)
      {
        iItem.PerformClick();
        return true;
      }
      // These four keys are matched only by their display text, compared in upper case, so "PgUp",
      // "Pg Up" and "Page Up" all map to Keys.Prior.
      if (iItem.ShortcutKeyDisplayString != null)
      {
        switch (iItem.ShortcutKeyDisplayString.ToUpperInvariant())
        {
          case "HOME":
            if (iKeys == Keys.Home)
            {
              iItem.PerformClick();
              return true;
            }
            break;
          case "END":
            if (iKeys == Keys.End)
            {
              iItem.PerformClick();
              return true;
            }
            break;
          case "PGUP":
          case "PG UP":
          case "PAGE UP":
            if (iKeys == Keys.Prior)
            {
              iItem.PerformClick();
              return true;
            }
            break;
          case "PGDN":
          case "PG DN":
          case "PAGE DOWN":
            if (iKeys == Keys.Next)
            {
              iItem.PerformClick();
              return true;
            }
            break;
        }
      }
      foreach (var o in iItem.DropDownItems)
      {
        ToolStripMenuItem f = o as ToolStripMenuItem;
        if (f != null) { if (GenerateShortcutCommand(iKeys, f)) { return true; } }
      }

      return false;
    }


  }
}
