// Stand-in for the Message class of the Nettention ProudNet RMI library: a growable byte buffer
// with a read position. Every value is written little-endian in a format of this stand-in's own:
// fixed-size numbers as they are, bool as one byte, a string as an int byte count then its UTF-8
// bytes, an RmiID as a ushort.
using System;
using System.Buffers.Binary;
using System.Text;

namespace Nettention.Proud
{
	public class Message
	{
		byte[] data;
		int length;
		int readOffset;

		public Message()
		{
			data = new byte[64];
		}

		/// <summary>A message that reads the given bytes.</summary>
		public Message(byte[] bytes)
		{
			data = bytes;
			length = bytes.Length;
		}

		/// <summary>Kept for the generated proxies; this stand-in's format is the same either way.</summary>
		public bool SimplePacketMode { get; set; }

		public int Length { get { return length; } }

		public int ReadOffset
		{
			get { return readOffset; }
			set { readOffset = Math.Clamp(value, 0, length); }
		}

		public byte[] ToArray()
		{
			byte[] copy = new byte[length];
			Buffer.BlockCopy(data, 0, copy, 0, length);
			return copy;
		}

		Span<byte> Grow(int count)
		{
			if (length + count > data.Length)
			{
				Array.Resize(ref data, Math.Max(data.Length * 2, length + count));
			}
			Span<byte> span = new Span<byte>(data, length, count);
			length += count;
			return span;
		}

		bool Take(int count, out ReadOnlySpan<byte> span)
		{
			if (count < 0 || readOffset + count > length)
			{
				span = default(ReadOnlySpan<byte>);
				return false;
			}
			span = new ReadOnlySpan<byte>(data, readOffset, count);
			readOffset += count;
			return true;
		}

		public void Write(bool v)
		{
			Span<byte> b = Grow(1);
			b[0] = (byte)(v ? 1 : 0);
		}

		public bool Read(out bool v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(1, out b))
			{
				v = default(bool);
				return false;
			}
			v = b[0] != 0;
			return true;
		}

		public void Write(byte v)
		{
			Span<byte> b = Grow(1);
			b[0] = v;
		}

		public bool Read(out byte v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(1, out b))
			{
				v = default(byte);
				return false;
			}
			v = b[0];
			return true;
		}


		public void Write(short v)
		{
			Span<byte> b = Grow(2);
			BinaryPrimitives.WriteInt16LittleEndian(b, v);
		}

		public bool Read(out short v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(2, out b))
			{
				v = default(short);
				return false;
			}
			v = BinaryPrimitives.ReadInt16LittleEndian(b);
			return true;
		}

		public void Write(ushort v)
		{
			Span<byte> b = Grow(2);
			BinaryPrimitives.WriteUInt16LittleEndian(b, v);
		}

		public bool Read(out ushort v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(2, out b))
			{
				v = default(ushort);
				return false;
			}
			v = BinaryPrimitives.ReadUInt16LittleEndian(b);
			return true;
		}

		public void Write(int v)
		{
			Span<byte> b = Grow(4);
			BinaryPrimitives.WriteInt32LittleEndian(b, v);
		}

		public bool Read(out int v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(4, out b))
			{
				v = default(int);
				return false;
			}
			v = BinaryPrimitives.ReadInt32LittleEndian(b);
			return true;
		}

		public void Write(uint v)
		{
			Span<byte> b = Grow(4);
			BinaryPrimitives.WriteUInt32LittleEndian(b, v);
		}

		public bool Read(out uint v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(4, out b))
			{
				v = default(uint);
				return false;
			}
			v = BinaryPrimitives.ReadUInt32LittleEndian(b);
			return true;
		}

		public void Write(long v)
		{
			Span<byte> b = Grow(8);
			BinaryPrimitives.WriteInt64LittleEndian(b, v);
		}

		public bool Read(out long v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(8, out b))
			{
				v = default(long);
				return false;
			}
			v = BinaryPrimitives.ReadInt64LittleEndian(b);
			return true;
		}

		public void Write(ulong v)
		{
			Span<byte> b = Grow(8);
			BinaryPrimitives.WriteUInt64LittleEndian(b, v);
		}

		public bool Read(out ulong v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(8, out b))
			{
				v = default(ulong);
				return false;
			}
			v = BinaryPrimitives.ReadUInt64LittleEndian(b);
			return true;
		}

		public void Write(float v)
		{
			Span<byte> b = Grow(4);
			BinaryPrimitives.WriteSingleLittleEndian(b, v);
		}

		public bool Read(out float v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(4, out b))
			{
				v = default(float);
				return false;
			}
			v = BinaryPrimitives.ReadSingleLittleEndian(b);
			return true;
		}

		public void Write(double v)
		{
			Span<byte> b = Grow(8);
			BinaryPrimitives.WriteDoubleLittleEndian(b, v);
		}

		public bool Read(out double v)
		{
			ReadOnlySpan<byte> b;
			if (!Take(8, out b))
			{
				v = default(double);
				return false;
			}
			v = BinaryPrimitives.ReadDoubleLittleEndian(b);
			return true;
		}

		public void Write(string v)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
			Write(bytes.Length);
			bytes.CopyTo(Grow(bytes.Length));
		}

		public bool Read(out string v)
		{
			v = null;
			int count;
			ReadOnlySpan<byte> b;
			int start = readOffset;
			if (!Read(out count) || !Take(count, out b))
			{
				readOffset = start;
				return false;
			}
			v = Encoding.UTF8.GetString(b);
			return true;
		}

		public void Write(RmiID v)
		{
			Write((ushort)v);
		}

		public bool Read(out RmiID v)
		{
			ushort n;
			bool ok = Read(out n);
			v = (RmiID)n;
			return ok;
		}

		/// <summary>The generic spelling some generated stubs use; only RmiID is read this way.</summary>
		public bool Read<T>(out T v)
		{
			if (typeof(T) != typeof(RmiID))
			{
				throw new NotSupportedException("Message.Read<" + typeof(T).Name + ">");
			}
			RmiID rmiID;
			bool ok = Read(out rmiID);
			v = (T)(object)rmiID;
			return ok;
		}
	}
}
