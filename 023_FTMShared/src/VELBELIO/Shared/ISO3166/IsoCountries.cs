using System.Collections.Generic;

namespace VELBELIO.Shared.ISO3166
{
    /// <summary>
    /// A country's ISO 3166-1 code and its English name.
    /// </summary>
    public class IsoCountry
    {
        public IsoCountry(string iso, string name)
        {
            Iso = iso;
            Name = name;
        }

        public string Iso { get; }
        public string Name { get; }
    }

    /// <summary>
    /// The countries the online account service knows, by continent.
    /// </summary>
    public static class IsoCountries
    {
        public static class Africa
        {
            public static readonly IsoCountry Algeria = new IsoCountry("DZ", "Algeria");
            public static readonly IsoCountry Angola = new IsoCountry("AO", "Angola");
            public static readonly IsoCountry Benin = new IsoCountry("BJ", "Benin");
            public static readonly IsoCountry Egypt = new IsoCountry("EG", "Egypt");
            public static readonly IsoCountry Ethiopia = new IsoCountry("ET", "Ethiopia");
            public static readonly IsoCountry Gambia = new IsoCountry("GM", "Gambia");
            public static readonly IsoCountry Ghana = new IsoCountry("GH", "Ghana");
            public static readonly IsoCountry Kenya = new IsoCountry("KE", "Kenya");
            public static readonly IsoCountry Mauritius = new IsoCountry("MU", "Mauritius");
            public static readonly IsoCountry Mayotte = new IsoCountry("YT", "Mayotte");
            public static readonly IsoCountry Mozambique = new IsoCountry("MZ", "Mozambique");
            public static readonly IsoCountry Nigeria = new IsoCountry("NG", "Nigeria");
            public static readonly IsoCountry Senegal = new IsoCountry("SN", "Senegal");
            public static readonly IsoCountry SouthAfrica = new IsoCountry("ZA", "South Africa");
            public static readonly IsoCountry Togo = new IsoCountry("TG", "Togo");
        }

        public static class Asia
        {
            public static readonly IsoCountry China = new IsoCountry("CN", "China");
            public static readonly IsoCountry Japan = new IsoCountry("JP", "Japan");
        }

        public static class Europe
        {
            public static readonly IsoCountry Belgium = new IsoCountry("BE", "Belgium");
            public static readonly IsoCountry Croatia = new IsoCountry("HR", "Croatia");
            public static readonly IsoCountry Cyprus = new IsoCountry("CY", "Cyprus");
            public static readonly IsoCountry CzechRep = new IsoCountry("CZ", "Czech Republic");
            public static readonly IsoCountry Denmark = new IsoCountry("DK", "Denmark");
            public static readonly IsoCountry France = new IsoCountry("FR", "France");
            public static readonly IsoCountry Germany = new IsoCountry("DE", "Germany");
            public static readonly IsoCountry Iceland = new IsoCountry("IS", "Iceland");
            public static readonly IsoCountry Italy = new IsoCountry("IT", "Italy");
            public static readonly IsoCountry Netherlands = new IsoCountry("NL", "Netherlands");
            public static readonly IsoCountry Norway = new IsoCountry("NO", "Norway");
            public static readonly IsoCountry Spain = new IsoCountry("ES", "Spain");
            public static readonly IsoCountry Sweden = new IsoCountry("SE", "Sweden");
            public static readonly IsoCountry Turkey = new IsoCountry("TR", "Turkey");
            public static readonly IsoCountry Switzerland = new IsoCountry("CH", "Switzerland");
            public static readonly IsoCountry UK = new IsoCountry("GB", "United Kingdom");
        }

        public static class NorthAmerica
        {
            public static readonly IsoCountry Canada = new IsoCountry("CA", "Canada");
            public static readonly IsoCountry CostaRica = new IsoCountry("CR", "Costa Rica");
            public static readonly IsoCountry USA = new IsoCountry("US", "United States");
        }

        public static class SouthAmerica
        {
            public static readonly IsoCountry Argentina = new IsoCountry("AR", "Argentina");
            public static readonly IsoCountry Brazil = new IsoCountry("BR", "Brazil");
            public static readonly IsoCountry Colombia = new IsoCountry("CO", "Colombia");
            public static readonly IsoCountry Chile = new IsoCountry("CL", "Chile");
        }

        public static class Oceania
        {
            public static readonly IsoCountry Australia = new IsoCountry("AU", "Australia");
            public static readonly IsoCountry NewZealand = new IsoCountry("NZ", "New Zealand");
        }
    }

    /// <summary>
    /// ISO 3166-2 regions of the countries that have them here, keyed by the country's code.
    /// </summary>
    public static class IsoRegions
    {
        public static class France
        {
            public static readonly Dictionary<string, List<(string iso, string name)>> Regions = new Dictionary<string, List<(string iso, string name)>>
            {
                ["FR"] = new List<(string iso, string name)>
                {
                    ("FR-ARA", "Auvergne-Rhône-Alpes"), ("FR-BFC", "Bourgogne-Franche-Comté"), ("FR-BRE", "Bretagne"),
                    ("FR-CVL", "Centre-Val de Loire"), ("FR-20R", "Corse"), ("FR-GES", "Grand Est"), ("FR-HDF", "Hauts-de-France"),
                    ("FR-IDF", "Île-de-France"), ("FR-NOR", "Normandie"), ("FR-NAQ", "Nouvelle-Aquitaine"), ("FR-OCC", "Occitanie"),
                    ("FR-PDL", "Pays de la Loire"), ("FR-PAC", "Provence-Alpes-Côte d'Azur")
                }
            };
        }

        public static class Spain
        {
            public static readonly Dictionary<string, List<(string iso, string name)>> Regions = new Dictionary<string, List<(string iso, string name)>>
            {
                ["ES"] = new List<(string iso, string name)>
                {
                    ("ES-AN", "Andalucía"), ("ES-AR", "Aragón"), ("ES-AS", "Asturias"), ("ES-CN", "Canarias"), ("ES-CB", "Cantabria"),
                    ("ES-CL", "Castilla y León"), ("ES-CM", "Castilla-La Mancha"), ("ES-CT", "Catalunya"), ("ES-EX", "Extremadura"),
                    ("ES-GA", "Galicia"), ("ES-IB", "Illes Balears"), ("ES-RI", "La Rioja"), ("ES-MD", "Madrid"), ("ES-MC", "Murcia"),
                    ("ES-NC", "Navarra"), ("ES-PV", "País Vasco"), ("ES-VC", "Valenciana"), ("ES-CE", "Ceuta"), ("ES-ML", "Melilla")
                }
            };
        }
    }

    public static class Europe
    {
        /// <summary>
        /// The regions of Denmark, Norway and Sweden.
        /// </summary>
        public static class Scandinavia
        {
            public static readonly Dictionary<string, List<(string iso, string name)>> Regions = new Dictionary<string, List<(string iso, string name)>>
            {
                ["DK"] = new List<(string iso, string name)>
                {
                    ("DK-84", "Hovedstaden"), ("DK-82", "Midtjylland"), ("DK-81", "Nordjylland"), ("DK-85", "Sjælland"), ("DK-83", "Syddanmark")
                },
                ["NO"] = new List<(string iso, string name)>
                {
                    ("NO-03", "Oslo"), ("NO-11", "Rogaland"), ("NO-15", "Møre og Romsdal"), ("NO-18", "Nordland"), ("NO-31", "Østfold"),
                    ("NO-32", "Akershus"), ("NO-33", "Buskerud"), ("NO-34", "Innlandet"), ("NO-39", "Vestfold"), ("NO-40", "Telemark"),
                    ("NO-42", "Agder"), ("NO-46", "Vestland"), ("NO-50", "Trøndelag"), ("NO-55", "Troms"), ("NO-56", "Finnmark")
                },
                ["SE"] = new List<(string iso, string name)>
                {
                    ("SE-AB", "Stockholm"), ("SE-AC", "Västerbotten"), ("SE-BD", "Norrbotten"), ("SE-C", "Uppsala"), ("SE-D", "Södermanland"),
                    ("SE-E", "Östergötland"), ("SE-F", "Jönköping"), ("SE-G", "Kronoberg"), ("SE-H", "Kalmar"), ("SE-I", "Gotland"),
                    ("SE-K", "Blekinge"), ("SE-M", "Skåne"), ("SE-N", "Halland"), ("SE-O", "Västra Götaland"), ("SE-S", "Värmland"),
                    ("SE-T", "Örebro"), ("SE-U", "Västmanland"), ("SE-W", "Dalarna"), ("SE-X", "Gävleborg"), ("SE-Y", "Västernorrland"),
                    ("SE-Z", "Jämtland")
                }
            };
        }
    }

    public static class IsoTableExtensions
    {
        /// <summary>
        /// Adds the country under its name, mapped to its code.
        /// </summary>
        public static IDictionary<string, string> AddCountries(this IDictionary<string, string> countries, IsoCountry country)
        {
            countries[country.Name] = country.Iso;
            return countries;
        }

        public static IDictionary<string, List<(string iso, string name)>> AddRegions(this IDictionary<string, List<(string iso, string name)>> regions,
            IDictionary<string, List<(string iso, string name)>> add)
        {
            foreach (var pair in add)
                regions[pair.Key] = pair.Value;
            return regions;
        }
    }
}
