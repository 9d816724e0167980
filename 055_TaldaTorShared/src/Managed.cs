/*
 * Generic base class that stores a manager object, which internal code can replace after
 * construction.
 */
namespace TaldaTor.Shared
{
	public abstract class Managed<T, TManager>
	{

		protected TManager _manager;

		public Managed(TManager manager)
		{
			_manager = manager;
		}

		internal TManager Manager
		{
			get { return _manager; }
			set { _manager = value; }
		}
	}
}
