/*
 * Edit panel for a NestedArrayLoopSnippet, where three text boxes and two check boxes mirror the
 * snippet's array name, two iteration variables and two flags. LoadSnippet pulls the snippet's
 * values into the controls. Every later control change refreshes the enabled state and highlights,
 * then pushes all values back into the snippet and raises its source-changed notification.
 */
using Syntax.Snippets;
using System;
using System.Windows.Forms;

namespace ScriptEditor.Controls
{
	internal class NestedArrayFrontEnd : BaseSnippetControl
	{
		private System.ComponentModel.IContainer components;
		private CheckBox chkFullIteration;
		private TextBox txtArrayVariable;
		private Label lblArrayVariable;
		private Label lblIterationA;
		private Label lblIterationB;
		private TextBox txtVariableA;
		private TextBox txtVariableB;
		private CheckBox chkPreventSimilar;
		private TableLayoutPanel tblControls;
		protected NestedArrayLoopSnippet m_Snippet = new NestedArrayLoopSnippet();

		public NestedArrayFrontEnd()
		{
			InitializeComponent();
			RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
		}

		public override void TransposeBackEndData()
		{
			try
			{
				NestedArrayLoopSnippet snippet = m_Snippet;
				// Each control assignment below fires ChangedEvent. With the field cleared,
				// TransposeFrontEndData fails there and its exception is caught, so half-filled
				// controls are not written back over the snippet.
				m_Snippet = null;

				chkFullIteration.Checked = snippet.m_FullIteration;
				chkPreventSimilar.Checked = snippet.m_PreventSimilar;
				txtArrayVariable.Text = snippet.m_ArrayName;
				txtVariableA.Text = snippet.m_IterationVariableA;
				txtVariableB.Text = snippet.m_IterationVariableB;

				m_Snippet = snippet;
			}
			catch (Exception)
			{
			}
		}

		public override void TransposeFrontEndData()
		{
			try
			{
				m_Snippet.m_FullIteration = chkFullIteration.Checked;
				m_Snippet.m_PreventSimilar = chkPreventSimilar.Checked;
				m_Snippet.m_ArrayName = txtArrayVariable.Text;
				m_Snippet.m_IterationVariableA = txtVariableA.Text;
				m_Snippet.m_IterationVariableB = txtVariableB.Text;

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
				//Matching diagonal iteration makes for less sense programming-wise
				chkPreventSimilar.Enabled = chkFullIteration.Checked;

				//Highlight problem controls
				#region Highlights
				{
					HighlightControl(txtArrayVariable);
					HighlightControl(txtVariableA);
					HighlightControl(txtVariableB);
				}
				#endregion

			}
			catch (Exception)
			{
			}
		}

		public void LoadSnippet(NestedArrayLoopSnippet iSnippet)
		{
			m_Snippet = iSnippet;
			TransposeBackEndData();
			UpdateUI();
		}

		#region EVENTS
		/// <summary>
		/// Runs for every text and check change. UpdateUI comes first so the prevent-similar box is
		/// enabled or disabled before the values are copied into the snippet.
		/// </summary>
		private void ChangedEvent(object sender, EventArgs e)
		{
			UpdateUI();
			TransposeFrontEndData();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestedArrayFrontEnd));
			this.tblControls = new System.Windows.Forms.TableLayoutPanel();
			this.chkPreventSimilar = new System.Windows.Forms.CheckBox();
			this.txtVariableB = new System.Windows.Forms.TextBox();
			this.txtVariableA = new System.Windows.Forms.TextBox();
			this.lblIterationB = new System.Windows.Forms.Label();
			this.lblIterationA = new System.Windows.Forms.Label();
			this.lblArrayVariable = new System.Windows.Forms.Label();
			this.txtArrayVariable = new System.Windows.Forms.TextBox();
			this.chkFullIteration = new System.Windows.Forms.CheckBox();
			this.tblControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblControls
			// 
			resources.ApplyResources(this.tblControls, "tblControls");
			this.tblControls.Controls.Add(this.chkPreventSimilar, 0, 4);
			this.tblControls.Controls.Add(this.txtVariableB, 1, 2);
			this.tblControls.Controls.Add(this.txtVariableA, 1, 1);
			this.tblControls.Controls.Add(this.lblIterationB, 0, 2);
			this.tblControls.Controls.Add(this.lblIterationA, 0, 1);
			this.tblControls.Controls.Add(this.lblArrayVariable, 0, 0);
			this.tblControls.Controls.Add(this.txtArrayVariable, 1, 0);
			this.tblControls.Controls.Add(this.chkFullIteration, 0, 3);
			this.tblControls.Name = "tblControls";
			// 
			// chkPreventSimilar
			// 
			resources.ApplyResources(this.chkPreventSimilar, "chkPreventSimilar");
			this.chkPreventSimilar.Name = "chkPreventSimilar";
			this.chkPreventSimilar.UseVisualStyleBackColor = true;
			this.chkPreventSimilar.CheckedChanged += new System.EventHandler(this.ChangedEvent);
			// 
			// txtVariableB
			// 
			resources.ApplyResources(this.txtVariableB, "txtVariableB");
			this.txtVariableB.Name = "txtVariableB";
			this.txtVariableB.TextChanged += new System.EventHandler(this.ChangedEvent);
			// 
			// txtVariableA
			// 
			resources.ApplyResources(this.txtVariableA, "txtVariableA");
			this.txtVariableA.Name = "txtVariableA";
			this.txtVariableA.TextChanged += new System.EventHandler(this.ChangedEvent);
			// 
			// lblIterationB
			// 
			resources.ApplyResources(this.lblIterationB, "lblIterationB");
			this.lblIterationB.Name = "lblIterationB";
			// 
			// lblIterationA
			// 
			resources.ApplyResources(this.lblIterationA, "lblIterationA");
			this.lblIterationA.Name = "lblIterationA";
			// 
			// lblArrayVariable
			// 
			resources.ApplyResources(this.lblArrayVariable, "lblArrayVariable");
			this.lblArrayVariable.Name = "lblArrayVariable";
			// 
			// txtArrayVariable
			// 
			resources.ApplyResources(this.txtArrayVariable, "txtArrayVariable");
			this.txtArrayVariable.Name = "txtArrayVariable";
			this.txtArrayVariable.TextChanged += new System.EventHandler(this.ChangedEvent);
			// 
			// chkFullIteration
			// 
			resources.ApplyResources(this.chkFullIteration, "chkFullIteration");
			this.chkFullIteration.Name = "chkFullIteration";
			this.chkFullIteration.UseVisualStyleBackColor = true;
			this.chkFullIteration.CheckedChanged += new System.EventHandler(this.ChangedEvent);
			// 
			// NestedArrayFrontEnd
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tblControls);
			this.Name = "NestedArrayFrontEnd";
			this.tblControls.ResumeLayout(false);
			this.tblControls.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
