/*
 * Chooses the fact object that wraps a database fact record: with no person record, or for any
 * fact type outside the five listed cases, a plain FtmFact; otherwise the matching FtmPerson
 * nested fact class, which also gets the person record.
 */
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;


namespace FTM.Data
	{
	internal static class FtmFactInflator
		{
		internal static IFact InflateDbFact(IManagersProvider managersProvider, IDbFact dbFact, IDbPerson dbPerson = null)
			{
			// A null fact or provider yields null rather than an object.
			if ( dbFact == null || managersProvider == null) return null;
			if (dbPerson == null)
				{
				//This is a special fact.
				return new FtmFact(managersProvider, dbFact);
				}
			switch (dbFact.FactTypeId)
				{
				case (int) FactTypeID.PersonName:
					return new FtmPerson.NameFact(managersProvider, dbPerson, dbFact);
				case (int) FactTypeID.Sex:
					return new FtmPerson.SexFact(managersProvider, dbPerson, dbFact);
				case (int) FactTypeID.Birth:
					return new FtmPerson.BirthFact(managersProvider, dbPerson, dbFact);
				case (int) FactTypeID.Death:
					return new FtmPerson.DeathFact(managersProvider, dbPerson, dbFact);
				case (int) FactTypeID.Marriage:
					return new FtmPerson.MarriageFact(managersProvider, dbPerson, dbFact);
				default:
					//This must be a special fact
					return new FtmFact(managersProvider, dbFact);
				}
			}
		}
	}
