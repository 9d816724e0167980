/*
 * Holds one email address string, settable only within this assembly.
 */
using TaldaTor.Shared.Contacts;

namespace WinPeopleContacts.Model
{
  public class PeopleEmail : IEmailAddress
  {
    public string Address { get; internal set; }
  }
}
