/*
 * Integer codes naming external data providers and web search services; every constant is
 * distinct.
 */
namespace FTM.Data
{
	public class ExternalDataProvider
	{
		public const int Fenbera = 1;
		public const int RootsWeb = 2;
		public const int Genealogy = 3;
		public const int FamilySearch = 4;
		public const int Google = 100;
		public const int Yahoo = 101;
		public const int Bing = 102;
	}
}
