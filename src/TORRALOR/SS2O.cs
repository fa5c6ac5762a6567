/*
 * Keeps numeric values in memory in masked form instead of as plain bytes. CSecureVarBase spreads
 * a value over seven XOR-masked slots and moves it to a randomly chosen slot on each write. The
 * slot it leaves gets its random filler back, and a separately masked check copy lets GetValue
 * notice changes and raise NotifyEvent. Keys and slot choices come from WellRng, a shift-and-XOR
 * generator whose 16-word state is static and shared by every caller. CSecureVarLT<T> is a lighter
 * variant: one buffer masked with a fresh random key on every Set and unmasked on Get, without
 * verification.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using System.Security.Cryptography;

namespace TORRALOR
{
    /// <summary>
    /// bEnable turns on only once a callback is set. Before that, GetValue does no verification.
    /// SetValue records check bytes on every write, so a value written before the callback still
    /// verifies after it. A later SetCallback replaces the earlier handler.
    /// </summary>
    internal static class NotifyEvent
    {
        public static bool bEnable = false;
        public delegate void CallbackFalsificationNotify();
        public static event CallbackFalsificationNotify CallbackFalsificationNotifyHandler;
        public static void SetCallback( CallbackFalsificationNotify callback )
        {
            bEnable = true;
            CallbackFalsificationNotifyHandler = callback;
        }
        public static void NotifyFalsification()
        {
            if (CallbackFalsificationNotifyHandler != null)
                CallbackFalsificationNotifyHandler();
        }
    }

    public class WellRng
    {
        const int WELLRNG512_TB_NUM = 16;

        /// <summary>
        /// Both fields are static, so all instances advance one shared sequence; WELLINIT only
        /// picks a random starting position and does not reseed the table.
        /// </summary>
        static uint _index = 0;
        static uint[] _state = {
            0xD72DD2EE, 0x4E048355, 0x3903B3B1, 0xA7672662,
            0x19B74776, 0x88085AE6, 0xFF0F6A44, 0x66063BDC,
            0x4E6E77AB, 0x49694743, 0xAED16A3B, 0xD9D65ADE,
            0x8F669EFE, 0xF863AE68, 0x166CCF21, 0x616BFF7A
        };

        public static void WELLINIT()
        {
            System.Random random = new System.Random();
            // Next(0, 16) yields a position from 0 to 15.
            _index = (uint)random.Next(0, WELLRNG512_TB_NUM);
        }

        public static uint WELLRNG512()
        {
            uint a = _state[_index];
            uint b, c, d;
            // Masking with 15 keeps every index inside the 16-word table.
            uint index = (_index + 13) & 15;
            c = _state[index];
            b = a ^ c ^ (a << 16) ^ (c << 15);
            index = ((_index + 9) & 15);
            c = _state[index];
            c ^= (c >> 11);
            a = _state[_index] = b ^ c;
            d = (uint)(a ^ ((a << 5) & 0xDA442D20UL));
            // Adding 15 and masking steps one position back, so index 0 becomes 15; the word
            // written there is the result.
            _index = (_index + 15) & 15;
            a = _state[_index];
            _state[_index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);

            return _state[_index];
        }
    }

    public class CSecureVarBase
    {
        public int m_nDataType;
        protected int m_nActiveIndex;
        protected int m_nOldIndex;
        protected int m_nTypeSize;
        protected byte[] m_abyDataXorKey;
        protected byte m_byVerifXorKey;
        protected DATA_STRG[] m_pstStrg;
        protected byte[] m_acVerifyStorage;
        protected WellRng m_WellRng;

        public CSecureVarBase()
        { }

        /// <summary>
        /// Must run before any SetValue or GetValue, since it sizes the type, creates the keys and
        /// slots and stores an initial zero.
        /// </summary>
        protected void Initialize(System.Type t)
        {
            WellRng.WELLINIT();
            // Sizes for bool and char are set explicitly because Marshal.SizeOf reports their
            // marshalled sizes, not their managed sizes.
            if (t.Equals(typeof(bool)))
                m_nTypeSize = 1;
            else if (t.Equals(typeof(char)))
                m_nTypeSize = 2;
            else
                m_nTypeSize = System.Runtime.InteropServices.Marshal.SizeOf(t);
            m_nActiveIndex = 0;
            m_nOldIndex = 0;
            // One data key byte per byte position, so each position of a value of up to 8 bytes is
            // masked differently.
            m_abyDataXorKey = new byte[8];
            for (var i = 0; i < 8; i++)
                m_abyDataXorKey[i] = (byte)GetRandom(0, 255);
            m_byVerifXorKey = (byte)GetRandom(0, 255);
            AllocMem();
            SetMemInit(m_nTypeSize);
        }

        protected int GetRandom(int nMin, int nMax)
        {
            // Maps generator output into nMin..nMax inclusive by modulo: GetRandom(0, 6) takes the
            // output mod 7, and GetRandom(0, 255) takes it mod 256.
            return (((int)(WellRng.WELLRNG512() % (nMax - nMin + 1))) + nMin);
        }

        protected int GetTickTime()
        {
            return System.Environment.TickCount;
        }

        protected bool AllocMem()
        {
            // Seven slots of eight bytes each, enough for any type up to 8 bytes wide.
            m_pstStrg = new DATA_STRG[7];
            for (var i = 0; i < 7; i++)
            {
                m_pstStrg[i].acStorage = new byte[8];
                m_pstStrg[i].acGarbage = new byte[8];
            }
            m_acVerifyStorage = new byte[8];
            return true;
        }

        protected void SetMemInit(int nTypeSize)
        {
            // Types wider than 8 bytes return early, leaving the slots unfilled and no zero
            // stored.
            if (m_pstStrg == null || nTypeSize > 8)
                return;
            byte byRand;
            for (var i = 0; i < 7; i++)
            {
                for (var j = 0; j < nTypeSize; j++)
                {
                    // Storage and filler get the same random byte, so a slot restored from its
                    // filler looks as it did before it was used.
                    byRand = (byte)GetRandom(0, 255);
                    m_pstStrg[i].acStorage[j] = byRand;
                    m_pstStrg[i].acGarbage[j] = byRand;
                }
            }

            // Marks slot 0 as current so the first write moves away from it and restores it from
            // its filler.
            m_pstStrg[0].bActive = true;
            var ab = new byte[8];
            // Storing zero activates a real slot and records its check bytes.
            SetValue(ab, ab.Length);
        }

        protected void GetStrgIndexToSave(out int nIndex, out int nOldIndex)
        {
            nIndex = 0;
            nOldIndex = 0;
            int nCurIndex = GetCurrentStrgIndex();
            int nLoopCnt = 0;
            int nTmp = 0;
            // Up to ten draws look for a slot that is neither the current nor the previously left
            // one; if all ten fail, the last draw is used, which may be the current slot.
            while ((++nLoopCnt) <= 10)
            {
                nTmp = GetRandom(0, 6);
                if (nTmp != nCurIndex)
                    if (nTmp != m_nOldIndex)
                        break;
            }
            // Remembers the slot being left so the next write avoids both it and the then-current
            // slot.
            m_nOldIndex = nCurIndex;
            nOldIndex = nCurIndex;
            nIndex = nTmp;
        }

        protected int GetCurrentStrgIndex()
        {
            // The last written slot is checked first; the scan is a fallback, and 0 is returned
            // when no slot is active.
            if (m_pstStrg[m_nActiveIndex].bActive)
                return m_nActiveIndex;
            for (var i = 0; i < 7; i++)
            {
                if (m_pstStrg[i].bActive)
                    return i;
            }
            return 0;
        }

        protected bool SetValue(byte[] pBuff, int nBuffSize)
        {
            if (nBuffSize == 0 || (nBuffSize > 8 && m_nTypeSize > nBuffSize))
                return false;
            int nIndex, nOldIndex;
            GetStrgIndexToSave(out nIndex, out nOldIndex);
            for (var i = 0; i < m_nTypeSize; i++)
                m_pstStrg[nIndex].acStorage[i] = ((byte)(pBuff[i] ^ m_abyDataXorKey[i]));
            m_nActiveIndex = nIndex;
            m_pstStrg[nIndex].bActive = true;
            // When the draw lands on the current slot there is nothing to clear, and the new bytes
            // simply overwrite it.
            if (nIndex != nOldIndex)
            {
                // The vacated slot gets its filler back and is deactivated, so exactly one slot
                // stays active after every write.
                System.Buffer.BlockCopy(m_pstStrg[nOldIndex].acGarbage, 0, m_pstStrg[nOldIndex].acStorage, 0, m_nTypeSize);
                m_pstStrg[nOldIndex].bActive = false;
            }
            // Check bytes are taken from the masked bytes after every write, so later reads verify
            // against the latest value.
            SetIntegrityCheckValue(nIndex);
            return true;
        }

        protected void GetValue(byte[] pBuff, int nBuffSize)
        {
            if (nBuffSize == 0 || (nBuffSize > 8 && m_nTypeSize > nBuffSize))
                return;
            int nActiveStrgIndex = GetCurrentStrgIndex();
            // Verification runs only once a callback has enabled checking; after a failed check
            // the stored value is still returned.
            if (NotifyEvent.bEnable && !VerifyValue(nActiveStrgIndex))
                NotifyEvent.NotifyFalsification();
            for (var i = 0; i < m_nTypeSize; i++)
                pBuff[i] = ((byte)(m_pstStrg[nActiveStrgIndex].acStorage[i] ^ m_abyDataXorKey[i]));
        }

        /// <summary>
        /// The check copy is each stored byte XORed with a separate key; VerifyValue recomputes it,
        /// so a change to either the slot or the check copy makes verification fail.
        /// </summary>
        protected void SetIntegrityCheckValue(int nActiveIndex)
        {
            for (var i = 0; i < m_nTypeSize; i++)
                m_acVerifyStorage[i] = ((byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_byVerifXorKey));
        }

        protected bool VerifyValue(int nActiveIndex)
        {
            byte byData;
            for (var i = 0; i < m_nTypeSize; i++)
            {
                byData = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_byVerifXorKey);
                if (byData != m_acVerifyStorage[i])
                    return false;
            }
            return true;
        }
    }

    public class CSecureVarLT<T>
    {
        /// <summary>
        /// buff_ holds the masked value and hash_buff_ the mask of the same length.
        /// </summary>
        private byte[] buff_;
        private byte[] hash_buff_;

        public CSecureVarLT()
        {
            Init();
        }

        public CSecureVarLT(T value)
        {
            Init();
            Set(value);
        }

        private void Init()
        {
            if (null == buff_)
            {
                // Eight bytes for double and long and four for every other type, which covers
                // bool, char, short, float and int.
                int size = 4;
                if (typeof(T).Equals(typeof(double)) || typeof(T).Equals(typeof(long)))
                    size = 8;

                buff_ = new byte[size];
                hash_buff_ = new byte[size];
            }
        }

        /// <summary>
        /// One shared generator seeded from a new Guid's hash supplies the masks of all instances.
        /// </summary>
        static System.Random rand_ = new System.Random(Guid.NewGuid().GetHashCode());

        public bool Set(T value)
        {
            // A new mask on every Set makes the same value stored twice give different bytes;
            // Next(0, 255) yields values from 0 to 254.
            for (var i = 0; i < hash_buff_.Length; i++)
                hash_buff_[i] = ((byte)rand_.Next(0, 255));

            byte[] src = null;
            if (typeof(T).Equals(typeof(float)))
            {
                float ff = Convert.ToSingle(value);
                src = System.BitConverter.GetBytes(ff);
            }
            else if (typeof(T).Equals(typeof(double)))
            {
                double dd = Convert.ToDouble(value);
                src = System.BitConverter.GetBytes(dd);
            }
            else if (typeof(T).Equals(typeof(long)))
            {
                long l = Convert.ToInt64(value);
                src = System.BitConverter.GetBytes(l);
            }
            else
            {
                // Every other type goes through Convert.ToInt32 and is stored as four bytes, so
                // bool true is stored as 1.
                int n = Convert.ToInt32(value);
                src = System.BitConverter.GetBytes(n);
            }
            Hash(buff_, src);
            return true;
        }

        public T Get()
        {
            byte[] src = new byte[buff_.Length];
            Hash(src, buff_);

            // Only double and long get an 8-byte buffer, so every other 8-byte case is read back
            // as long.
            if (src.Length == 8)
            {
                if (typeof(T).Equals(typeof(double)))
                    return ConvertDouble(src);
                else
                    return ConvertInt64(src);
            }

            // The bool is read from the first byte, where any nonzero value means true.
            if (typeof(T).Equals(typeof(bool)))
                return ConvertBool(src);

            // A char is read as a 16-bit integer and then converted to char by ChangeType.
            if (typeof(T).Equals(typeof(Char)))
                return ConvertInt16(src);

            if (typeof(T).Equals(typeof(Int16)))
                return ConvertInt16(src);

            if (typeof(T).Equals(typeof(Single)))
                return ConvertFloat(src);

            // int and any other 4-byte type end here, and ChangeType converts the Int32 back to T.
            return ConvertInt32(src);
        }

        /// <summary>
        /// XOR with the same mask undoes itself, so one method both masks in Set and unmasks in
        /// Get; both calls pass arrays of equal length.
        /// </summary>
        private void Hash(byte[] dest, byte[] src)
        {
            for (var i = 0; i < src.Length; i++)
                dest[i] = ((byte)(src[i] ^ hash_buff_[i]));
        }

        protected T ConvertBool(byte[] acBuff)
        {
            bool nParam = System.BitConverter.ToBoolean(acBuff, 0);
            return (T)Convert.ChangeType(nParam, typeof(T));
        }
        protected T ConvertInt16(byte[] acBuff)
        {
            Int16 nParam = System.BitConverter.ToInt16(acBuff, 0);
            return (T)Convert.ChangeType(nParam, typeof(T));
        }
        protected T ConvertInt32(byte[] acBuff)
        {
            Int32 nParam = System.BitConverter.ToInt32(acBuff, 0);
            return (T)Convert.ChangeType(nParam, typeof(T));
        }
        protected T ConvertInt64(byte[] acBuff)
        {
            Int64 nParam = System.BitConverter.ToInt64(acBuff, 0);
            return (T)Convert.ChangeType(nParam, typeof(T));
        }
        protected T ConvertFloat(byte[] acBuff)
        {
            float nParam = System.BitConverter.ToSingle(acBuff, 0);
            return (T)Convert.ChangeType(nParam, typeof(T));
        }
        protected T ConvertDouble(byte[] acBuff)
        {
            double nParam = System.BitConverter.ToDouble(acBuff, 0);
            return (T)Convert.ChangeType(nParam, typeof(T));
        }
    }
}
