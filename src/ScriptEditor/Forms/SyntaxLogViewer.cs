/*
 * Shows the entries of an XMLLog in a read-only detail list, one row per entry with type, time,
 * source and text. LoadLog replaces any rows already shown, and each row's icon comes from
 * imgTypeIcons by the numeric value of the entry type.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syntax;

namespace ScriptEditor.Forms
{
    internal class SyntaxLogViewer : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel pnlButtons;
        private Button btnClose;
        private ListView lstLog;
        private ColumnHeader colType;
        private ColumnHeader colOccurance;
        private ColumnHeader colEntry;
        private ImageList imgTypeIcons;
        private ColumnHeader colSource;

        public SyntaxLogViewer()
        {
            InitializeComponent();

            RhinoWindows.Forms.FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        public void LoadLog(XMLLog Log)
        {
            lstLog.Items.Clear();

            foreach (var entry in Log.Entries)
            {
                // The type's text fills the first column, and (int)entry.Type picks the icon by
                // position. For example, value 1 shows the image keyed "Warning.png".
                var li = new ListViewItem(string.Format("{0}", entry.Type), (int)entry.Type);
                // Only the time of day is shown, not the date.
                li.SubItems.Add(string.Format("{0}", entry.Event.ToLongTimeString()));
                li.SubItems.Add(entry.Source);
                li.SubItems.Add(entry.Text);
                lstLog.Items.Add(li);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SyntaxLogViewer));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.lstLog = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colOccurance = new System.Windows.Forms.ColumnHeader();
            this.colSource = new System.Windows.Forms.ColumnHeader();
            this.colEntry = new System.Windows.Forms.ColumnHeader();
            this.imgTypeIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnClose);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            //
            // btnClose
            //
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            //
            // lstLog
            //
            this.lstLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colOccurance,
            this.colSource,
            this.colEntry});
            resources.ApplyResources(this.lstLog, "lstLog");
            this.lstLog.FullRowSelect = true;
            this.lstLog.GridLines = true;
            this.lstLog.HideSelection = false;
            this.lstLog.MultiSelect = false;
            this.lstLog.Name = "lstLog";
            this.lstLog.SmallImageList = this.imgTypeIcons;
            this.lstLog.UseCompatibleStateImageBehavior = false;
            this.lstLog.View = System.Windows.Forms.View.Details;
            //
            // colType
            //
            resources.ApplyResources(this.colType, "colType");
            //
            // colOccurance
            //
            resources.ApplyResources(this.colOccurance, "colOccurance");
            //
            // colSource
            //
            resources.ApplyResources(this.colSource, "colSource");
            //
            // colEntry
            //
            resources.ApplyResources(this.colEntry, "colEntry");
            //
            // imgTypeIcons
            //
            this.imgTypeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTypeIcons.ImageStream")));
            this.imgTypeIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgTypeIcons.Images.SetKeyName(0, "Message.png");
            this.imgTypeIcons.Images.SetKeyName(1, "Warning.png");
            this.imgTypeIcons.Images.SetKeyName(2, "Error.png");
            //
            // SyntaxLogViewer
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.pnlButtons);
            this.Name = "SyntaxLogViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
