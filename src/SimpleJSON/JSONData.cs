using System.IO;
namespace SimpleJSON
{
    /// <summary>
    /// A string, number, true, false or null; only strings are quoted when printed.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_IsString;

        public JSONData(string aData, bool aIsString = true)
        {
            this.m_Data = aData;
            this.m_IsString = aIsString;
        }

        public override string Value
        {
            get { return this.m_Data; }
        }

        public override string ToString()
        {
            return this.m_IsString ? Quote(this.m_Data) : this.m_Data;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)3);
            aWriter.Write(this.m_Data);
        }
    }
}
