using UnityEngine;

/// <summary>
/// Fixed game numbers. maxspeed, brake, fuel and acc are the costs of upgrade levels 1, 2 and 3.
/// The car arrays hold each car's base data by car id (six cars at most): top speed in km/h, brake
/// and acceleration in m/s per second, fuel in seconds of boost. Each upgrade level adds its step,
/// so the last car reaches 200 km/h, the end of the speed bar, at level 3.
/// </summary>
public class GameData
{
    public static int[] maxspeed = { 500, 1000, 2000 };
    public static int[] brake = { 300, 600, 1200 };
    public static int[] fuel = { 300, 600, 1200 };
    public static int[] acc = { 400, 800, 1600 };

    public static int[] carPrice = { 0, 2000, 4000, 6000, 8000, 10000 };
    public static float[] carMaxSpeed = { 120, 130, 140, 150, 160, 170 };
    public static float[] carBrake = { 10, 11, 12, 13, 14, 15 };
    public static float[] carFuel = { 4, 4, 5, 5, 6, 6 };
    public static float[] carAcc = { 3, 4, 4, 5, 5, 6 };

    public static float maxSpeedStep = 10;
    public static float brakeStep = 1;
    public static float fuelStep = 1;
    public static float accStep = 1;

    public static int mapPrice = 2000;
}
