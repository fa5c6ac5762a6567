/*
 * SendTimer limits how often something can be sent by a cooldown in seconds, measured against
 * Unity's realtime clock. sChatServerInfo is a plain record of a chat server's address, port and
 * channel range.
 */
using UnityEngine;

public class SendTimer
{

    private TimerData _timer;
    private int _coolTime;

    //쿨타임을 설정한다.
    public SendTimer(int cooltime)
    {
        _coolTime = cooltime;
    }

    public bool IsSendable()
    {
        // A zero remainTime counts as no running timer, so sending is allowed at once.
        if (_timer.remainTime == 0) return true;

        // After StartTime this is 1 + (now − (start + 1)) = now − start; 31 seconds after start
        // with a 30 second cooldown gives 31 > 30, so sending is allowed.
        float elapsed = _timer.remainTime + (Time.realtimeSinceStartup - _timer.timeStamp);

        return elapsed > _coolTime;
    }

    public void Setup(long now, long send_dt)
    {
        // 타이머 값을 설정한다.
        _timer.Setup(send_dt, now);
    }

    public int GetRemainTime()
    {
        float elapsed = _timer.remainTime + (Time.realtimeSinceStartup - _timer.timeStamp);
        // With 12.7 seconds elapsed and a 30 second cooldown this returns 30 − 12 = 18; it turns
        // negative once the cooldown has passed.
        return _coolTime - (int)elapsed;
    }

    public void StartTime()
    {
        // A remainTime of 1 marks the timer as running, and adding 1 to the timestamp cancels it
        // out so elapsed time starts at zero.
        _timer.remainTime = 1;
        _timer.timeStamp = 1 + Time.realtimeSinceStartup;
    }
}



public struct sChatServerInfo
{
    public int type;
    public int min_channel;
    public int max_channel;
    public string server_ip;
    public int server_port;

    public sChatServerInfo(int type, int min_channel, int max_channel, string server_ip, int server_port)
    {
        this.type = type;
        this.min_channel = min_channel;
        this.max_channel = max_channel;
        this.server_ip = server_ip;
        this.server_port = server_port;
    }
}
