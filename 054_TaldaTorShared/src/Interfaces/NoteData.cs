/*
 * Note fields as a plain record; every constructor with arguments funnels into the four-argument
 * one, and the three-argument form stores id 0 through NoteID's implicit int conversion.
 */
namespace TaldaTor.Shared.Interfaces
{
	public class NoteData
	{
		public NoteID ID;
		public NoteType Type;
		public string Text;
		public bool IsPrivate;

		public NoteData() { }

		public NoteData( INote n ) : this( n.ID, n.Type, n.Text, n.IsPrivate ) { }

		public NoteData( NoteType type, string text, bool isPrivate ) : this( 0, type, text, isPrivate ) { }

		public NoteData( NoteID id, NoteType type, string text, bool isPrivate )
		{
			this.ID = id;
			this.Type = type;
			this.Text = text;
			this.IsPrivate = isPrivate;
		}
	}
}
