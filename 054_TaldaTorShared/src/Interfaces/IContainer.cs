/*
 * Read access to items of type T, looked up by an id of type TID, with a count and predicate
 * searches; three of its methods carry Obsolete warnings.
 */
using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
	public interface IContainer<T, TID>
	{
		int Count { get; }
		T Get( TID id );

		[Obsolete( "SMK.ST: Must be removed" )]
		IList<T> GetAll();

		[Obsolete( "SMK.ST: Should be reimplemented" )]
		T Find( Predicate<T> match );

		[Obsolete( "SMK.ST: Should be reimplemented" )]
		IList<T> FindAll( Predicate<T> match );
	}
}
