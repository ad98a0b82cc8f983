/*
 * Checks SimpleJSON: parsing of nested objects, arrays, escapes and literals, lookups of absent
 * keys, array edits through indexers, Add and Remove, the indented ToString and the binary
 * Serialize layout.
 */
using System.IO;
using System.Linq;
using SimpleJSON;
using Xunit;

public class JsonTests
{
	[Fact]
	public void ParseReadsObjectsArraysEscapesAndLiterals()
	{
		JSONNode node = JSON.Parse("{\"a\": [1.5, \"x\\\"y\\n\\u00e9\", true, null], \"b\": {\"c\": false}}");
		Assert.Equal("1.5", (string)node["a"][0]);
		Assert.Equal("x\"y\né", (string)node["a"][1]);
		Assert.True(node["a"][2].AsBool);
		// An absent key reads as false, and indexing further into it casts to a null string
		// instead of throwing.
		Assert.False(node["b"]["c"].AsBool || node["missing"].AsBool);
		Assert.Null((string)node["missing"]["deeper"]);
		Assert.Equal(4, node["a"].Count);
		Assert.Equal("{ \"a\" : [ 1.5, \"x\\\"y\\né\", true, null ], \"b\" : { \"c\" : false } }", node.ToString());
	}

	[Fact]
	public void ArrayIndexersAddRemoveAndEnumeration()
	{
		JSONArray array = (JSONArray)JSON.Parse("[\"a\", \"b\"]");
		// Index 5 lies past the two items, so "c" is appended; index 0 replaces "a"; a string key
		// appends "d", and Add ignores its key, giving z, b, c, d, e.
		array[5] = new JSONData("c");
		array[0] = new JSONData("z");
		array["key"] = new JSONData("d");
		array.Add("ignored", new JSONData("e"));
		Assert.Equal("[ \"z\", \"b\", \"c\", \"d\", \"e\" ]", array.ToString());
		Assert.Null((string)array[9]);
		Assert.Null((string)array["b"]);
		Assert.Null(array.Remove(9));
		Assert.Equal("b", (string)array.Remove(1));
		JSONNode stranger = new JSONData("q");
		Assert.Same(stranger, array.Remove(stranger));
		Assert.Equal(new[] { "z", "c", "d", "e" }, array.Cast<JSONNode>().Select(n => (string)n));
		Assert.Equal(4, array.Childs.Count());
	}

	[Fact]
	public void ToStringWithAPrefixIndentsAndSerializeWritesTagsInOrder()
	{
		JSONNode node = JSON.Parse("{\"list\": [1, \"two\"]}");
		Assert.Equal("{ \n   \"list\" : [ \n      1, \n      \"two\"\n   ]\n}", node.ToString(""));
		MemoryStream stream = new MemoryStream();
		node.Serialize(new BinaryWriter(stream));
		BinaryReader reader = new BinaryReader(new MemoryStream(stream.ToArray()));
		// Numbers are written as text: the value 1 reads back as the string "1".
		Assert.Equal(new object[] { (byte)2, 1, "list", (byte)1, 2, (byte)3, "1", (byte)3, "two" },
			new object[] { reader.ReadByte(), reader.ReadInt32(), reader.ReadString(), reader.ReadByte(), reader.ReadInt32(), reader.ReadByte(), reader.ReadString(), reader.ReadByte(), reader.ReadString() });
	}
}
