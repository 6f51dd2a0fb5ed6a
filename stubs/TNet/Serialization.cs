// Stand-in for TNet's Serialization (binary ints and tagged objects: null, bool, int, float, string, Vector3, arrays of int and of object).
using System;
using System.IO;
using UnityEngine;

namespace TNet
{
    public static class Serialization
    {
        public static void WriteInt(this BinaryWriter bw, int value)
        {
            bw.Write(value);
        }

        public static int ReadInt(this BinaryReader reader)
        {
            return reader.ReadInt32();
        }

        private enum Tag : byte { Null, Bool, Int, Float, String, Vector3, IntArray, ObjectArray }

        public static void WriteObject(this BinaryWriter bw, object obj)
        {
            switch (obj)
            {
                case null: bw.Write((byte)Tag.Null); break;
                case bool b: bw.Write((byte)Tag.Bool); bw.Write(b); break;
                case int i: bw.Write((byte)Tag.Int); bw.Write(i); break;
                case float f: bw.Write((byte)Tag.Float); bw.Write(f); break;
                case string s: bw.Write((byte)Tag.String); bw.Write(s); break;
                case Vector3 v: bw.Write((byte)Tag.Vector3); bw.Write(v.x); bw.Write(v.y); bw.Write(v.z); break;
                case int[] a:
                    bw.Write((byte)Tag.IntArray); WriteInt(bw, a.Length);
                    foreach (int x in a) bw.Write(x);
                    break;
                case object[] a:
                    bw.Write((byte)Tag.ObjectArray); WriteInt(bw, a.Length);
                    foreach (object x in a) WriteObject(bw, x);
                    break;
                // Any type outside these eight tags throws here, whereas TNet's own WriteObject
                // also writes further types such as lists and dictionaries.
                default: throw new NotSupportedException("TNet.Serialization can't write " + obj.GetType());
            }
        }

        public static object ReadObject(this BinaryReader reader)
        {
            var tag = (Tag)reader.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                case Tag.Bool: return reader.ReadBoolean();
                case Tag.Int: return reader.ReadInt32();
                case Tag.Float: return reader.ReadSingle();
                case Tag.String: return reader.ReadString();
                case Tag.Vector3: return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                case Tag.IntArray: return readArray(reader, r => r.ReadInt32());
                case Tag.ObjectArray: return readArray(reader, r => ReadObject(r));
                default: throw new IOException("Unknown object tag " + (byte)tag);
            }
        }

        private static T[] readArray<T>(BinaryReader reader, Func<BinaryReader, T> read)
        {
            var n = ReadInt(reader);
            if (n < 0 || n > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new IOException("Invalid array length: " + n);
            }
            var a = new T[n];
            for (var i = 0; i < n; i++)
            {
                a[i] = read(reader);
            }
            return a;
        }
    }
}
