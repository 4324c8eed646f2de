// Replacement for ULIB's Serializer: turns values, plain objects, meshes and GameObjects into bytes
// (or a base64 line) and back, with optional Deflate compression and AES encryption layers.
// Format: one marker byte per layer, outermost first: 'E' = AES-CBC of the rest, 'Z' = Deflate of
// the rest, 'S' = the encoded value. A value is a tag byte (the TypeCode for primitives and strings)
// followed by its payload; types are written by full name and found across the loaded assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using UnityEngine;

namespace ULIB
{
	public class Serializer
	{
		const byte Plain = (byte)'S', Compressed = (byte)'Z', Encrypted = (byte)'E';
		const byte TNull = 0, TEnum = 20, TArray = 21, TUsArray = 22, THashtable = 23, TVector2 = 24, TVector3 = 25,
			TQuaternion = 26, TColor = 27, TRect = 28, TMesh = 29, TGameObject = 30, TObject = 31;

		static byte[] _key, _iv;

		/// <summary>AES key used by Encrypt and Decode; a random one is made when none is set.</summary>
		public static byte[] CryptoKey
		{
			get { return _key ?? (_key = RandomNumberGenerator.GetBytes(32)); }
			set { _key = value; }
		}

		/// <summary>AES initialisation vector used with CryptoKey; made when none is set.</summary>
		public static byte[] CryptoIv
		{
			get { return _iv ?? (_iv = RandomNumberGenerator.GetBytes(16)); }
			set { _iv = value; }
		}

		public byte[] Encode(object value)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(Plain);
			Write(w, value);
			return ms.ToArray();
		}

		public string EncodeToString(object value)
		{
			return Convert.ToBase64String(Encode(value));
		}

		public byte[] Compress(byte[] bytes)
		{
			MemoryStream ms = new MemoryStream();
			ms.WriteByte(Compressed);
			using (DeflateStream z = new DeflateStream(ms, CompressionLevel.Optimal, true))
				z.Write(bytes, 0, bytes.Length);
			return ms.ToArray();
		}

		public byte[] Encrypt(byte[] bytes)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = CryptoKey;
				byte[] body = aes.EncryptCbc(bytes, CryptoIv);
				byte[] result = new byte[body.Length + 1];
				result[0] = Encrypted;
				body.CopyTo(result, 1);
				return result;
			}
		}

		/// <summary>Peels compression layers off bytes (kept in the caller's variable) and tells whether
		/// the next layer is encrypted, i.e. whether a key is needed to decode them.</summary>
		public static bool IsBytesEncrypted(ref byte[] bytes)
		{
			while (bytes.Length > 0 && bytes[0] == Compressed)
				bytes = Inflate(bytes);
			return bytes.Length > 0 && bytes[0] == Encrypted;
		}

		/// <summary>Decodes what Encode, Compress and Encrypt made, in any nesting; returns null for
		/// bytes it cannot decode, such as encrypted bytes with the wrong key. Null input throws, so a
		/// caller that decodes before anything was encoded keeps what it had.</summary>
		public object Decode(byte[] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException("bytes");
			return Decode(() => bytes);
		}

		public object Decode(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			return Decode(() => Convert.FromBase64String(text));
		}

		object Decode(Func<byte[]> source)
		{
			try {
				byte[] bytes = source();
				if (bytes.Length == 0)
					throw new FormatException("nothing to decode");
				while (bytes[0] != Plain)
				{
					if (bytes[0] == Compressed)
						bytes = Inflate(bytes);
					else if (bytes[0] == Encrypted)
						bytes = Decrypt(bytes);
					else
						throw new FormatException("unknown layer marker " + bytes[0]);
				}
				BinaryReader r = new BinaryReader(new MemoryStream(bytes, 1, bytes.Length - 1));
				object value = Read(r);
				if (r.BaseStream.Position != r.BaseStream.Length)
					throw new FormatException("trailing bytes");
				return value;
			} catch (Exception e) {
				Debug.LogWarning("Serializer: cannot decode: " + e.Message);
				return null;
			}
		}

		static byte[] Inflate(byte[] bytes)
		{
			MemoryStream result = new MemoryStream();
			using (DeflateStream z = new DeflateStream(new MemoryStream(bytes, 1, bytes.Length - 1), CompressionMode.Decompress))
				z.CopyTo(result);
			return result.ToArray();
		}

		static byte[] Decrypt(byte[] bytes)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = CryptoKey;
				return aes.DecryptCbc(new ReadOnlySpan<byte>(bytes, 1, bytes.Length - 1), CryptoIv);
			}
		}

		static void Write(BinaryWriter w, object value)
		{
			if (value == null) { w.Write(TNull); return; }
			Type type = value.GetType();
			if (type.IsEnum)
			{
				w.Write(TEnum);
				w.Write(type.FullName);
				w.Write(Convert.ToInt64(value));
				return;
			}
			TypeCode code = Type.GetTypeCode(type);
			if (code != TypeCode.Object && code != TypeCode.DBNull && code != TypeCode.DateTime)
			{
				w.Write((byte)code);
				switch (code)
				{
				case TypeCode.Boolean: w.Write((bool)value); break;
				case TypeCode.Char: w.Write((char)value); break;
				case TypeCode.SByte: w.Write((sbyte)value); break;
				case TypeCode.Byte: w.Write((byte)value); break;
				case TypeCode.Int16: w.Write((short)value); break;
				case TypeCode.UInt16: w.Write((ushort)value); break;
				case TypeCode.Int32: w.Write((int)value); break;
				case TypeCode.UInt32: w.Write((uint)value); break;
				case TypeCode.Int64: w.Write((long)value); break;
				case TypeCode.UInt64: w.Write((ulong)value); break;
				case TypeCode.Single: w.Write((float)value); break;
				case TypeCode.Double: w.Write((double)value); break;
				case TypeCode.Decimal: w.Write((decimal)value); break;
				case TypeCode.String: w.Write((string)value); break;
				}
				return;
			}
			if (value is System.Array)
			{
				System.Array array = (System.Array)value;
				w.Write(TArray);
				w.Write(type.GetElementType().FullName);
				w.Write(array.Length);
				foreach (object item in array)
					Write(w, item);
			}
			else if (value is UnityScript.Lang.Array)
			{
				UnityScript.Lang.Array array = (UnityScript.Lang.Array)value;
				w.Write(TUsArray);
				w.Write(array.length);
				for (int i = 0; i < array.length; i++)
					Write(w, array[i]);
			}
			else if (value is Hashtable)
			{
				Hashtable table = (Hashtable)value;
				w.Write(THashtable);
				w.Write(table.Count);
				foreach (DictionaryEntry entry in table)
				{
					Write(w, entry.Key);
					Write(w, entry.Value);
				}
			}
			else if (value is Vector2)
			{
				Vector2 v = (Vector2)value;
				w.Write(TVector2); w.Write(v.x); w.Write(v.y);
			}
			else if (value is Vector3)
			{
				w.Write(TVector3);
				WriteVector3(w, (Vector3)value);
			}
			else if (value is Quaternion)
			{
				Quaternion q = (Quaternion)value;
				w.Write(TQuaternion); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w);
			}
			else if (value is Color)
			{
				Color c = (Color)value;
				w.Write(TColor); w.Write(c.r); w.Write(c.g); w.Write(c.b); w.Write(c.a);
			}
			else if (value is Rect)
			{
				Rect rect = (Rect)value;
				w.Write(TRect); w.Write(rect.x); w.Write(rect.y); w.Write(rect.width); w.Write(rect.height);
			}
			else if (value is Mesh)
			{
				Mesh mesh = (Mesh)value;
				w.Write(TMesh);
				w.Write(mesh.name);
				Write(w, mesh.vertices);
				Write(w, mesh.triangles);
				Write(w, mesh.uv);
				Write(w, mesh.normals);
			}
			else if (value is GameObject)
			{
				GameObject go = (GameObject)value;
				MeshFilter filter = go.GetComponent<MeshFilter>();
				w.Write(TGameObject);
				w.Write(go.name);
				WriteVector3(w, go.transform.position);
				Write(w, go.transform.rotation);
				WriteVector3(w, go.transform.localScale);
				Write(w, filter == null ? null : filter.sharedMesh);
				w.Write(go.GetComponent<MeshRenderer>() != null);
			}
			else if (value is UnityEngine.Object)
				throw new NotSupportedException("cannot encode " + type);
			else
			{
				// Plain classes and structs: their public instance fields, [NonSerialized] ones left out, then
				// their public read-write properties (Example's OwnClasses keeps its enum through one).
				List<MemberInfo> members = new List<MemberInfo>();
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (!field.IsDefined(typeof(NonSerializedAttribute), false))
						members.Add(field);
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
					if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
						members.Add(property);
				w.Write(TObject);
				w.Write(type.FullName);
				w.Write(members.Count);
				foreach (MemberInfo member in members)
				{
					w.Write(member.Name);
					Write(w, member is FieldInfo ? ((FieldInfo)member).GetValue(value) : ((PropertyInfo)member).GetValue(value));
				}
			}
		}

		static void WriteVector3(BinaryWriter w, Vector3 v)
		{
			w.Write(v.x); w.Write(v.y); w.Write(v.z);
		}

		static Vector3 ReadVector3(BinaryReader r)
		{
			return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		}

		static object Read(BinaryReader r)
		{
			byte tag = r.ReadByte();
			switch (tag)
			{
			case TNull: return null;
			case (byte)TypeCode.Boolean: return r.ReadBoolean();
			case (byte)TypeCode.Char: return r.ReadChar();
			case (byte)TypeCode.SByte: return r.ReadSByte();
			case (byte)TypeCode.Byte: return r.ReadByte();
			case (byte)TypeCode.Int16: return r.ReadInt16();
			case (byte)TypeCode.UInt16: return r.ReadUInt16();
			case (byte)TypeCode.Int32: return r.ReadInt32();
			case (byte)TypeCode.UInt32: return r.ReadUInt32();
			case (byte)TypeCode.Int64: return r.ReadInt64();
			case (byte)TypeCode.UInt64: return r.ReadUInt64();
			case (byte)TypeCode.Single: return r.ReadSingle();
			case (byte)TypeCode.Double: return r.ReadDouble();
			case (byte)TypeCode.Decimal: return r.ReadDecimal();
			case (byte)TypeCode.String: return r.ReadString();
			case TEnum: return Enum.ToObject(FindType(r.ReadString()), r.ReadInt64());
			case TArray:
			{
				System.Array array = System.Array.CreateInstance(FindType(r.ReadString()), r.ReadInt32());
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Read(r), i);
				return array;
			}
			case TUsArray:
			{
				object[] items = new object[r.ReadInt32()];
				for (int i = 0; i < items.Length; i++)
					items[i] = Read(r);
				return new UnityScript.Lang.Array(items);
			}
			case THashtable:
			{
				Hashtable table = new Hashtable();
				for (int n = r.ReadInt32(); n > 0; n--)
				{
					object key = Read(r);
					table[key] = Read(r);
				}
				return table;
			}
			case TVector2: return new Vector2(r.ReadSingle(), r.ReadSingle());
			case TVector3: return ReadVector3(r);
			case TQuaternion: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			case TColor: return new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			case TRect: return new Rect(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			case TMesh:
			{
				Mesh mesh = new Mesh();
				mesh.name = r.ReadString();
				mesh.vertices = (Vector3[])Read(r);
				mesh.triangles = (int[])Read(r);
				mesh.uv = (Vector2[])Read(r);
				mesh.normals = (Vector3[])Read(r);
				return mesh;
			}
			case TGameObject:
			{
				GameObject go = new GameObject(r.ReadString());
				go.transform.position = ReadVector3(r);
				go.transform.rotation = (Quaternion)Read(r);
				go.transform.localScale = ReadVector3(r);
				Mesh mesh = (Mesh)Read(r);
				if (mesh != null)
					go.AddComponent<MeshFilter>().sharedMesh = mesh;
				if (r.ReadBoolean())
					go.AddComponent<MeshRenderer>();
				return go;
			}
			case TObject:
			{
				Type type = FindType(r.ReadString());
				object value = Activator.CreateInstance(type, true);
				for (int n = r.ReadInt32(); n > 0; n--)
				{
					string name = r.ReadString();
					object memberValue = Read(r);
					FieldInfo field = type.GetField(name);
					PropertyInfo property = field == null ? type.GetProperty(name) : null;
					if (field != null)
						field.SetValue(value, memberValue);
					else if (property != null)
						property.SetValue(value, memberValue);
				}
				return value;
			}
			}
			throw new FormatException("unknown tag " + tag);
		}

		static Type FindType(string name)
		{
			Type type = Type.GetType(name);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (type == null)
					type = assembly.GetType(name);
			if (type == null)
				throw new TypeLoadException("type not found: " + name);
			return type;
		}
	}
}
