using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows.Forms;
using Rhino;

namespace Controls
{
	/// <summary>
	/// Provide a dropdown control for assigning a checkbox to an enum.
	/// </summary>
	internal class EnumControlDropdown : UserControl
	{

		public EnumControlDropdown()
		{
			InitializeComponent();

			FormUtilities.InitializeUserControl(this);
		}

		/// <summary>
		/// Build a control based on a C# enum
		/// </summary>
		/// <param name="Enumeration"></param>
		public void SetupEnum(Type Enumeration, bool iAllowMixedSelection, int iValueTag)
		{

			// Enumeration must be an enum type whose values fit in an int. Enum.GetNames rejects
			// other types, and Convert.ToInt32 overflows on larger values.
			m_Enum = Enumeration;
			m_Tag = iValueTag;

			// Get the list of enumerated items
			string[] sEnumArray = Enum.GetNames(m_Enum);

			// Add all the check boxes in
			for ( int i = sEnumArray.GetUpperBound(0); i >= 0; i-- )
			{
				var cb = new CheckBox();
				cb.Text = sEnumArray[i];
				cb.Dock = DockStyle.Top;
				cb.Height = 22;
				cb.Tag = Convert.ToInt32(Enum.Parse(m_Enum, sEnumArray[i]));
				cb.AutoSize = true;
				Controls.Add(cb);
				cb.CheckedChanged += CheckBox_CheckedChanged;
			}

			BackColor = SystemColors.Control;
			// Controls[0] is the first box added, which top docking lays out lowest, so its Bottom
			// gives the list height. An enum with no members has no Controls[0].
			Height = Controls[0].Bottom + Padding.Top + Padding.Bottom;

			// Setup the flags
			ParseEnumBitFlags();
		}

		protected void ParseEnumBitFlags()
		{
			// Setup the flags
			foreach (Control obj in Controls)
			{
				var ctl = obj as CheckBox;
				if ((ctl == null))
					continue;
				// With m_Tag 5, the boxes worth 1, 4 and 5 are checked, while 2 and 3 are not,
				// because every bit of a box's value must be set.
				int Val = Convert.ToInt32(ctl.Tag);
				// A 0 value fails the BitAnd, so we need to have a seperate case.
				// If the bitand is true, then we show as checked.
				if (Val == 0)
					ctl.Checked = m_Tag == Val;
				else
					ctl.Checked = (Val & m_Tag) == Val;
			}
		}



		#region "Private fields"

		private Type m_Enum;
		private int m_Tag;

		#endregion

		#region "Public properties"

	    public int ValueTag
		{
			get { return m_Tag; }
		}

		#endregion


		#region "Event handlers"

		
		private static bool m_HandleCheckedChanged = true;
		
		private void CheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_HandleCheckedChanged)
				return;
			// Setting Checked inside ParseEnumBitFlags raises this event again, and this flag
			// turns those nested calls into no-ops.
			m_HandleCheckedChanged = false;

			var ctl = (CheckBox) sender;

			if (ctl.Checked)
			{
				if ((int)ctl.Tag == 0)
				{
					// Checking the zero-valued box clears every other flag.
					m_Tag = 0;
				}
				else
				{
					m_Tag = m_Tag | (int) ctl.Tag;
				}
			}
			else
			{
				// Unchecking removes every bit of that value, so unchecking a box worth 3 also
				// clears 1 and 2.
				m_Tag = (m_Tag & (~ (int) ctl.Tag));
			}

			ParseEnumBitFlags();

			m_HandleCheckedChanged = true;			
		}

		#endregion

		#region "Component Designer generated code"

		/// <summary>
		/// Required by the Windows Form Designer
		/// </summary>
		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// NOTE: The following procedure is required by the Windows Form Designer.
		/// </summary>
		/// <remarks>
		/// Do not modify it using the code editor. You can modify it using the Windows Form Designer.
		/// </remarks>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (EnumControlDropdown));
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "EnumControlDropdown";
			this.Padding = new Padding(1);
			this.Size = new System.Drawing.Size(133, 57);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
