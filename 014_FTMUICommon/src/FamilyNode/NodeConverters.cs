/*
 * WPF value converters for family-node bindings that turn node data into brushes, border widths
 * and tool-tip content. Colours come either from a System.Drawing colour or from the theme colours
 * in Settings.Default, picked by the node's SelectionState. Each call builds a new
 * SolidColorBrush. The tool-tip converter walks a node's person groups and labels each one as root
 * person, saved list or plain group with a person name. Every conversion is one way: ConvertBack
 * throws NotSupportedException or returns null.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Text;
using DrColor = System.Drawing.Color;
using WmColor = System.Windows.Media.Color;
using PersonCollection = FTM.UI.Common.PeopleCollection;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.Common.FamilyNode
{
	/// <summary>
	/// Accepts only a boxed System.Drawing.Color; null or any other type yields null rather than an
	/// exception, because the as-cast to a nullable colour fails quietly.
	/// </summary>
	class ColorToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var color = value as DrColor?;
			if (!color.HasValue)
				return null;

			var personNodeBg = new SolidColorBrush();
			personNodeBg.Color = ColorCodingExtensions.ColorCast(color.Value);
			return personNodeBg;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Serves two bindings. The single-value form turns one IColorGroupInfo into a multi-line
	/// string covering all its groups with person counts. The multi-value form turns one group plus
	/// its IColorGroupInfo into a list of TextLine items without a count.
	/// </summary>
	class PersonsGroupToToolTipConverter : IValueConverter, IMultiValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var viewModel = value as IColorGroupInfo;
			if (viewModel == null)
				return string.Empty;
			var personGroups = viewModel.PersonGroups;
			if (personGroups == null)
				return string.Empty;

			var sb = new StringBuilder();
			var cnt = 0;
			foreach (var personGroup in personGroups)
			{
				// Ends the previous group's count line before the next group starts, so the result
				// carries no trailing line break.
				if (cnt > 0)
					sb.AppendLine();
				//Append GroupName
				if (personGroup.Type != GroupType.ParentsChildren && personGroup.RootPersonID == viewModel.PersonID)
				{
					//Process as root person
					var groupName = ColorCodingUtil.GetGroupNameForRootPerson(personGroup);
					// The root branch applies when this node's person is the group's root in any
					// group type except ParentsChildren; if the root group name is blank, the
					// header is skipped and only the count follows.
					if (!string.IsNullOrWhiteSpace(groupName))
					{
						sb.AppendFormat("{0:S} ({1:S})", GlobalStrings.RootPerson, groupName);
						sb.AppendLine();
					}
				}
				else
				{
					// gn records whether anything went on the name line, so the break is added
					// only then. For example, an AutoChoice group named X gives SavedList then X
					// and never its person name, while a blank name and a blank person give no
					// name line at all.
					var gn = false;
					var groupName = ColorCodingUtil.GetGroupName(personGroup);
					if (!string.IsNullOrWhiteSpace(groupName))
					{
						if (personGroup.Type == GroupType.AutoChoice)
						{
							sb.Append(GlobalStrings.SavedList);    // "Saved list "
						}
						sb.Append(groupName);
						gn = true;
					}
					if (personGroup.Type != GroupType.AutoChoice)
					{
						var personName = personGroup.PersonName;
						if (!string.IsNullOrWhiteSpace(personName))
						{
							sb.AppendFormat(" {0:S}", personName);
							gn = true;
						}
					}
					if (gn)
					{
						sb.AppendLine();
					}
				}

				//Append Persons Count
				sb.AppendFormat(ColorCodingUtil.MakeGroupPersonsCountString(personGroup.PersonsCount));
				cnt++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns null instead of throwing, unlike the other converters here.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		/// <summary>
		/// Expects exactly two values in order, the group and then its IColorGroupInfo; any other
		/// shape returns null.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if ((values == null) || (values.Length != 2))
				return null;

			var personGroup = values[0] as IPersonGroupInfo;
			var viewModel = values[1] as IColorGroupInfo;
			if ((personGroup == null) || (viewModel == null))
				return null;

			var tooltip = new List<PersonCollection.TextLine>();

			// Unlike the string form, this root branch also adds the SavedList label for
			// AutoChoice groups, and neither branch adds a person count.
			if (personGroup.Type != GroupType.ParentsChildren && personGroup.RootPersonID == viewModel.PersonID)
			{
				var groupName = ColorCodingUtil.GetGroupNameForRootPerson(personGroup);
				if (!string.IsNullOrWhiteSpace(groupName))
				{
					// The flag passed to TextLine is true only for the root-person label and the
					// person name.
					tooltip.Add(new PersonCollection.TextLine(GlobalStrings.RootPerson, true));
					if (personGroup.Type == GroupType.AutoChoice)
					{
						tooltip.Add(new PersonCollection.TextLine(GlobalStrings.SavedList, false));
					}
					tooltip.Add(new PersonCollection.TextLine(groupName, false));
				}
			}
			else
			{
				var groupName = ColorCodingUtil.GetGroupName(personGroup);
				if (!string.IsNullOrWhiteSpace(groupName))
				{
					if (personGroup.Type == GroupType.AutoChoice)
					{
						tooltip.Add(new PersonCollection.TextLine(GlobalStrings.SavedList, false));
					}
					tooltip.Add(new PersonCollection.TextLine(groupName, false));
				}
				if (personGroup.Type != GroupType.AutoChoice)
				{
					var personName = personGroup.PersonName;
					if (!string.IsNullOrWhiteSpace(personName))
					{
						tooltip.Add(new PersonCollection.TextLine(personName, true));
					}
				}
			}

			return tooltip;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

    #region Selected
    public class SelectionStateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes directly, so a value that is not a SelectionState, including null, throws
            // instead of falling back.
            var enumVal = (SelectionState)value;
            // FromRgb sets alpha to 255, so the brush is opaque whatever alpha the setting holds.
            // ControlLightColor is the default, replaced for Selected and AddNewNode.
            var toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlLightColor.R, Settings.Default.ControlLightColor.G, Settings.Default.ControlLightColor.B);
            if (enumVal == SelectionState.Selected)
            {
                toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlDarkDarkColor.R, Settings.Default.ControlDarkDarkColor.G, Settings.Default.ControlDarkDarkColor.B);
            }
            if (enumVal == SelectionState.AddNewNode)
            {
                toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.WindowColor.R, Settings.Default.WindowColor.G, Settings.Default.WindowColor.B);
            }
            return new SolidColorBrush { Color = toolTipColor };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class SubSelectionStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns an int, not a Thickness: 3 for Subselected and 1 for every other state.
            var thickness = 1; //border buttons for ancestorTree/Pedigree
            if (((SelectionState)value) == SelectionState.Subselected)
            {
                thickness = 3; //relationship box border buttons
            }
            return thickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Foreground counterpart of SelectionStateColorConverter: ControlTextColor by default,
    /// ControlLightLightColor when Selected and GrayTextColor for AddNewNode. Settings are read on
    /// every call, so colour changes show when the binding re-evaluates.
    /// </summary>
    public class SelectionStateColorForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumVal = (SelectionState) value;
            var toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlTextColor.R, Settings.Default.ControlTextColor.G, Settings.Default.ControlTextColor.B);
            if (enumVal == SelectionState.Selected)
            {
                toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlLightLightColor.R, Settings.Default.ControlLightLightColor.G, Settings.Default.ControlLightLightColor.B);
            }
            if (enumVal == SelectionState.AddNewNode)
            {
                toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.GrayTextColor.R, Settings.Default.GrayTextColor.G, Settings.Default.GrayTextColor.B);
            }
            return new SolidColorBrush { Color = toolTipColor };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class BorderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Ignores the bound value and always returns a ControlDarkDarkColor brush.
            var toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlDarkDarkColor.R, Settings.Default.ControlDarkDarkColor.G, Settings.Default.ControlDarkDarkColor.B);
            return new SolidColorBrush { Color = toolTipColor };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class HoverBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hover shade is ControlDarkColor, except Selected, which uses ControlDarkDarkColor;
            // AddNewNode gets no special case here.
            var enumVal = (SelectionState)value;
            var toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlDarkColor.R, Settings.Default.ControlDarkColor.G, Settings.Default.ControlDarkColor.B);
            if (enumVal == SelectionState.Selected)
            {
                toolTipColor = System.Windows.Media.Color.FromRgb(Settings.Default.ControlDarkDarkColor.R, Settings.Default.ControlDarkDarkColor.G, Settings.Default.ControlDarkDarkColor.B);
            }
            return new SolidColorBrush { Color = toolTipColor };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}
