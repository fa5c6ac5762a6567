/*
 * Records a PvP battle as a compact binary event stream in memory and exports it as a zipped byte
 * array or a base64 text file. Begin allocates a fresh buffer and turns recording on. Every event
 * method returns at once unless recording is on; otherwise it appends a one-byte event code
 * followed by its fields, all big-endian, and most events first call
 * LevelManager.instance.SaveAllInfo. End stops appending but keeps the buffer, so GetLogData can
 * run after it, though Begin must have run at least once because the buffer starts null.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System;
using System.Collections.Generic;
using LitJson;


public static class PvPLogRecorder
{
    /// <summary>
    /// Game time of the last stored position frame; it is static and Begin does not reset it, so it
    /// carries over between recordings.
    /// </summary>
    private static float _lastTimer;
    private static readonly float _recordInterval = 0.1f; // Position recording interval

    private static bool _isRecording = false;
    public static bool IsRecording { get { return _isRecording; } }
    /// <summary>
    /// Starts null and is replaced by Begin, which discards any earlier recording.
    /// </summary>
    private static List<byte> _byteArray = null;

    public static void Begin()
    {
        _byteArray = new List<byte>();
        _isRecording = true;
    }

    public static void End()
    {
        _isRecording = false;
    }

    public static byte[] GetLogData()
    {
        byte[] data = null;

        using (MemoryStream ms = new MemoryStream())
        {
            using (ZipOutputStream zos = new ZipOutputStream(ms))
            {
                // A single entry named "pvp" holds the raw event stream, and its Size is set up
                // front from the buffer length.
                ZipEntry ze = new ZipEntry("pvp");
                ze.DateTime = System.DateTime.Now;
                ze.Size = _byteArray.Count;

                // Level 9 is the strongest deflate compression.
                zos.SetLevel(9);
                zos.PutNextEntry(ze);

                zos.Write(_byteArray.ToArray(), 0, _byteArray.Count);
                zos.CloseEntry();
                // Closing the zip stream writes the archive's central directory, so the bytes are
                // read only afterwards; MemoryStream.ToArray still works on a closed stream.
                zos.Close();
            }

            data = ms.ToArray();
        }

        return data;
    }

    public static void WriteToFile()
    {
        // Writes the zipped log as base64 text to replay.log in the current working directory,
        // overwriting any existing file.
        File.WriteAllText("replay.log", Convert.ToBase64String(GetLogData()));
    }

    public static void Initial(int[] chars, StrategyType[] strategys, int[] skillpos, int[] levels, int[] enchant_lvs, int[] skins)
    {
        if (!_isRecording)
            return;

        // The 0x01 header holds six slots of 8 bytes each, 49 bytes in total, so each array must
        // hold at least six entries.
        _byteArray.Add(0x01);

        for (int i = 0; i < 6; i++)
        {
            // Character id and skill position keep only their low 16 bits, high byte first.
            _byteArray.Add((byte)((chars[i] >> 8) & 0xFF));
            _byteArray.Add((byte)((chars[i]) & 0xFF));

            _byteArray.Add((byte)((skillpos[i] >> 8) & 0xFF));
            _byteArray.Add((byte)((skillpos[i]) & 0xFF));

            _byteArray.Add((byte)strategys[i]);
            _byteArray.Add((byte)levels[i]);
            _byteArray.Add((byte)enchant_lvs[i]);

            // Only skin % 100 is stored, e.g. 1203 is written as 3.
            _byteArray.Add((byte)(skins[i] % 100));
        }
    }

    public static void Targeting(float time, int targeting, int targeted)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x02);
        // Timestamps are milliseconds in 24 bits: 12.345 s becomes 12345 = 0x003039, written as
        // 0x00 0x30 0x39. Above 16777215 ms, about 4.66 hours, the high bits are dropped.
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        // Indices are stored as single bytes, so only their low 8 bits are kept.
        _byteArray.Add((byte)targeting);
        _byteArray.Add((byte)targeted);
    }

    public static void HPChange(float time, int index, long beforeHP, long afterHP)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x03);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
        // Only the low 16 bits of each HP value are kept, e.g. 70000 (0x11170) is written as 0x11
        // 0x70.
        _byteArray.Add((byte)((beforeHP >> 8) & 0xFF));
        _byteArray.Add((byte)((beforeHP) & 0xFF));
        _byteArray.Add((byte)((afterHP >> 8) & 0xFF));
        _byteArray.Add((byte)((afterHP) & 0xFF));
    }

    public static void AddBuff(float time, int index, BuffType bufftype, float bufftime, float param1, float param2)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x04);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
        _byteArray.Add((byte)bufftype);

        // Buff time is stored in hundredths of a second over 16 bits, e.g. 2.5 becomes 250,
        // written as 0x00 0xFA.
        int bufftime_int = (int)(bufftime * 100f);
        _byteArray.Add((byte)((bufftime_int >> 8) & 0xFF));
        _byteArray.Add((byte)((bufftime_int) & 0xFF));

        int param1_int = (int)(param1 * 100f);
        // Parameters are scaled by 100 and written as 32-bit two's complement, so the sign
        // survives: -1.5 becomes -150, written as 0xFF 0xFF 0xFF 0x6A.
        _byteArray.Add((byte)((param1_int >> 24) & 0xFF));
        _byteArray.Add((byte)((param1_int >> 16) & 0xFF));
        _byteArray.Add((byte)((param1_int >> 8) & 0xFF));
        _byteArray.Add((byte)((param1_int) & 0xFF));

        int param2_int = (int)(param2 * 100f);
        _byteArray.Add((byte)((param2_int >> 24) & 0xFF));
        _byteArray.Add((byte)((param2_int >> 16) & 0xFF));
        _byteArray.Add((byte)((param2_int >> 8) & 0xFF));
        _byteArray.Add((byte)((param2_int) & 0xFF));
    }

    public static void RemoveBuff(float time, int index, BuffType bufftype, float param1, float param2)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x05);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
        _byteArray.Add((byte)bufftype);

        // Same layout as AddBuff (0x04) but without the buff time field.
        int param1_int = (int)(param1 * 100f);
        _byteArray.Add((byte)((param1_int >> 24) & 0xFF));
        _byteArray.Add((byte)((param1_int >> 16) & 0xFF));
        _byteArray.Add((byte)((param1_int >> 8) & 0xFF));
        _byteArray.Add((byte)((param1_int) & 0xFF));

        int param2_int = (int)(param2 * 100f);
        _byteArray.Add((byte)((param2_int >> 24) & 0xFF));
        _byteArray.Add((byte)((param2_int >> 16) & 0xFF));
        _byteArray.Add((byte)((param2_int >> 8) & 0xFF));
        _byteArray.Add((byte)((param2_int) & 0xFF));
    }

    public static void OnUseSkill(float time, int index, int skillIndex)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x06);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
        _byteArray.Add((byte)skillIndex);
    }

    public static void UseSkill(float time, int index, int skillIndex)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        // Same layout as OnUseSkill, so a reader tells the two events apart only by code 0x07
        // versus 0x06.
        _byteArray.Add(0x07);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
        _byteArray.Add((byte)skillIndex);
    }

    public static void UsePassive(float time, int index, int enemyIndex, int passiveIndex)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        // Follows the 0x0F immune code and carries a third byte for the passive index.
        _byteArray.Add(0x10);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
        _byteArray.Add((byte)enemyIndex);
        _byteArray.Add((byte)passiveIndex);
    }

    public static void SavePvPPosition(float time, Vector3[] pos, Quaternion[] rot, int[] target)
    {
        if (!_isRecording)
            return;

        // Record the data for each 0.1 seconds
        if (Mathf.Abs(_lastTimer - time) < _recordInterval)
        {
            return;
        }

        // The check uses the absolute difference, so a time earlier than the last frame is
        // throttled too; with _lastTimer still at 0, a first call at 0.05 s is skipped.
        _lastTimer = time;

        // Event 0x08 covers all six slots: 3 timestamp bytes, then 15 bytes per slot, 94 bytes in
        // total. Position frames make no SaveAllInfo call.
        _byteArray.Add(0x08);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        for (int i = 0; i < 6; i++)
        {
            // Each component is stored sign-magnitude in 16 bits: the magnitude times 100 fills
            // the low 15 bits and bit 15 marks a negative value, e.g. x = -3.25 gives 325 | 0x8000
            // = 0x8145. Magnitudes of 327.68 or more reach the sign bit.
            int pos_x = (int)(Mathf.Abs(pos[i].x) * 100f);
            int pos_y = (int)(Mathf.Abs(pos[i].y) * 100f);
            int pos_z = (int)(Mathf.Abs(pos[i].z) * 100f);
            
            // Quaternion components lie in [-1, 1], so each is kept to two decimals as 0 to 100
            // plus the sign bit.
            int rot_x = (int)(Mathf.Abs(rot[i].x) * 100f);
            int rot_y = (int)(Mathf.Abs(rot[i].y) * 100f);
            int rot_z = (int)(Mathf.Abs(rot[i].z) * 100f);
            int rot_w = (int)(Mathf.Abs(rot[i].w) * 100f);

            if (pos[i].x < 0)
                pos_x |= 0x8000;
            if (pos[i].y < 0)
                pos_y |= 0x8000;
            if (pos[i].z < 0)
                pos_z |= 0x8000;

            if (rot[i].x < 0)
                rot_x |= 0x8000;
            if (rot[i].y < 0)
                rot_y |= 0x8000;
            if (rot[i].z < 0)
                rot_z |= 0x8000;
            if (rot[i].w < 0)
                rot_w |= 0x8000;

            _byteArray.Add((byte)((pos_x >> 8) & 0xFF));
            _byteArray.Add((byte)((pos_x) & 0xFF));
            _byteArray.Add((byte)((pos_y >> 8) & 0xFF));
            _byteArray.Add((byte)((pos_y) & 0xFF));
            _byteArray.Add((byte)((pos_z >> 8) & 0xFF));
            _byteArray.Add((byte)((pos_z) & 0xFF));

            _byteArray.Add((byte)((rot_x >> 8) & 0xFF));
            _byteArray.Add((byte)((rot_x) & 0xFF));
            _byteArray.Add((byte)((rot_y >> 8) & 0xFF));
            _byteArray.Add((byte)((rot_y) & 0xFF));
            _byteArray.Add((byte)((rot_z >> 8) & 0xFF));
            _byteArray.Add((byte)((rot_z) & 0xFF));
            _byteArray.Add((byte)((rot_w >> 8) & 0xFF));
            _byteArray.Add((byte)((rot_w) & 0xFF));
            
            // Target
            _byteArray.Add((byte)target[i]);
        }
    }

    public static void Critical(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        // Codes 0x09 to 0x0F and 0x12 share one 5-byte layout: code, 3-byte timestamp and one slot
        // index byte.
        _byteArray.Add(0x09);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Reflect(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x0C);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Dodge(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x0A);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Blind(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x0B);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Barrier(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x0D);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Shield(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x0E);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Immune(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x0F);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }

    public static void Move(float time, int index, Vector3 dest)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        // The destination uses the same sign-magnitude encoding as SavePvPPosition, making each
        // record 1 + 3 + 1 + 6 = 11 bytes.
        _byteArray.Add(0x11);
        int timer = (int)(time * 1000f);

        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));
        _byteArray.Add((byte)index);

        int dest_x = (int)(Mathf.Abs(dest.x) * 100f);
        int dest_y = (int)(Mathf.Abs(dest.y) * 100f);
        int dest_z = (int)(Mathf.Abs(dest.z) * 100f);

        if (dest.x < 0f)
            dest_x |= 0x8000;
        if (dest.y < 0f)
            dest_y |= 0x8000;
        if (dest.z < 0f)
            dest_z |= 0x8000;

        _byteArray.Add((byte)((dest_x >> 8) & 0xFF));
        _byteArray.Add((byte)((dest_x) & 0xFF));
        _byteArray.Add((byte)((dest_y >> 8) & 0xFF));
        _byteArray.Add((byte)((dest_y) & 0xFF));
        _byteArray.Add((byte)((dest_z >> 8) & 0xFF));
        _byteArray.Add((byte)((dest_z) & 0xFF));
    }

    public static void Hit(float time, int index)
    {
        if (!_isRecording)
            return;

        LevelManager.instance.SaveAllInfo();

        _byteArray.Add(0x12);
        int timer = (int)(time * 1000f);
        _byteArray.Add((byte)((timer >> 16) & 0xFF));
        _byteArray.Add((byte)((timer >> 8) & 0xFF));
        _byteArray.Add((byte)((timer) & 0xFF));

        _byteArray.Add((byte)index);
    }
}
