/*
 * WebLinkData copies a link's id, name and URL out of an IWebLink. WebLinkID wraps an int with
 * implicit conversions both ways. It compares equal to another handle or a boxed int holding the
 * same value, and its hash is that value.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    public class WebLinkData
    {
        public WebLinkID ID;
        public string Name;
        public string URL;

        public WebLinkData() { }
        /// <summary>
        /// A null webLink throws on the first member access.
        /// </summary>
        public WebLinkData(IWebLink webLink)
        {
            ID = webLink.ID;
            Name = webLink.Name;
            URL = webLink.URL;
        }
    }


    /// <summary>
    /// This is a handle to <see cref="Interfaces.IWebLink"/>.
    /// </summary>
    public struct WebLinkID : IEquatable<WebLinkID>, IEquatable<int>
    {
        int _id;

        private WebLinkID(int id) { _id = id; }

        public static implicit operator int(WebLinkID id) { return id._id; }
        /// <summary>
        /// Any int, including 0 and negatives, converts without a check.
        /// </summary>
        public static implicit operator WebLinkID(int id)
        {
            return new WebLinkID(id);
        }

        /// <summary>
        /// Convert to a string by converting the ID value to a string.
        /// </summary>
        public override string ToString()
        {
            return _id.ToString();
        }
        /// <summary>
        /// A boxed int with the same value counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is WebLinkID)
                return Equals((WebLinkID)obj);
            else if (obj is int)
                return Equals((int)obj);
            return false;
        }
        public override int GetHashCode()
        {
            return _id;
        }
        public bool Equals(WebLinkID other)
        {
            return _id == other._id;
        }
        public bool Equals(int other)
        {
            return _id == other;
        }
    }
}
