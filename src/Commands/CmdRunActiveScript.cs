/*
 * Runs the active script document from Rhino, cancelling with a message when there is no active
 * document, no editor window, or an empty document. If the editor window is visible and the
 * persistent setting asks for it, the window is hidden during the run and shown again afterward.
 */
using System;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using ScriptEditor.Model;
using static ScriptEditor.Controls.FileServer;
using ScriptEditor.Forms;


namespace Commands
{
    [Guid("9008E4F8-E206-4a25-8AD9-F3F6C5437CD6")]
    [CommandStyle(Style.ScriptRunner)]
    public class CmdRunActiveScript : Command
    {

        public override string EnglishName
        {
            get { return "RunActiveRhinoScript"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            //Allow for earlier execution, even when form was hidden.
            ScriptDocument docu = Documents.ActiveDocument;
            
            if (docu == null || !MainWindow.TheMainWindowExists || docu.IsEmpty())
            {
                RhinoApp.WriteLine("No active script to run");
                return Result.Cancel;
            }

            // Captured before hiding, so the command shows again only a window that it hid itself;
            // an already hidden window stays hidden.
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
    }
}
