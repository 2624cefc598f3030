/*
 * Edits a get-object snippet through a form: prompt, result variable, selection options and an
 * object-type filter. LoadSnippet stores the snippet, copies its fields into the controls and
 * refreshes which controls are enabled. After that, every control change goes through ChangeEvent
 * or FilterListItemCheckedEvent, which write the control values back into the snippet. The snippet
 * field is the shared state that links the two directions of copying.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace ScriptEditor.Controls
{
    partial class RhinoGetObjectFrontEnd
    {
        /// <summary>
        /// The snippet being edited; TransposeBackEndData sets it to null while it fills the
        /// controls.
        /// </summary>
        protected Syntax.Snippets.RhinoGetObjectSnippet m_Snippet;

        public RhinoGetObjectFrontEnd()
            : base()
        {
            //This call is required by the Component Designer.
            InitializeComponent();
            RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
        }

        /// <summary>
        /// Copies snippet fields into the controls. Setting Checked or Text fires ChangeEvent,
        /// whose write-back then fails on the null snippet and is discarded by the catch, so
        /// half-loaded values never overwrite the snippet.
        /// </summary>
        public override void TransposeBackEndData()
        {
        	try
        	{
	            //Turn off transpose output
	            Syntax.Snippets.RhinoGetObjectSnippet snippet = m_Snippet;
	            m_Snippet = null;
	
	            // The list items' checks are not set here; only the all-objects box reflects the
	            // stored filter.
	            chkAllObjects.Checked = (snippet.m_Filter == Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.All);
	            chkSelectResult.Checked = snippet.m_Select;
	            chkSelectMultiple.Checked = snippet.m_AllowMultiple;
	            chkSelectGroups.Checked = snippet.m_PickEntireGroups;
	            chkEnablePreselection.Checked = snippet.m_AllowPreselect;
	            txtPrompt.Text = snippet.m_Prompt;
	            txtVariable.Text = snippet.m_ResultVariable;
	
            
	            //Restore transpose output
	            m_Snippet = snippet;
        	} 
        	catch(Exception exc) { }
        }

        /// <summary>
        /// Copies every control value into the snippet and rebuilds the filter. Any exception,
        /// including one from a null snippet, is discarded.
        /// </summary>
        public override void TransposeFrontEndData()
        {
        	try
        	{
	            m_Snippet.m_Select = chkSelectResult.Checked;
	            m_Snippet.m_AllowMultiple = chkSelectMultiple.Checked;
	            m_Snippet.m_PickEntireGroups = chkSelectGroups.Checked;
	            m_Snippet.m_AllowPreselect = chkEnablePreselection.Checked;
	            m_Snippet.m_Prompt = txtPrompt.Text;
	            m_Snippet.m_ResultVariable = txtVariable.Text;
	
	            //Compile Filter
	            m_Snippet.m_Filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.All;
	            // The filter starts as All and each checked item's flag is OR'ed in. For example,
	            // with Curves and Meshes checked the result is All | Curve | Mesh. With no items
	            // checked it stays All.
	            if (chkAllObjects.Checked == false)
	            {
	                foreach(ListViewItem item in lstFilter.Items)
	                {
	                    Syntax.Snippets.RhinoGetObjectSnippet.ObjectType filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.All;
	                    
	                    // Items are matched by their displayed text, so an item whose text matches
	                    // no case keeps All as its flag.
	                    switch(item.Text)
	                    {
	                        case "Points": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Point; break;
	                        case "Pointclouds": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.PointCloud; break;
	                        case "Grips": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Grip; break;
	                        case "Curves": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Curve; break;
	                        case "Surfaces": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Surface; break;
	                        case "Polysurfaces": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Polysurface; break;
	                        case "Meshes": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Mesh; break;
	                        case "Blocks": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Block; break;
	                        case "Morph objects": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Morph; break;
	                        case "Cage objects": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Cage; break;
	                        case "Annotations": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Annotation; break;
	                        case "Text dots": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.TextDot; break;
	                        case "Hatches": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Hatch; break;
	                        case "Lights": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Light; break;
	                        case "Phantoms": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Phantom; break;
	                        case "Detail views": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.Detail; break;
	                        case "Clipping planes": filter = Syntax.Snippets.RhinoGetObjectSnippet.ObjectType.ClippingPlane; break;
	                    }
	                    
	                    if (item.Checked == true)
	                        m_Snippet.m_Filter |= filter;
	                }
	            }
	            // Called only after every field, including the filter, has been written.
	            m_Snippet.OnSnippetSourceChanged();
        	} 
        	catch(Exception exc) { }
        }

        /// <summary>
        /// The type list is editable only when all objects is cleared, and group picking only when
        /// multiple selection is checked.
        /// </summary>
        public override void UpdateUI()
        {
        	try
        	{
	            lstFilter.Enabled = !chkAllObjects.Checked;
	            chkSelectGroups.Enabled = chkSelectMultiple.Checked;
	            
	            HighlightControl(txtVariable);
        	} 
        	catch(Exception exc) { }
        }

        /// <summary>
        /// Assigns the snippet before transposing, because TransposeBackEndData reads and then
        /// restores this field.
        /// </summary>
        public void LoadSnippet(Syntax.Snippets.RhinoGetObjectSnippet iSnippet)
        {
            //Load snippet
            m_Snippet = iSnippet;

            //Transpose back end data to front end
            TransposeBackEndData();
            // Runs after the transpose so the enabled states match the loaded check boxes.
            UpdateUI();
        }

        #region Events

        /// <summary>
        /// Handles the text boxes and every check box. UpdateUI runs first so the enabled states
        /// follow the new value before it is written back.
        /// </summary>
        private void ChangeEvent(object sender, EventArgs e)
        {
            UpdateUI();
            TransposeFrontEndData();
        }

        /// <summary>
        /// Item checks change no enabled state, so only the write-back is needed.
        /// </summary>
        private void FilterListItemCheckedEvent(object sender, ItemCheckedEventArgs e)
        {
            TransposeFrontEndData();
        }

        #endregion

    }
}
