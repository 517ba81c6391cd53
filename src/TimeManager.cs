/*
 * A shared instance holds the current game's name and start time, plus a per-game daily flag saved
 * in PlayerPrefs.
 */
using System;
using UnityEngine;

public class TimeManager
{
    private static TimeManager _instance;
    public static TimeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimeManager();
            }
            return _instance;
        }
    }

    //本次游戏开始时间
    public DateTime StartTime;
    //当前游戏名
    public string GameName;

    public void PlayTime()
    {
        StartTime = DateTime.Now;
    }

    public void SetName(string name)
    {
        GameName = name;
    }

    //今天是否已经玩过这个游戏，并记下今天
    public bool GetSameDay(string name)
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // Reads, then always overwrites, Day_ plus the name with today's date: the first call on a
        // day gives false, and later calls that day give true.
        bool same = PlayerPrefs.GetString("Day_" + name, "") == today;
        PlayerPrefs.SetString("Day_" + name, today);
        return same;
    }
}
