/*
 * Event-argument types built on StringDictionaryEventArgs. The ActionEventArgs family can carry an
 * ActionListener callback that the receiver fires through Notify, with subtypes for single-click,
 * double-click, hover and key messages. The sizeable and moveable args carry a start and an end
 * value that a handler reads or fills in.
 */
using System;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers.EventArgs;

namespace FTM.Charting.Shared.Drawing
{
	#region ActionEventArgs
	public class ActionEventArgs : StringDictionaryEventArgs
	{
		/// <summary>
		/// Null when the parameterless constructor is used, so Notify then does nothing.
		/// </summary>
		protected readonly ActionListener actionResponse;

		public ActionEventArgs()
		{
			actionResponse = null;
		}
		public ActionEventArgs( ActionListener actionResponse )
		{
			this.actionResponse = actionResponse;
		}

		/// <summary>
		/// Passes the given sender and args straight to the stored callback; with no callback the
		/// call is silently skipped.
		/// </summary>
		public void Notify( object sender, System.EventArgs ea )
		{
			if( actionResponse != null )
			{
				actionResponse( sender, ea );
			}
		}
	}

	public class SingleClickActionEventArgs : ActionEventArgs
	{
		public SingleClickActionEventArgs()
		{}
		public SingleClickActionEventArgs( ActionListener actionResponse ) : base( actionResponse )
		{}
	}

	public class DoubleClickActionEventArgs : ActionEventArgs
	{
		public DoubleClickActionEventArgs()
		{}
		public DoubleClickActionEventArgs( ActionListener actionResponse ) : base( actionResponse )
		{}
	}

	public class MouseHoverActionEventArgs : ActionEventArgs
	{
		public MouseHoverActionEventArgs()
		{}
		public MouseHoverActionEventArgs( ActionListener actionResponse ) : base( actionResponse )
		{}
	}

	public class KeyMessageActionEventArgs : ActionEventArgs
	{
		/// <summary>
		/// Left at default(Keys), which is Keys.None, by the constructors that take no keys
		/// argument.
		/// </summary>
		protected Keys keys;
		public KeyMessageActionEventArgs()
		{}
		public KeyMessageActionEventArgs( ActionListener actionResponse ) : base( actionResponse )
		{}
		public KeyMessageActionEventArgs( Keys keys )
		{ this.keys = keys; }
		public KeyMessageActionEventArgs( ActionListener actionResponse, Keys keys ) : base( actionResponse )
		{ this.keys = keys; }
		public Keys EventKeys { get { return keys; } }
	}
	#endregion
	
	#region UserSizeableEventArgs

	public class UserSizeableEventArgs : StringDictionaryEventArgs
	{
		/// <summary>
		/// Both sizes start as SizeF.Empty, so a handler can tell an unset size from one that was
		/// assigned.
		/// </summary>
		protected System.Drawing.SizeF startSize = System.Drawing.SizeF.Empty;
		protected System.Drawing.SizeF endSize = System.Drawing.SizeF.Empty;

		public UserSizeableEventArgs() : base() {}

		public System.Drawing.SizeF StartSize
		{
			get { return startSize; }
			set { startSize = value; }
		}
		public System.Drawing.SizeF EndSize
		{
			get { return endSize; }
			set { endSize = value; }
		}
	}
	#endregion
	
	#region UserMoveableEventArgs

	public class UserMoveableEventArgs : StringDictionaryEventArgs
	{
		/// <summary>
		/// Both locations start as PointF.Empty, so the start and end of a move must be assigned
		/// before they mean anything.
		/// </summary>
		protected System.Drawing.PointF startLocation = System.Drawing.PointF.Empty;
		protected System.Drawing.PointF endLocation = System.Drawing.PointF.Empty;

		public UserMoveableEventArgs() : base() {}

		public System.Drawing.PointF StartLocation
		{
			get { return startLocation; }
			set { startLocation = value; }
		}
		public System.Drawing.PointF EndLocation
		{
			get { return endLocation; }
			set { endLocation = value; }
		}
	}
	#endregion
}
