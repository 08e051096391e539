/*
 * Static helpers for timestamp strings parsed with Convert.ToDateTime, which throws on text it
 * cannot read.
 */
using System;
using UnityEngine;

public class Util
{
    public static Util instance;

    void Awake()
    {
        instance = this;

    }

    /// <summary>
    /// An empty oldTime returns 1000 without parsing. Otherwise the result is the absolute gap in
    /// whole minutes, so argument order does not matter and seconds are dropped; for example, 2
    /// days 3 hours 5 minutes gives 2×1440 + 3×60 + 5 = 3065.
    /// </summary>
    public static int returnDeltaTime(string oldTime, string newTime)
    {

        if (oldTime == "")            // new day
        {
            return 1000;
        }

        System.DateTime oldDateTime= Convert.ToDateTime(oldTime);
        System.DateTime newDateTime = Convert.ToDateTime(newTime);
        Debug.Log(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        System.TimeSpan st1 = new TimeSpan(oldDateTime.Ticks);
        System.TimeSpan st2 = new TimeSpan(newDateTime.Ticks);
        // Returns the time difference of two times stamp
        System.TimeSpan res = st1.Subtract(st2).Duration();

        Debug.Log(oldTime);
        Debug.Log(newTime);
        Debug.Log("resume  List  "+ res.Days+"   "+res.Hours +"  "+res.Minutes);

        return res.Days * 24 * 60 + res.Hours * 60 + res.Minutes;
    }

    public static bool returnIsSameday(string oldTime, string newTime)
    {
        if (oldTime == "" || newTime == "")
        {
            Debug.LogError("time error...");
            return false;
        }
        System.DateTime oldDateTime = Convert.ToDateTime(oldTime);
        System.DateTime newDateTime = Convert.ToDateTime(newTime);

        // Only year, month and day are compared, so 23:59 and 00:01 of the next day give false.
        if ( (newDateTime.Day - oldDateTime.Day == 0) && (newDateTime.Month - oldDateTime.Month == 0) && (newDateTime.Year - oldDateTime.Year == 0))
        {
            return true;
        }
        return false;
    }

    // + 8 hours
    public static string ReturnNowData()
    {
        return System.DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss");
    }
}
