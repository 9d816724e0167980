/*
 * An abstract cache-backed person manager adds shortcuts that build a PersonData from a name and
 * sex. It creates the person through the manager's IFactory interface.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Migration
{
    public abstract class MyCacheBasedPersonManager : Manager2<PersonID, IPerson, PersonData>
    {
        public MyCacheBasedPersonManager(MyCache<IPerson> cache) : base(cache) { }

        public IPerson Create(IPersonName name)
        {
            // Sex defaults to Sex.Unknown.
            return Create(name, Sex.Unknown);
        }

        public IPerson Create(IPersonName name, Sex sex)
        {
            PersonData d = new PersonData();
            d.Name = name;
            d.Sex = sex;
            // The call goes through the IFactory<IPerson, PersonData> interface that the manager
            // implements.
            return ((IFactory<IPerson, PersonData>)this).Create(d);
        }
    }
}
