/*
 * Abstract base for option pages: each page supplies a name, a description and the control to
 * show, and may override SaveSettings, whose default does nothing.
 */
using System.Windows.Forms;
using QWhale.Common;

namespace ScriptEditor.Controls
{
    internal abstract class IScriptEditorOptionPage
    {
        public abstract string Name { get; }

        public abstract string Description { get; }

        public abstract Control Page { get; }

        public virtual void SaveSettings()
        {
        }


        /// <summary>
        /// Creates a PropertyGrid in a standard format
        /// </summary>
        public PropertyGrid CreateStandardPropertyGrid()
        {

            //Standardize the grid
            var gr = new PropertyGrid();
            // Hiding the toolbar removes the grid's sort and tab buttons.
            gr.ToolbarVisible = false;

            return gr;
        }
    }
}
