/*
 * A status and nature pair, read-only from outside; default gives both enums their zero value.
 */
namespace TaldaTor.Shared.Interfaces
{
	public struct RelationshipInfo
	{
		private RelationshipStatus _status;
		private RelationshipNature _nature;

		public RelationshipInfo ( RelationshipStatus status, RelationshipNature nature )
		{
			_status = status;
			_nature = nature;
		}

		public RelationshipStatus Status
		{
			get { return _status; }
		}

		public RelationshipNature Nature
		{
			get { return _nature; }
		}
	}
}
