/*
 * An object node: a string-keyed dictionary of child nodes, with a JSONLazyCreator for any absent
 * key, two text forms and a binary form.
 */
using System.Collections.Generic;
using System.IO;
namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                // A missing key returns a fresh JSONLazyCreator, which is not stored, so Count is
                // unchanged and the implicit string conversion gives null. A null key throws, as
                // Dictionary does.
                return this.m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this);
            }
            set
            {
                this.m_Dict[aKey] = value;
            }
        }

        public override int Count
        {
            get { return this.m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // Overwrites like the indexer, so adding an existing key replaces its node instead of
            // adding a second one.
            this.m_Dict[aKey] = aItem;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return this.m_Dict.Values; }
        }

        public override string ToString()
        {
            string text = "{ ";
            foreach (KeyValuePair<string, JSONNode> item in this.m_Dict)
            {
                // The text starts as "{ " (length 2), so a comma goes before every item but the
                // first. {"a":1} prints { "a" : 1 }, and an empty object prints "{  }".
                if (text.Length > 2)
                {
                    text += ", ";
                }
                text += Quote(item.Key) + " : " + item.Value.ToString();
            }
            return text + " }";
        }

        public override string ToString(string aPrefix)
        {
            string text = "{ ";
            foreach (KeyValuePair<string, JSONNode> item in this.m_Dict)
            {
                // Each item goes on its own line, indented three spaces past aPrefix, and nested
                // nodes get the deeper prefix.
                if (text.Length > 3)
                {
                    text += ", ";
                }
                text = text + "\n" + aPrefix + "   ";
                text += Quote(item.Key) + " : " + item.Value.ToString(aPrefix + "   ");
            }
            return text + "\n" + aPrefix + "}";
        }

        /// <summary>
        /// A one-byte tag, the count, then each key and its node.
        /// </summary>
        public override void Serialize(BinaryWriter aWriter)
        {
            // Tag byte 2, then the count as a 4-byte int, then each key as a length-prefixed
            // string followed by its node's own form.
            aWriter.Write((byte)2);
            aWriter.Write(this.m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> item in this.m_Dict)
            {
                aWriter.Write(item.Key);
                item.Value.Serialize(aWriter);
            }
        }
    }
}
