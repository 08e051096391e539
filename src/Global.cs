/*
 * Keeps the current game mode in a static field, plus a lazily created single instance whose
 * isChinese flag picks the UI language.
 */
using UnityEngine;

public class Global {
    private static Global instance;

    public static EGameMode g_curGameMode = EGameMode.eGM_CatchMode;

    [Header("中英文标识 true为中文 false为英文")]
    public bool isChinese;



    public static Global Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Global();
            }
            return instance;
        }
    }
}
