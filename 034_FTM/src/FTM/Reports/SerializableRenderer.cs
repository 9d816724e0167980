/*
 * Recorded drawing commands that are replayed later on an IPrimitivesRenderer. Each command
 * captures its text, image or line parameters when constructed and forwards them unchanged when
 * Render is called.
 */
using System.Windows;
using System.Windows.Media;
using FTM.Shared.PersonFormatUtilities;
using FTM.BaseWPF;
using System.Collections.Concurrent;
using FTM.Reports.Interfaces;

namespace FTM.Reports
{
	internal abstract class SerializableRenderCommand
	{
		/// <summary>
		/// Of the commands here, only the image command uses isMainObject.
		/// </summary>
		internal abstract void Render(IPrimitivesRenderer renderer, bool isMainObject);
	}

	internal class SerializableRenderText : SerializableRenderCommand
	{
		internal SerializableRenderText(string text, Rect frame, TextAttributes attrs, FormatExtras extras)
		{
			_text = text;
			_frame = frame;
			_attrs = attrs;
			_extras = extras;
		}

		internal override void Render(IPrimitivesRenderer renderer, bool isMainObject)
		{
			RenderWithText(renderer, _text);		
		}

		/// <summary>
		/// Draws a given string with the stored attributes and frame; Render passes the stored
		/// text.
		/// </summary>
		internal void RenderWithText(IPrimitivesRenderer renderer, string str)
		{ renderer.DrawText(str, _attrs, _extras, _frame); }

		private readonly string _text;
		private readonly Rect _frame;
		private readonly TextAttributes _attrs;
		private readonly FormatExtras _extras;
	}
		
	internal class SerializableRenderImage : SerializableRenderCommand
	{
		internal SerializableRenderImage(ImageSource src, Rect frame)
		{
			_src = src;
			_frame = frame;
		}

		internal override void Render(IPrimitivesRenderer renderer, bool isMainObject)
		{
			renderer.DrawImage(_src, _frame, isMainObject);
		}

		private readonly ImageSource _src;
		private readonly Rect _frame;
	}

	internal class SerializableStrokeLine : SerializableRenderCommand
	{
		internal SerializableStrokeLine(Point x, Point y, Pen pen)
		{
			_x = x;
			_y = y;
			// The pen is cloned and frozen, so later changes to the caller's pen do not affect the
			// command, and the frozen copy can be used from other threads.
			_pen = pen?.Clone();
			_pen?.Freeze();
		}

		internal override void Render(IPrimitivesRenderer renderer, bool isMainObject)
		{
			renderer.DrawLine(_pen, _x, _y);
		}

		private readonly Point _x, _y;
		private readonly Pen _pen;
	}
}
