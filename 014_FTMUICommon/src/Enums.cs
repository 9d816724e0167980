namespace FTM.UI.Common
{
	public enum ButtonLayoutType
	{
		LongNormal,
		Side,
		Bottom
	}

	public enum DateDisplayFullFormat
	{
		dayMonthYear,
		monthDayYear
	}

	public enum DateDisplayDayFormat
	{
		nonLeadingZero,
		leadingZero,
		nonLeadingZeroDot,
		leadingZeroDot
	}

	public enum DateAncientFormat
	{
		ancientDateBC,
		ancientDateBCE
	}

	public enum ColorScheme
	{
		Fenbera,
		Windows,
		Classic
	}

	/// <summary>
	/// This selects how place and description are moved when a fact's type is changed.
	/// </summary>
	internal enum ChangeFactMoveDataAction
	{
		DoNothing,
		MovePlaceToDescription,
		MoveDescriptionToPlace,
		SwapPlaceAndDescription
	}

	internal enum ChangeFactPrivateAction
	{
		DoNothing,
		SetPrivate,
		SetNotPrivate
	}

	/// <summary>
	/// How a ListItemLabel marks its item.
	/// </summary>
	public enum ListItemStyle
	{
		Bullet,
		Circle,
		NumberedList
	}

	public enum LineOrientation
	{
		Horizontal,
		Vertical
	}

	/// <summary>
	/// Month display choices, in the order of the Dates tab's list (its index is stored).
	/// </summary>
	public enum DateDisplayMonthFormat
	{
		full,
		abbreviated,
		nonLeadingZeroDigit,
		leadingZeroDigit
	}

	public enum DateDisplaySeperator
	{
		space,
		slash,
		dash,
		period
	}

	public enum DateInputFormat
	{
		dayMonthYear,
		monthDayYear
	}
}
