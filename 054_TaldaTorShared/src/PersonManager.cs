/*
 * A person manager that builds a person from a name and an optional sex. It hands the new data to
 * the factory Create of its base class.
 */
using System.IO;
using TaldaTor.Shared.Properties;
using System.Xml.Schema;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class PersonManager : Manager2IntegralID<IPerson, PersonData>
    {
        #region Construction

        /// <summary>
        /// Caching is on unless false is passed.
        /// </summary>
        public PersonManager(bool useCache = true) : base(useCache)
        {
        }

        #endregion

        #region IPersonManager Members

        /// <summary>
        /// The person with this id, as Get gives it (null when there is none).
        /// </summary>
        public IPerson this[int id] => Get(id);

        /// <summary>
        /// Sex defaults to Unknown.
        /// </summary>
        public IPerson Create(IPersonName name)
        {
            return Create(name, Sex.Unknown);
        }

        /// <summary>
        /// The cast routes the call to the IFactory Create that takes PersonData, not to the
        /// name-based overloads here.
        /// </summary>
        public IPerson Create(IPersonName name, Sex sex)
        {
            var data = new PersonData();
            data.Name = name;
            data.Sex = sex;
            return ((IFactory<IPerson, PersonData>)this).Create(data);
        }

        #endregion
    }
}
