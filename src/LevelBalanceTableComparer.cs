/*
 * Compares LEVELBALANCETABLE_TYPE values with == and hashes each one by its integer value, so
 * equal values always share a hash code when used as dictionary keys.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Networking;


[Serializable]
public class LevelBalanceTableComparer : IEqualityComparer<LEVELBALANCETABLE_TYPE>
{
	bool IEqualityComparer<LEVELBALANCETABLE_TYPE>.Equals (LEVELBALANCETABLE_TYPE l, LEVELBALANCETABLE_TYPE r)
	{
        return l == r;
	}

	int IEqualityComparer<LEVELBALANCETABLE_TYPE>.GetHashCode (LEVELBALANCETABLE_TYPE obj)
	{
		return (int)obj;
	}
}
