namespace SimpleJSON
{
    /// <summary>
    /// Stands for an item that is not there: it reads as null and prints as nothing.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        public JSONLazyCreator(JSONNode aNode)
        {
        }

        public override string Value
        {
            get { return null; }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
