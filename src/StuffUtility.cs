using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers: short money numbers (1.5K, 2.25M, ...), time strings, list picks and object toggles.
/// </summary>
public static class StuffUtility
{
    private static readonly string[] magnitudeSuffixes = { "", "K", "M", "B", "T" };

    /// <summary>
    /// The value divided down to its thousands magnitude with a suffix (K, M, B, T, then aa, ab, ...) and
    /// written with the format; below a thousand the whole number is shown. With roundMagnitude the
    /// trailing zeros are dropped instead (1.50K shows as 1.5K, 2.50 as 2.5).
    /// </summary>
    public static string GetShortNumber(this double value, string format = "F2", bool roundMagnitude = false)
    {
        int thousands = 0;
        while (Math.Abs(value) >= 1000d && !double.IsInfinity(value))
        {
            value /= 1000d;
            thousands++;
        }

        if (thousands == 0 && !roundMagnitude)
        {
            return Math.Floor(value).ToString("F0", CultureInfo.InvariantCulture);
        }
        string number = value.ToString(format, CultureInfo.InvariantCulture);
        if (roundMagnitude && number.Contains("."))
        {
            number = number.TrimEnd('0').TrimEnd('.');
        }
        return number + GetMagnitudeSuffix(thousands);
    }

    public static string GetShortNumber(this float value, string format = "F2", bool roundMagnitude = false)
    {
        return GetShortNumber((double)value, format, roundMagnitude);
    }

    private static string GetMagnitudeSuffix(int thousands)
    {
        if (thousands < magnitudeSuffixes.Length)
        {
            return magnitudeSuffixes[thousands];
        }
        int index = thousands - magnitudeSuffixes.Length;
        return ((char)('a' + index / 26 % 26)).ToString() + (char)('a' + index % 26);
    }

    /// <summary>
    /// Minutes and seconds ("4:05"), or with isShowHours hours too ("1:04:05").
    /// </summary>
    public static string GetTimeString(TimeSpan time, bool isShowHours)
    {
        if (time < TimeSpan.Zero)
        {
            time = TimeSpan.Zero;
        }
        if (isShowHours || time.TotalHours >= 1)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
        return string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
    }

    /// <summary>
    /// Hours and minutes, e.g. 5400 seconds gives "1:30".
    /// </summary>
    public static string ToHHMM(this TimeSpan time)
    {
        return string.Format("{0}:{1:00}", (int)time.TotalHours, time.Minutes);
    }

    public static Vector3 ToVector3(this Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }

    public static void SetObjectActive(this GameObject gameObject, bool isActive)
    {
        if (gameObject != null && gameObject.activeSelf != isActive)
        {
            gameObject.SetActive(isActive);
        }
    }

    public static void Clear(StringBuilder stringBuilder)
    {
        stringBuilder.Length = 0;
    }

    /// <summary>
    /// A random element, or the default (null, 0) for an empty list.
    /// </summary>
    public static T RandomObject<T>(this IList<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// The first element, or the default for an empty list.
    /// </summary>
    public static T FirstObject<T>(this IList<T> list)
    {
        return list != null && list.Count > 0 ? list[0] : default(T);
    }

    /// <summary>
    /// The head of the list, which must not be empty.
    /// </summary>
    public static T Peek<T>(this IList<T> list)
    {
        return list[0];
    }
}
