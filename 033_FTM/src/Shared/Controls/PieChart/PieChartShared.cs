using System;
using System.Collections.Generic;
using System.Windows;
using FTM.Shared.Controls.PieChart.Internal;

namespace FTM.Shared.Controls.PieChart
{
	/// <summary>
	/// Handler for clicks sent to a chart.
	/// </summary>
	/// <param name="sender">The sender of the event</param>
	/// <param name="chartPoint">The data of the event</param>
	public delegate void DataClickHandler(object sender, ChartPoint chartPoint);

	/// <summary>
	/// Handler for hovers sent to a chart, this handler is triggred only if a series
	/// is hover-able, so, if you want to handle this event, first set Hoverable property to true.
	/// </summary>
	/// <param name="sender">The sender of the event</param>
	/// <param name="chartPoint">The data of the event</param>
	public delegate void DataHoverHandler(object sender, ChartPoint chartPoint);
}

namespace FTM.Shared.Controls.PieChart.Internal
{
	/// <summary>
	/// Public interface
	/// </summary>
	public interface IPieChart
	{
		/// <summary>
		/// the chart model
		/// </summary>
		ChartCore Model { get; }

		/// <summary>
		/// Notifies when a chart point has been clicked.
		/// </summary>
		event DataClickHandler DataClick;

		/// <summary>
		/// Notifies when a chart point has been hovered.
		/// </summary>
		event DataHoverHandler DataHover;

		/// <summary>
		/// Gets or sets the series collection to display.
		/// </summary>
		SeriesCollection Series { get; set; }

		/// <summary>
		/// Returns the actual series collection that is being used by the chart
		/// This property is null until the chart is loaded
		/// </summary>
		IEnumerable<ISeriesView> ActualSeries { get; }

		/// <summary>
		/// Gets or sets the time a tooltip needs to disappear
		/// </summary>
		TimeSpan TooltipTimeout { get; set; }

		/// <summary>
		/// Gets or sets the legend location in the chart
		/// </summary>
		LegendLocation LegendLocation { get; set; }

		/// <summary>
		/// Gets or sets if animations are disabled or not
		/// </summary>
		bool DisableAnimations { get; set; }

		/// <summary>
		/// The speed of the animations in milliseconds
		/// </summary>
		TimeSpan AnimationsSpeed { get; set; }

		/// <summary>
		/// indicates if the chart should show the tooltip
		/// </summary>
		bool HasTooltip { get; }

		/// <summary>
		/// Indicates if the chart has DataClick event handled
		/// </summary>
		bool HasDataClickEventAttached { get; }

		/// <summary>
		/// Indicates if the Hover event is enabled
		/// </summary>
		bool Hoverable { get; }

		/// <summary>
		/// In Wpf is not used, in Silverlight is used to know
		/// if the chart can run tween animations (Storyboards wouldn't work)
		/// </summary>
		bool IsControlLoaded { get; }

		/// <summary>
		/// Updates chart bounds
		/// </summary>
		void SetDrawMarginRect(Rect value);

		/// <summary>
		/// adds to chart element to chart drawing layer
		/// </summary>
		void AddToView(object element);

		/// <summary>
		/// Adds an element to drawing margin layer
		/// </summary>
		/// <param name="element"></param>
		void AddToDrawMargin(object element);

		/// <summary>
		/// Removes an element from chart drawing element
		/// </summary>
		void RemoveFromView(object element);

		/// <summary>
		/// Removes an element from drawing margin
		/// </summary>
		void RemoveFromDrawMargin(object element);

		/// <summary>
		/// Ensures that an element belongs to current chart drawing layer
		/// </summary>
		void EnsureElementBelongsToCurrentView(object element);

		/// <summary>
		/// Counterpart of EnsureElementBelongsToCurrentView for the drawing margin layer. That
		/// layer has its own add and remove methods, AddToDrawMargin and RemoveFromDrawMargin, so
		/// an element placed in one layer is not assumed to be in the other.
		/// </summary>
		void EnsureElementBelongsToCurrentDrawMargin(object element);

		/// <summary>
		/// Returns true if all chart series have no data points
		/// </summary>
		/// <returns></returns>
		bool IsAllSeriesAreEmpty();

		/// <summary>
		/// This method will call legend internal methods to show it on screen
		/// </summary>
		void ShowLegend(Point at);

		/// <summary>
		/// This method will call legend internal methods to hide it from screen
		/// </summary>
		void HideLegend();

		/// <summary>
		/// Requests the chart to load the legend, this method is used by the legend ItemControl
		/// </summary>
		/// <returns></returns>
		Size LoadLegend();

		/// <summary>
		/// Inner radius of the pie (its the center empty region)
		/// </summary>
		double InnerRadius { get; set; }

		/// <summary>
		/// How much the pie will be rotated to start slices from.
		/// </summary>
		double StartingRotationAngle { get; set; }

		/// <summary>
		/// Move slice out of the chart when hovered (out means to the sides)
		/// </summary>
		double HoverPushOut { get; set; }
	}

	/// <summary>
	/// Represents the slice of the pie
	/// </summary>
	public interface IPieSlicePointView
	{
		/// <summary>
		/// Whether this slice view is new. DrawOrMove either draws or moves a slice, and a new view
		/// has nothing on screen yet to move from.
		/// </summary>
		bool IsNew { get; }
		/// <summary>
		/// Model calls this method when needs the point to be drawn.
		/// </summary>
		void DrawOrMove(ChartPoint previousDrawn, ChartPoint current, int index, ChartCore chart);

		/// <summary>
		/// Model calls this method when needs to remove the point.
		/// </summary>
		void RemoveFromView(ChartCore chart);

		/// <summary>
		/// Hover event
		/// </summary>
		void OnHover(ChartPoint point);

		/// <summary>
		/// Mouse leave event
		/// </summary>
		void OnHoverLeave(ChartPoint point);

		/// <summary>
		/// Rotation angle
		/// </summary>
		double Rotation { get; set; }

		/// <summary>
		/// Sweep of the slice. It is paired with Rotation, which gives where the slice starts, and
		/// with InnerRadius and Radius, which bound it.
		/// </summary>
		double Wedge { get; set; }

		/// <summary>
		/// Inner radius of the slice
		/// </summary>
		double InnerRadius { get; set; }

		/// <summary>
		/// outter radius of the slice
		/// </summary>
		double Radius { get; set; }
	}
}
