/*
 * Uploads a local file in a form POST together with a keyed token derived from its contents.
 * PostLogFile reads the file and has GenerateCryptoHash turn its MD5 into an AES-encrypted, base64
 * token, using a key stretched from the given string by KeyFromKey. It then posts the hash, the
 * lowercased target and the file bytes, and waits up to three seconds for the request.
 * SystemException-derived errors are logged rather than thrown, and the method returns true in
 * every case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// UploadLog
/// </summary>
public static class UploadLog
{
    /// <summary>
    /// Post log file
    /// </summary>
    /// <param name="target">target</param>
    /// <param name="url">URL</param>
    /// <param name="aesKey">AES key</param>
    /// <param name="path">path</param>
    /// <param name="remoteFileName">remote file name</param>
    /// <returns></returns>
    public static bool PostLogFile(string target, string url, string aesKey, string path, string remoteFileName)
    {
        var logMessage = string.Empty;
        var hash = string.Empty;

        try
        {
            var fileName = System.IO.Path.GetFileName(path);
            var bytes = System.IO.File.ReadAllBytes(path);

            // 보내려는 데이타에 hash 를 생성한다.
            hash = GenerateCryptoHash(bytes, aesKey);

            // A non-empty remoteFileName replaces the local file name in the upload.
            if (string.IsNullOrEmpty(remoteFileName) == false)
            {
                fileName = remoteFileName;
            }

            var form = new WWWForm();
            form.AddField("hash", hash);
            form.AddField("target", target.ToLower());
            form.AddBinaryData("file", bytes, fileName, "application/octet-stream");                

            logMessage = "[UPLOAD_LOG] SEND => " + url + "\ntarget=" + target + ", hash=" + hash + ", fileName=" + fileName;
            Debug.Log(logMessage);

            var www = new WWW(url, form);

            var sw = new Stopwatch();
            sw.Start();
            // Busy-waits on the calling thread until the request finishes or 3000 ms pass; the
            // response itself is not inspected.
            while (true)
            {
                if (sw.ElapsedMilliseconds >= 3000 || www.isDone)
                {
                    Debug.Log("[UPLOAD_LOG] TIMEOUT");
                    break;
                }
            }
            sw.Stop();

            Debug.Log("[UPLOAD_LOG] RECEIVE => " + url);
        }
        catch (SystemException e)
        {
            Debug.Log(e);
        }

        return true;
    }

    /// <summary>
    /// Generate cryption hash
    /// </summary>
    /// <param name="bytes">data</param>
    /// <param name="key">key</param>
    /// <returns>hash string</returns>
    private static string GenerateCryptoHash(byte[] bytes, string key)
    {
        var md5 = new MD5CryptoServiceProvider();
        var hashedBytes = md5.ComputeHash(bytes);

        var encryptedBytes = default(byte[]);
        var encryptor = new RijndaelManaged() { KeySize = 128, Padding = PaddingMode.PKCS7, Mode = CipherMode.CBC };
        // A fresh random IV on each call means the same file gives a different token every time,
        // and the IV is placed in front of the ciphertext in the output.
        encryptor.GenerateIV();
        encryptor.Key = KeyFromKey(key, 32);
        var encryptor_transform = encryptor.CreateEncryptor();

        // encrypt
        using (var ms = new System.IO.MemoryStream())
        {
            using (var cs = new CryptoStream(ms, encryptor_transform, CryptoStreamMode.Write))
            {
                cs.Write(hashedBytes, 0, hashedBytes.Length);
                cs.FlushFinalBlock();
            }

            encryptedBytes = ms.ToArray();
        }

        // add IV
        var arrayList = new List<byte>();
        // The 16-byte MD5 becomes 32 bytes of ciphertext under PKCS7 padding. With the 16-byte IV
        // in front, the result is 48 bytes, which is 64 base64 characters.
        arrayList.AddRange(encryptor.IV);
        arrayList.AddRange(encryptedBytes);

        return Convert.ToBase64String(arrayList.ToArray());
    }

    /// <summary>
    /// key를 이용한 key 생성
    /// key는 지속적으로 hash하게 되어있습니다.
    /// </summary>
    /// <param name="key">keyyy~</param>
    /// <param name="keysize"></param>
    /// <returns></returns>
    private static byte[] KeyFromKey(string key, int keysize)
    {
        var result = new List<byte>();
        var keybytes = Encoding.UTF8.GetBytes(key);

        var md5 = new MD5CryptoServiceProvider();
        var hash = md5.ComputeHash(keybytes);

        result.AddRange(hash);
        // Each round appends the MD5 of all bytes so far. For keysize 32, the first hash gives 16
        // bytes, one more round gives 32, and GetRange trims the result to exactly keysize.
        while (result.Count < keysize)
        {
            hash = md5.ComputeHash(result.ToArray());
            result.AddRange(hash);
        }

        return result.GetRange(0, keysize).ToArray();
    }
}
