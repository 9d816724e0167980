using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace FTM.Shared.Controls
{
	/// <summary>
	/// Generates a Tab event when the user presses the Enter key within a multiline textbox.
	/// </summary>
	[DesignTimeVisible(true)]
	public class LeaveOnEnterTextBox : TextBox
	{
		/// <summary>
		/// Holds the last value assigned through Text, and is only updated while ResetTextOnEscape
		/// is true. Escape restores this value, not what was in the box when focus arrived.
		/// </summary>
		private string _origText;

		#region Public Properties

		/// <summary> 
		/// Gets or sets whether pressing the Enter key moves the focus to the next control. 
		/// </summary> 
		public bool LeaveOnEnter
		{
			get { return _leaveOnEnter; }
			set { _leaveOnEnter = value; }
		}

		public bool ResetTextOnEscape
		{
			get { return _resetOnEscape; }
			set { _resetOnEscape = value; }
		}

		#endregion

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Typed input does not pass through this setter, so it never replaces the restore
				// point.
				if (_resetOnEscape)
					_origText = value;
				base.Text = value;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && _leaveOnEnter && ContainsFocus)
			{
				e.SuppressKeyPress = true;
				e.Handled = true;
				// Enter is turned into a Tab keystroke so focus moves to the next control in tab
				// order.
				SendKeys.Send("{TAB}");
			}
			else if (e.KeyCode == Keys.Escape && _resetOnEscape && ContainsFocus)
            {
                // This assignment goes back through the Text override and stores the same value
                // again.
                Text = _origText;
                // Puts the caret at the end of the restored text.
                SelectionStart = Text.Length;
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
			else
			{
				base.OnKeyDown(e);
			}
		}


		#region Private Data Members

		private bool _leaveOnEnter = true;
		private bool _resetOnEscape = true;

		#endregion
	}


}
