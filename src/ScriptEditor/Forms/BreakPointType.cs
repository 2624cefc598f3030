using System.Windows.Forms;

using Rhino;

namespace ScriptEditor.Forms
{
	/// <summary>
	/// enumeration outlining types of breakpoints
	/// </summary>
	internal enum BreakPointType
	{
		/// <summary>
		/// None means the line has no breakpoint of either kind.
		/// </summary>
		None = 0,
		CustomBreakPoint = 1,
		AutoExecPoint = 2
	}
}
