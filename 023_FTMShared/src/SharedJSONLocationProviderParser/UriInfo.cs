/*
 * Holds one URL template read from JSON and turns it into a Uri. ToUri first resolves the domain
 * reference through a caller callback. It then fills "${name}" placeholders in the path and query
 * through a second callback. With a domain it builds an absolute URI via UriBuilder; without a
 * domain reference it returns a relative URI. Path placeholders must resolve to non-blank values,
 * while query values may be empty and the resulting empty pairs are stripped.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Newtonsoft.Json;

namespace SharedJSONLocationProviderParser
{
    public class UriInfo
    {
        private const String PlaceholderGroupName = "PlaceholderGroupName";
        private const String QueryEmptyKeyValueGroupName = "QueryEmptyKeyValueGroupName";

        /// <summary>
        /// Matches "${name}" and captures name as one or more characters other than '}';
        /// "/u/${id}/x" yields "id".
        /// </summary>
        private static readonly Regex _regexPlaceholder = new Regex(@"\${(?<PlaceholderGroupName>[^}]+)}", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// The first branch collapses a run of literal "&amp;amp;" separators and their whitespace
        /// into the one captured. The second captures an empty group, so an empty key=value pair
        /// and its trailing "&amp;amp;", "/" or end is deleted. For example,
        /// "a=1&amp;amp;b=&amp;amp;c=2" becomes "a=1&amp;amp;c=2".
        /// </summary>
        private static readonly Regex _regexQueryEmptyKeyValue = new Regex(@"(\s*(?<QueryEmptyKeyValueGroupName>&amp;)\s*)+|((?<QueryEmptyKeyValueGroupName>)\w*=\s*(&amp;|$|/)\s*)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public UriInfo
        (
            [JsonProperty("schema")] String schema, 
            [JsonProperty("domainref")] String domainRef, 
            [JsonProperty("subdomain")] String subdomain, 
            [JsonProperty("path")] String path, 
            [JsonProperty("query")] String query, 
            [JsonProperty("description")] String description,
            [JsonProperty("secure")] Boolean? secure) 
        {
            // A blank schema falls back on secure: null or true gives https, false gives http; a
            // non-blank schema wins regardless of secure.
            this.Schema = !String.IsNullOrWhiteSpace(schema) ? schema : (secure.GetValueOrDefault(true) ? Uri.UriSchemeHttps : Uri.UriSchemeHttp);
            this.DomainRef = domainRef;
            this.Subdomain = subdomain;
            this.Path = path;
            this.Query = query;
            this.Description = description;
        }

        public String Schema { get; }
        public String DomainRef { get; }
        public String Subdomain { get; }
        public String Path { get; }
        public String Query { get; }
        public String Description { get; }
        
        /// <summary>
        /// Path names come first, then query names; duplicates are kept and the sequence is
        /// evaluated lazily.
        /// </summary>
        public IEnumerable<String> GetAllPlaceholderNames()
        {
            return GetAllPlaceholderNames(this.Path).Concat(GetAllPlaceholderNames(this.Query));
        }

        private IEnumerable<String> GetAllPlaceholderNames(String input)
        {
            if(input == null)
            {
                return Enumerable.Empty<String>();
            }

            return _regexPlaceholder.Matches(input).Cast<Match>().Select(m => m.Groups[PlaceholderGroupName].Value);
        }
        
        private static String ReplacePathPlaceholders(String input, Func<String, String> placeholderToValue)
        {
            if (placeholderToValue == null)
            {
                return input;
            }

            return _regexPlaceholder.Replace(input, m =>
            {
                // Any null or blank value aborts the whole build, because the path has no rule for
                // dropping empty segments.
                var value = placeholderToValue(m.Groups[PlaceholderGroupName].Value);

                if (String.IsNullOrWhiteSpace(value))
                {
                    throw new MissingPlaceholderValueException();
                }

                return value;
            });
        }

        private static String ReplaceQueryPlaceholders(String input, Func<String, String> placeholderToValue)
        {
            if (placeholderToValue == null)
            {
                return input;
            }

            // Unlike the path, a placeholder here may be empty; it leaves "key=" behind, which the
            // next replacement removes.
            String result = _regexPlaceholder.Replace(input, m => placeholderToValue(m.Groups[PlaceholderGroupName].Value));

            return _regexQueryEmptyKeyValue.Replace(result, "${QueryEmptyKeyValueGroupName}");
        }

        public Uri ToUri(Func<String, String> domainRefToValue, Func<String, String> placeholderToValue)
        {
            if(domainRefToValue == null)
            {
                throw new ArgumentNullException("domainRefToValue");
            }

            String domain = null;

            // A null DomainRef skips the callback entirely and leads to the relative branch below;
            // a blank resolved domain throws InvalidDomainException.
            if(this.DomainRef != null)
            {
                domain = domainRefToValue(this.DomainRef);

                if (String.IsNullOrWhiteSpace(domain))
                {
                    throw new InvalidDomainException();
                }
            }

            String path = !String.IsNullOrWhiteSpace(this.Path) ? ReplacePathPlaceholders(this.Path, placeholderToValue) : null;
            // Blank path or query count as absent; leading '/' and '?' are cut so the query starts
            // at its first key, e.g. " ?a=1" becomes "a=1".
            String query = !String.IsNullOrWhiteSpace(this.Query) ? ReplaceQueryPlaceholders(this.Query, placeholderToValue).Trim().TrimStart('/', '?') : null;

            String pathTrimmedL = path?.Trim('/');
            String queryTrimmed = query?.Trim().TrimStart('/', '?');

            if(domain == null && (pathTrimmedL != null || queryTrimmed != null))
            {
                // Edge slashes are dropped from the path: path "/a/b/" with query "x=1" gives
                // "a/b?x=1", and an empty query adds no '?'.
                return new Uri(pathTrimmedL + (queryTrimmed != null && queryTrimmed.Length > 0 ? "?" + queryTrimmed : null), UriKind.Relative);
            }

            return new UriBuilder
            {
                Scheme = this.Schema,
                Host = String.IsNullOrWhiteSpace(this.Subdomain) ? domain : (this.Subdomain + "." + domain),
                Path = path,
                Query = query
            }.Uri;
        }
    }
}
