using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// Replaces ContentGadgetAdjustment, which fits the content gadget to its view.
	/// </summary>
	public delegate void ContentGadgetAdjust();

	/// <summary>
	/// Replace PrepareDrawing / RestoreDrawing (moving the renderer into the gadget's space).
	/// </summary>
	public delegate void DrawingSetup( DrawableEventArgs eventArgs );
	public delegate void DrawingTeardown( DrawableEventArgs eventArgs );

	/// <summary>
	/// Replace PrepareClip / RestoreClip (clipping the renderer to the gadget).
	/// </summary>
	public delegate void ClipSetup( DrawableEventArgs eventArgs );
	public delegate void ClipTeardown( DrawableEventArgs eventArgs );

	public delegate void GadgetBoundsDelegate( object sender, GadgetBoundsEventArgs eventArgs );
	public delegate void GadgetLocationDelegate( object sender, GadgetLocationEventArgs eventArgs );
	public delegate void GadgetSizeDelegate( object sender, GadgetSizeEventArgs eventArgs );

	/// <summary>
	/// A message passed down a gadget tree. Each instance has its own EventId, so a gadget reached
	/// twice by the same message (ShouldHandleEvent) handles it once.
	/// </summary>
	public class GadgetMessageEventArgs : StringDictionaryEventArgs
	{
	}

	/// <summary>
	/// Sent down the tree once the chart's gadgets are built; may carry the GRAPHICSGENERATOR,
	/// ACTIONLISTENER and METACHART values.
	/// </summary>
	public class GadgetLoadedEventArgs : GadgetMessageEventArgs
	{
	}

	public class GadgetBoundsEventArgs : GadgetMessageEventArgs
	{
		public GadgetBoundsEventArgs( System.Drawing.RectangleF bounds )
		{
			Bounds = bounds;
		}

		public System.Drawing.RectangleF Bounds { get; }
	}

	public class GadgetLocationEventArgs : GadgetMessageEventArgs
	{
		public GadgetLocationEventArgs( System.Drawing.PointF location )
		{
			Location = location;
		}

		public System.Drawing.PointF Location { get; }
	}

	public class GadgetSizeEventArgs : GadgetMessageEventArgs
	{
		public GadgetSizeEventArgs( System.Drawing.SizeF size )
		{
			Size = size;
		}

		public System.Drawing.SizeF Size { get; }
	}
}
