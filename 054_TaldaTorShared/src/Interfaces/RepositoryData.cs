/*
 * Repository fields in a plain record, optionally copied from an IRepository.
 */
namespace TaldaTor.Shared.Interfaces
{
	public class RepositoryData
	{
		/// <summary>
		/// Starts at id 0; a null repository passed to the constructor keeps this id and leaves
		/// every text field null.
		/// </summary>
		public RepositoryID ID = (RepositoryID)0;
		public string Name;
		public string Address;
		public string Phone;
		public string Email;

        public RepositoryData() { }

        public RepositoryData(IRepository repository)
        {
            if (repository != null)
            {
                ID = repository.ID;
                Name = repository.Name;
                Address = repository.Address;
                Phone = repository.Phone;
                Email = repository.Email;
            }
        }
	}
}
