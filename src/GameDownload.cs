/*
 * Holds three public string constants; nothing in it runs.
 */
using UnityEngine;

public class GameDownload
{
    public const string game1 = "com.city.real.drift.racing.driving.iracing";

    public const string game2 = "com.real.drift.racing.rdr";

    public const string game3 = "com.city.drift.race.cdr";

}
