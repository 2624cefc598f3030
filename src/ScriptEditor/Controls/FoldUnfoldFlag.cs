/*
 * Three explicit values that select fold, unfold or toggle behaviour.
 */
using System.Windows.Forms;

using Rhino;

namespace ScriptEditor.Controls
{
	internal enum FoldUnfoldFlag
	{
		Fold = 0,
		Unfold = 1,
		Toggle = 2
	}
}
