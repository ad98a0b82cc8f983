/*
 * Base of the JSON tree. Every member has an empty or do-nothing default, which JSONClass and
 * JSONData override where they hold data, so a read on a node of the wrong kind gives an empty
 * answer instead of an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
namespace SimpleJSON
{
    /// <summary>
    /// A node of a parsed JSON text. A missing item reads as a JSONLazyCreator.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// The relaxed encoder leaves non-ASCII and HTML characters such as &lt; and &amp; as they
        /// are, escaping only quotes, backslashes and control characters.
        /// </summary>
        private static readonly JsonSerializerOptions QuoteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public virtual JSONNode this[int aIndex]
        {
            // Reading by index on a node without items gives a lazy creator, and writes are
            // ignored.
            get { return new JSONLazyCreator(this); }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { }
        }

        public virtual string Value
        {
            // JSONClass keeps this "", while JSONLazyCreator gives null.
            get { return ""; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>
        /// Ignored here, so adding to a JSONData does nothing.
        /// </summary>
        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            // Removes nothing and hands back its argument; Remove(int) gives null.
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        public bool AsBool
        {
            get
            {
                bool v;
                // bool.TryParse ignores case and surrounding white space; any other text, or a
                // null Value, gives false, so JSONData("1", false) reads as false.
                return bool.TryParse(Value, out v) && v;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            // A C# null node and a missing item both convert to null; a JSONClass converts to "".
            return d == null ? null : d.Value;
        }

        /// <summary>
        /// A string as a JSON literal, quoted and escaped.
        /// </summary>
        internal static string Quote(string aText)
        {
            // A null string comes out as the unquoted text null.
            return JsonSerializer.Serialize(aText, QuoteOptions);
        }
    }
}
