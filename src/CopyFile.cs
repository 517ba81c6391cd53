/*
 * Decides which mini-game asset bundles still need downloading and exposes that list, and
 * broadcasts an 'UpdateSchedule' event once per second while enabled. The inspector flags mark
 * games already present locally. Awake turns those flags into indices into the parallel tables
 * UrlPath, PathF and PathF1. Then, only if the shared list has not been built yet, it creates one
 * SaveDownload targeting the persistent data folder for each remaining non-empty entry. Inspect is
 * set to 0 for every locally present index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class CopyFile : MonoBehaviour
{


    [Header("本地已有资源----守护球球")]
    public bool SaveBall;
    [Header("球球掉落")]
    public bool FallBall;
    [Header("砰砰打方块")]
    public bool HitBall;
    [Header("一球入洞")]
    public bool HoleBall;
    [Header("钢琴方块")]
    public bool PianoGame;
    [Header("球球闯迷宫")]
    public bool Qqcmg;
    [Header("滚雪球大作战")]
    public bool RollBall;
    /// <summary>
    /// Holds indices rather than names: each flag maps to its slot in the parallel arrays, so
    /// HitBall adds 4 and RollBall adds 3.
    /// </summary>
    private List<int> LocalPath = new List<int>();
    /// <summary>
    /// Uses the same index positions as UrlPath, PathF and PathF1, so all four arrays must keep the
    /// same length and order.
    /// </summary>
    public static int[] Inspect = { 1, 1, 0, 1, 1, 0, 1, 1, 1 };
    public static string[] UrlPath =
    {
        "http://cdn.gamehost.example/Unity/hj/v1/saveball.unity3d","http://cdn.gamehost.example/Unity/hj/v1/fallball.unity3d"
        ,"","http://cdn.gamehost.example/Unity/hj/v1/rollball.unity3d","http://cdn.gamehost.example/Unity/hj/v1/hitball.unity3d","","http://cdn.gamehost.example/Unity/hj/v1/pianogame.unity3d"
        ,"http://cdn.gamehost.example/Unity/hj/v1/holeball.unity3d", "http://cdn.gamehost.example/Unity/hj/v1/qqcmg.unity3d"
    };
    public static string[] PathF =
    {
        "/Android/SaveBallBundle/saveball.unity3d","/Android/FallBallBundle/fallball.unity3d",
        "","/Android/RollBallBundle/rollball.unity3d","/Android/HitBallBundle/hitball.unity3d",
        "","/Android/PianoGameBundle/pianogame.unity3d","/Android/HoleBallBundle/holeball.unity3d",
        "/Android/QQCMGBundle/qqcmg.unity3d"
    };
    public static string[] PathF1 =
    {
        "/saveball.unity3d","/fallball.unity3d",
        "","/rollball.unity3d","/hitball.unity3d",
        "","/pianogame.unity3d","/holeball.unity3d",
        "/qqcmg.unity3d"
    };
    private string MainPath;
    /// <summary>
    /// Static, so the list survives scene reloads. Awake builds it only while it is still null,
    /// which means the flags of later instances are not used for it.
    /// </summary>
    private static List<SaveDownload> saveDownLoad;

    private static CopyFile _ins = null;

    public static CopyFile Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new CopyFile();
            }
            return _ins;
        }
    }

    void Awake()
    {
        // Always points the static reference at the newest instance, even when the download list
        // was kept from an earlier one.
        _ins = this;
        if (SaveBall)
        {
            LocalPath.Add(0);
        }
        if (FallBall)
        {
            LocalPath.Add(1);
        }
        if (HitBall)
        {
            LocalPath.Add(4);
        }
        if (HoleBall)
        {
            LocalPath.Add(7);
        }
        if (PianoGame)
        {
            LocalPath.Add(6);
        }
        if (Qqcmg)
        {
            LocalPath.Add(8);
        }
        if (RollBall)
        {
            LocalPath.Add(3);
        }
        if (saveDownLoad == null)
        {
            AllPathState();
        }
    }
    void OnEnable()
    {
        // Starts after 1 second and repeats every second. OnDisable cancels it, so the event stops
        // while the component is disabled.
        InvokeRepeating("UpdateSchedule", 1, 1);
    }
    void OnDisable()
    {
        CancelInvoke("UpdateSchedule");
    }

    void UpdateSchedule()
    {
        EventManager.GetInstance.DispatchEvent("UpdateSchedule", null);
    }

    void Update()
    {
    }

    private void MoveFile(string sourcePath, string destPath)
    {
        Debug.Log("文件所在路径：" + sourcePath);
        // Keeps only the source file's name and forces a .unity3d extension, so '/a/saveball.tmp'
        // moved to 'd' becomes 'd/saveball.unity3d'. File.Move throws if that target already
        // exists.
        string destFile = destPath + "/" + Path.GetFileNameWithoutExtension(sourcePath) + ".unity3d";
        Debug.Log("目标路劲：" + destFile);
        File.Move(sourcePath, destFile);
    }
    /// <summary>
    /// 检查需要下载的文件路径
    /// </summary>
    private void AllPathState()
    {
        saveDownLoad = new List<SaveDownload>();
        MainPath = Application.persistentDataPath;
        Debug.Log("文件保存路径" + MainPath);
        // Example: with only SaveBall set, index 0 is marked present, indices 2 and 5 are skipped
        // as empty, and the other six indices each get a SaveDownload.
        for (int i = 0; i < PathF.Length; i++)
        {
            if (PathF[i] != "")
            {
                if (LocalPath.IndexOf(i) != -1)//有本地文件
                {
                    Debug.Log("当前：" + i + "有本地资源");
                    Inspect[i] = 0;
                }
                else
                {
                    Debug.Log("开始下载文件<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    saveDownLoad.Add(new SaveDownload(UrlPath[i], MainPath));
                }
            }
        }

    }
    public List<SaveDownload> GetDownPath()
    {
        // Returns the shared static list itself rather than a copy, so every caller sees the same
        // entries.
        return saveDownLoad;
    }
}
