/*
 * Provides a WinForms panel for editing a DoLoopSnippet's settings: whether iterations are
 * counted, the fail-safe switch and threshold, and the counter variable's name. LoadSnippet copies
 * the snippet's fields into the controls and then sets which controls are enabled. After that,
 * every control change runs UpdateUI and writes all control values back to the snippet, which is
 * then told its source changed.
 */
using System;
using System.Windows.Forms;

namespace ScriptEditor.Controls
{
	internal class DoLoopFrontEnd : Syntax.Snippets.BaseSnippetControl
	{
		System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtIterationVariable;
		private System.Windows.Forms.CheckBox chkCountIterations;
		private System.Windows.Forms.CheckBox chkEnableFailSafe;
		private System.Windows.Forms.Label lblIterationVariable;
		private System.Windows.Forms.NumericUpDown numFailSafeThreshold;
		private System.Windows.Forms.TableLayoutPanel tblControls;

		/// <summary>
		/// Starts as a fresh snippet, so edits made before LoadSnippet still have a target.
		/// </summary>
		protected Syntax.Snippets.DoLoopSnippet m_Snippet = new Syntax.Snippets.DoLoopSnippet();

		#region public interface
		public DoLoopFrontEnd()
		{
			this.InitializeComponent();
		}

		public override void TransposeBackEndData()
		{
			try
			{
				var Snippet = m_Snippet;
				// Setting the controls below raises ChangedEvent. With the field null, the
				// write-back throws and its catch swallows it, so half-loaded values never
				// overwrite the snippet.
				m_Snippet = null;

				chkCountIterations.Checked = Snippet.m_IterationCounter;
				chkEnableFailSafe.Checked = Snippet.m_EnableFailSafe;
				// Kept inside the control's Minimum of 1 and its Maximum, which would throw.
				numFailSafeThreshold.Value = Math.Min(Math.Max(Convert.ToDecimal(Snippet.m_FailSafeThreshold), numFailSafeThreshold.Minimum), numFailSafeThreshold.Maximum);
				txtIterationVariable.Text = Snippet.m_VariableName;

				m_Snippet = Snippet;
			}
			catch (Exception)
			{
			}
		}

		public override void TransposeFrontEndData()
		{
			try
			{
				m_Snippet.m_IterationCounter = chkCountIterations.Checked;
				m_Snippet.m_EnableFailSafe = chkEnableFailSafe.Checked;
				// Cannot overflow, since the control's Maximum is Int32.MaxValue.
				m_Snippet.m_FailSafeThreshold = Convert.ToInt32(numFailSafeThreshold.Value);
				m_Snippet.m_VariableName = txtIterationVariable.Text;
				m_Snippet.OnSnippetSourceChanged();
			}
			catch (Exception)
			{
			}
		}

		public override void UpdateUI()
		{
			try
			{
				chkEnableFailSafe.Enabled = chkCountIterations.Checked;
				// The threshold is editable only when counting and the fail-safe are both checked.
				numFailSafeThreshold.Enabled = (chkEnableFailSafe.Enabled && chkEnableFailSafe.Checked);
				txtIterationVariable.Enabled = chkCountIterations.Checked;

				HighlightControl(txtIterationVariable);
			}
			catch (Exception)
			{
			}

		}

		public void LoadSnippet(Syntax.Snippets.DoLoopSnippet iSnippet)
		{
			m_Snippet = iSnippet;
			this.TransposeBackEndData();
			UpdateUI();
		}
		#endregion

		#region event handling
		private void ChangedEvent(object sender, EventArgs e)
		{
			this.UpdateUI();
			// UpdateUI runs first, so enabled states already match the new check states.
			this.TransposeFrontEndData();
		}
		#endregion
		#region GFX code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoLoopFrontEnd));
            this.tblControls = new System.Windows.Forms.TableLayoutPanel();
            this.numFailSafeThreshold = new System.Windows.Forms.NumericUpDown();
            this.lblIterationVariable = new System.Windows.Forms.Label();
            this.chkEnableFailSafe = new System.Windows.Forms.CheckBox();
            this.chkCountIterations = new System.Windows.Forms.CheckBox();
            this.txtIterationVariable = new System.Windows.Forms.TextBox();
            this.tblControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFailSafeThreshold)).BeginInit();
            this.SuspendLayout();
            // 
            // tblControls
            // 
            resources.ApplyResources(this.tblControls, "tblControls");
            this.tblControls.Controls.Add(this.numFailSafeThreshold, 1, 1);
            this.tblControls.Controls.Add(this.lblIterationVariable, 0, 2);
            this.tblControls.Controls.Add(this.chkEnableFailSafe, 0, 1);
            this.tblControls.Controls.Add(this.chkCountIterations, 0, 0);
            this.tblControls.Controls.Add(this.txtIterationVariable, 1, 2);
            this.tblControls.Name = "tblControls";
            // 
            // numFailSafeThreshold
            // 
            resources.ApplyResources(this.numFailSafeThreshold, "numFailSafeThreshold");
            this.numFailSafeThreshold.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.numFailSafeThreshold.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numFailSafeThreshold.Name = "numFailSafeThreshold";
            this.numFailSafeThreshold.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numFailSafeThreshold.ValueChanged += new System.EventHandler(this.ChangedEvent);
            // 
            // lblIterationVariable
            // 
            resources.ApplyResources(this.lblIterationVariable, "lblIterationVariable");
            this.lblIterationVariable.Name = "lblIterationVariable";
            // 
            // chkEnableFailSafe
            // 
            this.chkEnableFailSafe.Checked = true;
            this.chkEnableFailSafe.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkEnableFailSafe, "chkEnableFailSafe");
            this.chkEnableFailSafe.Name = "chkEnableFailSafe";
            this.chkEnableFailSafe.UseVisualStyleBackColor = true;
            this.chkEnableFailSafe.CheckedChanged += new System.EventHandler(this.ChangedEvent);
            // 
            // chkCountIterations
            // 
            this.chkCountIterations.Checked = true;
            this.chkCountIterations.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkCountIterations, "chkCountIterations");
            this.chkCountIterations.Name = "chkCountIterations";
            this.chkCountIterations.UseVisualStyleBackColor = true;
            this.chkCountIterations.CheckedChanged += new System.EventHandler(this.ChangedEvent);
            // 
            // txtIterationVariable
            // 
            resources.ApplyResources(this.txtIterationVariable, "txtIterationVariable");
            this.txtIterationVariable.Name = "txtIterationVariable";
            this.txtIterationVariable.TextChanged += new System.EventHandler(this.ChangedEvent);
            // 
            // DoLoopFrontEnd
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tblControls);
            this.Name = "DoLoopFrontEnd";
            this.tblControls.ResumeLayout(false);
            this.tblControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFailSafeThreshold)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
