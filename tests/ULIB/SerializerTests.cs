using System.Collections;
using System.Security.Cryptography;
using ULIB;
using UnityEngine;
using Xunit;

public class SerializerTests
{
	// A table of one script's field values, as SerializationScript.GetScripts builds it.
	static Hashtable Table()
	{
		Hashtable fields = new Hashtable();
		fields["score"] = 120;
		fields["hintReloadTime"] = 1.5f;
		fields["distance"] = 2.25;
		fields["cheatActive"] = true;
		fields["levelName"] = "Church";
		fields["itemsToSearchPerRound"] = new int[] { 3, 4 };
		fields["DisplayName"] = new string[] { "key", null };
		fields["met"] = new bool[] { true, false };
		fields["position"] = new Vector3(1, 2, 3);
		fields["dragRel"] = new Vector2(4, 5);
		fields["CrosshairsGolist"] = new Vector3[] { new Vector3(6, 7, 8) };
		fields["custom"] = new myClass { distance = 9 };
		Hashtable table = new Hashtable();
		table["GameLogic|0"] = fields;
		return table;
	}

	[Fact]
	public void HashtableKeepsTypesThroughRoundTrip()
	{
		Serializer serializer = new Serializer();
		Hashtable fields = (Hashtable)((Hashtable)serializer.Decode(serializer.EncodeToString(Table())))["GameLogic|0"];

		Assert.Equal(120, Assert.IsType<int>(fields["score"]));
		Assert.Equal(1.5f, Assert.IsType<float>(fields["hintReloadTime"]));
		Assert.Equal(2.25, Assert.IsType<double>(fields["distance"]));
		Assert.True(Assert.IsType<bool>(fields["cheatActive"]));
		Assert.Equal("Church", fields["levelName"]);
		Assert.Equal(new int[] { 3, 4 }, Assert.IsType<int[]>(fields["itemsToSearchPerRound"]));
		Assert.Equal(new string[] { "key", null }, Assert.IsType<string[]>(fields["DisplayName"]));
		Assert.Equal(new bool[] { true, false }, Assert.IsType<bool[]>(fields["met"]));
		Assert.Equal(new Vector3(1, 2, 3), Assert.IsType<Vector3>(fields["position"]));
		Assert.Equal(new Vector2(4, 5), Assert.IsType<Vector2>(fields["dragRel"]));
		Assert.Equal(new Vector3(6, 7, 8), Assert.IsType<Vector3[]>(fields["CrosshairsGolist"])[0]);
		myClass custom = Assert.IsType<myClass>(fields["custom"]);
		Assert.Equal(9, custom.distance);
		Assert.Equal(42, custom.answer);
	}

	[Fact]
	public void DecodeRecognisesCompressedAndEncryptedInput()
	{
		Serializer serializer = new Serializer();
		byte[] plain = serializer.Encode(Table());
		byte[] compressed = serializer.Compress(plain);
		byte[] both = serializer.Compress(serializer.Encrypt(compressed));

		Assert.False(Serializer.IsBytesEncrypted(ref compressed));
		Assert.True(Serializer.IsBytesEncrypted(ref both));
		Assert.Equal(120, ((Hashtable)((Hashtable)serializer.Decode(compressed))["GameLogic|0"])["score"]);
		Assert.Equal(120, ((Hashtable)((Hashtable)serializer.Decode(both))["GameLogic|0"])["score"]);
	}

	[Fact]
	public void WrongKeyFails()
	{
		Serializer serializer = new Serializer();
		byte[] encrypted = serializer.Encrypt(serializer.Encode(Table()));
		byte[] key = Serializer.CryptoKey;

		Serializer.CryptoKey = RandomNumberGenerator.GetBytes(32);
		Assert.Null(serializer.Decode(encrypted));
		Serializer.CryptoKey = key;
		Assert.NotNull(serializer.Decode(encrypted));
	}
}
