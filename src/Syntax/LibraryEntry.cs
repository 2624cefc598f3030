using System.Windows.Forms;

namespace Syntax
{
	/// <summary>
	/// Library entries of the underlying type.
	/// </summary>
	public enum LibraryEntry
	{
		/// <summary>
		/// Empty is 0, so this is the value an uninitialised LibraryEntry field holds.
		/// </summary>
		Empty = 0,
		MethodSet = 1,
		NameSpace = 2,
		Method = 3,
		Search = 4
	};
}
