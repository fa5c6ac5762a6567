/*
 * Serializes a raid server's address (ip string, then ushort port), a match ID paired with that
 * address, lists of int and eMatchServerERROR values into ProudNet Messages and back. Each Read
 * takes fields in the order its Write emits them. Lists carry a ushort count before their
 * elements, and the enum travels as a ushort.
 */
using System.Collections.Generic;
using Nettention.Proud;

public class MsRaidServerInfo
{
    public string ip = null;
    public ushort port = 0;
}

public class MsRaidserverData
{
    public int matchID = 0;
    public MsRaidServerInfo serverInfo = null;

    public MsRaidserverData()
    {
        // Created here so a new record has a non-null serverInfo for Write to serialize.
        serverInfo = new MsRaidServerInfo();
    }
}

public class msmar : Marshaler
{
    public msmar()
        : base()
    {
    }

    static public bool Read(Message a, out MsRaidServerInfo b)
    {
        bool ret = true;
        b = new MsRaidServerInfo();

        if (false == a.Read(out b.ip)) ret = false;
        if (false == a.Read(out b.port)) ret = false;

        return ret;
    }

    public static void Write(Message a, MsRaidServerInfo b)
    {
        a.Write(b.ip);
        a.Write(b.port);
    }


    

        static public bool Read(Message a, out MsRaidserverData b)
        {
            bool ret = true;
            b = new MsRaidserverData();

            a.Read(out b.matchID);
        // Replaces the constructor's serverInfo with a freshly read one; this overload returns
        // true whatever the matchID and address reads report.
        Read(a, out b.serverInfo);
        return ret;
        }

        public static void Write(Message a, MsRaidserverData b)
        {
            a.Write(b.matchID);
        Write(a, b.serverInfo);
    }

    static public bool Read(Message a, out List<int> b)
    {
        b = new List<int>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            int elem = 0;
            if (false == a.Read(out elem))
            {
                // Stops at the first failed element and returns false, with the elements read so
                // far left in b.
                return false;
            }
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<int> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (int elem in b)
        {
            a.Write(elem);
        }
    }
    static public bool Read(Message a, out eMatchServerERROR b)
    {
        b = eMatchServerERROR.NONE;

        ushort value = 0;
        if (false == a.Read(out value))
        {
            return false;
        }

        b = (eMatchServerERROR)value;
        return true;
    }

    public static void Write(Message a, eMatchServerERROR b)
    {
        ushort value = (ushort)b;
        a.Write(value);
    }
}
