/*
 * Maps country names to ISO country codes, and country codes to lists of region code/name pairs,
 * using two static lookup tables built when the class is initialized. A region query by name first
 * resolves the name through GetCountryISOByCountryName, then passes the resulting code to
 * GetRegionsISOByCountryISO. A null name yields null at either step, while an unrecognised name
 * becomes the OtherCountry marker rather than null.
 */
using VELBELIO.Shared.ISO3166;
using System.Collections.Generic;

namespace VELBELIO.Shared
{
    public static partial class ISO3166Utils
    {
        /// <summary>
        /// Returned in place of a code for any non-null name missing from the country table, so
        /// callers can tell an unknown country from a null input.
        /// </summary>
        public const string OtherCountry = "OTHER";

        /// <summary>
        /// Built by chaining AddCountries calls, each receiving the dictionary built so far;
        /// lookups key it by the country name exactly as passed to GetCountryISOByCountryName.
        /// </summary>
        private static readonly IDictionary<string, string> CountryDict = new Dictionary<string, string>()
            .AddCountries(IsoCountries.Africa.Algeria)
            .AddCountries(IsoCountries.Africa.Angola)
            .AddCountries(IsoCountries.Africa.Benin)
            .AddCountries(IsoCountries.Africa.Egypt)
            .AddCountries(IsoCountries.Africa.Ethiopia)
            .AddCountries(IsoCountries.Africa.Gambia)
            .AddCountries(IsoCountries.Africa.Ghana)
            .AddCountries(IsoCountries.Africa.Kenya)
            .AddCountries(IsoCountries.Africa.Mauritius)
            .AddCountries(IsoCountries.Africa.Mayotte)
            .AddCountries(IsoCountries.Africa.Mozambique)
            .AddCountries(IsoCountries.Africa.Nigeria)
            .AddCountries(IsoCountries.Africa.Senegal)
            .AddCountries(IsoCountries.Africa.SouthAfrica)
            .AddCountries(IsoCountries.Africa.Togo)
            .AddCountries(IsoCountries.Asia.China)
            .AddCountries(IsoCountries.Asia.Japan)
            .AddCountries(IsoCountries.Europe.Belgium)
            .AddCountries(IsoCountries.Europe.Croatia)
            .AddCountries(IsoCountries.Europe.Cyprus)
            .AddCountries(IsoCountries.Europe.CzechRep)
            .AddCountries(IsoCountries.Europe.Denmark)
            .AddCountries(IsoCountries.Europe.France)
            .AddCountries(IsoCountries.Europe.Germany)
            .AddCountries(IsoCountries.Europe.Iceland)
            .AddCountries(IsoCountries.Europe.Italy)
            .AddCountries(IsoCountries.Europe.Netherlands)
            .AddCountries(IsoCountries.Europe.Norway)
            .AddCountries(IsoCountries.Europe.Spain)
            .AddCountries(IsoCountries.Europe.Sweden)
            .AddCountries(IsoCountries.Europe.Turkey)
            .AddCountries(IsoCountries.Europe.Switzerland)
            .AddCountries(IsoCountries.Europe.UK)
            .AddCountries(IsoCountries.NorthAmerica.Canada)
            .AddCountries(IsoCountries.NorthAmerica.CostaRica)
            .AddCountries(IsoCountries.NorthAmerica.USA)
            .AddCountries(IsoCountries.SouthAmerica.Argentina)
            .AddCountries(IsoCountries.SouthAmerica.Brazil)
            .AddCountries(IsoCountries.SouthAmerica.Colombia)
            .AddCountries(IsoCountries.SouthAmerica.Chile)
            .AddCountries(IsoCountries.Oceania.Australia)
            .AddCountries(IsoCountries.Oceania.NewZealand);

        /// <summary>
        /// Keyed by country ISO code, as GetRegionsISOByCountryISO looks it up; each value pairs a
        /// region code with its name.
        /// </summary>
        private static readonly IDictionary<string, List<(string iso, string name)>> RegionsDict = new Dictionary<string, List<(string iso, string name)>>()
            .AddRegions(IsoRegions.France.Regions)
            .AddRegions(IsoRegions.Spain.Regions)
            .AddRegions(Europe.Scandinavia.Regions);


        public static string GetCountryISOByCountryName(string countryName)
        {
            // Screened first because a null key would make the dictionary lookup below throw
            // instead of returning a result.
            if (countryName == null)
                return null;

            return CountryDict.TryGetValue(countryName, out string countryISO)
                ? countryISO
                : OtherCountry;
        }
        
        public static List<(string iso, string name)> GetRegionsISOByCountry(string countryName)
        {
            string countryISO = GetCountryISOByCountryName(countryName);
            
            // countryISO is null only when countryName was null; an unknown name arrives here as
            // "OTHER" and is looked up like any code, giving null unless RegionsDict holds that
            // key.
            return (countryISO != null)
                ? GetRegionsISOByCountryISO(countryISO)
                : default(List<(string, string)>);
        }
        
        /// <summary>
        /// Returns null when the code has no entry, since TryGetValue leaves the out value at its
        /// default; unlike the name lookup, a null code is not screened here and reaches
        /// TryGetValue directly.
        /// </summary>
        public static List<(string iso, string name)> GetRegionsISOByCountryISO(string countryIso)
        {
            RegionsDict.TryGetValue(countryIso, out List<(string iso, string name)> regions);
            
            return regions;
        }
    }
}
