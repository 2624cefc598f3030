namespace ScriptEditor.Controls
{
    internal partial class RhinoGetObjectFrontEnd : Syntax.Snippets.BaseSnippetControl
    {
//Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

//Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkSelectGroups;
        private System.Windows.Forms.CheckBox chkSelectMultiple;
        private System.Windows.Forms.CheckBox chkSelectResult;
        private System.Windows.Forms.CheckBox chkEnablePreselection;
        private System.Windows.Forms.TextBox txtPrompt;
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.TextBox txtVariable;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.CheckBox chkAllObjects;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ListView lstFilter;
        private System.Windows.Forms.GroupBox grpFilter;
//NOTE: The following procedure is required by the Windows Form Designer
//It can be modified using the Windows Form Designer.  
//Do not modify it using the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RhinoGetObjectFrontEnd));
            this.grpFilter = new System.Windows.Forms.GroupBox();
            this.lstFilter = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.chkAllObjects = new System.Windows.Forms.CheckBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtVariable = new System.Windows.Forms.TextBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.txtPrompt = new System.Windows.Forms.TextBox();
            this.chkEnablePreselection = new System.Windows.Forms.CheckBox();
            this.chkSelectResult = new System.Windows.Forms.CheckBox();
            this.chkSelectMultiple = new System.Windows.Forms.CheckBox();
            this.chkSelectGroups = new System.Windows.Forms.CheckBox();
            this.grpFilter.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFilter
            // 
            resources.ApplyResources(this.grpFilter, "grpFilter");
            this.grpFilter.Controls.Add(this.lstFilter);
            this.grpFilter.Controls.Add(this.chkAllObjects);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.TabStop = false;
            // 
            // lstFilter
            // 
            this.lstFilter.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lstFilter.AutoArrange = false;
            this.lstFilter.CheckBoxes = true;
            this.lstFilter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType});
            resources.ApplyResources(this.lstFilter, "lstFilter");
            this.lstFilter.GridLines = true;
            this.lstFilter.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            new System.Windows.Forms.ListViewGroup(resources.GetString("lstFilter.Groups")),
            new System.Windows.Forms.ListViewGroup(resources.GetString("lstFilter.Groups1")),
            new System.Windows.Forms.ListViewGroup(resources.GetString("lstFilter.Groups2"))});
            this.lstFilter.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstFilter.HideSelection = false;
            this.lstFilter.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items7"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items8"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items9"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items10"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items11"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items12"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items13"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items14"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items15"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstFilter.Items16")))});
            this.lstFilter.Name = "lstFilter";
            this.lstFilter.TileSize = new System.Drawing.Size(100, 50);
            this.lstFilter.UseCompatibleStateImageBehavior = false;
            this.lstFilter.View = System.Windows.Forms.View.Details;
            this.lstFilter.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.FilterListItemCheckedEvent);
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            // 
            // chkAllObjects
            // 
            resources.ApplyResources(this.chkAllObjects, "chkAllObjects");
            this.chkAllObjects.Checked = true;
            this.chkAllObjects.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllObjects.Name = "chkAllObjects";
            this.chkAllObjects.UseVisualStyleBackColor = true;
            this.chkAllObjects.CheckedChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // TableLayoutPanel1
            // 
            resources.ApplyResources(this.TableLayoutPanel1, "TableLayoutPanel1");
            this.TableLayoutPanel1.Controls.Add(this.txtVariable, 1, 1);
            this.TableLayoutPanel1.Controls.Add(this.Label4, 0, 1);
            this.TableLayoutPanel1.Controls.Add(this.lblPrompt, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.txtPrompt, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.chkEnablePreselection, 0, 2);
            this.TableLayoutPanel1.Controls.Add(this.chkSelectResult, 1, 2);
            this.TableLayoutPanel1.Controls.Add(this.chkSelectMultiple, 0, 3);
            this.TableLayoutPanel1.Controls.Add(this.chkSelectGroups, 1, 3);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            // 
            // txtVariable
            // 
            resources.ApplyResources(this.txtVariable, "txtVariable");
            this.txtVariable.Name = "txtVariable";
            this.txtVariable.TextChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // Label4
            // 
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            // 
            // lblPrompt
            // 
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
            this.lblPrompt.Name = "lblPrompt";
            // 
            // txtPrompt
            // 
            resources.ApplyResources(this.txtPrompt, "txtPrompt");
            this.txtPrompt.Name = "txtPrompt";
            this.txtPrompt.TextChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // chkEnablePreselection
            // 
            resources.ApplyResources(this.chkEnablePreselection, "chkEnablePreselection");
            this.chkEnablePreselection.Checked = true;
            this.chkEnablePreselection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnablePreselection.Name = "chkEnablePreselection";
            this.chkEnablePreselection.UseVisualStyleBackColor = true;
            this.chkEnablePreselection.CheckedChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // chkSelectResult
            // 
            resources.ApplyResources(this.chkSelectResult, "chkSelectResult");
            this.chkSelectResult.Checked = true;
            this.chkSelectResult.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSelectResult.Name = "chkSelectResult";
            this.chkSelectResult.UseVisualStyleBackColor = true;
            this.chkSelectResult.CheckedChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // chkSelectMultiple
            // 
            resources.ApplyResources(this.chkSelectMultiple, "chkSelectMultiple");
            this.chkSelectMultiple.Name = "chkSelectMultiple";
            this.chkSelectMultiple.UseVisualStyleBackColor = true;
            this.chkSelectMultiple.CheckedChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // chkSelectGroups
            // 
            resources.ApplyResources(this.chkSelectGroups, "chkSelectGroups");
            this.chkSelectGroups.Checked = true;
            this.chkSelectGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSelectGroups.Name = "chkSelectGroups";
            this.chkSelectGroups.UseVisualStyleBackColor = true;
            this.chkSelectGroups.CheckedChanged += new System.EventHandler(this.ChangeEvent);
            // 
            // $this
            // 
            this.Controls.Add(this.grpFilter);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.TableLayoutPanel1);
            this.Name = "RhinoGetObjectFrontEnd";
            resources.ApplyResources(this, "$this");
            this.grpFilter.ResumeLayout(false);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
