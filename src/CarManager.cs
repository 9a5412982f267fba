using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The garage's cars, one per car prefab, and the one chosen for the race.
/// </summary>
public class CarManager
{
    public static CarManager Instance;

    public List<Car> cars = new List<Car>();

    public Car currentCar;

    /// <summary>
    /// Paint colour being previewed; it becomes the car's colour only through ApplyColor.
    /// </summary>
    public Color currentColor;

    public CarManager(int count)
    {
        Instance = this;
        for (int i = 0; i < count; i++)
        {
            // The car is named after its prefab, which is also the key of its saved colour.
            string name = GameContext.gameContext != null ? GameContext.gameContext.prefabs[i].name : "Car" + i;
            cars.Add(new Car(i, name));
        }
        currentCar = cars[0];
        currentColor = currentCar.color;
    }

    /// <summary>
    /// Moves currentCar to the next car, wrapping from the last to the first, and returns it.
    /// </summary>
    public Car GetNextCar()
    {
        currentCar = cars[(currentCar.id + 1) % cars.Count];
        return currentCar;
    }

    public Car GetPreCar()
    {
        currentCar = cars[(currentCar.id + cars.Count - 1) % cars.Count];
        return currentCar;
    }
}
