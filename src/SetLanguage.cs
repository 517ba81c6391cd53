/*
 * Holds the overseas-build flag; Awake makes the newest instance the shared Instance.
 */
using UnityEngine;

public class SetLanguage : MonoBehaviour
{
    public static SetLanguage Instance;

    /// <summary>
    /// 海外版（英文字符表）为 true
    /// </summary>
    public bool Language;

    void Awake()
    {
        Instance = this;
    }
}
