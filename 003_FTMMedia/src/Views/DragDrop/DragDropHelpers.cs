using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace FTM.Media.Views.DragDrop
{
	/// <summary>
	/// The shell's drag-image helper (CLSID_DragDropHelper) where the system has it; null where it
	/// doesn't, and the drag then runs without the image.
	/// </summary>
	internal static class ShellDragDropHelper
	{
		private static readonly Guid ClsidDragDropHelper = new Guid("4657278A-411B-11D2-839A-00C04FD918D0");

		internal static object Create()
		{
			try
			{
				Type type = Type.GetTypeFromCLSID(ClsidDragDropHelper, false);
				return type == null ? null : Activator.CreateInstance(type);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Starts a drag out of a control with the given formats, showing the bitmap under the cursor
	/// where the shell's drag-image helper is present.
	/// </summary>
	internal static class DragSourceHelper
	{
		internal static DragDropEffects DoDragDrop(Control control, Bitmap dragImage, Point cursorOffset,
			DragDropEffects allowedEffects, params KeyValuePair<string, object>[] formats)
		{
			DataObject data = new DataObject();
			foreach (KeyValuePair<string, object> format in formats)
				data.SetData(format.Key, format.Value);

			if (ShellDragDropHelper.Create() is IDragSourceHelper helper && dragImage != null)
			{
				try
				{
					ShDragImage image = new ShDragImage();
					image.sizeDragImage.cx = dragImage.Width;
					image.sizeDragImage.cy = dragImage.Height;
					image.ptOffset = cursorOffset.ToWin32Point();
					image.hbmpDragImage = dragImage.GetHbitmap();
					image.crColorKey = Color.Magenta.ToArgb();
					helper.InitializeFromBitmap(ref image, data);
				}
				catch (Exception)
				{
				}
			}

			return control.DoDragDrop(data, allowedEffects);
		}
	}

	/// <summary>
	/// Passes a drop target's drag events to the shell's drag-image helper, so the dragged image
	/// follows the cursor over the target; without the helper they do nothing.
	/// </summary>
	internal static class DropTargetHelper
	{
		private static readonly IDropTargetHelper Helper = ShellDragDropHelper.Create() as IDropTargetHelper;

		internal static void DragEnter(Control control, IDataObject data, Point cursorOffset, DragDropEffects effect)
		{
			if (Helper != null && data is System.Runtime.InteropServices.ComTypes.IDataObject)
				Helper.DragEnter(control, data, cursorOffset, effect);
		}

		/// <summary>
		/// The message and the insert text name what the drop will do; only the shell's helper
		/// shows them.
		/// </summary>
		internal static void DragEnter(Control control, IDataObject data, Point cursorOffset, DragDropEffects effect,
			string message, string insert)
		{
			DragEnter(control, data, cursorOffset, effect);
		}

		internal static void DragLeave(Control control)
		{
			Helper?.DragLeave();
		}

		internal static void DragOver(Point cursorOffset, DragDropEffects effect)
		{
			Helper?.DragOver(cursorOffset, effect);
		}

		internal static void Drop(IDataObject data, Point cursorOffset, DragDropEffects effect)
		{
			if (Helper != null && data is System.Runtime.InteropServices.ComTypes.IDataObject)
				Helper.Drop(data, cursorOffset, effect);
		}
	}

	internal static class DragDropExtensions
	{
		internal static Win32Point ToWin32Point(this Point point)
		{
			return new Win32Point { x = point.X, y = point.Y };
		}

		/// <summary>
		/// The data in the format; a stream (data put there by another program) is read as
		/// Unicode text.
		/// </summary>
		internal static object GetDataEx(this IDataObject data, string format)
		{
			if (data == null || !data.GetDataPresent(format))
				return null;
			object value = data.GetData(format);
			if (value is MemoryStream stream)
				return Encoding.Unicode.GetString(stream.ToArray()).TrimEnd('\0');
			return value;
		}
	}
}
