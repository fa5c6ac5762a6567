/*
 * Keeps numeric values in variables held by a native library and reached through long handles,
 * with a managed copy that takes over when the native side is unavailable. Each TorraLor class
 * creates one native variable with its own type code. It writes each set, add and sub to its local
 * copy first and then to the native variable, and it reads from the native side until a native
 * call throws. After that, or when creation failed, the local copy alone answers. The integer
 * classes keep that copy XORed with a fixed 64-bit mask, while the floating-point classes keep it
 * plain.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace TORRALOR {
	/// <summary>
	/// Native entry points, all called with the cdecl convention, plus the mask helper. The normal
	/// family has create, set, get, add, sub and release for long, float and double values. The sp
	/// family has only create, set, get and release, so the wrapper classes refuse add and sub on
	/// sp variables. getXorValue XORs with a fixed constant, and since XOR with the same constant
	/// undoes itself, getXorValue(getXorValue(x)) equals x.
	/// </summary>
	public static class CTorraLorWrapper
	{
		/* normal */
		// create
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern long ctsvar(int type);		
		// set
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool setnvl(long hHandle, long value);
		// get
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern long getnvl(long hHandle);
		// add
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool nvlad(long hHandle, long value);
		// sub
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool nvlsu(long hHandle, long value);
		
		// set
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool setfvl(long hHandle, float value);
		// get
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern float getfvl(long hHandle);
		// add
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool fvlad(long hHandle, float value);
		// sub
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool fvlsu(long hHandle, float value);
		
		// set
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool setdvl(long hHandle, double value);
		// get
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern double getdvl(long hHandle);
		// add
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool dvlad(long hHandle, double value);
		// sub
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool dvlsu(long hHandle, double value);
		
		// release
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern void rlsvar(long hHandle);
		
		/* speed */
		// create
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern long ctsvarsp(int type);		
		// set
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool setnvlsp(long hHandle, long value);
		// get
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern long getnvlsp(long hHandle);
		
		// set
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool setfvlsp(long hHandle, float value);
		// get
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern float getfvlsp(long hHandle);
		
		// set
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern bool setdvlsp(long hHandle, double value);
		// get
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern double getdvlsp(long hHandle);

		// release
		[DllImport("nmsssa", CallingConvention=CallingConvention.Cdecl)]
		public static extern void rlsvarsp(long hHandle);

		// getXORValue
		public static long getXorValue(long value) { return value ^ 2154768063195136021L; }	
   	}
	
	/// <summary>
	/// Byte-sized value kept in a native variable created with type code 1 and mirrored by a masked
	/// local copy. The other integer classes below repeat this logic with their own type code and
	/// width.
	/// </summary>
	public class TorraLorByte
	{
   		/// <summary>
   		/// Native variable handle; 0 means there is no native variable, either because none was
   		/// created or because creation threw.
   		/// </summary>
   		private long     m_handle        = 0;
   		/// <summary>
   		/// Holds the low 8 bits of the value XORed with the mask, never the plain value; get and
   		/// set apply the mask on each access.
   		/// </summary>
   		private byte     m_value         = 0;
   		/// <summary>
   		/// True when the handle came from the sp family; chosen once in create and fixed for the
   		/// object's life.
   		/// </summary>
   		private bool     m_bIsSp         = false;
		/// <summary>
		/// Set once any native call throws and never cleared, so from then on every call uses only
		/// the local copy.
		/// </summary>
		private bool     m_bIsExc        = false;
		
		/// <summary>
		/// Creates a normal variable and writes no value.
		/// </summary>
		public TorraLorByte()
		{
			this.create(false);
		}
		/// <summary>
		/// Passing true makes an sp variable, which supports set and get only; add and sub then
		/// return false.
		/// </summary>
		public TorraLorByte(bool bIsSp)
		{
			this.create(bIsSp);
		}
		/// <summary>
		/// Always creates a normal variable, then writes the value to both copies through set.
		/// </summary>
		public TorraLorByte(byte value)
		{
			this.create(false);
			this.set(value);
		}
		
		/// <summary>
		/// Frees the native variable with the release call of the family that created it, since the
		/// sp and normal families each have their own release.
		/// </summary>
		~TorraLorByte()    // destructor
		{
			// A 0 handle means there is nothing native to release.
			if (m_handle == 0)
					return;
					
			// Exceptions are swallowed so that a failing release cannot escape the finalizer.
			try {
				if (m_bIsSp) {
					CTorraLorWrapper.rlsvarsp(m_handle);
				} else {
					CTorraLorWrapper.rlsvar(m_handle);
				}
			}
			catch(Exception) {
			}
			
			m_handle = 0;
		}
		
		/// <summary>
		/// Asks the native library for a variable of type code 1. A throw here, for example when
		/// the library or its entry point cannot be loaded, leaves the handle at 0 and marks the
		/// object as failed.
		/// </summary>
		private void create(bool bIsSp)
		{
			m_bIsSp = bIsSp;
			try {
				m_handle = (m_bIsSp == true) ? CTorraLorWrapper.ctsvarsp(1) : CTorraLorWrapper.ctsvar(1);
			}
			catch(Exception) {
				m_bIsExc = true;
				m_handle = 0;
			}
		}
		
		/// <summary>
		/// Reads the native value when a handle exists and nothing has failed; otherwise unmasks
		/// the local copy. A throw during the native read marks the object failed and falls back to
		/// the local copy in the same call.
		/// </summary>
		public byte get()
		{
			if (m_handle == 0 || m_bIsExc) 
				return (byte) CTorraLorWrapper.getXorValue(m_value);
				
			try {
				// The native getter returns a long, and the cast keeps only its low 8 bits.
				return (byte) ((m_bIsSp == true) ? CTorraLorWrapper.getnvlsp(m_handle) : CTorraLorWrapper.getnvl(m_handle));
			}
			catch(Exception) {
				m_bIsExc = true;
			}
			// Unmasking works on the low byte alone: with mask byte m and stored byte v ^ m, (v ^
			// m) ^ m gives v, because XOR acts on each bit separately and the cast drops the upper
			// bits.
			return (byte) CTorraLorWrapper.getXorValue(m_value);
		}
		
		/// <summary>
		/// Writes the local copy before touching the native side, so the fallback holds the latest
		/// value even if the native call then throws.
		/// </summary>
		public bool set(byte value)
		{
			m_value = (byte) CTorraLorWrapper.getXorValue((long) value);
			
			// Without a native variable, the local write is the whole job and is reported as
			// success.
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				// Returns the native setter's own result; the byte widens to long for the call.
				return (m_bIsSp == true) ? CTorraLorWrapper.setnvlsp(m_handle, value) : CTorraLorWrapper.setnvl(m_handle, value);
			}
			catch(Exception) {
				// A failed native write still returns true, because the local copy already holds
				// the value.
				m_bIsExc = true;
				return true;
			}
		}
		
		/// <summary>
		/// Adds to both copies. On an sp variable it returns false and changes nothing, because the
		/// sp family has no add entry point.
		/// </summary>
		public bool add(byte value)
		{
			if (m_bIsSp) return false;
			
			// Unmasks, adds in 64-bit arithmetic, remasks and truncates to 8 bits, so the local
			// copy wraps: 250 plus 10 is 260, which is stored and later read as 4.
			m_value = (byte) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) + (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlad(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		/// <summary>
		/// Mirror of add using the native subtract. 3 minus 5 leaves 254 in the local copy, since
		/// -2 keeps only its low 8 bits.
		/// </summary>
		public bool sub(byte value)
		{
			if (m_bIsSp) return false;
			
			m_value = (byte) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) - (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlsu(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
	}
	
	/// <summary>
	/// Same rules as TorraLorByte with type code 2. The local copy wraps at 16 bits.
	/// </summary>
	public class TorraLorShort
	{
   		private long     m_handle        = 0;
   		private short    m_value         = 0;
   		private bool     m_bIsSp         = false;
		private bool     m_bIsExc        = false;
		
		public TorraLorShort()
		{
			this.create(false);
		}
		public TorraLorShort(bool bIsSp)
		{
			this.create(bIsSp);
		}
		public TorraLorShort(short value)
		{
			this.create(false);
			this.set(value);
		}
		
		~TorraLorShort()    // destructor
		{
			if (m_handle == 0)
					return;
					
			try {
				if (m_bIsSp) {
					CTorraLorWrapper.rlsvarsp(m_handle);
				} else {
					CTorraLorWrapper.rlsvar(m_handle);
				}
			}
			catch(Exception) {
			}
			
			m_handle = 0;
		}
		
		private void create(bool bIsSp)
		{
			m_bIsSp = bIsSp;
			try {
				m_handle = (m_bIsSp == true) ? CTorraLorWrapper.ctsvarsp(2) : CTorraLorWrapper.ctsvar(2);
			}
			catch(Exception) {
				m_bIsExc = true;
				m_handle = 0;
			}
		}
		
		public short get()
		{
			if (m_handle == 0 || m_bIsExc) 
				return (short) CTorraLorWrapper.getXorValue(m_value);
				
			try {
				// The cast keeps the low 16 bits of the native long.
				return (short) ((m_bIsSp == true) ? CTorraLorWrapper.getnvlsp(m_handle) : CTorraLorWrapper.getnvl(m_handle));
			}
			catch(Exception) {
				m_bIsExc = true;
			}
			return (short) CTorraLorWrapper.getXorValue(m_value);
		}
		
		public bool set(short value)
		{
			m_value = (short) CTorraLorWrapper.getXorValue((long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.setnvlsp(m_handle, value) : CTorraLorWrapper.setnvl(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool add(short value)
		{
			if (m_bIsSp) return false;
			
			// The 16-bit wrap in practice: 32767 plus 1 is stored and read back as -32768.
			m_value = (short) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) + (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlad(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool sub(short value)
		{
			if (m_bIsSp) return false;
			
			// -32768 minus 1 likewise wraps to 32767 in the local copy.
			m_value = (short) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) - (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlsu(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
	}
	
	/// <summary>
	/// Same rules as TorraLorByte with type code 3. The local copy wraps like int arithmetic.
	/// </summary>
	public class TorraLorInt
	{
   		private long     m_handle        = 0;
   		private int    m_value         = 0;
   		private bool     m_bIsSp         = false;
		private bool     m_bIsExc        = false;
		
		public TorraLorInt()
		{
			this.create(false);
		}
		public TorraLorInt(bool bIsSp)
		{
			this.create(bIsSp);
		}
		public TorraLorInt(int value)
		{
			this.create(false);
			this.set(value);
		}
		
		~TorraLorInt()    // destructor
		{
			if (m_handle == 0)
					return;
					
			try {
				if (m_bIsSp) {
					CTorraLorWrapper.rlsvarsp(m_handle);
				} else {
					CTorraLorWrapper.rlsvar(m_handle);
				}
			}
			catch(Exception) {
			}
			
			m_handle = 0;
		}
		
		private void create(bool bIsSp)
		{
			m_bIsSp = bIsSp;
			try {
				m_handle = (m_bIsSp == true) ? CTorraLorWrapper.ctsvarsp(3) : CTorraLorWrapper.ctsvar(3);
			}
			catch(Exception) {
				m_bIsExc = true;
				m_handle = 0;
			}
		}
		
		// Get and Set: the names that the PvP level manager uses.
		public int Get() { return get(); }
		public bool Set(int value) { return set(value); }

		public int get()
		{
			if (m_handle == 0 || m_bIsExc) 
				return (int) CTorraLorWrapper.getXorValue(m_value);
				
			try {
				// The native long is cast to int, keeping its low 32 bits.
				return (int) ((m_bIsSp == true) ? CTorraLorWrapper.getnvlsp(m_handle) : CTorraLorWrapper.getnvl(m_handle));
			}
			catch(Exception) {
				m_bIsExc = true;
			}
			return (int) CTorraLorWrapper.getXorValue(m_value);
		}
		
		public bool set(int value)
		{
			m_value = (int) CTorraLorWrapper.getXorValue((long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.setnvlsp(m_handle, value) : CTorraLorWrapper.setnvl(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool add(int value)
		{
			if (m_bIsSp) return false;
			
			// The sum is formed in 64 bits and then truncated, so int.MaxValue plus 1 reads back
			// as int.MinValue.
			m_value = (int) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) + (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlad(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool sub(int value)
		{
			if (m_bIsSp) return false;
			
			// Subtraction wraps the same way: int.MinValue minus 1 reads back as int.MaxValue.
			m_value = (int) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) - (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlsu(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
	}
	
	/// <summary>
	/// Same rules as TorraLorByte with type code 5. No truncation, since the mask and the value are
	/// both 64-bit.
	/// </summary>
	public class TorraLorLong
	{
   		private long     m_handle        = 0;
   		private long     m_value         = 0;
   		private bool     m_bIsSp         = false;
		private bool     m_bIsExc        = false;
		
		public TorraLorLong()
		{
			this.create(false);
		}
		public TorraLorLong(bool bIsSp)
		{
			this.create(bIsSp);
		}
		public TorraLorLong(long value)
		{
			this.create(false);
			this.set(value);
		}
		
		~TorraLorLong()    // destructor
		{
			if (m_handle == 0)
					return;
					
			try {
				if (m_bIsSp) {
					CTorraLorWrapper.rlsvarsp(m_handle);
				} else {
					CTorraLorWrapper.rlsvar(m_handle);
				}
			}
			catch(Exception) {
			}
			
			m_handle = 0;
		}
		
		private void create(bool bIsSp)
		{
			m_bIsSp = bIsSp;
			try {
				m_handle = (m_bIsSp == true) ? CTorraLorWrapper.ctsvarsp(5) : CTorraLorWrapper.ctsvar(5);
			}
			catch(Exception) {
				m_bIsExc = true;
				m_handle = 0;
			}
		}
		
		/// <summary>
		/// Capitalised alias that forwards to get.
		/// </summary>
		public long Get() { return get(); }

		public long get()
		{
			if (m_handle == 0 || m_bIsExc) 
				return CTorraLorWrapper.getXorValue(m_value);
				
			try {
				return (long) ((m_bIsSp == true) ? CTorraLorWrapper.getnvlsp(m_handle) : CTorraLorWrapper.getnvl(m_handle));
			}
			catch(Exception) {
				m_bIsExc = true;
			}
			return CTorraLorWrapper.getXorValue(m_value);
		}
		
		public bool set(long value)
		{
			m_value = (long) CTorraLorWrapper.getXorValue((long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.setnvlsp(m_handle, value) : CTorraLorWrapper.setnvl(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool add(long value)
		{
			if (m_bIsSp) return false;
			
			// 64-bit addition on the unmasked value wraps like any unchecked long sum:
			// long.MaxValue plus 1 gives long.MinValue.
			m_value = (long) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) + (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlad(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool sub(long value)
		{
			if (m_bIsSp) return false;
			
			m_value = (long) CTorraLorWrapper.getXorValue(CTorraLorWrapper.getXorValue(m_value) - (long) value);
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.nvlsu(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
	}
	
	/// <summary>
	/// Float value in a native variable of type code 6, reached through the float entry points.
	/// Unlike the integer classes, the local copy holds the plain value with no mask.
	/// </summary>
	public class TorraLorFloat
	{
   		private long     m_handle        = 0;
   		private float    m_value         = 0;
   		private bool     m_bIsSp         = false;
		private bool     m_bIsExc        = false;
		
		public TorraLorFloat()
		{
			this.create(false);
		}
		public TorraLorFloat(bool bIsSp)
		{
			this.create(bIsSp);
		}
		public TorraLorFloat(float value)
		{
			this.create(false);
			this.set(value);
		}
		
		~TorraLorFloat()    // destructor
		{
			if (m_handle == 0)
					return;
					
			try {
				if (m_bIsSp) {
					CTorraLorWrapper.rlsvarsp(m_handle);
				} else {
					CTorraLorWrapper.rlsvar(m_handle);
				}
			}
			catch(Exception) {
			}
			
			m_handle = 0;
		}
		
		private void create(bool bIsSp)
		{
			m_bIsSp = bIsSp;
			try {
				m_handle = (m_bIsSp == true) ? CTorraLorWrapper.ctsvarsp(6) : CTorraLorWrapper.ctsvar(6);
			}
			catch(Exception) {
				m_bIsExc = true;
				m_handle = 0;
			}
		}
		
		/// <summary>
		/// Capitalised aliases that forward to get and set.
		/// </summary>
		public float Get() { return get(); }
		public bool Set(float value) { return set(value); }

		public float get()
		{
			// The fallback returns the local copy as it is, with nothing to unmask.
			if (m_handle == 0 || m_bIsExc) 
				return m_value;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.getfvlsp(m_handle) : CTorraLorWrapper.getfvl(m_handle);
			}
			catch(Exception) {
				m_bIsExc = true;
			}
			return m_value;
		}
		
		public bool set(float value)
		{
			// The local write comes first, as in the integer classes, so a failed native write
			// loses nothing.
			m_value = value;
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.setfvlsp(m_handle, value) : CTorraLorWrapper.setfvl(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool add(float value)
		{
			// The sp family has no float add entry point, so this returns false and leaves both
			// copies as they were.
			if (m_bIsSp) return false;
			
			// Plain float addition, so the local copy rounds like any float sum instead of
			// wrapping.
			m_value += value;
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.fvlad(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool sub(float value)
		{
			if (m_bIsSp) return false;
			
			m_value -= value;
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.fvlsu(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
	}
	
	/// <summary>
	/// Same as TorraLorFloat, using the double entry points and type code 7.
	/// </summary>
	public class TorraLorDouble
	{
   		private long     m_handle        = 0;
   		private double   m_value         = 0;
   		private bool     m_bIsSp         = false;
		private bool     m_bIsExc        = false;
		
		public TorraLorDouble()
		{
			this.create(false);
		}
		public TorraLorDouble(bool bIsSp)
		{
			this.create(bIsSp);
		}
		public TorraLorDouble(double value)
		{
			this.create(false);
			this.set(value);
		}
		
		~TorraLorDouble()    // destructor
		{
			if (m_handle == 0)
					return;
					
			try {
				if (m_bIsSp) {
					CTorraLorWrapper.rlsvarsp(m_handle);
				} else {
					CTorraLorWrapper.rlsvar(m_handle);
				}
			}
			catch(Exception) {
			}
			
			m_handle = 0;
		}
		
		private void create(bool bIsSp)
		{
			m_bIsSp = bIsSp;
			try {
				m_handle = (m_bIsSp == true) ? CTorraLorWrapper.ctsvarsp(7) : CTorraLorWrapper.ctsvar(7);
			}
			catch(Exception) {
				m_bIsExc = true;
				m_handle = 0;
			}
		}
		
		/// <summary>
		/// Returns the native double when one is available and otherwise the local copy, with the
		/// same failure latch as the other classes.
		/// </summary>
		public double get()
		{
			if (m_handle == 0 || m_bIsExc) 
				return m_value;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.getdvlsp(m_handle) : CTorraLorWrapper.getdvl(m_handle);
			}
			catch(Exception) {
				m_bIsExc = true;
			}
			return m_value;
		}
		
		public bool set(double value)
		{
			m_value = value;
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return (m_bIsSp == true) ? CTorraLorWrapper.setdvlsp(m_handle, value) : CTorraLorWrapper.setdvl(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool add(double value)
		{
			// Returns false with no change on sp variables, since only the normal family has
			// dvlad.
			if (m_bIsSp) return false;
			
			m_value += value;
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.dvlad(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
		
		public bool sub(double value)
		{
			if (m_bIsSp) return false;
			
			// Subtracts from the local copy before the native call, so the fallback stays current
			// if the native subtract throws.
			m_value -= value;
			
			if (m_handle == 0 || m_bIsExc) 
				return true;
				
			try {
				return CTorraLorWrapper.dvlsu(m_handle, value);
			}
			catch(Exception) {
				m_bIsExc = true;
				return true;
			}
		}
	}
}
