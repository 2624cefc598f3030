/*
 * Opens a new syntax tree editor window each time the command runs, owned by the Rhino main window
 * and shown without blocking, so the command returns success at once.
 */
using System;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using ScriptEditor.Forms;

namespace Commands
{
    [Guid("F6FBEF3C-9232-4120-9D43-DBC1F498D7AB")]
    [CommandStyle(Style.ScriptRunner)]
    public class CmdSyntaxEditor : Command
    {

        public override string EnglishName
        {
            get { return "RhinoScriptSyntaxEditor"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            SyntaxTreeEditor editor = new SyntaxTreeEditor();
            editor.Show(RhinoWindows.RhinoWinApp.MainWindow);
            return Result.Success;
        }
    }
}
