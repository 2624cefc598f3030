/*
 * Options page that shows debugger and execution settings as check boxes, with three collapsible
 * info blocks explaining the breakpoint options. LoadEvent copies values from
 * Utility.PersistentSettings into the check boxes and fills the info blocks' messages.
 * SaveSettings writes the check box states back; the page never calls it itself, so changes are
 * stored only when its owner does.
 */
using System;
using System.Windows.Forms;
using Rhino.UI;

namespace ScriptEditor.Controls
{
  class DebuggerOptionsPage : UserControl
  {
    private System.ComponentModel.IContainer components;
    private CheckBox chkEnablePerLineStepping;
    private Label Label1;
    private CheckBox chkPreventInvalidBreakpoint;
    private CheckBox chkStoreBreakpoints;
    private CollapseTextBlock conPerLineInfo;
    private CollapseTextBlock conStoreBreakpointInfo;
    private CollapseTextBlock conInvalidBreakpointInfo;
    private Label Label2;
    private CheckBox chkHideDuringRun;
    private CheckBox chkReturnPrompt;
    private Label label3;
    private PictureBox pictureBox1;

    public DebuggerOptionsPage()
    {
      InitializeComponent();
      RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
    }

    /// <summary>
    /// Copies each check box straight to its matching setting, without validation; the info blocks
    /// are not involved.
    /// </summary>
    public void SaveSettings()
    {
      // general
      Utility.PersistentSettings.HideDuringExecution = chkHideDuringRun.Checked;
      Utility.PersistentSettings.DisplayReturnPrompt = chkReturnPrompt.Checked;

      // breakpoints
      Utility.PersistentSettings.BreakPoint_PerLine         = chkEnablePerLineStepping.Checked;
      Utility.PersistentSettings.BreakPoint_PreventInvalid  = chkPreventInvalidBreakpoint.Checked;
      Utility.PersistentSettings.BreakPoint_Store           = chkStoreBreakpoints.Checked;
    }

    /// <summary>
    /// Runs when the page first loads, so the boxes show the settings as they were at that moment.
    /// </summary>
    void LoadEvent(object sender, EventArgs e)
    {
      // general
      this.chkHideDuringRun.Checked = Utility.PersistentSettings.HideDuringExecution;
      this.chkReturnPrompt.Checked  = Utility.PersistentSettings.DisplayReturnPrompt;

      // breakpoints
      this.chkEnablePerLineStepping.Checked   = Utility.PersistentSettings.BreakPoint_PerLine;
      this.chkPreventInvalidBreakpoint.Checked= Utility.PersistentSettings.BreakPoint_PreventInvalid;
      this.chkStoreBreakpoints.Checked        = Utility.PersistentSettings.BreakPoint_Store;

      // info texts
      conInvalidBreakpointInfo.Message = "Prevents addition of invalid breakpoint tags on lines which do not support breaking." +
                      "If this option is switched off then a warning label will be added instead and the breakpoint will not be executed until the " +
                      "line adheres to proper breakpoint syntax.\n " +
                      "Lines which contain comments, underscore continuations or scope-block terminators such as \"End Sub\" or \"End Function\" do not support breaking.";

      // These messages replace the designer's "<content>" placeholder. Setting Message does not
      // call ComputeUI, so a block measures the new text only when it is next unfolded or resized.
      conPerLineInfo.Message = "If enabled then breakpoints will be added to all lines prior to execution which enables breaking on all lines. " +
                      "Otherwise breaking is only possible on user defined lines.";

      conStoreBreakpointInfo.Message = "If enabled then additional data will be written to the script file which stores custom breakpoint positions. " +
                          "This data will be removed when the file is opened in the script editor but it will show when " +
                          "the file is opened in another editor.";
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each info block starts collapsed with corner radius 4 and no title, so only its toggle
    /// button and border show until the user unfolds it.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(DebuggerOptionsPage));
      chkEnablePerLineStepping = new CheckBox();
      Label1 = new Label();
      chkPreventInvalidBreakpoint = new CheckBox();
      chkStoreBreakpoints = new CheckBox();
      Label2 = new Label();
      chkHideDuringRun = new CheckBox();
      chkReturnPrompt = new CheckBox();
      label3 = new Label();
      pictureBox1 = new PictureBox();
      conInvalidBreakpointInfo = new CollapseTextBlock();
      conStoreBreakpointInfo = new CollapseTextBlock();
      conPerLineInfo = new CollapseTextBlock();
      ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
      SuspendLayout();
      // 
      // chkEnablePerLineStepping
      // 
      chkEnablePerLineStepping.AutoEllipsis = true;
      resources.ApplyResources(chkEnablePerLineStepping, "chkEnablePerLineStepping");
      chkEnablePerLineStepping.Name = "chkEnablePerLineStepping";
      chkEnablePerLineStepping.UseVisualStyleBackColor = true;
      // 
      // Label1
      // 
      resources.ApplyResources(Label1, "Label1");
      Label1.Name = "Label1";
      // 
      // chkPreventInvalidBreakpoint
      // 
      resources.ApplyResources(chkPreventInvalidBreakpoint, "chkPreventInvalidBreakpoint");
      chkPreventInvalidBreakpoint.Name = "chkPreventInvalidBreakpoint";
      chkPreventInvalidBreakpoint.UseVisualStyleBackColor = true;
      // 
      // chkStoreBreakpoints
      // 
      resources.ApplyResources(chkStoreBreakpoints, "chkStoreBreakpoints");
      chkStoreBreakpoints.Name = "chkStoreBreakpoints";
      chkStoreBreakpoints.UseVisualStyleBackColor = true;
      // 
      // Label2
      // 
      resources.ApplyResources(Label2, "Label2");
      Label2.Name = "Label2";
      // 
      // chkHideDuringRun
      // 
      chkHideDuringRun.AutoEllipsis = true;
      resources.ApplyResources(chkHideDuringRun, "chkHideDuringRun");
      chkHideDuringRun.Name = "chkHideDuringRun";
      chkHideDuringRun.UseVisualStyleBackColor = true;
      // 
      // chkReturnPrompt
      // 
      chkReturnPrompt.AutoEllipsis = true;
      resources.ApplyResources(chkReturnPrompt, "chkReturnPrompt");
      chkReturnPrompt.Name = "chkReturnPrompt";
      chkReturnPrompt.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      resources.ApplyResources(label3, "label3");
      label3.Name = "label3";
      // 
      // pictureBox1
      // 
      resources.ApplyResources(pictureBox1, "pictureBox1");
      pictureBox1.BackColor = System.Drawing.Color.Silver;
      pictureBox1.Name = "pictureBox1";
      pictureBox1.TabStop = false;
      // 
      // conInvalidBreakpointInfo
      // 
      conInvalidBreakpointInfo.Collapsed = true;
      conInvalidBreakpointInfo.CornerRadius = 4;
      conInvalidBreakpointInfo.DisplayTitle = true;
      resources.ApplyResources(conInvalidBreakpointInfo, "conInvalidBreakpointInfo");
      conInvalidBreakpointInfo.Message = "<content>";
      conInvalidBreakpointInfo.Name = "conInvalidBreakpointInfo";
      conInvalidBreakpointInfo.Title = null;
      // 
      // conStoreBreakpointInfo
      // 
      conStoreBreakpointInfo.Collapsed = true;
      conStoreBreakpointInfo.CornerRadius = 4;
      conStoreBreakpointInfo.DisplayTitle = true;
      resources.ApplyResources(conStoreBreakpointInfo, "conStoreBreakpointInfo");
      conStoreBreakpointInfo.Message = "<content>";
      conStoreBreakpointInfo.Name = "conStoreBreakpointInfo";
      conStoreBreakpointInfo.Title = null;
      // 
      // conPerLineInfo
      // 
      conPerLineInfo.Collapsed = true;
      conPerLineInfo.CornerRadius = 4;
      conPerLineInfo.DisplayTitle = true;
      resources.ApplyResources(conPerLineInfo, "conPerLineInfo");
      conPerLineInfo.Message = "<content>";
      conPerLineInfo.Name = "conPerLineInfo";
      conPerLineInfo.Title = null;
      // 
      // DebuggerOptionsPage
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(label3);
      Controls.Add(chkHideDuringRun);
      Controls.Add(chkReturnPrompt);
      Controls.Add(chkPreventInvalidBreakpoint);
      Controls.Add(chkStoreBreakpoints);
      Controls.Add(Label1);
      Controls.Add(chkEnablePerLineStepping);
      Controls.Add(pictureBox1);
      Controls.Add(Label2);
      Controls.Add(conPerLineInfo);
      Controls.Add(conInvalidBreakpointInfo);
      Controls.Add(conStoreBreakpointInfo);
      Name = "DebuggerOptionsPage";
      Load += LoadEvent;
      ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

  }
}
