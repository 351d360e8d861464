/*
 * Maps dead-zone colliders to their side, so a ball collision can become a score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ZoneType
{
    Left,
    Right
}

[Serializable]
public class ZoneInfo
{
    public ZoneType ZonePosition;
}

public static class ZoneVault
{
    private static readonly Dictionary<Collider2D, ZoneInfo> _zones = new();

    public static void RegisterZone(Collider2D collider, ZoneInfo zoneInfo)
    {
        // A second registration of the same collider keeps the first info.
        if (_zones.ContainsKey(collider))
        {
            return;
        }

        _zones.Add(collider, zoneInfo);
    }

    public static void GetZone(Collider2D collider, Action<ZoneInfo> result)
    {
        // For an unknown collider the callback is never called.
        if (!_zones.ContainsKey(collider))
        {
            return;
        }

        result(_zones[collider]);
    }
}
