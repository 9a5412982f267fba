/*
 * Sets up a driving scene. It spawns the selected car prefab at this object's pose and registers
 * it with GameMgr, SpawnParent and the audio list. It then runs GameMgr.InitPlayer and prepares a
 * police car. Each physics step it runs GameMgr.GameUpdate. Once the player's CurrentSpeed reaches
 * 80, it brings in an inactive police car.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{

    public static GamePlay Instance;

    public SpawnParent spawnParent;

    public Transform CameraFollow3;
    public Vector3 follow;

    public PoliceCar policeCar;
    public Transform roads;
    public Transform[] roadWay;

    private void Start()
    {
        // Instance is only set here in Start, not in Awake.
        Instance = this;
        follow.x = transform.position.x;
        follow.y = transform.position.y + 7;
        follow.z = 8.05f;

        GameMgr.Instance.over = false;
        // The prefab is chosen by the current car's id used as an index into GameContext's prefab
        // list.
        GameObject play = Instantiate(GameContext.gameContext.prefabs[CarManager.Instance.currentCar.id], transform.position, transform.rotation);
        spawnParent.play = play;

        GameMgr.Instance.lineCarControl = play.GetComponent<LineCarControl>();
        GameMgr.Instance.spawnParent = spawnParent;
        SetManager.Instance.audioList.Add(GameMgr.Instance.lineCarControl.lineCarAudio.source);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopBGM();
        }
        GameMgr.Instance.InitPlayer();


        // A police car loaded here is wired to the road and lanes but stays inactive until the
        // speed check below; one already assigned in the scene is activated at once.
        if (policeCar == null)
        {
            GameObject go = Instantiate(ResManager.Instance.LoadPrefab("PoliceCar")) as GameObject;
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            policeCar = go.GetComponent<PoliceCar>();
            policeCar.road = roads;
            policeCar.roadWays = roadWay;
            policeCar.player = GameMgr.Instance.lineCarControl;
            policeCar.gameObject.SetActive(false);
        }
        else
        {

            policeCar.player = GameMgr.Instance.lineCarControl;
            policeCar.gameObject.SetActive(true);
        }

    }

    private void FixedUpdate()
    {
        GameMgr.Instance.GameUpdate();


        // CurrentSpeed is the car's speed times 3.6, so this threshold is on that scale.
        if (GameMgr.Instance.lineCarControl.CurrentSpeed >= 80)
        {
            if (policeCar && !policeCar.gameObject.activeSelf)
            {
                Vector3 pos;
                pos.x = transform.position.x;
                pos.y = transform.position.y;
                // The police car appears 20 units behind the player at this object's x and y,
                // starting at speed 25.
                pos.z = GameMgr.Instance.lineCarControl.transform.position.z - 20;
                policeCar.speed = 25;
                policeCar.gameObject.SetActive(true);
                policeCar.transform.position = pos;
            }
        }
    }


}
