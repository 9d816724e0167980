/*
 * Creates one shared WPF routed UI command for each family-node gesture: click, right click,
 * double click, view-family click, hint-leaf click and FamilySearch hint-leaf click. The static
 * constructor builds each command once, using its name as both text and name and this class as
 * owner. Every binding and handler that goes through these properties therefore sees the same
 * instance.
 */
using System.Windows;
using System.Windows.Input;

namespace FTM.UI.Common.FamilyNode
{
	public class EventCommands
	{
		#region Member Variables

		/// <summary>
		/// Set only in the static constructor and exposed through get-only properties, so each
		/// command is created once per app domain.
		/// </summary>
		private static RoutedUICommand nodeClicked;
		private static RoutedUICommand viewFamilyClicked;
		private static RoutedUICommand hintLeafClicked;
		private static RoutedUICommand nodeRightClicked;
		private static RoutedUICommand nodeDoubleClicked;
		private static RoutedUICommand familySearchHintLeafClicked;

		#endregion

		#region Constructors

		/// <summary>
		/// static constructor
		/// </summary>
		static EventCommands()
		{
			// Routing matches handlers to the command instance, not its name string, so each
			// binding must reach these exact objects.
			nodeClicked = new RoutedUICommand("NodeClicked", "NodeClicked", typeof(EventCommands));
			nodeRightClicked = new RoutedUICommand("NodeRightClicked", "NodeRightClicked", typeof(EventCommands));
			viewFamilyClicked = new RoutedUICommand("ViewFamilyClicked", "ViewFamilyClicked", typeof(EventCommands));
			hintLeafClicked = new RoutedUICommand("HintLeafClicked", "HintLeafClicked", typeof(EventCommands));
			nodeDoubleClicked = new RoutedUICommand("NodeDoubleClicked", "NodeDoubleClicked", typeof(EventCommands));
			familySearchHintLeafClicked = new RoutedUICommand("FamilySearchHintLeafClicked", "FamilySearchHintLeafClicked", typeof(EventCommands));
		}
		#endregion

		#region Properties

		public static RoutedUICommand NodeClicked
		{
			get { return nodeClicked; }
		}

		public static RoutedUICommand NodeRightClicked
		{
			get
			{
				return nodeRightClicked;
			}
		}

		public static RoutedUICommand ViewFamilyClicked
		{
			get { return viewFamilyClicked; }
		}

		public static RoutedUICommand HintLeafClicked
		{
			get { return hintLeafClicked; }
		}

		public static RoutedUICommand NodeDoubleClicked
		{
			get { return nodeDoubleClicked; }
		}

		public static RoutedUICommand FamilySearchHintLeafClicked
		{
			get
			{
				return familySearchHintLeafClicked;
			}
		}

		#endregion
	}
}
