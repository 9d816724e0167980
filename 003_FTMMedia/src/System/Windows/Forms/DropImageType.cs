using System.Security.Permissions;
using System.Windows.Forms;

using System.Diagnostics.CodeAnalysis;

namespace System.Windows.Forms
{
	public enum DropImageType
	{
		Invalid = -1,
		/// <summary>
		/// None, Copy, Move and Link keep their DragDropEffects numbers, so those effects cast
		/// straight across.
		/// </summary>
		None = DragDropEffects.None,
		Copy = DragDropEffects.Copy,
		Move = DragDropEffects.Move,
		Link = DragDropEffects.Link,
		Label = 6,
		Warning = 7,
	}
}
