/*
 * Recycles road segments in a cycle. Each SetNextRoad call shifts the current segment along z by
 * distance, forward or backward depending on b, and then advances the index, wrapping to 0. With
 * more than four segments it first reactivates all of them, then hides the one being moved and the
 * one before it.
 */
using UnityEngine;

/// <summary>
/// 重置公路位置
/// </summary>
public class RoadSetting : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one awakened wins.
    /// </summary>
    public static RoadSetting Instance;

    /// <summary>
    /// 公路父节点
    /// </summary>
    public GameObject[] roads;

    /// <summary>
    /// 4个车道坐标
    /// </summary>
    public float[] roadWay;
    
    private int currentRoad = 0;
    private float temp;
    /// <summary>
    /// 公路父节点阔度
    /// </summary>
    public float distance = 0;

    private GameObject map1, map2;

    private Vector3 v;
    public bool b = false;

    void Awake() {
        Instance = this;
        v = Vector3.zero;
    }

    public void SetNextRoad(){
        Debug.Log("====> RoadSetting.SetNextRoad");
        if (roads.Length > 4) {
            for (int i=0;i<roads.Length;i++){
                roads[i].gameObject.SetActive(true);
            }
            roads[currentRoad].gameObject.SetActive(false);
            if (currentRoad - 1 < 0) {
                roads[roads.Length - 1].gameObject.SetActive(false);
            }
            else {
                roads[currentRoad - 1].gameObject.SetActive(false);
            }
        }
        if (b) {
            v.z = roads[currentRoad].transform.localPosition.z - distance;
        }
        else {
            v.z = roads[currentRoad].transform.localPosition.z + distance;
        }
        // Only v.z is ever written, so the moved segment always lands at local x = 0 and y = 0.
        roads[currentRoad].transform.localPosition = v;
        currentRoad++;
        if (currentRoad > roads.Length - 1)
            currentRoad = 0;
    }

}
