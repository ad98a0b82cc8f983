/*
 * A JSON array node that stores its children in a list: integer indexing reads or writes elements,
 * string keys are ignored, and the text and binary writers walk the list in insertion order.
 * Out-of-range reads return a JSONLazyCreator bound to this array rather than throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray()
        {
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                {
                    return new JSONLazyCreator(this);
                }
                return this.m_List[aIndex];
            }
            set
            {
                // An out-of-range or negative index appends instead of throwing, so with 2
                // elements, setting index 5 stores the value at index 2.
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                {
                    this.m_List.Add(value);
                }
                else
                {
                    this.m_List[aIndex] = value;
                }
            }
        }

        /// <summary>
        /// Arrays have no keys, so the key is never used: a read always yields a lazy creator and a
        /// write always appends.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                return new JSONLazyCreator(this);
            }
            set
            {
                this.m_List.Add(value);
            }
        }

        public override int Count
        {
            get
            {
                return this.m_List.Count;
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            this.m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            // Returns null on a bad index instead of throwing.
            if (aIndex < 0 || aIndex >= this.m_List.Count)
            {
                return null;
            }
            JSONNode result = this.m_List[aIndex];
            this.m_List.RemoveAt(aIndex);
            return result;
        }

        /// <summary>
        /// Returns aNode even when it was not in the list, so the result does not prove that
        /// anything was removed.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            this.m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode node in this.m_List)
                {
                    yield return node;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode node in this.m_List)
            {
                yield return node;
            }
        }

        public override string ToString()
        {
            string text = "[ ";
            foreach (JSONNode node in this.m_List)
            {
                // The text starts as "[ " (length 2), so the separator is skipped only before the
                // first element.
                if (text.Length > 2)
                {
                    text += ", ";
                }
                text += node.ToString();
            }
            return text + " ]";
        }

        public override string ToString(string aPrefix)
        {
            string text = "[ ";
            foreach (JSONNode node in this.m_List)
            {
                // Before the first element the text is "[ " (length 2), so the check against 3
                // skips the comma only that once.
                if (text.Length > 3)
                {
                    text += ", ";
                }
                text = text + "\n" + aPrefix + "   ";
                text += node.ToString(aPrefix + "   ");
            }
            return text + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Writes the leading byte 1, then the Int32 count, then each child in order, and a
            // reader must consume them in that order.
            aWriter.Write((byte)1);
            aWriter.Write(this.m_List.Count);
            for (int i = 0; i < this.m_List.Count; i++)
            {
                this.m_List[i].Serialize(aWriter);
            }
        }
    }
}
