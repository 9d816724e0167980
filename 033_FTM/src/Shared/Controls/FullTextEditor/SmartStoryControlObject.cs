/*
 * Pairs a list marker, starting a list format or ending a list, with untyped parameters.
 */
namespace FTM.Shared.Controls.FullTextEditor
{
	public enum SmartStoryControlType
	{
		StartListFormat,
		EndList
	}

	public struct SmartStoryControlObject
	{
		public SmartStoryControlType TypeOfControl;
		public object ControlParameters;
	}
}
