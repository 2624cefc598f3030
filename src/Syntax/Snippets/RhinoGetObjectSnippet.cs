/*
 * Turns its public fields into VBScript-style lines that call Rhino.GetObject or Rhino.GetObjects
 * and then test the result for Null. RefactorSnippetSource rebuilds m_Source from scratch on each
 * call. It uses CreateFilterString to turn the ObjectType flags into a sum of their numeric
 * values. SnippetFrontend hands this same instance to a new editor control. The fields need to be
 * set before RefactorSnippetSource is called for the generated text to reflect them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ScriptEditor.Controls;
using Rhino.ApplicationSettings;

namespace Syntax.Snippets
{
    /// <summary>
    /// Category, Description and Name are fixed strings; all variable input comes from the public
    /// fields below.
    /// </summary>
    internal class RhinoGetObjectSnippet : AbstractRhinoSnippet
    {
        /// <summary>
        /// Specifies what type(s) of object can be picked.
        /// </summary>
        [Flags]
        public enum ObjectType
        {
            /// <summary>
            /// Any selectable geometry. Invalid for editing
            /// </summary>
            All = 0,
            /// <summary>
            /// A point or text dot object
            /// </summary>
            Point = 1,
            /// <summary>
            /// A point cloud object
            /// </summary>
            PointCloud = 2,
            /// <summary>
            /// A line curve or polyline curve object
            /// </summary>
            Curve = 4,
            /// <summary>
            /// A single surface object
            /// </summary>
            Surface = 8,
            /// <summary>
            /// A single open or closed polysurface object (more than 1 surface). Note, single surface polysurface objects are considered single surface objects, not a polysurface object.
            /// </summary>
            Polysurface = 16,
            /// <summary>
            /// A mesh object
            /// </summary>
            Mesh = 32,
            /// <summary>
            /// A light
            /// </summary>
            Light = 256,
            /// <summary>
            /// An annotation object (linear dimension, angular dimension, radial dimension, ordinate dimension, leader, text entry fields)
            /// </summary>
            Annotation = 512,
            /// <summary>
            /// An instance of a block
            /// </summary>
            Block = 4096,
            /// <summary>
            /// A text dot object. For additional filtering of point objects.
            /// </summary>
            TextDot = 8192,
            /// <summary>
            /// A grip object. For editing.
            /// </summary>
            Grip = 16384,
            /// <summary>
            /// Linework within a detail.
            /// </summary>
            Detail = 32768,
            /// <summary>
            /// A hatch object
            /// </summary>
            Hatch = 65536,
            /// <summary>
            /// A morph object.
            /// </summary>
            Morph = 131072,
            /// <summary>
            /// A cage object.
            /// </summary>
            Cage = 134217728,
            /// <summary>
            /// A phantom object
            /// </summary>
            Phantom = 268435456,
            /// <summary>
            /// A clipping plane object
            /// </summary>
            ClippingPlane = 536870912
        }


        /// <summary>
        /// When true, a Dim line for m_ResultVariable is emitted before the call.
        /// </summary>
        public bool m_DeclareVariable;

        /// <summary>
        /// Left at its default of 0 (All), this makes CreateFilterString emit the literal 0.
        /// </summary>
        public ObjectType m_Filter;

        /// <summary>
        /// Chooses Rhino.GetObjects over Rhino.GetObject, and with it whether m_PickEntireGroups is
        /// written at all.
        /// </summary>
        public bool m_AllowMultiple;

        /// <summary>
        /// The same name is used in the Dim line, the assignment and the IsNull test.
        /// </summary>
        public string m_ResultVariable = "strObjectID";

        /// <summary>
        /// Written between double quotes in the call as is, with no escaping of the characters
        /// inside it.
        /// </summary>
        public string m_Prompt = "Select an object";

        public bool m_AllowPreselect = true;

        public bool m_Select = true;

        /// <summary>
        /// Only the GetObjects form takes this value; the single-object form ignores it.
        /// </summary>
        public bool m_PickEntireGroups = true;


        public override string Category { get { return "Interface"; } }


        public override string Description { get { return "GetObject(s) implementation"; } }


        public override string Name { get { return "Pick objects"; } }


        /// <summary>
        /// Checks the named flags in ascending order and joins the values of those that are set
        /// with plus signs. So Curve | Surface gives "4+8", and Point | Mesh | Block gives
        /// "1+32+4096". Bits with no named member are never checked and drop out, so a value
        /// holding only such bits yields an empty string.
        /// </summary>
        public static string CreateFilterString(ObjectType iFilter)
        {
            // All is zero, so (iFilter & X) == X would hold for no flag; returning here gives an
            // explicit 0 instead of an empty string.
            if (iFilter == 0) { return "0"; }

            String lFilterString = "";
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Point) == RhinoGetObjectSnippet.ObjectType.Point)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Point).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.PointCloud) == RhinoGetObjectSnippet.ObjectType.PointCloud)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.PointCloud).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Curve) == RhinoGetObjectSnippet.ObjectType.Curve)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Curve).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Surface) == RhinoGetObjectSnippet.ObjectType.Surface)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Surface).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Polysurface) == RhinoGetObjectSnippet.ObjectType.Polysurface)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Polysurface).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Mesh) == RhinoGetObjectSnippet.ObjectType.Mesh)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Mesh).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Light) == RhinoGetObjectSnippet.ObjectType.Light)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Light).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Annotation) == RhinoGetObjectSnippet.ObjectType.Annotation)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Annotation).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Block) == RhinoGetObjectSnippet.ObjectType.Block)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Block).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.TextDot) == RhinoGetObjectSnippet.ObjectType.TextDot)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.TextDot).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Grip) == RhinoGetObjectSnippet.ObjectType.Grip)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Grip).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Detail) == RhinoGetObjectSnippet.ObjectType.Detail)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Detail).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Hatch) == RhinoGetObjectSnippet.ObjectType.Hatch)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Hatch).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Morph) == RhinoGetObjectSnippet.ObjectType.Morph)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Morph).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Cage) == RhinoGetObjectSnippet.ObjectType.Cage)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Cage).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.Phantom) == RhinoGetObjectSnippet.ObjectType.Phantom)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.Phantom).ToString() + "+";
            }
            if ((iFilter & RhinoGetObjectSnippet.ObjectType.ClippingPlane) == RhinoGetObjectSnippet.ObjectType.ClippingPlane)
            {
                lFilterString += Convert.ToInt32(RhinoGetObjectSnippet.ObjectType.ClippingPlane).ToString() + "+";
            }

            // Each term carries a trailing plus, so only the last one has to be removed: "4+8+"
            // becomes "4+8".
            return lFilterString.TrimEnd("+".ToCharArray());
        }


        /// <summary>
        /// Clearing first keeps repeated calls from piling up lines; the method always returns
        /// true.
        /// </summary>
        public override bool RefactorSnippetSource()
        {
            m_Source.Clear();
            if (m_DeclareVariable)
            {
                m_Source.Add(string.Format("Dim {0}", m_ResultVariable));
            }
            String lLocalSnippet;
            if (m_AllowMultiple)
            {
                // With the defaults and m_Filter = Curve, this branch builds strObjectID =
                // Rhino.GetObjects("Select an object", 4, True, True, True).
                lLocalSnippet = string.Format("{0} = Rhino.GetObjects(\"{1}\", ",
                    m_ResultVariable, m_Prompt);

                // The filter sits between the prompt and the booleans as the call's second
                // argument.
                lLocalSnippet += CreateFilterString(m_Filter) + ", ";

                // Booleans format through ToString as True or False, the capitalised literals the
                // generated script uses.
                lLocalSnippet += string.Format("{0}, {1}, {2})", m_PickEntireGroups, m_AllowPreselect, m_Select);
            }
            else
            {
                lLocalSnippet = string.Format("{0} = Rhino.GetObject(\"{1}\", ",
                    m_ResultVariable, m_Prompt);

                lLocalSnippet += CreateFilterString(m_Filter) + ", ";

                // The single-object call has no group argument, so it ends after the preselect and
                // select values.
                lLocalSnippet += string.Format("{0}, {1})", m_AllowPreselect, m_Select);
            }
            m_Source.Add(lLocalSnippet);
            // The Null test wraps a placeholder comment line where the script's own exit code is
            // meant to go.
            m_Source.Add(string.Format("If IsNull({0}) Then", m_ResultVariable));
            m_Source.Add("'<Add exit code>");
            m_Source.Add("End If");
            return true;
        }


        /// <summary>
        /// Each call creates a new control and passes this instance to its LoadSnippet before
        /// returning it.
        /// </summary>
        public override BaseSnippetControl SnippetFrontend()
        {
            RhinoGetObjectFrontEnd lFront = new RhinoGetObjectFrontEnd();
            lFront.LoadSnippet(this);
            return lFront;
        }
    }
}
