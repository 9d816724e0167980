/*
 * Loads JSON that describes named domains and URL templates, then builds URIs from them for a
 * culture's region. Load reads a version, a "domains" section and a "urls" section into two kinds
 * of map: a neutral (Default) map, and a map per region. The four maps are swapped into the
 * instance only after parsing finishes. Create looks up a UriInfo for the key, trying the region
 * first and then the neutral map. It then hands UriInfo.ToUri a callback that resolves the domain
 * reference through the same region-then-neutral lookup. Region codes are two-letter ISO names
 * taken from the culture, and can be checked against the machine's specific cultures while
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Globalization;

namespace SharedJSONLocationProviderParser
{
    /// <summary>
    /// Instances start with empty maps, so a lookup before any Load finds nothing and throws
    /// KeyNotFoundException rather than failing on null.
    /// </summary>
    public sealed class LocationFactory : IDisposable
    {
        /// <summary>
        /// Region name that sends an entry to the neutral maps instead of a per-region map; it is
        /// compared case-insensitively.
        /// </summary>
        private const string DefaultRegionJsonKey = "Default";
        private const string VersionJsonKey = "version";
        private const string DomainsJsonKey = "domains";
        private const string UrlsJsonKey = "urls";

        /// <summary>
        /// Distinct two-letter ISO region codes of every specific culture the machine knows, built
        /// on first use; en-US and es-US both give US, so Distinct keeps one.
        /// </summary>
        private static Lazy<IEnumerable<String>> _regions = new Lazy<IEnumerable<String>>(
            () => CultureInfo
            .GetCultures(CultureTypes.SpecificCultures)
            .Select(ci => new RegionInfo(ci.Name).TwoLetterISORegionName)
            .Distinct());

        /// <summary>
        /// Neutral maps ignore case in their keys, so "Api" and "api" name the same domain or URL
        /// key.
        /// </summary>
        private static Dictionary<String, String> CreateNeutralRegionKeyToDomainDict()
        {
            return new Dictionary<String, String>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Region names ignore case here ("gb" finds "GB"), but the inner per-region maps are
        /// created in the parsers with the default ordinal comparer, so keys under a region are
        /// case-sensitive.
        /// </summary>
        private static Dictionary<String, Dictionary<String, String>> CreateRegionToKeyToDomainDict()
        {
            return new Dictionary<String, Dictionary<String, String>>(StringComparer.InvariantCultureIgnoreCase);
        }

        private static Dictionary<String, UriInfo> CreateNeutralRegionKeyToUriInfoDict()
        {
            return new Dictionary<String, UriInfo>(StringComparer.InvariantCultureIgnoreCase);
        }

        private static Dictionary<String, Dictionary<String, UriInfo>> CreateRegionToToKeyToUriInfoDict()
        {
            return new Dictionary<String, Dictionary<String, UriInfo>>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Top-level "version" string of the last loaded stream; null when the property is absent.
        /// </summary>
        public String Version { get; private set; }
        
        /// <summary>
        /// These start as empty maps, and each Load replaces them wholesale rather than merging
        /// into them.
        /// </summary>
        IDictionary<String, String> _neutralRegionKeyToDomain = CreateNeutralRegionKeyToDomainDict();
        IDictionary<String, Dictionary<String, String>> _regionToKeyToDomain = CreateRegionToKeyToDomainDict();

        Dictionary<String, UriInfo> _neutralRegionKeyToUriInfo = CreateNeutralRegionKeyToUriInfoDict();
        Dictionary<String, Dictionary<String, UriInfo>> _regionToKeyToUriInfo = CreateRegionToToKeyToUriInfoDict();
        
        /// <summary>
        /// Parses one JSON document and replaces all previously loaded data. Everything is parsed
        /// into locals first, so a parse error or a duplicate key (Dictionary.Add throws
        /// ArgumentException) leaves the previous state intact. With leaveOpen false, disposing the
        /// reader also closes the caller's stream.
        /// </summary>
        public void Load(Stream stream, Boolean leaveOpen, Boolean verifyRegions)
        {
            String version;
            Dictionary<String, String> neutralRegionKeyToDomain;
            Dictionary<String, Dictionary<String, String>> regionToKeyToDomain;
            Dictionary<String, UriInfo> neutralRegionKeyToUriInfo;
            Dictionary<String, Dictionary<String, UriInfo>> regionToKeyToUriInfo;

            // Passing true lets a byte-order mark override the UTF-8 default; 1024 is the read
            // buffer size.
            using (var streamReader = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen))
            {
                using (var jsonReader = new JsonTextReader(streamReader))
                {
                    var obj = JToken.Load(jsonReader);
                    version = obj.Value<String>(VersionJsonKey);
                    // A missing "domains" or "urls" property gives null here, which the parsers
                    // turn into empty maps.
                    ParseDomains(obj[DomainsJsonKey], verifyRegions, out neutralRegionKeyToDomain, out regionToKeyToDomain);
                    ParseUrls(obj[UrlsJsonKey], verifyRegions, out neutralRegionKeyToUriInfo, out regionToKeyToUriInfo);
                }
            }

            // Reached only if both sections parsed without throwing, so all four maps and Version
            // change together.
            Version = version;

            _neutralRegionKeyToDomain = neutralRegionKeyToDomain;
            _regionToKeyToDomain = regionToKeyToDomain;
            _neutralRegionKeyToUriInfo = neutralRegionKeyToUriInfo;
            _regionToKeyToUriInfo = regionToKeyToUriInfo;
        }

        /// <summary>
        /// Merges several JSON documents into one set of maps, in enumeration order. Version ends
        /// as the last stream's value, or String.Empty when there are no streams. A key repeated
        /// across streams for the same region or for Default throws ArgumentException, and then
        /// nothing is committed, though earlier streams have already been read.
        /// </summary>
        public void Load(IEnumerable<Stream> streams, Boolean leaveOpen, Boolean verifyRegions)
        {
            String version = String.Empty;
            var neutralRegionKeyToDomain = CreateNeutralRegionKeyToDomainDict();
            var regionToKeyToDomain = CreateRegionToKeyToDomainDict();
            var neutralRegionKeyToUriInfo = CreateNeutralRegionKeyToUriInfoDict();
            var regionToKeyToUriInfo = CreateRegionToToKeyToUriInfoDict();

            foreach (var stream in streams)
            {
                using (var streamReader = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen))
                {
                    using (var jsonReader = new JsonTextReader(streamReader))
                    {
                        var obj = JToken.Load(jsonReader);
                        version = obj.Value<String>(VersionJsonKey);
                        // The Ref variants add into the shared accumulators instead of creating
                        // fresh maps for each stream.
                        ParseDomainsRef(obj[DomainsJsonKey], verifyRegions, neutralRegionKeyToDomain, regionToKeyToDomain);
                        ParseUrlsRef(obj[UrlsJsonKey], verifyRegions, neutralRegionKeyToUriInfo, regionToKeyToUriInfo);
                    }
                }
            }

            Version = version;
            _neutralRegionKeyToDomain = neutralRegionKeyToDomain;
            _regionToKeyToDomain = regionToKeyToDomain;
            _neutralRegionKeyToUriInfo = neutralRegionKeyToUriInfo;
            _regionToKeyToUriInfo = regionToKeyToUriInfo;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for a name outside the known codes; Contains is
        /// case-sensitive here, so "us" fails where "US" passes.
        /// </summary>
        private static void VerifyRegion(String region)
        { 
            if(!_regions.Value.Contains(region))
            {
                throw new ArgumentOutOfRangeException("region");
            }
        }
        
        // VerifyRegions: the InvariantCulture.ThreeLetterISORegionName != CurrentCulture.ThreeLetterISORegionName
        // on some operating systems (e.g. Win2008 local enUSA and Ubuntu en-US)
        private static void ParseDomains(JToken domains, Boolean verifyRegions, out Dictionary<String, String> neutralRegionKeyToDomain, out Dictionary<String, Dictionary<String, String>> regionToKeyToDomain)
        {
            // Fresh maps for the single-stream Load; the parsing itself is shared with the merging
            // Load through ParseDomainsRef.
            neutralRegionKeyToDomain = CreateNeutralRegionKeyToDomainDict();
            regionToKeyToDomain = CreateRegionToKeyToDomainDict();
            ParseDomainsRef(domains, verifyRegions, neutralRegionKeyToDomain, regionToKeyToDomain);
        }

        // VerifyRegions: the InvariantCulture.ThreeLetterISORegionName != CurrentCulture.ThreeLetterISORegionName
        // on some operating systems (e.g. Win2008 local enUSA and Ubuntu en-US)
        private static void ParseDomainsRef(JToken domains, Boolean verifyRegions, Dictionary<String, String> neutralRegionKeyToDomain, Dictionary<String, Dictionary<String, String>> regionToKeyToDomain)
        {
            // An absent section leaves the maps untouched instead of throwing.
            if(domains == null)
            {
                return;
            }

            // Each property is a domain key whose value is either a string or an object. A string
            // is the neutral domain. An object maps region names to domains. Other token types are
            // skipped. Example: "api": { "Default": "a.test", "GB": "b.test" } puts api→a.test in
            // the neutral map and api→b.test in GB's map.
            foreach (var prop in domains.Children<JProperty>())
            {
                switch (prop.Value.Type)
                {
                    case JTokenType.Object:
                        foreach (var subProp in prop.Value.Children<JProperty>())
                        {
                            Dictionary<String, String> keyToDomain;

                            if (String.Equals(subProp.Name, DefaultRegionJsonKey, StringComparison.InvariantCultureIgnoreCase))
                            {
                                keyToDomain = neutralRegionKeyToDomain;
                            }
                            else if (!regionToKeyToDomain.TryGetValue(subProp.Name, out keyToDomain))
                            {
                                // Verification runs only the first time a region appears in this
                                // accumulation, since later keys find it already in the map.
                                if (verifyRegions)
                                {
                                    VerifyRegion(subProp.Name);
                                }

                                // Default ordinal comparer: keys under a region are matched
                                // case-sensitively, unlike neutral keys.
                                keyToDomain = new Dictionary<String, String>();
                                regionToKeyToDomain.Add(subProp.Name, keyToDomain);
                            }

                            // JSON nests region under key, while the maps nest key under region; a
                            // repeated key for the same region throws ArgumentException.
                            keyToDomain.Add(prop.Name, subProp.Value.Value<String>());
                        }
                        break;
                    case JTokenType.String:
                        // A key already present in the neutral map, for example from an earlier
                        // Default entry, makes Add throw ArgumentException.
                        neutralRegionKeyToDomain.Add(prop.Name, prop.Value.Value<String>());
                        break;
                }
            }
        }

        // VerifyRegions: the InvariantCulture.ThreeLetterISORegionName != CurrentCulture.ThreeLetterISORegionName
        // on some operating systems (e.g. Win2008 local enUSA and Ubuntu en-US)
        private static void ParseUrls(JToken urls, Boolean verifyRegions, out Dictionary<String, UriInfo> neutralRegionKeyToUriInfo, out Dictionary<String, Dictionary<String, UriInfo>> regionToKeyToUriInfo)
        {
            neutralRegionKeyToUriInfo = CreateNeutralRegionKeyToUriInfoDict();
            regionToKeyToUriInfo = CreateRegionToToKeyToUriInfoDict();
            ParseUrlsRef(urls, verifyRegions, neutralRegionKeyToUriInfo, regionToKeyToUriInfo);
        }

        // VerifyRegions: the InvariantCulture.ThreeLetterISORegionName != CurrentCulture.ThreeLetterISORegionName
        // on some operating systems (e.g. Win2008 local enUSA and Ubuntu en-US)
        private static void ParseUrlsRef(JToken urls, Boolean verifyRegions, Dictionary<String, UriInfo> neutralRegionKeyToUriInfo, Dictionary<String, Dictionary<String, UriInfo>> regionToKeyToUriInfo)
        {
            if(urls == null)
            {
                return;
            }

            // MissingMemberHandling.Error makes ToObject throw a JsonSerializationException when a
            // URL object carries a property UriInfo does not map.
            JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings{
                MissingMemberHandling = MissingMemberHandling.Error
            });

            // Only object-valued entries are used; a URL key whose value is a string or array is
            // skipped without error.
            foreach (var obj in urls.Children<JProperty>().Where(prop => prop.Value.Type == JTokenType.Object))
            {
                // An entry counts as a region map when it has at least one object-valued child;
                // otherwise the entry itself is the template. "home": { "path": "/h" } becomes one
                // neutral UriInfo, while "home": { "Default": {...}, "FR": {...} } gives one per
                // region. In the region-map form any scalar children are ignored.
                var prop2s = obj.Value.Children<JProperty>().Where(prop => prop.Value.Type == JTokenType.Object);
                
                if (prop2s.Any())
                {
                    foreach (var prop2 in prop2s)
                    {
                        Dictionary<String, UriInfo> keyToUrlInfo;

                        if(String.Equals(prop2.Name, DefaultRegionJsonKey, StringComparison.InvariantCultureIgnoreCase))
                        {
                            keyToUrlInfo = neutralRegionKeyToUriInfo;
                        }
                        else if (!regionToKeyToUriInfo.TryGetValue(prop2.Name, out keyToUrlInfo))
                        {
                            if(verifyRegions)
                            {
                                VerifyRegion(prop2.Name);
                            }

                            keyToUrlInfo = new Dictionary<String, UriInfo>();
                            regionToKeyToUriInfo.Add(prop2.Name, keyToUrlInfo);
                        }
                        
                        // Same inversion as domains: the URL key is the outer JSON name, the
                        // region the inner one; a repeat for one region throws ArgumentException.
                        keyToUrlInfo.Add(obj.Name, prop2.Value.ToObject<UriInfo>(serializer));
                    }
                }
                else 
                {
                    // Region-less template goes straight into the neutral map; a duplicate key
                    // throws ArgumentException.
                    neutralRegionKeyToUriInfo.Add(obj.Name, obj.Value.ToObject<UriInfo>(serializer));
                }
            }
        }

        /// <summary>
        /// Builds the URI for key, resolving both template and domain under the same culture's
        /// region. Throws KeyNotFoundException for an unknown key or domain reference. A null
        /// placeholderToValue leaves placeholders unreplaced.
        /// </summary>
        public Uri Create(String key, CultureInfo culture, Func<String, String> placeholderToValue)
        {
            return GetUrlInfo(key, culture).ToUri(
                domainRef => GetDomain(domainRef, culture),
                placeholderToValue);
        }

        /// <summary>
        /// Region-specific entry first, neutral as fallback: for culture fr-FR the region is FR,
        /// and a key defined only under Default returns the neutral template.
        /// </summary>
        private UriInfo GetUrlInfo(String key, CultureInfo culture)
        {
            UriInfo urlInfo;

            if (_regionToKeyToUriInfo.TryGetValue(GetTwoLetterISORegionName(culture), out var keyToUriInfo))
            {
                if (keyToUriInfo.TryGetValue(key, out urlInfo))
                {
                    return urlInfo;
                }
            }

            if (_neutralRegionKeyToUriInfo.TryGetValue(key, out urlInfo))
            {
                return urlInfo;
            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Uses the same region-then-neutral order as GetUrlInfo, so a neutral URL template can
        /// still pick up a region-specific domain.
        /// </summary>
        private String GetDomain(String domainRef, CultureInfo culture)
        {
            String domain;

            if (_regionToKeyToDomain.TryGetValue(GetTwoLetterISORegionName(culture), out var keyToDomain))
            {
                if (keyToDomain.TryGetValue(domainRef, out domain))
                {
                    return domain;
                }
            }

            if (_neutralRegionKeyToDomain.TryGetValue(domainRef, out domain))
            {
                return domain;
            }

            throw new KeyNotFoundException("Domain not found!");                
        }

        private static String GetTwoLetterISORegionName(CultureInfo culture)
        {
            // RegionInfo built from an LCID throws ArgumentException for neutral or invariant
            // cultures, so a specific culture such as en-GB (giving GB) is required.
            return new RegionInfo(culture.LCID).TwoLetterISORegionName;
        }

        /// <summary>
        /// Returns the current neutral map itself; a later Load replaces the field, so a reference
        /// taken earlier keeps showing the old data.
        /// </summary>
        public IReadOnlyDictionary<String, UriInfo> NeutralRegionKeyToUriInfoMap
        {
            get { return _neutralRegionKeyToUriInfo; }
        }

        /// <summary>
        /// Nothing to release, because Load disposes its readers, and the streams too unless
        /// leaveOpen is set.
        /// </summary>
        public void Dispose() {}
    }
}
