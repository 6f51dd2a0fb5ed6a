/*
 * Reads and writes object arrays on binary streams as a count from Serialization.WriteInt followed
 * by each element from Serialization.WriteObject. Reads and CombineArrays reuse one cached array
 * per length up to 255, so a returned array is overwritten by the next read or combine of the same
 * length and must not be kept. ReadLength rejects negative counts and, on seekable streams, counts
 * larger than the bytes left.
 */
using System.IO;
using System.Collections.Generic;

namespace TNet
{
	/// <summary>
	/// Binary data extensions for reading and writing object arrays.
	/// </summary>

	public static class BinaryExtensions
	{
		/// <summary>
		/// Temporary buffer array to avoid extra GC allocations.
		/// </summary>
		
		private static Dictionary<byte, object[]> mTemp = new Dictionary<byte, object[]>();

		/// <summary>
		/// 获取缓存数组
		/// </summary>
		private static object[] GetTempBuffer( int count)
		{
			// Counts above 255 don't fit the byte key, so they get a fresh array every call; for
			// example, 300 allocates.
			if( count > byte.MaxValue)
			{
				return new object[count];
			}

			object[] objs;
			if( !mTemp.TryGetValue( (byte)count, out objs))
			{
				objs = new object[count];
				mTemp[(byte)count] = objs;
			}
			return objs;
		}

		/// <summary>
		/// 读取数组长度
		/// </summary>
		private static int ReadLength( BinaryReader reader)
		{
			int length = Serialization.ReadInt(reader);
			if( length < 0)
			{
				throw new IOException("Invalid array length: " + length);
			}

			Stream stream = reader.BaseStream;
			if( stream != null && stream.CanSeek && length > stream.Length - stream.Position)
			{
				throw new IOException("Invalid array length: " + length);
			}
			return length;
		}

		/// <summary>
		/// Write an array of objects to the binary writer.
		/// </summary>

		static public void WriteArray (this BinaryWriter bw, params object[] objs)
		{
			Serialization.WriteInt(bw, objs.Length);

			if (objs.Length == 0) return;
			for (int i = 0, imax = objs.Length; i < imax; ++i)
				Serialization.WriteObject(bw, objs[i]);
		}

		/// <summary>
		/// 读取数组
		/// </summary>
		static public object[] ReadArray( this BinaryReader reader)
		{
			int length = ReadLength(reader);
			// An empty array reads back as null, not as a zero-length array.
			if (length == 0) return null;

			object[] objs = GetTempBuffer(length);

			for (int i = 0; i < length; ++i)
			{
				objs[i] = Serialization.ReadObject( reader);
			}

			return objs;
		}

		static public object[] ReadArray(this BinaryReader reader, object obj)
		{
			// Slot 0 holds obj, so a stored count of 3 gives a 4-slot array with three read
			// elements after it.
			int length = ReadLength(reader) + 1;
			object[] objs = GetTempBuffer(length);
			objs[0] = obj;

			for (int i = 1; i < length; ++i)
				objs[i] = Serialization.ReadObject( reader);
			return objs;
		}

		/// <summary>
		/// 合并一组对象
		/// </summary>
		static public object[] CombineArrays( object obj, params object[] objs)
		{
			int length = objs.Length;
			// The result is one longer than objs: with two objs, buf has three slots and obj sits
			// at index 0.
			object[] buf = GetTempBuffer(length + 1);
			
			buf[0] = obj;

			for( int i = 0; i < length; ++i)
			{
				buf[i + 1] = objs[i];
			}

			return buf;
		}
	}
}
