/*
 * Wraps a DB tag record behind the ITag interface, implementing every member explicitly so that
 * each is reached only through ITag or IIdentifiable<TagID>. Reads come straight from the record.
 * Each setter writes one field and saves the record at once, so setting Name, Color and Emphasize
 * in turn saves three times.
 */
namespace FTM.Data
{
    using TaldaTor.Shared.Interfaces;

    using FTM.Data.DB;

    internal class FtmTag : BaseManaged23<IDbTag>, ITag
    {
        private IManagersProvider _managersProvider;

        internal FtmTag(IManagersProvider managersProvider, IDbTag dbTag)
            : base(dbTag)
        {
            _managersProvider = managersProvider;
        }

        TagID IIdentifiable<TagID>.ID
        {
            get { return (TagID)Record.ID; }
        }

        string ITag.Name
        {
            get { return Record.Name; }

            set
            {
                Record.Name = value;
                Record.Save();
            }
        }

        bool ITag.IsSystem
        {
            get { return Record.IsSystem; }
        }

        int? ITag.Color
        {
            get { return Record.Color; }
            set {
                Record.Color = value;
                Record.Save();
                }
        }

        bool ITag.Emphasize
        {
            get { return Record.Emphasize; }
            set
            {
                Record.Emphasize = value;
                Record.Save();
            }
        }
    }
}
