/*
 * Maps a character code to three strings (its decimal index, a text to display and an English
 * description) and shows them in a one-row cell made of a label, a read-only text box and a label.
 * The static GetAsciiData tests the code against ascending upper bounds and hands it to one range
 * helper. GetAsciiData creates the array and fills slot 0; each helper then writes slots 1 and 2.
 * SetupAsciiCode is the instance entry point that copies the three slots into the child controls,
 * and AsciiGrid reuses GetAsciiData to label its 256 cells.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows.Forms;
using Microsoft.VisualBasic;

namespace Controls
{
	/// <summary>
	/// ASCII cell control
	/// Shows the index, the character and a description of an ASCII code.
	/// </summary>
	internal class AsciiCell : UserControl
	{

		#region   "Constructors"

		/// <summary>
		/// Builds the designer layout first, then passes the finished control to
		/// FormUtilities.InitializeUserControl.
		/// </summary>
		public AsciiCell()
		{
			InitializeComponent();

			FormUtilities.InitializeUserControl(this);
		}

		#endregion


		#region   "Public functions and delegates"

		public delegate void AppendCharEventHandler(string iChar);

		/// <summary>
		/// Slot 0 goes to the index label, slot 1 to the read-only text box and slot 2 to the
		/// description label; for example, code 65 shows 65, A and Uppercase A.
		/// </summary>
		public void SetupAsciiCode(int iCode)
		{
			string[] a_Data = GetAsciiData(iCode);

			lblIndex.Text = a_Data[0];
			txtChar.Text = a_Data[1];
			lblInfo.Text = a_Data[2];
		}

		/// <summary>
		/// Returns a new three-slot array: index 0 holds the code in decimal, 1 the text to display
		/// and 2 a description. The range checks run in ascending order, so each test needs only an
		/// upper bound because lower codes have already returned; any code above 127 falls through
		/// to the extended handler.
		/// </summary>
		public static string[] GetAsciiData(int iIndex)
		{
			const int INDEXER = 0;

			var a_AsciiData = new string[3];
			// A negative code returns the array as created, so all three slots stay null.
			if ((iIndex < 0))
				return a_AsciiData;
			// Slot 0 is written here for every non-negative code, so the range helpers only fill
			// slots 1 and 2.
			a_AsciiData[INDEXER] = Convert.ToString(iIndex);

			if ((iIndex <= 31))
			{
				SetupCharCode_0_31(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 47))
			{
				SetupCharCode_32_47(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 57))
			{
				SetupCharCode_48_57(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 64))
			{
				SetupCharCode_58_64(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 90))
			{
				SetupCharCode_65_90(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 96))
			{
				SetupCharCode_91_96(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 122))
			{
				SetupCharCode_97_122(iIndex, a_AsciiData);
				return a_AsciiData;
			}
			if ((iIndex <= 127))
			{
				SetupCharCode_123_127(iIndex, a_AsciiData);
				return a_AsciiData;
			}

			// Codes from 128 upward, with no upper limit checked here, share one generic
			// description.
			SetupCharCode_Other(iIndex, a_AsciiData);
			return a_AsciiData;
		}

		/// <summary>
		/// Control codes have no printable glyph, so slot 1 gets the usual abbreviation such as NUL
		/// or ESC instead of the character itself. AsciiGrid shows these abbreviations as cell
		/// text, and its SelectByChar matches against them.
		/// </summary>
		private static void SetupCharCode_0_31(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			// Every case assigns both slots. A code outside 0 to 31 would match no case and leave
			// them null, but GetAsciiData only sends codes in this range.
			switch (iCode)
			{
				case 0:
					iSlot[TEXT] = "NUL";
					iSlot[INFO] = "Null character";
					break;
				case 1:
					iSlot[TEXT] = "SOH";
					iSlot[INFO] = "Start of header";
					break;
				case 2:
					iSlot[TEXT] = "STX";
					iSlot[INFO] = "Start of text";
					break;
				case 3:
					iSlot[TEXT] = "ETX";
					iSlot[INFO] = "End of text";
					break;
				case 4:
					iSlot[TEXT] = "EOT";
					iSlot[INFO] = "End of transmission";
					break;
				case 5:
					iSlot[TEXT] = "ENQ";
					iSlot[INFO] = "Enquiry";
					break;
				case 6:
					iSlot[TEXT] = "ACK";
					iSlot[INFO] = "Acknowledge";
					break;
				case 7:
					iSlot[TEXT] = "BEL";
					iSlot[INFO] = "Bell";
					break;
				case 8:
					iSlot[TEXT] = "BS";
					iSlot[INFO] = "Backspace";
					break;
				case 9:
					iSlot[TEXT] = "TAB";
					iSlot[INFO] = "Horizontal tab";
					break;
				case 10:
					iSlot[TEXT] = "LF";
					iSlot[INFO] = "Line feed, new line";
					break;
				case 11:
					iSlot[TEXT] = "VT";
					iSlot[INFO] = "Vertical tab";
					break;
				case 12:
					iSlot[TEXT] = "FF";
					iSlot[INFO] = "Form feed, new page";
					break;
				case 13:
					iSlot[TEXT] = "CR";
					iSlot[INFO] = "Carriage return";
					break;
				case 14:
					iSlot[TEXT] = "SO";
					iSlot[INFO] = "Shift out";
					break;
				case 15:
					iSlot[TEXT] = "SI";
					iSlot[INFO] = "Shift in";
					break;
				case 16:
					iSlot[TEXT] = "DLE";
					iSlot[INFO] = "Data link escape";
					break;
				case 17:
					iSlot[TEXT] = "DC1";
					iSlot[INFO] = "Device control 1";
					break;
				case 18:
					iSlot[TEXT] = "DC2";
					iSlot[INFO] = "Device control 2";
					break;
				case 19:
					iSlot[TEXT] = "DC3";
					iSlot[INFO] = "Device control 3";
					break;
				case 20:
					iSlot[TEXT] = "DC4";
					iSlot[INFO] = "Device control 4";
					break;
				case 21:
					iSlot[TEXT] = "NAK";
					iSlot[INFO] = "Negative acknowledge";
					break;
				case 22:
					iSlot[TEXT] = "SYN";
					iSlot[INFO] = "Synchronous idle";
					break;
				case 23:
					iSlot[TEXT] = "ETB";
					iSlot[INFO] = "End of transmission block";
					break;
				case 24:
					iSlot[TEXT] = "CAN";
					iSlot[INFO] = "Cancel";
					break;
				case 25:
					iSlot[TEXT] = "EM";
					iSlot[INFO] = "End of medium";
					break;
				case 26:
					iSlot[TEXT] = "SUB";
					iSlot[INFO] = "Substitute";
					break;
				case 27:
					iSlot[TEXT] = "ESC";
					iSlot[INFO] = "Escape";
					break;
				case 28:
					iSlot[TEXT] = "FS";
					iSlot[INFO] = "File separator";
					break;
				case 29:
					iSlot[TEXT] = "GS";
					iSlot[INFO] = "Group separator";
					break;
				case 30:
					iSlot[TEXT] = "RS";
					iSlot[INFO] = "Record separator";
					break;
				case 31:
					iSlot[TEXT] = "US";
					iSlot[INFO] = "Unit separator";
					break;
			}
			return;
		}

		/// <summary>
		/// Code 32 is stored as a literal blank, so the text box shows nothing visible and only the
		/// description identifies it.
		/// </summary>
		private static void SetupCharCode_32_47(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			switch (iCode)
			{
				case 32:
					iSlot[TEXT] = " ";
					iSlot[INFO] = "Space";
					break;
				case 33:
					iSlot[TEXT] = "!";
					iSlot[INFO] = "Exclamation mark (Bang)";
					break;
				case 34:
					// The double quote is produced from its code with Strings.Chr instead of being
					// written as a literal; for 34 this gives a one-character string holding the
					// quote.
					iSlot[TEXT] = Strings.Chr(iCode).ToString();
					iSlot[INFO] = "Double quote";
					break;
				case 35:
					iSlot[TEXT] = "#";
					iSlot[INFO] = "Number sign (Hash)";
					break;
				case 36:
					iSlot[TEXT] = "$";
					iSlot[INFO] = "Dollar sign";
					break;
				case 37:
					iSlot[TEXT] = "%";
					iSlot[INFO] = "Percent character";
					break;
				case 38:
					iSlot[TEXT] = "&";
					iSlot[INFO] = "Ampersand character";
					break;
				case 39:
					iSlot[TEXT] = "'";
					iSlot[INFO] = "Single quote (Apostrophe)";
					break;
				case 40:
					iSlot[TEXT] = "(";
					iSlot[INFO] = "Opening parenthesis";
					break;
				case 41:
					iSlot[TEXT] = ")";
					iSlot[INFO] = "Closing parenthesis";
					break;
				case 42:
					iSlot[TEXT] = "*";
					iSlot[INFO] = "Asterisk";
					break;
				case 43:
					iSlot[TEXT] = "+";
					iSlot[INFO] = "Plus sign";
					break;
				case 44:
					iSlot[TEXT] = ",";
					iSlot[INFO] = "Comma";
					break;
				case 45:
					iSlot[TEXT] = "-";
					iSlot[INFO] = "Minus sign (Dash, Hyphen)";
					break;
				case 46:
					iSlot[TEXT] = ".";
					iSlot[INFO] = "Period, Dot, Point";
					break;
				case 47:
					iSlot[TEXT] = "/";
					iSlot[INFO] = "Forward slash";
					break;
			}
			return;
		}

		private static void SetupCharCode_48_57(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			switch (iCode)
			{
				case 48:
					iSlot[TEXT] = "0";
					iSlot[INFO] = "Number zero, Nought";
					break;
				case 49:
					iSlot[TEXT] = "1";
					iSlot[INFO] = "Number one";
					break;
				case 50:
					iSlot[TEXT] = "2";
					iSlot[INFO] = "Number two";
					break;
				case 51:
					iSlot[TEXT] = "3";
					iSlot[INFO] = "Number three";
					break;
				case 52:
					iSlot[TEXT] = "4";
					iSlot[INFO] = "Number four";
					break;
				case 53:
					iSlot[TEXT] = "5";
					iSlot[INFO] = "Number five";
					break;
				case 54:
					iSlot[TEXT] = "6";
					iSlot[INFO] = "Number six";
					break;
				case 55:
					iSlot[TEXT] = "7";
					iSlot[INFO] = "Number seven";
					break;
				case 56:
					iSlot[TEXT] = "8";
					iSlot[INFO] = "Number eight";
					break;
				case 57:
					iSlot[TEXT] = "9";
					iSlot[INFO] = "Number nine";
					break;
			}
			return;
		}

		private static void SetupCharCode_58_64(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			switch (iCode)
			{
				case 58:
					iSlot[TEXT] = ":";
					iSlot[INFO] = "Colon";
					break;
				case 59:
					iSlot[TEXT] = ";";
					iSlot[INFO] = "Semi-colon";
					break;
				case 60:
					iSlot[TEXT] = "<";
					iSlot[INFO] = "Less than";
					break;
				case 61:
					iSlot[TEXT] = "=";
					iSlot[INFO] = "Equal sign";
					break;
				case 62:
					iSlot[TEXT] = ">";
					iSlot[INFO] = "Greater than";
					break;
				case 63:
					iSlot[TEXT] = "?";
					iSlot[INFO] = "Question mark";
					break;
				case 64:
					iSlot[TEXT] = "@";
					iSlot[INFO] = "At symbol";
					break;
			}
			return;
		}

		/// <summary>
		/// Letters map directly: the text is the character itself and the description prefixes it,
		/// so 65 gives A and Uppercase A.
		/// </summary>
		private static void SetupCharCode_65_90(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			iSlot[TEXT] = Strings.Chr(iCode).ToString();
			iSlot[INFO] = "Uppercase " + Strings.Chr(iCode).ToString();
		}

		private static void SetupCharCode_91_96(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			switch (iCode)
			{
				case 91:
					iSlot[TEXT] = "[";
					iSlot[INFO] = "Opening bracket";
					break;
				case 92:
					// A verbatim string, so the single backslash is the whole text.
					iSlot[TEXT] = @"\";
					iSlot[INFO] = "Backward slash (Backslash)";
					break;
				case 93:
					iSlot[TEXT] = "]";
					iSlot[INFO] = "Closing bracket";
					break;
				case 94:
					iSlot[TEXT] = "^";
					iSlot[INFO] = "Caret symbol (Cirumflex, Power sign)";
					break;
				case 95:
					iSlot[TEXT] = "_";
					iSlot[INFO] = "Underscore";
					break;
				case 96:
					iSlot[TEXT] = "`";
					iSlot[INFO] = "Grave accent";
					break;
			}
			return;
		}

		/// <summary>
		/// The description shows the letter in uppercase through ToUpperInvariant, so 97 gives the
		/// text a and the description Lowercase A.
		/// </summary>
		private static void SetupCharCode_97_122(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			iSlot[TEXT] = Strings.Chr(iCode).ToString();
			iSlot[INFO] = "Lowercase " + string.Format("{0}", Strings.Chr(iCode)).ToUpperInvariant();
		}

		private static void SetupCharCode_123_127(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			switch (iCode)
			{
				case 123:
					iSlot[TEXT] = "{";
					iSlot[INFO] = "Opening brace";
					break;
				case 124:
					iSlot[TEXT] = "|";
					iSlot[INFO] = "Vertical bar";
					break;
				case 125:
					iSlot[TEXT] = "}";
					iSlot[INFO] = "Closing brace";
					break;
				case 126:
					iSlot[TEXT] = "~";
					iSlot[INFO] = "Tilde";
					break;
				// Code 127 is not printable, so like the control codes it shows its abbreviation.
				case 127:
					iSlot[TEXT] = "DEL";
					iSlot[INFO] = "Delete";
					break;
			}
		}

		/// <summary>
		/// For codes 128 to 255, the character Strings.Chr returns depends on the code page in
		/// effect, so the glyph shown can differ between machines. The description is the same for
		/// every code that reaches this method.
		/// </summary>
		private static void SetupCharCode_Other(int iCode, string[] iSlot)
		{
			const int TEXT = 1;
			const int INFO = 2;

			iSlot[TEXT] = Strings.Chr(iCode).ToString();
			iSlot[INFO] = "Extended ASCII character";
		}

		#endregion


		#region "Component Designer generated code"

		/// <summary>
		/// Required by the Windows Form Designer
		/// </summary>
		private IContainer components;

		/// <summary>
		/// SetupAsciiCode writes to these child controls; the index label, text box and info label
		/// sit in columns 0, 1 and 2 of the single-row table.
		/// </summary>
		internal TableLayoutPanel tblASCIIData;
		internal Label lblIndex;
		internal TextBox txtChar;
		internal Label lblInfo;

		/// <summary>
		/// Disposes the designer container when one exists, then lets the base class dispose the
		/// control and its children.
		/// </summary>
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AsciiCell));
			this.tblASCIIData = new TableLayoutPanel();
			this.lblIndex = new Label();
			this.txtChar = new TextBox();
			this.lblInfo = new Label();
			this.tblASCIIData.SuspendLayout();
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this, "$this");
			// 
			// tblASCIIData
			// 
			this.tblASCIIData.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
			this.tblASCIIData.ColumnCount = 3;
			this.tblASCIIData.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 35f));
			this.tblASCIIData.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
			this.tblASCIIData.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.tblASCIIData.Controls.Add(this.lblIndex, 0, 0);
			this.tblASCIIData.Controls.Add(this.txtChar, 1, 0);
			this.tblASCIIData.Controls.Add(this.lblInfo, 2, 0);
			this.tblASCIIData.Dock = DockStyle.Fill;
			this.tblASCIIData.Location = new Point(0, 0);
			this.tblASCIIData.Margin = new Padding(0);
			this.tblASCIIData.Name = "tblASCIIData";
			this.tblASCIIData.RowCount = 1;
			this.tblASCIIData.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tblASCIIData.Size = new Size(475, 46);
			this.tblASCIIData.TabIndex = 1;
			// 
			// lblIndex
			// 
			this.lblIndex.BackColor = SystemColors.Control;
			this.lblIndex.Dock = DockStyle.Fill;
			this.lblIndex.Location = new Point(5, 2);
			this.lblIndex.Name = "lblIndex";
			this.lblIndex.Size = new Size(29, 42);
			this.lblIndex.TabIndex = 1;
			this.lblIndex.Text = "255";
			this.lblIndex.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// txtChar
			// 
			this.txtChar.Anchor = AnchorStyles.None;
			this.txtChar.BackColor = SystemColors.Control;
			this.txtChar.BorderStyle = BorderStyle.None;
			this.txtChar.Location = new Point(42, 6);
			this.txtChar.Name = "txtChar";
			this.txtChar.ReadOnly = true;
			this.txtChar.Size = new Size(74, 34);
			this.txtChar.TabIndex = 2;
			this.txtChar.Text = "W";
			this.txtChar.TextAlign = HorizontalAlignment.Center;
			// 
			// lblInfo
			// 
			this.lblInfo.Dock = DockStyle.Fill;
			this.lblInfo.Location = new Point(124, 2);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(346, 42);
			this.lblInfo.TabIndex = 3;
			this.lblInfo.Text = "Description";
			this.lblInfo.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// AsciiCell
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tblASCIIData);
			this.Name = "AsciiCell";
			this.Size = new Size(475, 46);
			this.tblASCIIData.ResumeLayout(false);
			this.tblASCIIData.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
