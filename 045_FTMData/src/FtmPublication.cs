/*
 * Exposes a stored publication record through IPublication by reading each property straight from
 * the wrapped Record. Every settable property writes its value back and saves the record at once.
 * Category and Attributes are kept as ints in the record and cast to and from their enums on each
 * access. Size and the two dates are read-only here, and equality between publications compares
 * only their IDs.
 */
using System;
using System.ComponentModel.Design;
using FTM.Data.DB;
using FTM.Data.DF;
using FTM.Shared;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Migration;

namespace FTM.Data
{
	/// <summary>
	/// Implementation of IPublication.
	/// </summary>
	/// <list type="table">
	/// <item>
	/// Pattern:		Adapter, Decorator, Observer.
	/// </item>
	/// <item>
	/// Responsibility:	it is an adapter on top of IDbPublication instance,
	/// which is wrapped typicaly by FtmPublication contained in a
	/// Document instance. The business logic resides here, not
	/// in the others.
	/// </item>
	/// </list>
    internal class FtmPublication : BaseManaged23<IDbPublication>, IPublication
	{
        private IManagersProvider _managersProvider;

        internal FtmPublication(IManagersProvider managersProvider, IDbPublication dbObj)
            : base(dbObj)
	    {
            _managersProvider = managersProvider;
	    }

		/// <summary>
		/// Every setter calls this right after assigning, so each single property change costs its
		/// own Record.Save; setting three properties in a row saves three times.
		/// </summary>
		private void OnModified()
		{
            Record.Save();
		}

		PublicationCategory IPublicationInfo.Category
		{
            // The stored int is cast without a range check, so a value outside the enum's members
            // comes back as an unnamed enum value rather than failing.
            get { return (PublicationCategory)this.Record.Category; }
            set { this.Record.Category = (int)value; OnModified(); }
		}
		String IPublicationInfo.Type
		{
            get { return this.Record.Type; }
            set { this.Record.Type = value; OnModified(); }
		}
        String IPublicationInfo.Name
        {
            get { return this.Record.Name; }
            set { this.Record.Name = value; OnModified(); }
		}
		PublicationAttributes IPublicationInfo.Attributes
		{
            get { return (PublicationAttributes)this.Record.Attributes; }
            set { this.Record.Attributes = (int)value; OnModified(); }
		}
		int IPublicationInfo.Context
		{
            get { return this.Record.Context; }
            set { this.Record.Context = value; OnModified(); }
		}
        /// <summary>
        /// Size, CreateDate and ModifyDate have no setters here; they can only be read through this
        /// adapter.
        /// </summary>
        int IPublicationInfo.Size
        {
            get { return this.Record.Size; }
		}
		String IPublication.Xml
		{
            get { return this.Record.Xml; }
            set { this.Record.Xml = value; OnModified(); }
        }
		DateTime IPublicationInfo.CreateDate
		{
            get { return this.Record.CreateDate; }
        }
        DateTime IPublicationInfo.ModifyDate
        {
            get { return this.Record.ModifyDate; }
        }

        PublicationID IIdentifiable<PublicationID>.ID
        {
            get { return (PublicationID)Record.ID; }
        }

        /// <summary>
        /// Two publications are equal when their integer IDs match, whatever their other fields
        /// hold; a null argument gives false.
        /// </summary>
        bool IEquatable<IPublication>.Equals(IPublication other)
        {
            if (other == null)
                return false;
            else
                return this.ID == (int)((IIdentifiable<PublicationID>)other).ID;
        }
	}
}
