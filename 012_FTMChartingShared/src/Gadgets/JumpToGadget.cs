/*
 * Draws a back or forward arrow with a text label that links to another JumpToGadget. When
 * clicked, it raises its action event with the destination's location, mapped from that gadget's
 * first page up to page coordinates. All instances share a static scale that can only shrink until
 * ResetScale, so arrows are drawn at the size of the most constrained instance. The gadget can
 * never be selected.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.Fonts;

namespace FTM.Charting.Shared.Gadgets
{
	public class JumpToGadget : BaseGadget
	{
		public enum DirectionEnum
		{
			Left,
			Right
		}

		protected JumpToGadget.DirectionEnum direction;
		protected JumpToGadget destinationGadget;
		protected BaseChartOptions chartOptions;
		protected String text = "";
		protected ActionListener actionCallback;

		public const float MARGIN = 0.5f;



		public JumpToGadget(BaseChartOptions chartOptions)
		{
			this.chartOptions = chartOptions;
			AcceptAction(typeof(SingleClickActionEventArgs), true);
		}

		/// <summary>
		/// Shared across all instances. The setter keeps the minimum of the current and new values,
		/// so Scale = 0.8 followed by Scale = 0.9 leaves 0.8.
		/// </summary>
		protected static float scale = 1;
		public static float Scale
		{
			get
			{
				return scale;
			}
			set
			{
				scale = Math.Min(scale, value);
			}
		}


		public static void ResetScale()
		{
			scale = 1;
		}

		public JumpToGadget JumpDestination
		{
			get
			{
				return destinationGadget;
			}
			set
			{
				destinationGadget = value;
			}
		}

		public DirectionEnum Direction
		{
			set
			{
				direction = value;
			}
		}

		public String JumpToText
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		/// <summary>
		/// The listener passed in the event arguments is kept so Dispose can detach the same
		/// delegate.
		/// </summary>
		public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
		{
			if (ShouldHandleEvent(eventArgs))
			{
				if (eventArgs.ContainsKey(EventArgConstants.ACTIONLISTENER))
				{
					actionCallback = eventArgs[EventArgConstants.ACTIONLISTENER] as ActionListener;
				}
				if (actionCallback != null)
				{
					AddActionListener(actionCallback);
				}
				graphicsGenerator = eventArgs[EventArgConstants.GRAPHICSGENERATOR] as IGraphicsGenerator;
				base.GadgetLoaded(eventArgs);
			}
		}

		public override void Dispose()
		{
			if (actionCallback != null)
			{
				RemoveActionListner(actionCallback);
				actionCallback = null;
			}
			graphicsGenerator = null;
			base.Dispose();
		}

		public override void DrawMidground(Object sender, DrawableEventArgs eventArgs)
		{
			IChartRenderer graphics = eventArgs.Graphics;
			Bitmap bitmap = null;
			if (direction == DirectionEnum.Left)
			{
				bitmap = FTM.Shared.GlobalResources.chart_navigate_go_back;
			}
			else
			{
				bitmap = FTM.Shared.GlobalResources.chart_navigate_go_forward;
			}
			bitmap.MakeTransparent(Color.White);


			RectangleF rect = LogicalBounds;
			// Labels longer than three characters use 8 points. When scaling, the size is rounded
			// up and held at 6 or more; for example, 10 at scale 0.5 gives 5, which is raised to
			// 6.
			float fontSize = 10;
			if (text.Length > 3)
			{
				fontSize = 8;
			}
			if (scale < 1)
			{
				rect.Width *= scale;
				rect.Height *= scale;
				fontSize *= scale;
				fontSize = (float)Math.Ceiling(fontSize);
				if (fontSize < 6)
				{
					fontSize = 6;
				}
			}


			graphics.DrawImage(bitmap, rect);

			Font font = FontFactory.CreateFont("Arial", fontSize, FontStyle.Bold);
			StringFormat format = (StringFormat)StringFormat.GenericDefault.Clone();
			try
			{
				// The label starts at the vertical middle of the arrow and is centered
				// horizontally.
				rect.Y += (rect.Height / 2);
				format.Alignment = StringAlignment.Center;

				graphics.DrawString(text, font, Brushes.Black, rect, format);
			}
			finally
			{
				format.Dispose();
				font.Dispose();
			}

			base.DrawMidground(sender, eventArgs);
		}

		public override bool Selected
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public override bool Selectable
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public override void Select()
		{
		}

		
		public override void Unselect()
		{
		}

		/// <summary>
		/// Uses the destination's first page. It maps the location from the page's middle view,
		/// through its content space, to the page's parent. When a graphics generator is available,
		/// the zoom and unit transform is applied and device coordinates are converted to page
		/// coordinates. Returns true only if a listener received the LOCATION event.
		/// </summary>
		public override bool TakeAction(SingleClickActionEventArgs eventArgs)
		{
			bool retValue = false;
			Page jumpPage = JumpDestination.GetPageUsers()[0];
			PointF location = JumpDestination.Location;
			if (jumpPage != null)
			{
				location = jumpPage.MiddleView.MapToParentSpace(location);
				location = jumpPage.MapMyContentSpaceToMySpace(location);
				location = jumpPage.MapToParentSpace(location);

				if (graphicsGenerator != null)
				{
					Graphics tempGraphics = graphicsGenerator.CreateGraphics();
					tempGraphics.PageUnit = chartOptions.GraphicsUnit;
					tempGraphics.ScaleTransform(chartOptions.Zoom.Width, chartOptions.Zoom.Height);
					location = MatrixUtils.TransformPoint(tempGraphics.Transform, location);
					location = GraphicsUtils.TransformPoint(tempGraphics, CoordinateSpace.Device,
																					CoordinateSpace.Page, location);
				}
			}

			SingleClickActionEventArgs jumpToClickEvent = new SingleClickActionEventArgs();
			jumpToClickEvent.Add("LOCATION", location);

			if (actionListnerEvent != null)
			{
				actionListnerEvent(this, jumpToClickEvent);
				retValue = true;
			}

			return retValue;
		}

		/// <summary>
		/// Holds the listeners added by AddActionListener; TakeAction raises it.
		/// </summary>
		protected event FTM.Charting.Shared.Drawing.ActionListener actionListnerEvent;

		public override void AddActionListener(FTM.Charting.Shared.Drawing.ActionListener actionListener)
		{
			actionListnerEvent += actionListener;
		}

		public override void RemoveActionListner(FTM.Charting.Shared.Drawing.ActionListener actionListener)
		{
			actionListnerEvent -= actionListener;
		}

		public override IGraphicsGenerator GraphicsGenerator
		{
			get
			{
				return base.GraphicsGenerator;
			}
			set
			{
				base.GraphicsGenerator = value;
			}
		}
	}
}
