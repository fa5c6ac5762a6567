/*
 * Converts boss-raid login, damage-sync and HP-sync records, lists of ulong and of damage records,
 * and eRaidERROR values to and from ProudNet Message streams. Each Write appends fields in a fixed
 * order, and the matching Read takes them back in that same order, so the two must change together
 * or every later field is misread. Lists go out as a ushort count followed by their elements, and
 * the error enum travels as a ushort. The bool a Read returns covers only the field reads whose
 * results it checks.
 */
using System.Collections.Generic;
using Nettention.Proud;

public class SR_LOGIN_DATA
{
    public int matchID = 0;
    public ulong usn = 0;
    public string nick = null;
    public int ctype = 0;
    public int costumeId;
    public int charLv;
    public int enchantLv;
}

public class SR_DAMAGE_SYNC_DATA
{
    public ulong usn = 0;
    public ulong damage = 0;
}

public class SR_SYNC_DATA
{
    public ulong usn = 0;
    public int hp = 0;
}

public class rsmar : Marshaler
{
    public rsmar()
        : base()
    {
    }

    static public bool Read(Message a, out SR_LOGIN_DATA b)
    {
        bool ret = true;
        b = new SR_LOGIN_DATA();

        // The returned flag covers only usn, nick and ctype; the reads of matchID, costumeId,
        // charLv and enchantLv are made, but their results are not checked.
        a.Read(out b.matchID);
        if (false == a.Read(out b.usn)) ret = false;
        if (false == a.Read(out b.nick)) ret = false;
        if (false == a.Read(out b.ctype)) ret = false;
        a.Read(out b.costumeId);
        a.Read(out b.charLv);
        a.Read(out b.enchantLv);

        return ret;
    }

    public static void Write(Message a, SR_LOGIN_DATA b)
    {
        a.Write(b.matchID);
        a.Write(b.usn);
        a.Write(b.nick);
        a.Write(b.ctype);
        a.Write(b.costumeId);
        a.Write(b.charLv);
        a.Write(b.enchantLv);
    }

    static public bool Read(Message a, out SR_DAMAGE_SYNC_DATA b)
    {
        bool ret = true;
        b = new SR_DAMAGE_SYNC_DATA();

        if (false == a.Read(out b.usn)) ret = false;
        a.Read(out b.damage);

        return ret;
    }

    public static void Write(Message a, SR_DAMAGE_SYNC_DATA b)
    {
        a.Write(b.usn);
        a.Write(b.damage);
    }

    static public bool Read(Message a, out SR_SYNC_DATA b)
    {
        bool ret = true;
        b = new SR_SYNC_DATA();

        if (false == a.Read(out b.usn)) ret = false;
        a.Read(out b.hp);

        return ret;
    }

    public static void Write(Message a, SR_SYNC_DATA b)
    {
        a.Write(b.usn);
        a.Write(b.hp);
    }

    static public bool Read(Message a, out List<ulong> b)
    {
        b = new List<ulong>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            ulong elem = 0;
            if (false == a.Read(out elem))
            {
                return false;
            }
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<ulong> b)
    {
        // Count is cast to ushort, so it wraps modulo 65536: a list of 70000 elements writes a
        // count of 4464 while all 70000 values still follow.
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (ulong elem in b)
        {
            a.Write(elem);
        }
    }
    static public bool Read(Message a, out List<SR_DAMAGE_SYNC_DATA> b)
    {
        b = new List<SR_DAMAGE_SYNC_DATA>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            SR_DAMAGE_SYNC_DATA elem = new SR_DAMAGE_SYNC_DATA();
            // Each element's Read result is ignored, so this overload returns true once n records
            // have been appended.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<SR_DAMAGE_SYNC_DATA> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (SR_DAMAGE_SYNC_DATA elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out eRaidERROR b)
    {
        // Stays NONE if the ushort read fails, so a caller that ignores the false result sees
        // NONE.
        b = eRaidERROR.NONE;

        ushort value = 0;
        if (false == a.Read(out value))
        {
            return false;
        }

        b = (eRaidERROR)value;
        return true;
    }

    public static void Write(Message a, eRaidERROR b)
    {
        ushort value = (ushort)b;
        a.Write(value);
    }
}
