/*
 * Shared game settings kept as statics: tile angles, medal colors and point values, powerup
 * durations and distances, distance thresholds, floor heights, a time step multiplier, device
 * flags and the game-over ad placement, plus a Unix time helper. Only the const tile values are
 * fixed; any other field can be changed at runtime by any code.
 */
using UnityEngine;

using System;

public static class GameValues
{
    public enum GameOverAdsPlacement
    {
        Never,
        Before,
        After
    };

    /// <summary>
    /// Four tile values spaced 90 apart, counting from bottom through right and top to left.
    /// </summary>
    public const int tileBottom = 0;
    public const int tileRight = 90;
    public const int tileTop = 180;
    public const int tileLeft = 270;
    public static Color bronze = new Color(0.7f, 0.4f, 0.2f);
    public static Color silver = new Color(0.9f, 0.9f, 1f);
    public static Color gold = new Color(1, 0.8f, 0f);
    public static int BRONZE_VALUE = 1;
    public static int SILVER_VALUE = 2;
    public static int GOLD_VALUE = 3;
    public static int BONUS_RING_COUNT = 15;
    public static float VACUUM_DURATION = 10;
    public static float TRICYCLE_DURATION = 15;
    public static float SHADOW_DURATION = 10;
    public static float PELICAN_DISTANCE = 150;
    public static int INITIAL_DIST_TO_DOUBLE = 1000;
    public static int INITIAL_DIST_TO_TRIPLE = 1500;
    public static int MIN_DIST_TO_DOUBLE = 1000;
    public static float roofFloor = 4.9f;
    public static float roadYardFloor = 0;
    public static float timeStepMultiplier = 1;
    public static string isHackedDeviceKey = "SXk223";
    public static bool isHackedDevice = false;
    public static GameOverAdsPlacement adsPlacement = GameOverAdsPlacement.Never;

    /// <summary>
    /// Seconds since 1970-01-01, returned as a double.
    /// </summary>
    public static double CurrentUnixTime()
    {
        // Subtraction ignores DateTime.Kind, so this counts from midnight 1970 against UTC now; a
        // moment exactly one day later gives 86400.0.
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        return (System.DateTime.UtcNow - epochStart).TotalSeconds;
    }
}
