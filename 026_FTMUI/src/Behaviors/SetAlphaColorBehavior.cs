/*
 * Sets the opacity of a brush on a RangeBase control from the control's value within a range.
 * Opacity rises linearly from 0.3 at MinimumValue to 1.0 at MaximumValue. The brush is read by
 * name: as an ordinary property of the control when TargetColorAttachedPropertyType is null, and
 * otherwise as an attached dependency property owned by that type. A clone of it is changed and
 * then written back. Recalculation runs when the control raises Initialized and whenever
 * MutableValue, MaximumValue or MinimumValue changes on the behavior, while the opacity level
 * itself always comes from the control's Value.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace FTM.UI.Behaviors
{
	public class SetAlphaColorBehavior : Behavior<RangeBase>
	{
		/// <summary>
		/// Name of the property that holds the brush to fade; it is used both for the reflection
		/// lookup and for the attached-property lookup.
		/// </summary>
		public static readonly DependencyProperty TargetColorPropertyNameProperty =
			DependencyProperty.Register("TargetColorPropertyName", typeof(string), typeof(SetAlphaColorBehavior));

		public static readonly DependencyProperty TargetColorAttachedPropertyTypeProperty =
			DependencyProperty.Register("TargetColorAttachedPropertyType", typeof(Type), typeof(SetAlphaColorBehavior));

		public static readonly DependencyProperty TargetObjectProperty =
			DependencyProperty.Register("TargetObject", typeof(object), typeof(SetAlphaColorBehavior));

		public static readonly DependencyProperty MutableValueProperty =
			DependencyProperty.Register("MutableValue", typeof(double), typeof(SetAlphaColorBehavior));

		public static readonly DependencyProperty MaximumValueProperty =
			DependencyProperty.Register("MaximumValue", typeof(double), typeof(SetAlphaColorBehavior));

		public static readonly DependencyProperty MinimumValueProperty =
			DependencyProperty.Register("MinimumValue", typeof(double), typeof(SetAlphaColorBehavior));

		public string TargetColorPropertyName
		{
			get { return (string)GetValue(TargetColorPropertyNameProperty); }
			set { SetValue(TargetColorPropertyNameProperty, value); }
		}

		public Type TargetColorAttachedPropertyType
		{
			get { return (Type)GetValue(TargetColorAttachedPropertyTypeProperty); }
			set { SetValue(TargetColorAttachedPropertyTypeProperty, value); }
		}

		public object TargetObject
		{
			get { return (object)GetValue(TargetObjectProperty); }
			set { SetValue(TargetObjectProperty, value); }
		}

		public double MutableValue
		{
			get { return (double)GetValue(MutableValueProperty); }
			set { SetValue(MutableValueProperty, value); }
		}

		public double MaximumValue
		{
			get { return (double)GetValue(MaximumValueProperty); }
			set { SetValue(MaximumValueProperty, value); }
		}

		public double MinimumValue
		{
			get { return (double)GetValue(MinimumValueProperty); }
			set { SetValue(MinimumValueProperty, value); }
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.Initialized += AssociatedObject_Initialized;
			// Change notifications are registered against this behavior instance, and OnDetaching
			// removes each one, because the descriptor keeps a handler until it is removed.
			DependencyPropertyDescriptor.FromProperty(MutableValueProperty, typeof(SetAlphaColorBehavior)).AddValueChanged(
				this, OnMutableValueChanged);
			DependencyPropertyDescriptor.FromProperty(MaximumValueProperty, typeof(SetAlphaColorBehavior)).AddValueChanged(
				this, OnMaximumValueChanged);
			DependencyPropertyDescriptor.FromProperty(MinimumValueProperty, typeof(SetAlphaColorBehavior)).AddValueChanged(
				this, OnMinimumValueChanged);
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Initialized -= AssociatedObject_Initialized;
			DependencyPropertyDescriptor.FromProperty(MutableValueProperty, typeof(SetAlphaColorBehavior)).RemoveValueChanged(
				this, OnMutableValueChanged);
			DependencyPropertyDescriptor.FromProperty(MaximumValueProperty, typeof(SetAlphaColorBehavior)).RemoveValueChanged(
				this, OnMaximumValueChanged);
			DependencyPropertyDescriptor.FromProperty(MinimumValueProperty, typeof(SetAlphaColorBehavior)).RemoveValueChanged(
				this, OnMinimumValueChanged);

			base.OnDetaching();
		}

		private void AssociatedObject_Initialized(object sender, EventArgs e)
		{
			this.ChangeBrushOpacity();
		}

		private void OnMutableValueChanged(object sender, EventArgs e)
		{
			this.ChangeBrushOpacity();
		}

		private void OnMaximumValueChanged(object sender, EventArgs e)
		{
			this.ChangeBrushOpacity();
		}

		private void OnMinimumValueChanged(object sender, EventArgs e)
		{
			this.ChangeBrushOpacity();
		}

		private void ChangeBrushOpacity()
		{
			RangeBase obj = AssociatedObject;
			DependencyPropertyDescriptor propertyDescriptor = null;
			PropertyInfo propertyInfo = null;
			Brush value = null;
			// A null owner type selects a lookup of an ordinary property on the control's runtime
			// type; otherwise the name is resolved as an attached property whose owner and target
			// type are both ownerType.
			Type ownerType = TargetColorAttachedPropertyType;
			if (ownerType == null)
			{
				propertyInfo = obj.GetType().GetProperty(TargetColorPropertyName, BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.InvokeMethod);

				value = propertyInfo.GetValue(obj) as Brush;
			}
			else
			{
				propertyDescriptor = DependencyPropertyDescriptor.FromName(TargetColorPropertyName, ownerType, ownerType);

				value = propertyDescriptor.GetValue(obj) as Brush;
			}

			// A frozen or shared brush must not be changed in place, so a modifiable copy is used.
			value = value.Clone();

			// The level comes from the control's own Value, not from MutableValue; a change to
			// MutableValue only triggers this recalculation.
			ChangeBrushOpacity(value, obj.Value, MinimumValue, MaximumValue);

			// The modified copy is written back through the same accessor that read the original.
			if (ownerType == null)
			{
				propertyInfo.SetValue(obj, value);
			}
			else
			{
				propertyDescriptor.SetValue(obj, value);
			}
		}

		/// <summary>
		/// Maps value linearly onto an opacity from 0.3 to 1.0. For example, minValue 0, maxValue
		/// 10 and value 5 give k = 0.7 / 10 = 0.07 and opacity 0.3 + 5 * 0.07 = 0.65. No clamping
		/// is applied, so a value outside the range gives an opacity outside 0.3 to 1.0.
		/// </summary>
		public static void ChangeBrushOpacity(Brush brush, double value, double minValue, double maxValue)
		{
			double k = ((1 - 0.3) / (maxValue - minValue));
			brush.Opacity = 0.3 + (value - minValue) * k;
		}
	}
}
