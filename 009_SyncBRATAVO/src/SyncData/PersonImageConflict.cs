namespace FTM.Sync.Data
{
    public class PersonImageConflict : Conflict<PersonImage>
    {
        public PersonImageConflict(PersonImage ftm, PersonImage amt)
            : base(ftm, amt)
        {
        }
    }
}
