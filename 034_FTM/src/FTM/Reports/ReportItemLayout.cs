/*
 * Walks an arranged WPF element tree and turns each visible element into drawing commands on a
 * SerializableRenderer, expressed in the root's coordinates. ParseLayout measures and arranges the
 * root, passes its sizes to the renderer, then scans the visual tree depth first. While each
 * element is handled, its transform to the root sits on a stack, and the Add* helpers map local
 * rectangles through CurrentTransform. Text is emitted one line segment at a time, with separator
 * positions recorded between lines. Images report their vertical span through
 * AddNonSplittableRange, and borders and lines become fill and stroke commands.
 */
using FTM.BaseWPF;
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System;
using FTM.Shared.Controls;

namespace FTM.Reports
{
	/// <summary>
	/// An instance lives for a single ParseLayout call; the static attached properties let
	/// templates mark elements before that call.
	/// </summary>
	public class ReportItemLayout
	{
		#region Properties
		/// <summary>
		/// When true on a TextBlock, the top of every line after the first is sent to AddSeparator;
		/// defaults to false.
		/// </summary>
		private static readonly DependencyProperty CanBeSplitProperty = DependencyProperty.RegisterAttached("CanBeSplit", typeof(bool), typeof(ReportItemLayout), new PropertyMetadata(((bool)(false))));

		public static bool GetCanBeSplit(TextBlock obj)
		{ return (bool)obj.GetValue(CanBeSplitProperty); }

		public static void SetCanBeSplit(TextBlock obj, bool value)
		{ obj.SetValue(CanBeSplitProperty, (object)value); }
		/// <summary>
		/// When true, ScanElementHierarchy skips the element together with its whole subtree.
		/// </summary>
		private static readonly DependencyProperty IsIgnoredProperty = DependencyProperty.RegisterAttached("IsIgnored", typeof(bool), typeof(ReportItemLayout), new PropertyMetadata(((bool)(false))));

		public static bool GetIsIgnored(FrameworkElement obj)
		{ return (bool)obj.GetValue(IsIgnoredProperty); }

		public static void SetIsIgnored(FrameworkElement obj, bool value)
		{ obj.SetValue(IsIgnoredProperty, (object)value); }
		/// <summary>
		/// Any value other than None makes the element go to AddContainer as a whole instead of
		/// being drawn as primitives; its children are still scanned.
		/// </summary>
		private static readonly DependencyProperty ContainerTypeProperty = DependencyProperty.RegisterAttached("ContainerType", typeof(ContainerType), typeof(ReportItemLayout), new PropertyMetadata((object)ContainerType.None));

		public static ContainerType GetContainerType(FrameworkElement obj)
		{ return (ContainerType)obj.GetValue(ContainerTypeProperty); }

		public static void SetContainerType(FrameworkElement obj, ContainerType value)
		{ obj.SetValue(ContainerTypeProperty, (object)value); }
		//-------------------------------------------------------------------------------------
	
		protected GeneralTransform CurrentTransform => _transforms.Peek();
		#endregion

		#region Interface
		/// <summary>
		/// A height of 100000 leaves the height practically unbounded, so the element lays out at
		/// its natural height for the given width.
		/// </summary>
		public static void ParseLayout(double contentWidth, FrameworkElement root, SerializableRenderer renderer)
		{ ParseLayout(new Size(contentWidth, 100000d), root, renderer); }

		public static void ParseLayout(Size sz, FrameworkElement root, SerializableRenderer renderer)
		{
			// WPF requires Measure before Arrange, and RenderSize and DesiredSize, read below,
			// come from these two passes.
			root.Measure(sz);
			var layoutRect = new Rect(sz);
			root.Arrange(layoutRect);

			//one more time, after so small MaxHeight and MaxWidth
			root.UpdateLayout();

			// The sizes are handed over before any primitive is added to the renderer.
			renderer.SetSizes(root.RenderSize, root.DesiredSize);
			var reportLayout = new ReportItemLayout(renderer);
			// The root is both the element and the ancestor, so every pushed transform maps into
			// the root's space and the root's own transform is the identity.
			reportLayout.ScanElementHierarchy(root, root);
			// Runs only after the whole tree is scanned, so every AddSeparator and
			// AddNonSplittableRange call has already been made.
			renderer.AnalyzeSeparators();
		}

		protected ReportItemLayout(SerializableRenderer renderer)
		{
			_renderer = renderer;
			_transforms = new Stack<GeneralTransform>();
			_transforms.Push(Transform.Identity);
		}
		//-------------------------------------------------------------------------------------

		private SerializableRenderer _renderer;
		private Stack<GeneralTransform> _transforms;
		//-------------------------------------------------------------------------------------

		private bool BrushIsNotEmpty(Brush br)
		{
			if (br == null)
				return false;

			if (br == Brushes.Transparent)
				return false;

			var solidBrush = br as SolidColorBrush;
			if (solidBrush != null)
			{
				if (solidBrush.Color.A == 0)
					return false;
			}

			var imageBrush = br as ImageBrush;
			if (imageBrush != null)
			{
				if (imageBrush.ImageSource == null)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Pre-order traversal: a parent's commands are added before its children's, so child
		/// content is drawn over parent backgrounds. Hidden or collapsed elements prune their whole
		/// subtree.
		/// </summary>
		private void ScanElementHierarchy(FrameworkElement element, FrameworkElement root)
		{
			if (element.Visibility != Visibility.Visible)
				return;

			if (GetIsIgnored(element))
				return;

			AddLayoutFromElement(element, root);

			int count = VisualTreeHelper.GetChildrenCount(element);
			for (int i = 0; i < count; i++)
			{
				var child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
				ScanElementHierarchy(child, root);
			}
		}

		/// <summary>
		/// The first matching case wins, in this order: container, custom renderer, TextBlock,
		/// Border, Image, Line. Panels and presenters draw nothing themselves because their
		/// children are reached by the recursion.
		/// </summary>
		private void AddLayoutFromElement(FrameworkElement child, FrameworkElement root)
		{
			// Pushed before the try, so the single Pop at the end always matches it. An exception
			// while drawing is swallowed by the empty catch, and the scan continues with the
			// element's children and siblings.
			_transforms.Push(child.TransformToAncestor(root));
			try
			{
				var containerType = GetContainerType(child);
				if (containerType != ContainerType.None)
				{
					_renderer.AddContainer(child, CurrentTransform);
				}
				else
				{
					var customRenderer = child as IReportItemCustomRenderer;
					if (customRenderer != null)
					{
						customRenderer.RenderLayout(_renderer, CurrentTransform);
					}
					else
					{
						var tb = child as TextBlock;
						if (tb != null)
						{
							AddTextBlock(tb, (containerType != ContainerType.None));
						}
						else
						{
							var brd = child as Border;
							if (brd != null)
							{
								AddBorder(brd);
							}
							else
							{
								var img = child as Image;
								if (img != null)
								{
									AddImage(img);
								}
								else
								{
									var ln = child as Line;
									if (ln != null)
									{
										AddLine(ln);
									}
									else if ((child is Grid) || 
										(child is Canvas) || 
										(child is StackPanel) ||
										(child is System.Windows.Controls.VirtualizingStackPanel) ||
										(child is ScrollViewer) ||
										(child is ItemsControl) || 
										(child is ItemsPresenter) || 
										(child is ContentPresenter) || 
										(child is UserControl) ||
										(child is UniformGrid)
									)
									{
										//all processed above
									}
									else
									{
										//Unknown FrameworkElement
									}
								}
							}
						}
					}
				}
			}
			catch
			{}

			_transforms.Pop();
		}

		/// <summary>
		/// Paints the background first, then the text. A single left-aligned Run no taller than one
		/// line takes a fast path and becomes one text command. Anything else is walked line by
		/// line through TextPointers, with one command per Run segment on each line.
		/// </summary>
		private void AddTextBlock(TextBlock tb, bool isContainer)
		{
			var bkgBrush = tb.Background;
			if (BrushIsNotEmpty(bkgBrush))
			{//! draw background brush
				var reportRect = new Rect(tb.RenderSize);
				var reportTransRect = CurrentTransform.TransformBounds(reportRect);

				if (_renderer != null)
				{
					_renderer.FillRect(reportTransRect, null, bkgBrush);
				}
			}

			//+ draw text
			var lineStart = tb.ContentStart;
			var pointerEnd = tb.ContentEnd;

			var reportSz = tb.RenderSize;

			//обработка разрывов строк по разделителям
			bool canBeSplit = GetCanBeSplit(tb);
			bool canStopPagination = false;

			// Text whose character box bottom passes this bound stops the walk. With the default
			// MaxHeight of positive infinity the bound is infinite, so only a finite MaxHeight
			// cuts text off; 2 units of slack absorb rounding.
			double lineHeightMax = tb.ActualHeight;
			if (tb.MaxHeight > 0)
				lineHeightMax = tb.MaxHeight;

			lineHeightMax += 2;

			//most frequent case optimization - one simple string
			if (tb.Inlines?.Count == 1)
			{
				var run = tb.Inlines.FirstInline as System.Windows.Documents.Run;
				if (run != null)
				{
					// Checks that the height inside the padding is under two font sizes. Example:
					// FontSize 12 and height 16 with no padding gives 16 < 24, so the fast path is
					// taken.
					if (reportSz.Height - tb.Padding.Top - tb.Padding.Bottom < 2 * run.FontSize
						&& (tb.TextAlignment == TextAlignment.Left))
					{
						var runText = run.Text;
						if ((runText?.Length ?? 0) > 0)
						{
							var runExtras = run.Tag as FormatExtras ?? tb.Tag as FormatExtras;

							var reportRect2 = new Rect(reportSz);
							reportRect2 = CurrentTransform.TransformBounds(reportRect2);

							// No separator is recorded for a block within two font sizes of the
							// root's top.
							if (reportRect2.Top > 2 * run.FontSize && canBeSplit)
							{ _renderer?.AddSeparator(reportRect2.Top); }

							_renderer?.RenderText(runText, reportRect2, new TextAttributes(run), runExtras);
						}

						// Returns even when the run is empty, so the line-by-line walk never runs
						// for a block that met the fast-path test.
						return;
					}
				}
			}

			// lastRender keeps the pointer where the previous line's last Run began, so a Run that
			// wraps can be resumed at the right offset. curAttrs caches TextAttributes until the
			// owning Run changes.
			int lineIndex = 0;
			var lineEnd = lineStart;
			TextPointer lastRender = null;

			TextAttributes curAttrs = null;
			object curAttrsOwner = null;

			// Each pass handles one visual line. GetLineStartPosition(1) returns null on the last
			// line, which ends the loop after that line.
			while (lineEnd != null && (!canStopPagination))
			{
				// A separator goes before each line except the first, and only for splittable text
				// that is not in a container.
				bool checkFirstSeparator = lineIndex > 0 && canBeSplit && (!isContainer);
				var nextLineStart = lineEnd.GetLineStartPosition(1);
				var thisParent = lineEnd.Parent;

				TextPointer ptrStart = lineEnd;
				TextPointer ptrEnd = nextLineStart ?? pointerEnd; ;
				TextPointer lastPtr = null;
				string composedStr = null;
				Rect composedFrame = Rect.Empty;
				TextAttributes composedAttrs = null;
				FormatExtras composedFmt = null;

				// Steps over context positions; only Text positions draw, while element start and
				// end tags are passed over.
				for (TextPointer tp = ptrStart; tp.CompareTo(ptrEnd) < 0; tp = tp.GetNextContextPosition(LogicalDirection.Forward))
				{
					thisParent = tp.Parent;
					if (tp.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
					{
						var strToPrint = (thisParent as System.Windows.Documents.Run)?.Text;
						int tlen = (strToPrint?.Length ?? 0);
						if (tlen > 0)
						{
							if ((curAttrs == null) || (curAttrsOwner != thisParent))
							{
								curAttrsOwner = thisParent;
								curAttrs = new TextAttributes(thisParent as System.Windows.Documents.Run);
							}

							//Actually, строго говоря, хотя Run
							//разбивается по переводам строк и занимает отдельный
							//визуальный элемент на каждую линию оборота текста,
							// сами полосы (Run,Line) отрисовываются с горизонтальными отступами, так что
							// на скриншоте видны гипотетические разрывы bounding
							// rectangle между соседними символами на разных линиях
							//Другими словами, выводить symbol-per-symbol по bounding rectange без ограничений не вариант
							//Приходится ограничивать прямоугольник вывода справа стенкой

							//likely to optimize because of batching

							int startOfs = 0;
							// When the Run began on an earlier line, this counts the characters
							// already emitted. Example: "hello world" wrapped after "hello " gives
							// startOfs 6 on the second line.
							if (lastRender?.Parent == thisParent)
							{
								startOfs = lastRender.GetOffsetToPosition(tp);
							}

							// Bounded by both the Run's remaining text and the distance to the
							// line's end. Example: tlen 15, startOfs 6 and 9 symbols to the line
							// end give 9.
							int numChars = Math.Min(tlen - startOfs, tp.GetOffsetToPosition(ptrEnd));
							var textRect = tp.GetCharacterRect(LogicalDirection.Forward);
							// GetCharacterRect gives one character's box, so the frame is widened
							// to the block's right edge, never below 1.
							textRect.Width = Math.Max(reportSz.Width - textRect.Left, 1);

							// Ends the whole block, not just this line: canStopPagination stops
							// the outer loop once the line's pending segment is flushed.
							if (textRect.Bottom > lineHeightMax)
							{
								canStopPagination = true;
								break;
							}

							lastPtr = tp;

							if (numChars > 0)
							{
								var reportRect2 = CurrentTransform.TransformBounds(textRect);

								if (checkFirstSeparator)
								{
									_renderer?.AddSeparator(reportRect2.Top);
									checkFirstSeparator = false;
								}

								var formatExtras = (thisParent as System.Windows.Documents.Run)?.Tag as FormatExtras;
								if (formatExtras == null)
								{ formatExtras = tb.Tag as FormatExtras; }

								var substr = strToPrint.Substring(startOfs, numChars);

								// Output trails by one segment so the previous frame can be
								// trimmed before drawing. If it overlaps the new start, its width
								// ends one line height past the new left edge. Example: Left 10,
								// Right 200, Height 14 and new Left 80 give width 84.
								if (composedStr != null)
								{
									//it is not safe to stroke smaller items and alignment is likely to be broken
									if ((composedFrame.Right > reportRect2.Left)
										&& (composedFrame.Left < reportRect2.Left))
									{
										composedFrame.Width = reportRect2.Left - composedFrame.Left + composedFrame.Height;
									}

									_renderer?.RenderText(composedStr, composedFrame, composedAttrs, composedFmt);
								}

								composedStr = substr;
								composedFrame = reportRect2;
								composedAttrs = curAttrs;
								composedFmt = formatExtras;
							}
						}
					}
				}

				if (composedStr != null)
				{
					_renderer?.RenderText(composedStr, composedFrame, composedAttrs, composedFmt);
				}

				// Moves only when the line ended in a different Run, keeping the start pointer of
				// a Run that wraps over several lines.
				if (lastRender?.Parent != lastPtr?.Parent)
				{
					lastRender = lastPtr;
				}

				lineEnd = nextLineStart;
				++lineIndex;
			}

		}

		/// <summary>
		/// The fill is added before the outline, so the stroke is drawn over the background.
		/// </summary>
		private void AddBorder(Border brd)
		{
			var borderThickness = brd.BorderThickness;
			var size = brd.RenderSize;

			if (BrushIsNotEmpty(brd.Background))
			{
				var reportRect = new Rect(size);
				var reportTransRect = CurrentTransform.TransformBounds(reportRect);

				_renderer?.FillRect(reportTransRect, brd.CornerRadius, brd.Background);
			}

			if (BrushIsNotEmpty(brd.BorderBrush))
			{
				var reportTransRect = CurrentTransform.TransformBounds(new Rect(size));
				StrokeRect(reportTransRect, brd.BorderThickness, brd.BorderBrush, brd.CornerRadius);
			}
		}

		/// <summary>
		/// Uses the element's bounds rather than X1/Y1/X2/Y2, so it always draws a horizontal line
		/// along the top edge of the transformed box. The pen copies the shape's stroke settings,
		/// with a dash style only when a dash array is set.
		/// </summary>
		private void AddLine(Line ln)
		{
			var size = ln.RenderSize;
			var reportRect = new Rect(size);
			var reportTransRect = CurrentTransform.TransformBounds(reportRect);

			if (BrushIsNotEmpty(ln.Stroke))
			{
				var pen = new Pen(ln.Stroke, ln.StrokeThickness);
				if (ln.StrokeDashArray != null)
				{
					pen.DashStyle = new DashStyle(ln.StrokeDashArray, ln.StrokeDashOffset);
				}
				pen.DashCap = ln.StrokeDashCap;
				pen.EndLineCap = ln.StrokeEndLineCap;
				pen.LineJoin = ln.StrokeLineJoin;
				pen.MiterLimit = ln.StrokeMiterLimit;

				_renderer?.StrokeLine(reportTransRect.TopLeft, reportTransRect.TopRight, pen);
			}
		}

		/// <summary>
		/// After the image command, the image's top and height are passed to AddNonSplittableRange.
		/// </summary>
		private void AddImage(Image img)
		{
			var size = img.RenderSize;
			var reportRect = new Rect(size);
			var reportTransRect = CurrentTransform.TransformBounds(reportRect);

			_renderer.RenderImage(img.Source, reportTransRect);
			_renderer.AddNonSplittableRange(reportTransRect.Top, reportTransRect.Height);
		}

		/// <summary>
		/// Draws nothing when every side is 0.01 or thinner. When the four widths match within
		/// small tolerances, one rounded rectangle is drawn at the left width. Otherwise each side
		/// thicker than 0.01 is drawn as its own straight line, ignoring corners. Example:
		/// Thickness(0,0,0,1) draws only the bottom edge.
		/// </summary>
		private void StrokeRect(Rect rect, Thickness thickness, Brush brush, CornerRadius corners)
		{
			double left = thickness.Left, right = thickness.Right, top = thickness.Top, bottom = thickness.Bottom;

			if ((left <= 0.01) && (right <= 0.01) && (top <= 0.01) && (bottom <= 0.01))
			{
				return;
			}

			if (Math.Abs(left - right) < 0.1 && Math.Abs(top - right) < 0.01 && Math.Abs(bottom - right) < 0.01)
			{
				_renderer?.StrokeRect(rect, corners, new Pen(brush, left));
				return;
			}

			if (left > 0.01)
			{
				_renderer?.StrokeLine	(	rect.BottomLeft,
											rect.TopLeft,
											new Pen(brush, left)
										);
			}
			if (top > 0.01)
			{
				_renderer?.StrokeLine	(	rect.TopLeft,
											rect.TopRight,
											new Pen(brush, top)
										);
			}
			if (right > 0.01)
			{
				_renderer?.StrokeLine	(	rect.TopRight,
											rect.BottomRight,
											new Pen(brush, right)
										);
			}
			if (bottom > 0.01)
			{
				_renderer?.StrokeLine	(	rect.BottomRight,
											rect.BottomLeft,
											new Pen(brush, bottom)
										);
			}
		}
		#endregion
	}
}
