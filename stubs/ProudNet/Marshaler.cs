// Stand-in for the Marshaler class of the Nettention ProudNet RMI library: static Read and Write
// for the values the generated proxies and stubs pass, each handed to Message. The game's own
// marshalers derive from it and add their structures.
namespace Nettention.Proud
{
	public class Marshaler
	{
		public static void Write(Message msg, bool v) { msg.Write(v); }
		public static void Write(Message msg, byte v) { msg.Write(v); }
		public static void Write(Message msg, short v) { msg.Write(v); }
		public static void Write(Message msg, ushort v) { msg.Write(v); }
		public static void Write(Message msg, int v) { msg.Write(v); }
		public static void Write(Message msg, uint v) { msg.Write(v); }
		public static void Write(Message msg, long v) { msg.Write(v); }
		public static void Write(Message msg, ulong v) { msg.Write(v); }
		public static void Write(Message msg, float v) { msg.Write(v); }
		public static void Write(Message msg, string v) { msg.Write(v); }

		public static bool Read(Message msg, out bool v) { return msg.Read(out v); }
		public static bool Read(Message msg, out byte v) { return msg.Read(out v); }
		public static bool Read(Message msg, out short v) { return msg.Read(out v); }
		public static bool Read(Message msg, out ushort v) { return msg.Read(out v); }
		public static bool Read(Message msg, out int v) { return msg.Read(out v); }
		public static bool Read(Message msg, out uint v) { return msg.Read(out v); }
		public static bool Read(Message msg, out long v) { return msg.Read(out v); }
		public static bool Read(Message msg, out ulong v) { return msg.Read(out v); }
		public static bool Read(Message msg, out float v) { return msg.Read(out v); }
		public static bool Read(Message msg, out string v) { return msg.Read(out v); }
	}
}
