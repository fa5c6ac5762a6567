/*
 * Holds a party record of three character entries plus three party-level values, and converts it
 * and lists of long to and from ProudNet Messages. The wire order of ppcv1 differs from its field
 * declaration order, so Read and Write must be kept in step with each other rather than with the
 * class. Fixed arrays (four iid, five ssid and three c entries) are written without a count, while
 * List<long> carries a ushort count first.
 */
using System.Collections.Generic;
using Nettention.Proud;

public class ppcv1
{
    public int cid = 0;
    public short lev = 0;
    public short ect = 0;
    public byte stt = 0;
    public int iect = 0;
    public int ssq = 0;
    public int cst = 0;
    public int ssect = 0;
    public int[] iid = new int[4];
    public int[] ssid = new int[5];
}

public class ppv1
{
    public int ps = 0;
    public int ero = 0;
    public string pu = string.Empty;
    /// <summary>
    /// The constructor fills all three slots, so Write can serialize every entry of a new ppv1.
    /// </summary>
    public ppcv1[] c = new ppcv1[3];

    public ppv1()
    {
        for (int i = 0; i < 3; ++i)
        {
            c[i] = new ppcv1();
        }
    }
}

public class ppmar : Marshaler
{
    public ppmar()
        : base()
    {
    }

    //! ppcv1 struct 읽기
    static public bool Read(Message a, out ppcv1 b)
    {
        // Reading stops at the first failing field and returns false, leaving the later fields at
        // their defaults in the new ppcv1.
        b = new ppcv1();

        if (false == a.Read(out b.cid)) return false;
        if (false == a.Read(out b.cst)) return false;
        if (false == a.Read(out b.ect)) return false;
        if (false == a.Read(out b.iect)) return false;

        // The loop counts are fixed at 4 and 5 and must match Write; the arrays built by the
        // constructor already have those lengths.
        for (int i = 0; i < 4; ++i)
        {
            if (false == a.Read(out b.iid[i])) return false;
        }

        if (false == a.Read(out b.lev)) return false;
        if (false == a.Read(out b.stt)) return false;
        if (false == a.Read(out b.ssq)) return false;

        for (int i = 0; i < 5; ++i)
        {
            if (false == a.Read(out b.ssid[i])) return false;
        }
        if (false == a.Read(out b.ssect)) return false;

        return true;
    }

    //! ppcv1 struct 쓰기
    public static void Write(Message a, ppcv1 b)
    {
        a.Write(b.cid);
        a.Write(b.cst);
        a.Write(b.ect);
        a.Write(b.iect);
        for (int i = 0; i < 4; ++i)
        {
            a.Write(b.iid[i]);
        }
        a.Write(b.lev);
        a.Write(b.stt);
        a.Write(b.ssq);
        for (int i = 0; i < 5; ++i)
        {
            a.Write(b.ssid[i]);
        }
        a.Write(b.ssect);
    }

    //! ppv1 struct 읽기
    static public bool Read(Message a, out ppv1 b)
    {
        b = new ppv1();

        for (int i = 0; i < 3; ++i)
        {
            // Replaces each constructor-made ppcv1 with the one Read creates; a failure in any of
            // the three aborts before ero, pu and ps are read.
            if (false == Read(a, out b.c[i])) return false;
        }

        if (false == a.Read(out b.ero)) return false;
        if (false == a.Read(out b.pu)) return false;
        if (false == a.Read(out b.ps)) return false;

        return true;
    }

    //! ppv1 struct 쓰기
    public static void Write(Message a, ppv1 b)
    {
        for (int i = 0; i < 3; ++i)
        {
            Write(a, b.c[i]);
        }

        a.Write(b.ero);
        a.Write(b.pu);
        a.Write(b.ps);
    }

    //! List<long> 읽기
    static public bool Read(Message a, out List<long> b)
    {
        b = new List<long>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            long elem = 0;
            if (false == a.Read(out elem))
            {
                return false;
            }
            b.Add(elem);
        }

        return true;
    }

    //! List<long> 쓰기
    public static void Write(Message a, List<long> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (long elem in b)
        {
            a.Write(elem);
        }
    }
}
