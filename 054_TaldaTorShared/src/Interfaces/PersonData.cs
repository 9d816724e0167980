/*
 * Person fields in a plain record; the parameterless constructor sets Sex to Unknown.
 */
namespace TaldaTor.Shared.Interfaces
{
	public class PersonData
	{
		public PersonID ID { get; set; }
        public PersonID PID { get; set; }
		public IPersonName Name { get; set; }
		public Sex Sex { get; set; }

        public PersonData()
        {
            Sex = Sex.Unknown;
        }

        public PersonData(IPerson p)
        {
            ID = p.ID;
            PID = p.PID;
            // Builds a new PersonName from p.Name instead of keeping the same reference; a null p
            // throws on first access.
            Name = new PersonName(p.Name);
            Sex = p.Sex;
        }
	}
}
