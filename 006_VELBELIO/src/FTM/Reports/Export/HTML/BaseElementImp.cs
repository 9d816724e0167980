/*
 * Renders a tree of HTML elements as text. Each element keeps its own attributes and a separate
 * set of CSS style entries. Write prints the open tag with both sets, then the children (each
 * through its own Write), then the HTML-encoded body, then the close tag. A StreamDump collects
 * the text in a StringBuilder and writes it to the stream as UTF-8 when disposed, so output
 * reaches the stream only when the using block ends.
 */
using HttpUtility = System.Web.HttpUtility;
using StringBuilder = System.Text.StringBuilder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FTM.Reports.Export.HTML
{
    /// <summary>
    /// Holds a lazily created name/value map that elements use both for their tag attributes and
    /// for their style entries.
    /// </summary>
    internal class BaseAttributedObject
    {
        #region Variables

        /// <summary>
        /// Stays null until the first non-null value is added, so an object with no attributes
        /// allocates nothing.
        /// </summary>
        private Dictionary<string, string> _attrs;

        #endregion Variables

        /// <summary>
        /// Copies this object's entries into the caller's map, overwriting keys that are already
        /// there; it does nothing while no attribute was ever set.
        /// </summary>
        internal void FillAttributes(Dictionary<string, string> attrs)
        {
            if (_attrs != null)
                foreach (var attr in _attrs)
                    attrs[attr.Key] = attr.Value;
        }

        /// <summary>
        /// A null value means "unset": the key is removed instead of being stored, so a null value
        /// is never kept or written.
        /// </summary>
        protected internal void AddAttribute(string key, string val)
        {
            if (val != null)
            {
                if (_attrs == null)
                    _attrs = new Dictionary<string, string>();
                _attrs[key] = val;
            }
            else
                _attrs?.Remove(key);
        }

        protected internal void RemoveAttribute(string key)
        {
            _attrs?.Remove(key);
        }
    }

    internal abstract class BaseElementImp : BaseAttributedObject
    {
        #region Variables

        /// <summary>
        /// Style entries are kept apart from ordinary attributes and are merged into one
        /// style="..." attribute when the open tag is written.
        /// </summary>
        private BaseAttributedObject _style;
        private List<BaseElementImp> _children;

        private byte[] _tagBytes;
        /// <summary>
        /// Set once the open tag has been emitted, so later calls to WriteOpenTagIfNeeded (from
        /// either overload) append nothing more.
        /// </summary>
        private bool _openTagWasWritten;

        #endregion Variables

        #region Properties

        public abstract string Tag { get; }

        /// <summary>
        /// When overridden to return false, an element with no body and no children is written as a
        /// self-closing tag with no separate end tag.
        /// </summary>
        protected internal virtual bool AllowStrayEndTag { get { return true; } }

        public string Body { get; protected set; }

        public IReadOnlyList<BaseElementImp> Children { get { return _children; } }

        #endregion Properties

        #region Constructor

        protected BaseElementImp() { }

        #endregion Constructor

        /// <summary>
        /// Caches the UTF-8 encoding of Tag on first access; Tag is assumed to return the same
        /// value every time.
        /// </summary>
        protected byte[] TagBytes
        {
            get
            {
                if (_tagBytes == null)
                    _tagBytes = Encoding.UTF8.GetBytes(Tag);
                return _tagBytes;
            }
        }

        public void AddChild(BaseElementImp child)
        {
            if (_children == null)
                _children = new List<BaseElementImp>();
            _children.Add(child);
        }

        /// <summary>
        /// Same null-means-remove rule as AddAttribute, with the style holder created only when a
        /// real value arrives.
        /// </summary>
        protected void AddStyleAttribute(string key, string val)
        {
            if (val == null)
                _style?.RemoveAttribute(key);
            else
            {
                if (this._style == null)
                    this._style = new BaseAttributedObject();
                _style.AddAttribute(key, val);
            }
        }

        protected void RemoveStyleAttribute(string key)
        {
            _style?.RemoveAttribute(key);
        }

        protected internal void FillStyleAttributes(Dictionary<string, string> attrs)
        {
            _style?.FillAttributes(attrs);
        }

        /// <summary>
        /// A null stream writes nothing; otherwise the whole element tree is built in memory and
        /// flushed to the stream when the StreamDump is disposed.
        /// </summary>
        public void Write(System.IO.Stream stream)
        {
            if (stream != null)
            {
                using (var sd = new StreamDump(stream))
                {
                    Write(sd.Builder, 0);
                }
            }
        }

        /// <summary>Writes the element together with its children and body.
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="indent"></param>
        public virtual void Write(StringBuilder sb, int indent)
        {
            // A false result means the element was already closed as "<tag ... />", so children,
            // body and end tag must not follow it.
            if (WriteOpenTagIfNeeded(sb))
            {
                WriteChildren(sb, indent + 1);
                WriteBody(sb);
                WriteCloseTag(sb);
            }
        }

        /// <summary>Writes the opening tag in case it hasn't been written yet.</summary>
        /// <returns>false if the element was written as a self-closing tag, true otherwise.</returns>
        protected bool WriteOpenTagIfNeeded(StringBuilder sb)
        {
            if (_openTagWasWritten)
                return true;

            // The flag is set before any text is appended, which lets a subclass emit the open tag
            // early (for example through the stream overload) and write the rest later.
            _openTagWasWritten = true;
            sb.Append('<');
            sb.Append(Tag);

            // Make an attribute string.
            var attrs = new Dictionary<string, string>();
            FillAttributes(attrs);
            foreach (var attr in attrs)
            {
                var key = attr.Key;
                var val = attr.Value;
                // Produces, for example, class="x" from the entry class=x.
                sb.AppendFormat(" {0}=\"{1}\"", key, val);
            }
			// The same map is reused for the style entries, so it has to be emptied first or the
			// attributes would also appear as CSS.
			attrs.Clear();
			_style?.FillAttributes(attrs);
            if (attrs.Count > 0)
            {
                // Make an style attribute string.
                sb.Append(" style=\"");
                foreach (var attr in attrs)
                {
                    var key = attr.Key;
                    var val = attr.Value;
                    // Entries color=red and margin=0 give style=" color:red; margin:0;".
                    sb.AppendFormat(" {0}:{1};", key, val);
                }
                sb.Append("\"");
            }

            if (!AllowStrayEndTag && (string.IsNullOrEmpty(Body) && (_children == null || _children.Count == 0)))
            {
                sb.Append(" />");
                return false;
            }

            sb.Append('>');
            return true;
        }

        /// <summary>
        /// Lets a subclass push only its open tag to the stream ahead of its content; it writes
        /// nothing if the tag is already out.
        /// </summary>
        protected void WriteOpenTagIfNeeded(System.IO.Stream stream)
        {
            if (!_openTagWasWritten)
            {
                using (var dump = new StreamDump(stream))
                {
                    WriteOpenTagIfNeeded(dump.Builder);
                }
            }
        }

        protected void WriteChildren(StringBuilder sb, int indent)
        {
            if (_children != null)
                foreach (var ch in _children)
                    ch.Write(sb, indent + 1);
        }

        protected void WriteBody(StringBuilder sb)
        {
            // The body is HTML-encoded, so "<b>" in Body appears as literal text rather than
            // markup.
            if (!string.IsNullOrEmpty(this.Body))
                sb.Append(HttpUtility.HtmlEncode(this.Body));
        }

        protected void WriteCloseTag(StringBuilder sb)
        {
            // Write end tag
            sb.Append("</");
            sb.Append(Tag);
            sb.Append('>');
        }

        /// <summary>
        /// Collects text in Builder and writes it as UTF-8 bytes to the wrapped stream on Dispose;
        /// the stream itself is not closed.
        /// </summary>
        internal class StreamDump : IDisposable
        {
            #region Variables

            private System.IO.Stream _stream;

            #endregion Variables

            public StringBuilder Builder { get; }

            /// <summary>Constructor.</summary>
            /// <param name="stream">Stream that receives the built text on disposal.</param>
            internal StreamDump(System.IO.Stream stream)
            {
                this._stream = stream;
                Builder = new StringBuilder();
            }
            public void Dispose()
            {
                var str = this.Builder?.ToString();
                // An empty builder writes nothing to the stream.
                if (!string.IsNullOrEmpty(str))
                {
                    var bytes = Encoding.UTF8.GetBytes(str);
                    _stream.Write(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
