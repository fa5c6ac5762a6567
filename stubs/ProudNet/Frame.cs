// Part of the stand-in for the Nettention ProudNet RMI library: the TCP framing that this
// stand-in's NetClient and NetServer speak to each other (a format of its own, not the original's).
// A frame is an int (little-endian) counting the bytes that follow, a kind byte, then the body:
//   Join       client -> server, empty body: asks to join.
//   JoinReply  server -> client: the client's HostID (int) and the server's clock (long, Unix ms).
//   Rmi        either way: one RMI message, its RmiID first.
using System;
using System.Buffers.Binary;
using System.IO;

namespace Nettention.Proud
{
	internal static class Frame
	{
		public const byte Join = 1;
		public const byte JoinReply = 2;
		public const byte Rmi = 3;

		const int MaxLength = 16 * 1024 * 1024;

		public static void Write(Stream stream, object sendLock, byte kind, byte[] body)
		{
			byte[] frame = new byte[5 + body.Length];
			BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length + 1);
			frame[4] = kind;
			Buffer.BlockCopy(body, 0, frame, 5, body.Length);
			lock (sendLock)
			{
				stream.Write(frame, 0, frame.Length);
			}
		}

		/// <summary>Reads one whole frame; false when the stream has ended.</summary>
		public static bool Read(Stream stream, out byte kind, out byte[] body)
		{
			kind = 0;
			body = null;
			byte[] head = new byte[4];
			if (!Fill(stream, head))
			{
				return false;
			}
			int length = BinaryPrimitives.ReadInt32LittleEndian(head);
			if (length < 1 || length > MaxLength)
			{
				throw new InvalidDataException("Bad frame length " + length);
			}
			byte[] frame = new byte[length];
			if (!Fill(stream, frame))
			{
				return false;
			}
			kind = frame[0];
			body = new byte[length - 1];
			Buffer.BlockCopy(frame, 1, body, 0, body.Length);
			return true;
		}

		static bool Fill(Stream stream, byte[] buffer)
		{
			int done = 0;
			while (done < buffer.Length)
			{
				int n = stream.Read(buffer, done, buffer.Length - done);
				if (n <= 0)
				{
					return false;
				}
				done += n;
			}
			return true;
		}
	}
}
