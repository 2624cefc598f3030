using System;
using System.Windows.Forms;
using Syntax.Snippets;
using Rhino.Geometry;

namespace ScriptEditor.Controls
{
  partial class ForNextFrontEnd : BaseSnippetControl
  {
    protected ForNextSnippet m_Snippet = new ForNextSnippet();
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.TextBox txtIterationVariable;
    private System.Windows.Forms.Label lblStartValue;
    private System.Windows.Forms.NumericUpDown numStart;
    private System.Windows.Forms.CheckBox chkIntegerLoop;
    private System.Windows.Forms.CheckBox chkEnsureLastIteration;
    private System.Windows.Forms.Label lblStopValue;
    private System.Windows.Forms.NumericUpDown numStop;
    private System.Windows.Forms.NumericUpDown numStep;
    private System.Windows.Forms.Label lblIterationVariable;
    private System.Windows.Forms.Label lblStep;
    private TableLayoutPanel tblControls;

    public ForNextFrontEnd()
    {
      InitializeComponent();

      RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
    }

    public override void TransposeBackEndData()
    {
      try
      {
        ForNextSnippet snip = m_Snippet;
        m_Snippet = null;

        chkIntegerLoop.Checked = snip.m_IsInteger;
        chkEnsureLastIteration.Checked = snip.m_EnsureLastIteration;
        numStart.Value = Convert.ToDecimal(snip.m_StartValue);
        numStop.Value = Convert.ToDecimal(snip.m_EndValue);
        numStep.Value = Convert.ToDecimal(snip.m_StepValue);
        txtIterationVariable.Text = snip.m_VariableName;

        m_Snippet = snip;
      }
      catch (Exception)
      {	
      }
  }

    public override void UpdateUI()
    {
      try
      {
        chkEnsureLastIteration.Enabled = !chkIntegerLoop.Checked;
        if (chkIntegerLoop.Checked)
        {
          numStart.DecimalPlaces = 0;
          numStop.DecimalPlaces = 0;
          numStep.DecimalPlaces = 0;

          numStart.Value = Convert.ToInt32(numStart.Value);
          numStop.Value = Convert.ToInt32(numStop.Value);
          numStep.Value = Convert.ToInt32(numStep.Value);

        }
        else
        {
          numStart.DecimalPlaces = 5;
          numStop.DecimalPlaces = 5;
          numStep.DecimalPlaces = 5;
        }
        this.HighlightControl(txtIterationVariable);
        double inc = 0.01 * Math.Abs((double)(numStart.Value - numStop.Value));
        numStep.Increment = Convert.ToDecimal(inc);
      }
      catch (Exception)
      {
      }
    }

    public void LoadSnippet(ForNextSnippet iSnippet)
    {
      m_Snippet = iSnippet;
      this.TransposeBackEndData();
      this.UpdateUI();
    }

    private void ChangedEvent(object sender, EventArgs e)
    {
      this.UpdateUI();
      this.TransposeFrontEndData();
    }


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForNextFrontEnd));
      this.tblControls = new System.Windows.Forms.TableLayoutPanel();
      this.lblIterationVariable = new System.Windows.Forms.Label();
      this.numStep = new System.Windows.Forms.NumericUpDown();
      this.numStop = new System.Windows.Forms.NumericUpDown();
      this.lblStopValue = new System.Windows.Forms.Label();
      this.chkEnsureLastIteration = new System.Windows.Forms.CheckBox();
      this.chkIntegerLoop = new System.Windows.Forms.CheckBox();
      this.numStart = new System.Windows.Forms.NumericUpDown();
      this.lblStartValue = new System.Windows.Forms.Label();
      this.txtIterationVariable = new System.Windows.Forms.TextBox();
      this.lblStep = new System.Windows.Forms.Label();
      this.tblControls.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numStep)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numStop)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numStart)).BeginInit();
      this.SuspendLayout();
      // 
      // tblControls
      // 
      resources.ApplyResources(this.tblControls, "tblControls");
      this.tblControls.Controls.Add(this.lblIterationVariable, 0, 2);
      this.tblControls.Controls.Add(this.numStep, 1, 5);
      this.tblControls.Controls.Add(this.numStop, 1, 4);
      this.tblControls.Controls.Add(this.lblStopValue, 0, 4);
      this.tblControls.Controls.Add(this.chkEnsureLastIteration, 0, 1);
      this.tblControls.Controls.Add(this.chkIntegerLoop, 0, 0);
      this.tblControls.Controls.Add(this.numStart, 1, 3);
      this.tblControls.Controls.Add(this.lblStartValue, 0, 3);
      this.tblControls.Controls.Add(this.txtIterationVariable, 1, 2);
      this.tblControls.Controls.Add(this.lblStep, 0, 5);
      this.tblControls.Name = "tblControls";
      // 
      // lblIterationVariable
      // 
      resources.ApplyResources(this.lblIterationVariable, "lblIterationVariable");
      this.lblIterationVariable.Name = "lblIterationVariable";
      // 
      // numStep
      // 
      resources.ApplyResources(this.numStep, "numStep");
      this.numStep.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
      this.numStep.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
      this.numStep.Name = "numStep";
      this.numStep.ValueChanged += new System.EventHandler(this.ChangedEvent);
      // 
      // numStop
      // 
      resources.ApplyResources(this.numStop, "numStop");
      this.numStop.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
      this.numStop.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
      this.numStop.Name = "numStop";
      this.numStop.ValueChanged += new System.EventHandler(this.ChangedEvent);
      // 
      // lblStopValue
      // 
      resources.ApplyResources(this.lblStopValue, "lblStopValue");
      this.lblStopValue.Name = "lblStopValue";
      // 
      // chkEnsureLastIteration
      // 
      resources.ApplyResources(this.chkEnsureLastIteration, "chkEnsureLastIteration");
      this.chkEnsureLastIteration.Name = "chkEnsureLastIteration";
      this.chkEnsureLastIteration.UseVisualStyleBackColor = true;
      this.chkEnsureLastIteration.CheckedChanged += new System.EventHandler(this.ChangedEvent);
      // 
      // chkIntegerLoop
      // 
      resources.ApplyResources(this.chkIntegerLoop, "chkIntegerLoop");
      this.chkIntegerLoop.Name = "chkIntegerLoop";
      this.chkIntegerLoop.UseVisualStyleBackColor = true;
      this.chkIntegerLoop.CheckedChanged += new System.EventHandler(this.ChangedEvent);
      // 
      // numStart
      // 
      resources.ApplyResources(this.numStart, "numStart");
      this.numStart.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
      this.numStart.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
      this.numStart.Name = "numStart";
      this.numStart.ValueChanged += new System.EventHandler(this.ChangedEvent);
      // 
      // lblStartValue
      // 
      resources.ApplyResources(this.lblStartValue, "lblStartValue");
      this.lblStartValue.Name = "lblStartValue";
      // 
      // txtIterationVariable
      // 
      resources.ApplyResources(this.txtIterationVariable, "txtIterationVariable");
      this.txtIterationVariable.Name = "txtIterationVariable";
      this.txtIterationVariable.TextChanged += new System.EventHandler(this.ChangedEvent);
      // 
      // lblStep
      // 
      resources.ApplyResources(this.lblStep, "lblStep");
      this.lblStep.Name = "lblStep";
      // 
      // ForNextFrontEnd
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tblControls);
      this.Name = "ForNextFrontEnd";
      this.tblControls.ResumeLayout(false);
      this.tblControls.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numStep)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numStop)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numStart)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
