using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of traffic cars. A hidden car goes back to the pool and is handed out again before a new
/// one is made from a random prefab.
/// </summary>
public class PoolW : MonoBehaviour
{
    public static PoolW Instance;

    public GameObject[] prefabs;

    /// <summary>
    /// Cars on the road.
    /// </summary>
    public List<CarAI> caraiActive = new List<CarAI>();

    private List<CarAI> caraiFree = new List<CarAI>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Fills the pool with as many hidden cars as may drive at once.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < GameMgr.Instance.aiNum; i++)
        {
            CarAI car = NewAICar();
            car.gameObject.SetActive(false);
            caraiFree.Add(car);
        }
    }

    public CarAI GetAICar()
    {
        CarAI car;
        if (caraiFree.Count > 0)
        {
            car = caraiFree[caraiFree.Count - 1];
            caraiFree.RemoveAt(caraiFree.Count - 1);
        }
        else
        {
            car = NewAICar();
        }
        car.gameObject.SetActive(true);
        caraiActive.Add(car);
        return car;
    }

    /// <summary>
    /// A car hidden twice goes back to the pool only once.
    /// </summary>
    public void HideAICar(GameObject go)
    {
        go.SetActive(false);
        CarAI car = go.GetComponent<CarAI>();
        if (caraiActive.Remove(car))
        {
            caraiFree.Add(car);
        }
    }

    private CarAI NewAICar()
    {
        GameObject go = Instantiate(prefabs[Random.Range(0, prefabs.Length)]);
        return go.GetComponent<CarAI>();
    }
}
