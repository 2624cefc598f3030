using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using RhinoWindows.Forms;
using ScriptEditor.Properties;
using Utility;
using QWhale.Editor;
namespace ScriptEditor.Controls {
    internal partial class DebugVariableList : UserControl {

        /// <summary>
        /// A simple container for managing all type of variables that can exist in Rhino Scripts
        /// </summary>
        private class ValueNode : TreeNode {
            /// <summary>
            /// Values match the image indices of iconDataType (0 unknown, 1 local, 2 global, 3
            /// parameter, 4 member), so each node's icon is picked by casting its scope to int;
            /// reordering either side mismatches the icons.
            /// </summary>
            public enum VariableScope {
                Unknown = 0,
                Local = 1,
                Global = 2,
                Parameter = 3,
                Member = 4
            }
            /// <summary>
            /// Several numbers follow the variant type codes, with Array as the 0x2000 flag, but
            /// only the members assigned in the Parse methods are ever produced here; Integer also
            /// covers long and short values.
            /// </summary>
            public enum VariableType {
                Unknown = -1,
                Empty = 0,
                Null = 1,
                Integer = 2,
                Long = 3,
                Single = 4,
                Double = 5,
                Currency = 6,
                Date = 7,
                String = 8,
                Object = 9,
                Error = 10,
                Boolean = 11,
                Variant = 12,
                DataObject = 13,
                Decimal = 14,
                Byte = 17,
                Array = (0x2000),
                VB_Constant = -2
            }

            /// <summary>
            /// This subclass supports parsing and identifying array length and bounds for simple and n-dimensional arrays
            /// </summary>
            private class MultiDimensionalArrayAccessor {
                /// <summary>
                /// Walks every index combination of an array of any rank, with the first dimension
                /// changing fastest, so a 2 by 3 array yields (0, 0), (1, 0), (0, 1), (1, 1), (0,
                /// 2), (1, 2).
                /// </summary>
                private readonly Array m_Array;
                private readonly int m_Rank;
                private readonly int[] m_Index;
                private readonly int[] m_Bound;

                /// <summary>
                /// Instantiates a new array indexer for use with a specific array instance, useful for tracking the array rank and current coordinates
                /// </summary>
                /// <param name="source">The instantiated array from which to generate index values.</param>
                public MultiDimensionalArrayAccessor(Array source) {
                    // Define the array
                    m_Array = source;
                    // Define array rank
                    m_Rank = source.Rank;
                    // Create an index array to match rank
                    m_Index = new int[m_Rank];
                    // Holds each dimension's upper bound; the index counts from zero, so this walk
                    // assumes every dimension starts at zero.
                    m_Bound = new int[m_Rank];

                    // Loop through dimensions and assign upper bounds
                    for (int i = 0; i < m_Rank; i++) {
                        m_Bound[i] = source.GetUpperBound(i);
                        m_Index[i] = 0;
                    }
                }

                public enum IncrementEvent {
                    Failure = -1,
                    Success = 0
                }

                /// <summary>
                /// Returns a value indicating whether the index was incremented to the next iteration
                /// successfully, or not. A False value indicates that all index values are at their 
                /// upper bounds and that enumeration is complete
                /// </summary>
                public IncrementEvent Increment() {
                    return Increment(0);
                }

                /// <summary>
                /// Works like an odometer: bump this dimension and, once it passes its bound, reset
                /// it to zero and carry into the next dimension; Failure is returned only after the
                /// last dimension overflows, which means every combination has been visited.
                /// </summary>
                private IncrementEvent Increment(int dimension) {
                    //Update value by [1] and check against rank bound
                    m_Index[dimension]++;
                    // The bound is inclusive, because GetUpperBound returns the last valid index,
                    // not the length.
                    if (m_Index[dimension] <= m_Bound[dimension]) {
                        // Indicate success
                        return IncrementEvent.Success;
                    }
                    // If current dimension is the last dimension (rank-1)
                    if (dimension >= Rank - 1) {
                        // Let the loop know we've failed and we should exit (we've enumerated all combinations)
                        return IncrementEvent.Failure;
                    }
                    // Else reset current dimension
                    m_Index[dimension] = 0;
                    // ...and recurse into next dimension
                    return Increment(dimension + 1);
                }


                public int Rank {
                    get {
                        return m_Rank;
                    }
                }

                public Array Array {
                    get {
                        return m_Array;
                    }
                }

                /// <summary>
                /// This is the live index array, not a copy, so it changes on every Increment.
                /// </summary>
                public int[] Indices {
                    get {
                        return m_Index;
                    }
                }

                /// <summary>
                /// Formats the current coordinates for a node label; for index [2, 0] it gives "2,
                /// 0", which the caller wraps as "name(2, 0)".
                /// </summary>
                public string IndexList {
                    get {
                        //Return a friendly formatted index list for dimensions
                        string[] s = new string[m_Index.Length];
                        for (int i = 0; i < m_Index.Length; i++) {
                            s[i] = m_Index[i].ToString();
                        }
                        return String.Join(", ", s);
                    }
                }

                /// <summary>
                /// Reads the element at the current coordinates, so it must not be called after
                /// Increment has returned Failure.
                /// </summary>
                public object CurrentObject {
                    get {
                        return m_Array.GetValue(m_Index);
                    }
                }
            }

            private string m_Data = "";
            private readonly VariableScope m_Scope;
            private VariableType m_Type = VariableType.Unknown;

            /// <summary>
            /// This constructor supports the parent/recursive usage design of this container and is intended
            /// to be used once per each variable initialized, including recursive calls for each container.
            /// </summary>
            /// <param name="iName">The friendly name of the variable you are evaluating.</param>
            /// <param name="iData">The actual value of the item. This may be another container for complex structures.</param>
            public ValueNode(string iName, object iData, VariableScope iScope)
                : base(iName, (int) iScope, (int) iScope) {
                // The base constructor has already set the label and the icon; the scope is stored
                // before SetData because child nodes for array elements inherit it.
                m_Scope = iScope;
                SetData(iData);
                return;
            }
            
            /// <summary>
            /// The order of the checks matters: null goes first because the later checks call
            /// methods on the value, arrays come before the scalar checks, and the unknown fallback
            /// always claims the value, so every node ends up with a type and a display string.
            /// </summary>
            private void SetData(object iData) {
                if (ParseNullData(iData)) return;
                if (ParseArrayData(iData)) return;
                if (ParseNumericData(iData)) return;
                if (ParseLiteralData(iData)) return;
                if (ParseDateTimeData(iData)) return;
                if (ParseCOMObjectData(iData)) return;
                if (ParseUnknownData()) return;
            }
            
            /// <summary>
            /// A real null is shown as Empty and DBNull as Null, and both display as an empty
            /// value.
            /// </summary>
            private bool ParseNullData(object data) {
                //This is a vbscript special rule - empty is typeless and can become null
                if (data != null && !(data is DBNull)) return false;
                m_Data = "";
                m_Type = data == null ? VariableType.Empty : VariableType.Null;
                return true;
            }
            
            /// <summary>
            /// Adds a child node for every element, and elements that are themselves arrays nest
            /// again, so the cost grows with the total element count.
            /// </summary>
            private bool ParseArrayData(object iData) {
                //Check for null array
                Array array = iData as Array;
                if (array == null) return false;
                m_Type = VariableType.Array;

                // Format array information
                int rank = array.Rank;
                if (rank == 1) {
                    switch (array.Length) {
                        case 0:
                            m_Data = String.Format("Array containing no elements");
                            break;
                        case 1:
                            m_Data = String.Format("Array containing 1 element");
                            break;
                        default:
                            m_Data = String.Format("Array containing {0} elements", array.Length);
                            break;
                    }
                } else {
                    m_Data = String.Format("{0} dimensional array containing {1} elements", rank, array.Length);
                }

                // For one dimension the elements are read by their position from zero; the labels
                // look like "a(0)", "a(1)".
                if (array.Rank == 1) {
                    // Enumerate the array in simple cases
                    for (int i = 0; i < array.Length; i++) {
                        object o = array.GetValue(i);
                        ValueNode n = new ValueNode(String.Format("{0}({1})", Name, i), o, Scope);
                        Nodes.Add(n);
                    }
                } else {
                    // We'll dive into multidimensional cases
                    MultiDimensionalArrayAccessor a = new MultiDimensionalArrayAccessor(array);
                    // The loop is do/while because the first coordinate is read before any
                    // Increment; a multi-dimensional array with a zero-length dimension would make
                    // that first read go out of range.
                    do {
                        object o = a.CurrentObject;
                        ValueNode n = new ValueNode(String.Format("{0}({1})", Name, a.IndexList), o, Scope);
                        Nodes.Add(n);
                    }
                    while (a.Increment() != MultiDimensionalArrayAccessor.IncrementEvent.Failure);
                }
                return true;
            }

            private bool ParseNumericData(object iData) {
                // short and long are labelled Integer, not given their own type names.
                if (iData is int || iData is long || iData is short) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.Integer;
                    return true;
                }
                if (iData is byte) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.Byte;
                    return true;
                }
                if (iData is float) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.Single;
                    return true;
                }
                if (iData is double) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.Double;
                    return true;
                }
                // A decimal is shown with the Currency type name, not Decimal.
                if (iData is decimal) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.Currency;
                    return true;
                }
                if (iData is bool) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.Boolean;
                    return true;
                }
                return false;
            }

            private bool ParseLiteralData(object iData) {
                // A single char is shown as a String.
                if (iData is string || iData is char) {
                    m_Data = String.Format("{0}", iData);
                    m_Type = VariableType.String;
                    return true;
                }
                return false;
            }

            private bool ParseDateTimeData(object iData) {
                if (iData is DateTime) {
                    DateTime d = (DateTime) iData;
                    m_Data = String.Format("{0} {1}", d.ToLongDateString(), d.ToLongTimeString());
                    m_Type = VariableType.Date;
                    return true;
                }
                return false;
            }
            
            private bool ParseCOMObjectData(object iData) {
                // Only runtime-callable COM wrappers are matched; any other managed type falls
                // through to the unknown case. The displayed class name comes from the Visual
                // Basic TypeName helper.
                if (iData.GetType().Name != "__ComObject") {
                    return false;
                }
                string classname = Information.TypeName(iData);
                m_Data = String.Format("Object ({0})", classname);
                m_Type = VariableType.Object;
                return true;
            }

            private bool ParseUnknownData() {
                m_Data = String.Format("Unrecognized variable class. Unable to parse values and properties.");
                m_Type = VariableType.Unknown;
                return true;
            }
            
            /// <summary>
            /// The node label doubles as the variable name, so editing a label in the tree also
            /// changes the Name used when naming array children.
            /// </summary>
            public string Name {
                get {
                    return Text;
                }
            }

            public string Data {
                get {
                    return m_Data;
                }
            }

            public VariableType Type {
                get {
                    return m_Type;
                }
            }

            public string TypeName {
                get {
                    // Shows the enum member name, for example "Double" or "Array".
                    return String.Format("{0}", m_Type);
                }
            }

            public VariableScope Scope {
                get {
                    return m_Scope;
                }
            }
        }

        public enum DebuggingContinuationFlag {
            StepToNextStatement = 0,
            StepToNextBreakPoint = 1,
            RunToEndOfScript = 2
        }

        public delegate void ContinueDebuggingEventHandler(DebuggingContinuationFlag DebugMode);

        #region " Project "

        public event ContinueDebuggingEventHandler ContinueDebugging;

        private IContainer components;
        private Rectangle Column_Name;
        private Rectangle Column_Data;
        private Rectangle Column_Type;

        /// <summary>
        /// Initializes a new instance of the variable preview control.
        /// </summary>
        public DebugVariableList() {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Attach the load event. We need to know when the control loads
            // to execute post-initialization routines.
            Load += LoadEvent;

            // Rhino UI Render
            FormUtilities.InitializeUserControl(this);
        }
        

        #endregion

        #region " Code and Routines "

        /// <summary>
        /// Stores the current column widths in the persistent settings
        /// </summary>
        private void StoreColumnWidths() {
            // Relies on the designer creating exactly three columns, in the order Name, Value,
            // Type.
            PersistentSettings.VariableListColumn1_Width = colBar.ColumnCollection[0].Width;
            PersistentSettings.VariableListColumn2_Width = colBar.ColumnCollection[1].Width;
            PersistentSettings.VariableListColumn3_Width = colBar.ColumnCollection[2].Width;
        }

        /// <summary>
        /// Populate the variable list with a collection of global variables
        /// </summary>
        public void RegisterGlobals(List<string> names, List<object> values) {
            RegisterNameValueCollection(names, values, ValueNode.VariableScope.Global);
        }

        /// <summary>
        /// Populate the variable list with a collection of local variables
        /// </summary>
        public void RegisterLocals(List<string> names, List<object> values) {
            RegisterNameValueCollection(names, values, ValueNode.VariableScope.Local);
        }

        /// <summary>
        /// Populate the variable list with a collection of parameters
        /// </summary>
        public void RegisterParameters(List<string> names, List<object> values) {
            RegisterNameValueCollection(names, values, ValueNode.VariableScope.Parameter);
        }

        /// <summary>
        /// Populate the variable list with a collection of member variables
        /// </summary>
        public void RegisterMembers(List<string> names, List<object> values) {
            RegisterNameValueCollection(names, values, ValueNode.VariableScope.Member);
        }

        /// <summary>
        /// Populates the VariableList with typed variables
        /// </summary>
        private void RegisterNameValueCollection(List<string> names, List<object> values, ValueNode.VariableScope scope) {
            // Nothing is added if names is empty or there are fewer values than names; extra
            // values beyond the names are ignored.
            if (names == null || names.Count == 0 || values == null || values.Count < names.Count) return;
            for (int i = 0; i < names.Count; i++) {
                ValueNode n = new ValueNode(names[i], values[i], scope);
                tvwVariableList.Nodes.Add(n);
            }
        }
        

        #endregion

        #region " Events "

        /// <summary>
        /// This private subroutine is called one time when the host Control is loaded,
        /// it restores the column widths from the persistent settings
        /// </summary>
        private void LoadEvent(object sender, EventArgs e) {
            // Settings are not read at design time, so the designer never touches persistent
            // storage.
            if (!DesignMode) LoadHelper();
        }

        /// <summary>
        /// Restores the column widths from the persistent settings
        /// </summary>
        private void LoadHelper() {
            // Restore previous state/width from environment
            colBar.ColumnCollection[0].Width = PersistentSettings.VariableListColumn1_Width;
            colBar.ColumnCollection[1].Width = PersistentSettings.VariableListColumn2_Width;
            colBar.ColumnCollection[2].Width = PersistentSettings.VariableListColumn3_Width;
        }

        /// <summary>
        /// The tree view owner-draws its text, so every node draws its own three columns using
        /// rectangles cached by ColumnLayoutChangedEvent; until that event fires those rectangles
        /// are empty.
        /// </summary>
        private void VariableListDrawNodeEvent(object sender, DrawTreeNodeEventArgs e) {
            // If we're off top or bottom of the control, do not bother drawing the node
            if (e.Bounds.Bottom < 0) return;
            // Nodes entirely outside the visible area are skipped to save work.
            if (e.Bounds.Top > tvwVariableList.Height) return;

            // Make sure they give us what they're supposed to
            if (!(e.Node is ValueNode)) return;
            ValueNode n = (ValueNode) e.Node;
            RectangleF r;

            // Pre-define the common drawing objects we'll need
            using SolidBrush qText = new SolidBrush(ForeColor);
            Font qFont = tvwVariableList.Font;
            
            // Empty, Null and object values get a bold font and a hatched background across the
            // Value column so they stand out; every other type uses plain text.
            switch (n.Type) {
                // This block resolve issues identifying uninitialized items (either null and never initialized, or not defined)
                case ValueNode.VariableType.Empty:
                    qText.Color = Color.Red;
                    qFont = new Font(qFont, FontStyle.Bold);
                    HatchBrush h = new HatchBrush(HatchStyle.Percent20, Color.FromArgb(100, 0, 0, 0), BackColor);
                    r = new RectangleF(Column_Data.Left, e.Bounds.Top, Column_Data.Width, e.Bounds.Height);
                    e.Graphics.FillRectangle(h, r);
                    h.Dispose();
                    break;
                case ValueNode.VariableType.Null:
                    qText.Color = Color.Red;
                    qFont = new Font(qFont, FontStyle.Bold);
                    HatchBrush d = new HatchBrush(HatchStyle.WideUpwardDiagonal, Color.White, Color.Red);
                    r = new RectangleF(Column_Data.Left, e.Bounds.Top, Column_Data.Width, e.Bounds.Height);
                    e.Graphics.FillRectangle(d, r);
                    d.Dispose();
                    break;
                case ValueNode.VariableType.Object:
                case ValueNode.VariableType.DataObject:
                    qFont = new Font(qFont, FontStyle.Bold);
                    HatchBrush g = new HatchBrush(HatchStyle.WideUpwardDiagonal, Color.DarkOrange, Color.Gold);
                    r = new RectangleF(Column_Data.Left, e.Bounds.Top, Column_Data.Width, e.Bounds.Height);
                    e.Graphics.FillRectangle(g, r);
                    g.Dispose();
                    break;
            }

            // Text is kept on one line and trimmed with an ellipsis so a long value never spills
            // into the next column.
            using StringFormat s = new StringFormat {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            // Create the text bounds for the variable name
            r = new RectangleF(e.Bounds.Left + 3, e.Bounds.Top, Column_Name.Right - e.Bounds.Left - 3, e.Bounds.Height);
            e.Graphics.DrawString(n.Name, qFont, qText, r, s);

            // Create the text bounds for the variable value
            r = new RectangleF(Column_Data.Left + 3, e.Bounds.Top, Column_Data.Width - 3, e.Bounds.Height);
            e.Graphics.DrawString(n.Data, qFont, qText, r, s);

            // Create the text bounds for the variable type information
            r = new RectangleF(Column_Type.Left + 3, e.Bounds.Top, Column_Type.Width - 3, e.Bounds.Height);
            e.Graphics.DrawString(n.TypeName, qFont, qText, r, s);

            // The bold font is the node's own; the tree's font stays.
            if (qFont != tvwVariableList.Font)
                qFont.Dispose();

            // Draw bottom panel row dividers and column breaks
            using Pen dark = new Pen(SystemColors.ControlDark), light = new Pen(SystemColors.ControlLightLight);
            e.Graphics.DrawLine(dark, 0, e.Bounds.Bottom - 1,
                tvwVariableList.Width, e.Bounds.Bottom - 1);

            // Each column break is a dark line with a light line one pixel to its right, which
            // gives an etched look.
            e.Graphics.DrawLine(dark, Column_Data.Left, e.Bounds.Top,
                Column_Data.Left, e.Bounds.Bottom);
            e.Graphics.DrawLine(light, Column_Data.Left + 1, e.Bounds.Top,
                Column_Data.Left + 1, e.Bounds.Bottom);
            e.Graphics.DrawLine(dark, Column_Type.Left, e.Bounds.Top,
                Column_Type.Left, e.Bounds.Bottom);
            e.Graphics.DrawLine(light, Column_Type.Left + 1, e.Bounds.Top,
                Column_Type.Left + 1, e.Bounds.Bottom);
        }
        
        private void NextStatementButtonClickEvent(object sender, EventArgs e) {
            // Widths are saved before stepping, because the host may rebuild or close the panel
            // while handling ContinueDebugging.
            StoreColumnWidths();
            if (ContinueDebugging != null) ContinueDebugging(DebuggingContinuationFlag.StepToNextStatement);
        }

        private void NextBreakPointButtonClickEvent(object sender, EventArgs e) {
            StoreColumnWidths();
            if (ContinueDebugging != null) ContinueDebugging(DebuggingContinuationFlag.StepToNextBreakPoint);
        }

        private void RunToEndButtonClickEvent(object sender, EventArgs e) {
            StoreColumnWidths();
            if (ContinueDebugging != null) ContinueDebugging(DebuggingContinuationFlag.RunToEndOfScript);
        }

        private void CollapseAllMenuClickEvent(object sender, EventArgs e) {
            tvwVariableList.CollapseAll();
        }

        private void ExpandAllMenuClickEvent(object sender, EventArgs e) {
            tvwVariableList.ExpandAll();
        }

        /// <summary>
        /// Collapses everything, then opens only the root nodes; BeginUpdate and EndUpdate stop the
        /// tree from flickering and repainting on every change.
        /// </summary>
        private void ExpandTopLevelMenuClickEvent(object sender, EventArgs e) {
            tvwVariableList.BeginUpdate();
            tvwVariableList.CollapseAll();
            foreach (TreeNode n in tvwVariableList.Nodes) {
                n.Expand();
            }
            tvwVariableList.EndUpdate();
        }
        
        /// <summary>
        /// Caches the column rectangles for the draw handler and repaints so the nodes follow the
        /// new column widths.
        /// </summary>
        private void ColumnLayoutChangedEvent(object sender) {
            Column_Name = colBar.ColumnBlock(0);
            Column_Data = colBar.ColumnBlock(1);
            Column_Type = colBar.ColumnBlock(2);
            tvwVariableList.Refresh();
        }

        #endregion

    }
}
