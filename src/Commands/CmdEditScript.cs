using System;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using ScriptEditor.Forms;
using ScriptEditor.Model;

using static ScriptEditor.Controls.FileServer;
using System.Windows.Forms;

namespace Commands
{
    /// <summary>
    /// Registered with Rhino under this fixed Guid, so changing it makes Rhino treat this as a
    /// different command.
    /// </summary>
    [Guid("33940B8D-BD5F-4063-869A-481D9BBB6D29")]
    public class CmdEditScript : Command
    {
        /// <summary>
        /// English command name.
        /// </summary>
        public override string EnglishName => Rhino.UI.LOC.COMMANDNAME("EditScript");

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Run from a script or macro this runs the active script; typed interactively it opens
            // or shows the editor window instead.
            if (mode != RunMode.Interactive)
            {
                //Allow for earlier execution, even when form was hidden.
                ScriptDocument docu = Documents.ActiveDocument;

                // Nothing to run if there is no active document, no main window yet, or the
                // document is empty.
                if (docu == null || !MainWindow.TheMainWindowExists || docu.IsEmpty())
                {
                    RhinoApp.WriteLine(Rhino.UI.Localization.LocalizeString("No active script to run", 1));
                    return Result.Cancel;
                }

                // Only a window that was visible and set to hide gets shown again afterwards, so a
                // hidden editor stays hidden.
                Boolean restoreVisibility =
                    MainWindow.TheMainWindow.Visible &&
                    Utility.PersistentSettings.HideDuringExecution;

                // hide the form while script executes for event-driven scripts to work correctly!
                if (restoreVisibility)
                {
                    MainWindow.TheMainWindow.WindowServer.HideShepard();
                }

                ScriptServer.RunScript();

                if (restoreVisibility)
                {
                    MainWindow.TheMainWindow.WindowServer.ShowShepard();
                }

                return Result.Success;


            }

            // Initialize Script Editor if it hasn't been done before
            if (MainWindow.TheMainWindowExists)
            {
                MainWindow.TheMainWindow.Visible = true;
                if (MainWindow.TheMainWindow.WindowState == FormWindowState.Minimized)
                    MainWindow.TheMainWindow.WindowState = FormWindowState.Normal;
                MainWindow.TheMainWindow.BringToFront();
            }
            else
            {
                // First use creates the editor window on access, which can take a while, so the
                // prompt tells the user to wait.
                RhinoApp.SetCommandPrompt(Rhino.UI.Localization.LocalizeString("Please wait while script editor initializes...", 2));
                RhinoApp.Wait();
                MainWindow.TheMainWindow.WindowServer.ShowShepard();
                RhinoApp.SetCommandPrompt("");
                RhinoApp.Wait();
            }

            return Result.Success;
        }
    }
}
