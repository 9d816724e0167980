/*
 * Connects using the password from DbUtil.GetB(2). If Connect throws a VistaDBException whose
 * message contains "176", it retries once with GetB(1). Any other error, or that same error on the
 * second try, is rethrown.
 */
using FTM.Data.NextDB;
using System;
using System.Linq;
using VistaDB;

namespace FTM.Data.DB.DDA
{
	public static class VistaDBDatabaseExtensions
	{
		public static bool ConnectEx(this VistaDBDatabase db)
		{
			int version = 2;
			db.Password = DbUtil.GetB(version);
			db.Cypher = CypherType.None;
			bool result;
			while (true)
			{
				try
				{
					result = db.Connect();
				}
				catch(VistaDBException e)
				{
					bool isPasswordError = e.Message.Contains("176");
					if (version == 1 || !isPasswordError)
						throw;
					db.Password = DbUtil.GetB(--version);
					continue;
				}
				break;
			}
			return result;
		}
	}
}
