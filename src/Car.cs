using UnityEngine;

/// <summary>
/// One car of the garage, id = index of its prefab in GameContext.prefabs. The lock and the
/// upgrade levels are kept in PlayerPrefs under "Car" + id + the property name; the paint is the
/// colour CarsViewPresenter.ApplyColor saved under the car's name.
/// </summary>
public class Car
{
    public int id;
    public string name;
    public int price;
    /// <summary>
    /// Set for a locked car lent for one race after a rewarded video; cleared at game over.
    /// </summary>
    public bool isTry;
    public Color color;

    public Car(int id, string name)
    {
        this.id = id;
        this.name = name;
        price = GameData.carPrice[id];
        color = PreviewLabs.PlayerPrefs.GetColor(name, Color.white);
    }

    /// <summary>
    /// Only the first car is unlocked from the start.
    /// </summary>
    public bool Locked
    {
        get { return PlayerPrefs.GetInt("Car" + id + "Locked", id == 0 ? 0 : 1) == 1; }
        set { PlayerPrefs.SetInt("Car" + id + "Locked", value ? 1 : 0); }
    }

    /// <summary>
    /// Upgrade levels, 0 to 3.
    /// </summary>
    public int SpeedLevel
    {
        get { return PlayerPrefs.GetInt("Car" + id + "SpeedLevel", 0); }
        set { PlayerPrefs.SetInt("Car" + id + "SpeedLevel", value); }
    }

    public int BrakeLevel
    {
        get { return PlayerPrefs.GetInt("Car" + id + "BrakeLevel", 0); }
        set { PlayerPrefs.SetInt("Car" + id + "BrakeLevel", value); }
    }

    public int FuelLevel
    {
        get { return PlayerPrefs.GetInt("Car" + id + "FuelLevel", 0); }
        set { PlayerPrefs.SetInt("Car" + id + "FuelLevel", value); }
    }

    public int AccLevel
    {
        get { return PlayerPrefs.GetInt("Car" + id + "AccLevel", 0); }
        set { PlayerPrefs.SetInt("Car" + id + "AccLevel", value); }
    }

    /// <summary>
    /// Top speed in km/h.
    /// </summary>
    public float MaxSpeed
    {
        get { return GameData.carMaxSpeed[id] + SpeedLevel * GameData.maxSpeedStep; }
    }

    public float Brake
    {
        get { return GameData.carBrake[id] + BrakeLevel * GameData.brakeStep; }
    }

    /// <summary>
    /// Seconds of boost in a full tank.
    /// </summary>
    public float Fuel
    {
        get { return GameData.carFuel[id] + FuelLevel * GameData.fuelStep; }
    }

    public float Acc
    {
        get { return GameData.carAcc[id] + AccLevel * GameData.accStep; }
    }

    /// <summary>
    /// Cost of the next level, 0 once level 3 is reached.
    /// </summary>
    public int NextSpeedCoins
    {
        get { return SpeedLevel < 3 ? GameData.maxspeed[SpeedLevel] : 0; }
    }

    public int NextBrakeCoins
    {
        get { return BrakeLevel < 3 ? GameData.brake[BrakeLevel] : 0; }
    }

    public int NextFuelCoins
    {
        get { return FuelLevel < 3 ? GameData.fuel[FuelLevel] : 0; }
    }

    public int NextAccCoins
    {
        get { return AccLevel < 3 ? GameData.acc[AccLevel] : 0; }
    }
}
