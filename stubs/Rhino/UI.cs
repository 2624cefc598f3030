// Stand-in for the CAD host's SDK: UI helpers (Rhino.UI, RhinoWindows, RhinoWindows.Forms).
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Rhino.UI
{
    public enum ShowMessageButton { OK, OKCancel, YesNo, YesNoCancel }

    public enum ShowMessageIcon { None, Error, Warning, Information }

    public static class Dialogs
    {
        public static DialogResult ShowMessage(string message, string title, ShowMessageButton buttons, ShowMessageIcon icon)
        {
            MessageBoxIcon[] icons = { MessageBoxIcon.None, MessageBoxIcon.Error, MessageBoxIcon.Warning, MessageBoxIcon.Information };
            MessageBoxButtons[] buttonSets = { MessageBoxButtons.OK, MessageBoxButtons.OKCancel, MessageBoxButtons.YesNo, MessageBoxButtons.YesNoCancel };
            return MessageBox.Show(message, title, buttonSets[(int)buttons], icons[(int)icon]);
        }

        public static bool ShowColorDialog(ref Color color, bool includeButtonColors, string title)
        {
            using (var dialog = new ColorDialog { Color = color, FullOpen = true })
            {
                if (dialog.ShowDialog(Runtime.HostSide.MainWindow) != DialogResult.OK)
                    return false;
                color = dialog.Color;
                return true;
            }
        }
    }

    public static class DrawingUtilities
    {
        /// <summary>The named icon embedded in the calling assembly, at the asked size (null if absent).</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap LoadBitmapWithScaleDown(string iconName, int size)
        {
            Icon icon = LoadIcon(Assembly.GetCallingAssembly(), iconName, size);
            return icon == null ? null : icon.ToBitmap();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Icon LoadIconWithScaleDown(string iconName, int size)
        {
            return LoadIcon(Assembly.GetCallingAssembly(), iconName, size);
        }

        private static Icon LoadIcon(Assembly assembly, string iconName, int size)
        {
            using (Stream stream = assembly.GetManifestResourceStream(iconName))
                return stream == null ? null : new Icon(stream, size, size);
        }
    }

    public static class LOC
    {
        public static string COMMANDNAME(string english) { return english; }
    }

    public static class Localization
    {
        /// <summary>
        /// The context id is ignored and the English text always comes back, whereas Rhino returns
        /// the text translated for its current language.
        /// </summary>
        public static string LocalizeString(string english, int contextId) { return english; }
    }
}

namespace RhinoWindows
{
    public static class RhinoWinApp
    {
        public static IWin32Window MainWindow { get { return Rhino.Runtime.HostSide.MainWindow; } }
    }
}

namespace RhinoWindows.Forms
{
    /// <summary>This host draws at 96 dpi, scale 1.</summary>
    public static class Dpi
    {
        public static int ScaleInt(int value) { return value * DpiScale(); }
        /// <summary>
        /// Always 96 here, where Rhino reads the actual dpi of the display.
        /// </summary>
        public static int ScreenDpi() { return 96; }
        public static int DpiScale() { return 1; }
        public static bool DpiScaleIsOne() { return DpiScale() == 1; }
    }

    /// <summary>Gives forms and controls the host's font.</summary>
    public static class FormUtilities
    {
        public static void InitializeUserControl(UserControl control)
        {
            control.Font = SystemFonts.DefaultFont;
        }

        public static void InitializeForm(Form form, bool localize)
        {
            form.Font = SystemFonts.DefaultFont;
        }
    }
}
