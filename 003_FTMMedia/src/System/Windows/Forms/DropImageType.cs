/*
 * Drop image kinds; four reuse DragDropEffects numbers, so casts keep meaning.
 */
using System.Security.Permissions;
using System.Windows.Forms;

using System.Diagnostics.CodeAnalysis;

namespace System.Windows.Forms
{
	public enum DropImageType
	{
		Invalid = -1,
		None = (int)DragDropEffects.None,
		Copy = (int)DragDropEffects.Copy,
		Move = (int)DragDropEffects.Move,
		Link = (int)DragDropEffects.Link,
		/// <summary>
		/// 6 and 7 avoid 0, 1, 2 and 4.
		/// </summary>
		Label = 6,
		Warning = 7,
	}
}
