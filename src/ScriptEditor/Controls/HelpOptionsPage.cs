/*
 * A settings page for three help sources: a RhinoScript help file path, an online MSDN help URL,
 * and a custom help file with a display label. On Load, the four values are copied from
 * Utility.PersistentSettings into text boxes, and SaveSettings writes them back, so edits persist
 * only when a caller invokes SaveSettings. The reset buttons refill a field from
 * PersistentSettings, the browse buttons fill a path from a file dialog, and the link passes the
 * URL to Process.Start. Clearing or filling the custom path toggles the label box, and
 * SaveSettings reads that state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace ScriptEditor.Controls {
    class HelpOptionsPage : UserControl
    {
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel2;
        private System.Windows.Forms.LinkLabel lnkTestMSDNUrl;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.Panel Panel2;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel3;

        public HelpOptionsPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so every child control already exists when the
            // helper receives this page.
            RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
        }

        /// <summary>
        /// Looks for "&lt;name&gt;.chm" in the plug-in resource folder; for example, name "Foo"
        /// gives ResourceFolder\Foo.chm. If no such file exists, the default RhinoScript help file
        /// path is returned instead.
        /// </summary>
        public static string FindCustomPluginHelpFile(string name)
        {
            string helpPath = Path.Combine(EditScriptPlugIn.ResourceFolder.FullName, name + ".chm");
            if (File.Exists(helpPath))
            {
                return helpPath;
            }
            return Utility.PersistentSettings.FindDefaultRhinoScriptHelpFile();
        }


        /// <summary>
        /// Stores the text exactly as typed, with no validation, so empty strings are saved as
        /// empty.
        /// </summary>
        public void SaveSettings()
        {
            Utility.PersistentSettings.RhinoScriptHelpPath = this.txtRhinoScriptHelpPath.Text; 
            Utility.PersistentSettings.MSDNHelpUrl = this.txtMSDNHelpUrl.Text;
            // While the custom help path is empty, the tag box shows the "Custom help..."
            // placeholder and the user's label waits in its Tag.
            Utility.PersistentSettings.CustomHelpPath = this.txtCustomHelpFile.Text;
            // A disabled label box holds the placeholder text, so its Tag is saved instead; a null
            // Tag formats to an empty string.
            Utility.PersistentSettings.CustomHelpTag = this.txtCustomHelpTag.Enabled ? this.txtCustomHelpTag.Text : string.Format("{0}", this.txtCustomHelpTag.Tag);
        }


        /// <summary>
        /// Assigning the custom path can raise TextChanged and run
        /// CustomHelpTextBoxTextChangedEvent before the saved label is written on the next line.
        /// </summary>
        private void LoadEvent(object sender, EventArgs e)
        {
            this.txtRhinoScriptHelpPath.Text = Utility.PersistentSettings.RhinoScriptHelpPath; 
            this.txtMSDNHelpUrl.Text = Utility.PersistentSettings.MSDNHelpUrl; 
            this.txtCustomHelpFile.Text = Utility.PersistentSettings.CustomHelpPath; 
            this.txtCustomHelpTag.Text = Utility.PersistentSettings.CustomHelpTag;
        }

        private void DefaultRSHelpFileLocationButtonClick(object sender, EventArgs e)
        {
            this.txtRhinoScriptHelpPath.Text = Utility.PersistentSettings.FindDefaultRhinoScriptHelpFile();
        }

        private void DefaultMSDNHelpLocationButtonClick(object sender, EventArgs e)
        {
            this.txtMSDNHelpUrl.Text = Utility.PersistentSettings.DefaultMSDNHelpUrl;
        }

        /// <summary>
        /// Any exception from Process.Start is caught and dropped, so an empty or malformed URL
        /// gives the user no message.
        /// </summary>
        private void MSDNLinkURLClickEvent(object sender, EventArgs e)
        {
            try
            {
                Process.Start(this.txtMSDNHelpUrl.Text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The dialog opens on the current path, and its result is accepted only when the user
        /// confirms and the chosen file exists. Filter entries come in description|pattern pairs,
        /// with the first one for .chm files.
        /// </summary>
        private void BrowseForRSHelpButtonClickEvent(object sender, EventArgs e)
        {
            using OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Locate a RhinoScript helpfile you want to use";
            openFileDialog.FileName = this.txtRhinoScriptHelpPath.Text;
            openFileDialog.Filter = "Compiled Html help (*.chm)|*.chm|General help (*.chm; *.hlp; *.pdf; *.exe)|*.chm;*.hlp;*.pdf;*.exe|All files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK && File.Exists(openFileDialog.FileName))
            {
                this.txtRhinoScriptHelpPath.Text = openFileDialog.FileName;
            }
        }

        private void BrowseCustomHelpButtonClickEvent(object sender, EventArgs e)
        {
            using OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Locate a helpfile you want to use";
            openFileDialog.FileName = this.txtCustomHelpFile.Text;
            openFileDialog.Filter = "Compiled Html help (*.chm)|*.chm|General help (*.chm; *.hlp; *.pdf; *.exe)|*.chm;*.hlp;*.pdf;*.exe|All files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK && File.Exists(openFileDialog.FileName))
            {
                // Setting Text raises TextChanged, which re-enables the label box if the path was
                // empty before.
                this.txtCustomHelpFile.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// For example, clearing the path while the label reads "Docs" stores "Docs" in Tag and
        /// shows the placeholder. Typing a path afterwards restores "Docs".
        /// </summary>
        private void CustomHelpTextBoxTextChangedEvent(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtCustomHelpFile.Text))
            {
                this.txtCustomHelpTag.Enabled = false;
                this.txtCustomHelpTag.Tag = this.txtCustomHelpTag.Text;
                this.txtCustomHelpTag.Text = "Custom help...";
                return;
            }
            // Only a label stashed while the path was empty comes back; edits to a path keep the
            // label. Formatting Tag turns a null Tag into an empty string rather than throwing.
            if (this.txtCustomHelpTag.Enabled)
                return;
            this.txtCustomHelpTag.Enabled = true;
            this.txtCustomHelpTag.Text = string.Format("{0}", this.txtCustomHelpTag.Tag);
        }

        #region Designer
        #region Fields
        private IContainer components;
        private Label Label1;
        private Label Label2;
        private CollapseContainer CollapseContainer1;
        private Panel pnlCustomHelp;
        private TextBox txtCustomHelpTag;
        private Label lblInfo;
        private TextBox txtCustomHelpFile;
        private Button btnBrowseForCustomHelpFile;
        private CollapseContainer CollapseContainer2;
        private Panel pnlMSDNOptions;
        private Button btnDefaultMSDNHelp;
        private TextBox txtMSDNHelpUrl;
        private CollapseContainer CollapseContainer3;
        private Panel pnlRhinoScriptCHMOptions;
        private Button btnDefaultRhinoScriptHelpFileLocation;
        private TextBox txtRhinoScriptHelpPath;
        private Button btnBrowseForRhinoScriptHelp;
        #endregion

        #region Methods
        /// <summary>
        /// Designer-created components are released only on an explicit Dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most sizes, positions and texts come from the resource file through ApplyResources,
        /// keyed by each control's name. SuspendLayout and ResumeLayout bracket the setup so layout
        /// is computed once at the end.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpOptionsPage));
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.CollapseContainer1 = new ScriptEditor.Controls.CollapseContainer();
            this.pnlCustomHelp = new System.Windows.Forms.Panel();
            this.TableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.txtCustomHelpTag = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.txtCustomHelpFile = new System.Windows.Forms.TextBox();
            this.btnBrowseForCustomHelpFile = new System.Windows.Forms.Button();
            this.CollapseContainer2 = new ScriptEditor.Controls.CollapseContainer();
            this.pnlMSDNOptions = new System.Windows.Forms.Panel();
            this.TableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnDefaultMSDNHelp = new System.Windows.Forms.Button();
            this.lnkTestMSDNUrl = new System.Windows.Forms.LinkLabel();
            this.txtMSDNHelpUrl = new System.Windows.Forms.TextBox();
            this.CollapseContainer3 = new ScriptEditor.Controls.CollapseContainer();
            this.pnlRhinoScriptCHMOptions = new System.Windows.Forms.Panel();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnDefaultRhinoScriptHelpFileLocation = new System.Windows.Forms.Button();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.txtRhinoScriptHelpPath = new System.Windows.Forms.TextBox();
            this.btnBrowseForRhinoScriptHelp = new System.Windows.Forms.Button();
            this.CollapseContainer1.SuspendLayout();
            this.pnlCustomHelp.SuspendLayout();
            this.TableLayoutPanel3.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.CollapseContainer2.SuspendLayout();
            this.pnlMSDNOptions.SuspendLayout();
            this.TableLayoutPanel2.SuspendLayout();
            this.CollapseContainer3.SuspendLayout();
            this.pnlRhinoScriptCHMOptions.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // CollapseContainer1
            // 
            this.CollapseContainer1.Collapsed = false;
            this.CollapseContainer1.Content = this.pnlCustomHelp;
            this.CollapseContainer1.Controls.Add(this.pnlCustomHelp);
            this.CollapseContainer1.CornerRadius = 4;
            this.CollapseContainer1.DisplayTitle = true;
            resources.ApplyResources(this.CollapseContainer1, "CollapseContainer1");
            this.CollapseContainer1.Name = "CollapseContainer1";
            this.CollapseContainer1.Title = "Custom help";
            // 
            // pnlCustomHelp
            // 
            this.pnlCustomHelp.Controls.Add(this.TableLayoutPanel3);
            this.pnlCustomHelp.Controls.Add(this.Panel2);
            resources.ApplyResources(this.pnlCustomHelp, "pnlCustomHelp");
            this.pnlCustomHelp.Name = "pnlCustomHelp";
            // 
            // TableLayoutPanel3
            // 
            resources.ApplyResources(this.TableLayoutPanel3, "TableLayoutPanel3");
            this.TableLayoutPanel3.Controls.Add(this.txtCustomHelpTag, 1, 0);
            this.TableLayoutPanel3.Controls.Add(this.lblInfo, 0, 0);
            this.TableLayoutPanel3.Name = "TableLayoutPanel3";
            // 
            // txtCustomHelpTag
            // 
            resources.ApplyResources(this.txtCustomHelpTag, "txtCustomHelpTag");
            this.txtCustomHelpTag.Name = "txtCustomHelpTag";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // Panel2
            // 
            this.Panel2.Controls.Add(this.txtCustomHelpFile);
            this.Panel2.Controls.Add(this.btnBrowseForCustomHelpFile);
            resources.ApplyResources(this.Panel2, "Panel2");
            this.Panel2.Name = "Panel2";
            // 
            // txtCustomHelpFile
            // 
            this.txtCustomHelpFile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.txtCustomHelpFile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.txtCustomHelpFile, "txtCustomHelpFile");
            this.txtCustomHelpFile.Name = "txtCustomHelpFile";
            this.txtCustomHelpFile.TextChanged += new System.EventHandler(this.CustomHelpTextBoxTextChangedEvent);
            // 
            // btnBrowseForCustomHelpFile
            // 
            resources.ApplyResources(this.btnBrowseForCustomHelpFile, "btnBrowseForCustomHelpFile");
            this.btnBrowseForCustomHelpFile.Name = "btnBrowseForCustomHelpFile";
            this.btnBrowseForCustomHelpFile.UseVisualStyleBackColor = true;
            this.btnBrowseForCustomHelpFile.Click += new System.EventHandler(this.BrowseCustomHelpButtonClickEvent);
            // 
            // CollapseContainer2
            // 
            this.CollapseContainer2.Collapsed = false;
            this.CollapseContainer2.Content = this.pnlMSDNOptions;
            this.CollapseContainer2.Controls.Add(this.pnlMSDNOptions);
            this.CollapseContainer2.CornerRadius = 4;
            this.CollapseContainer2.DisplayTitle = true;
            resources.ApplyResources(this.CollapseContainer2, "CollapseContainer2");
            this.CollapseContainer2.Name = "CollapseContainer2";
            this.CollapseContainer2.Title = "Online MSDN help options";
            // 
            // pnlMSDNOptions
            // 
            this.pnlMSDNOptions.Controls.Add(this.TableLayoutPanel2);
            this.pnlMSDNOptions.Controls.Add(this.txtMSDNHelpUrl);
            resources.ApplyResources(this.pnlMSDNOptions, "pnlMSDNOptions");
            this.pnlMSDNOptions.Name = "pnlMSDNOptions";
            // 
            // TableLayoutPanel2
            // 
            resources.ApplyResources(this.TableLayoutPanel2, "TableLayoutPanel2");
            this.TableLayoutPanel2.Controls.Add(this.btnDefaultMSDNHelp, 1, 0);
            this.TableLayoutPanel2.Controls.Add(this.lnkTestMSDNUrl, 0, 0);
            this.TableLayoutPanel2.Name = "TableLayoutPanel2";
            // 
            // btnDefaultMSDNHelp
            // 
            resources.ApplyResources(this.btnDefaultMSDNHelp, "btnDefaultMSDNHelp");
            this.btnDefaultMSDNHelp.Name = "btnDefaultMSDNHelp";
            this.btnDefaultMSDNHelp.UseVisualStyleBackColor = true;
            this.btnDefaultMSDNHelp.Click += new System.EventHandler(this.DefaultMSDNHelpLocationButtonClick);
            // 
            // lnkTestMSDNUrl
            // 
            resources.ApplyResources(this.lnkTestMSDNUrl, "lnkTestMSDNUrl");
            this.lnkTestMSDNUrl.Name = "lnkTestMSDNUrl";
            this.lnkTestMSDNUrl.TabStop = true;
            this.lnkTestMSDNUrl.Click += new System.EventHandler(this.MSDNLinkURLClickEvent);
            // 
            // txtMSDNHelpUrl
            // 
            this.txtMSDNHelpUrl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtMSDNHelpUrl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.AllUrl;
            resources.ApplyResources(this.txtMSDNHelpUrl, "txtMSDNHelpUrl");
            this.txtMSDNHelpUrl.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.txtMSDNHelpUrl.Name = "txtMSDNHelpUrl";
            // 
            // CollapseContainer3
            // 
            this.CollapseContainer3.Collapsed = false;
            this.CollapseContainer3.Content = this.pnlRhinoScriptCHMOptions;
            this.CollapseContainer3.Controls.Add(this.pnlRhinoScriptCHMOptions);
            this.CollapseContainer3.CornerRadius = 4;
            this.CollapseContainer3.DisplayTitle = true;
            resources.ApplyResources(this.CollapseContainer3, "CollapseContainer3");
            this.CollapseContainer3.Name = "CollapseContainer3";
            this.CollapseContainer3.Title = "RhinoScript help options";
            // 
            // pnlRhinoScriptCHMOptions
            // 
            this.pnlRhinoScriptCHMOptions.Controls.Add(this.TableLayoutPanel1);
            this.pnlRhinoScriptCHMOptions.Controls.Add(this.Panel1);
            resources.ApplyResources(this.pnlRhinoScriptCHMOptions, "pnlRhinoScriptCHMOptions");
            this.pnlRhinoScriptCHMOptions.Name = "pnlRhinoScriptCHMOptions";
            // 
            // TableLayoutPanel1
            // 
            resources.ApplyResources(this.TableLayoutPanel1, "TableLayoutPanel1");
            this.TableLayoutPanel1.Controls.Add(this.btnDefaultRhinoScriptHelpFileLocation, 1, 0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            // 
            // btnDefaultRhinoScriptHelpFileLocation
            // 
            resources.ApplyResources(this.btnDefaultRhinoScriptHelpFileLocation, "btnDefaultRhinoScriptHelpFileLocation");
            this.btnDefaultRhinoScriptHelpFileLocation.Name = "btnDefaultRhinoScriptHelpFileLocation";
            this.btnDefaultRhinoScriptHelpFileLocation.UseVisualStyleBackColor = true;
            this.btnDefaultRhinoScriptHelpFileLocation.Click += new System.EventHandler(this.DefaultRSHelpFileLocationButtonClick);
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.txtRhinoScriptHelpPath);
            this.Panel1.Controls.Add(this.btnBrowseForRhinoScriptHelp);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // txtRhinoScriptHelpPath
            // 
            this.txtRhinoScriptHelpPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.txtRhinoScriptHelpPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.txtRhinoScriptHelpPath, "txtRhinoScriptHelpPath");
            this.txtRhinoScriptHelpPath.Name = "txtRhinoScriptHelpPath";
            // 
            // btnBrowseForRhinoScriptHelp
            // 
            resources.ApplyResources(this.btnBrowseForRhinoScriptHelp, "btnBrowseForRhinoScriptHelp");
            this.btnBrowseForRhinoScriptHelp.Name = "btnBrowseForRhinoScriptHelp";
            this.btnBrowseForRhinoScriptHelp.UseVisualStyleBackColor = true;
            this.btnBrowseForRhinoScriptHelp.Click += new System.EventHandler(this.BrowseForRSHelpButtonClickEvent);
            // 
            // HelpOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CollapseContainer1);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.CollapseContainer2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.CollapseContainer3);
            this.Name = "HelpOptionsPage";
            this.Load += new System.EventHandler(this.LoadEvent);
            this.CollapseContainer1.ResumeLayout(false);
            this.pnlCustomHelp.ResumeLayout(false);
            this.TableLayoutPanel3.ResumeLayout(false);
            this.TableLayoutPanel3.PerformLayout();
            this.Panel2.ResumeLayout(false);
            this.Panel2.PerformLayout();
            this.CollapseContainer2.ResumeLayout(false);
            this.pnlMSDNOptions.ResumeLayout(false);
            this.pnlMSDNOptions.PerformLayout();
            this.TableLayoutPanel2.ResumeLayout(false);
            this.CollapseContainer3.ResumeLayout(false);
            this.pnlRhinoScriptCHMOptions.ResumeLayout(false);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
