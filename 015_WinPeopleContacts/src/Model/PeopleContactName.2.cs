/*
 * Snapshots the name parts of a Windows Contact into read-only properties, mapping first and last
 * name to given and family name and the honorific fields to prefix and suffix.
 */
using TaldaTor.Shared.Contacts;
using Windows.ApplicationModel.Contacts;

namespace WinPeopleContacts.Model
{
  public class PeopleContactName : IName
  {
    public PeopleContactName(Contact pContact)
    {
      DisplayName = pContact.DisplayName;
      Prefix = pContact.HonorificNamePrefix;
      GivenName = pContact.FirstName;
      FamilyName = pContact.LastName;
      MiddleName = pContact.MiddleName;
      Suffix = pContact.HonorificNameSuffix;
    }

    public string DisplayName { get; }

    public string Prefix { get; }

    public string GivenName { get; }

    public string FamilyName { get; }

    public string MiddleName { get; }

    public string Suffix { get; }
  }
}
