/*
 * Exposes RelativeTime and SecondsAfter as extensions on both TimeSpan and nullable TimeSpan. Each
 * overload forwards its arguments unchanged to DateTimeExtend, so callers can use either form of
 * value.
 */
using System;

using DallaVo.Data;

namespace PowerScript.Bridge;

public static class TimeSpanExtensions
{
    public static TimeSpan? RelativeTime(this TimeSpan time, int? n) => DateTimeExtend.RelativeTime(time, n);

    public static TimeSpan? RelativeTime(this TimeSpan? time, int? n) => DateTimeExtend.RelativeTime(time, n);

    public static int? SecondsAfter(this TimeSpan time1, TimeSpan? time2) => DateTimeExtend.SecondsAfter(time1, time2);

    public static int? SecondsAfter(this TimeSpan? time1, TimeSpan? time2) => DateTimeExtend.SecondsAfter(time1, time2);
}
