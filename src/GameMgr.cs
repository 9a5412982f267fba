/*
 * Holds the state of one run and advances it each frame through GameUpdate. That state includes
 * speed, fuel, score, coins, distance and the countdown. GameUpdate reads the car's speed, drains
 * or refills fuel, keeps the spawn point 100 units ahead, computes distance, ticks the clock on
 * Timer maps and eases the camera toward the chosen view. InitPlayer must run before GameUpdate,
 * because it copies the current car's stats and builds the four camera parents. A run ends through
 * CarCollisionOver or CarTimeOver, which save the map's best score, add coins and pass a callback
 * to GameManager.GameOver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMgr
{
    /// <summary>
    /// Set by the constructor, so the last GameMgr built is the shared one; GameContext builds one
    /// only while this is null.
    /// </summary>
    public static GameMgr Instance;

    public bool menuBack = true;

    public string garageName = "Garage";

    public SpawnParent spawnParent;

    public bool start;

    public bool police;

    public float aiSpeed = 8f;

    public int aiNum = 10;

    public float currentSpeed;

    public int score;

    public float distance;

    public int miss;

    /// <summary>
    /// Total seconds spent at 80 or more during the run, never reset by slowing down.
    /// </summary>
    public float highSpeedAll;

    /// <summary>
    /// Length of the current unbroken stretch at 80 or more; HighSpeedOnce zeroes it when speed
    /// drops.
    /// </summary>
    private float highSpeedOnce;

    public int gear;

    public int coins;

    /// <summary>
    /// Seconds left on Timer maps; UpdateTime counts it down and calls CarTimeOver at zero.
    /// </summary>
    public int time = 60;

    public LineCarControl lineCarControl;

    public GameObject triggerScoreCar;

    public Transform tran;

    public List<Transform> cameraParent;

    public int currentCameraParentIndex;

    private Vector3 follow3;

    private Vector3 spawnParentTemp;

    /// <summary>
    /// While true, GameUpdate drains fuel one unit per second; while false it refills at 0.1 per
    /// second up to the car's capacity.
    /// </summary>
    public bool useFull;

    public float startPlayTime;

    public bool over;

    public bool isShowSign;

    /// <summary>
    /// Fraction of a second carried between frames by UpdateTime.
    /// </summary>
    private float timer = 1f;

    /// <summary>
    /// While true, UpdateTime counts time up at five seconds per real second instead of down.
    /// </summary>
    public bool addTime;

    private float timerFull;

    public GameMgr()
    {
        Instance = this;
    }

    public GameState GameState { get; set; }

    public void LoadMaps()
    {

    }

    /// <summary>
    /// Needs lineCarControl, spawnParent, a current car and map, SetManager, GamePlay and the view
    /// presenters to be in place.
    /// </summary>
    public void InitPlayer()
    {
        menuBack = false;
        start = false;
        useFull = false;
        // A run started from the garage or restarted from pause starts its counters afresh too.
        time = 60;
        timer = 1f;
        score = 0;
        coins = 0;
        miss = 0;
        distance = 0f;
        highSpeedAll = 0f;
        highSpeedOnce = 0f;
        // The controller gets the selected car's stats; CarFull later changes
        // lineCarControl.MaxSpeed, and GameUpdate uses currentCar.Fuel as the refill cap.
        lineCarControl.MaxSpeed = CarManager.Instance.currentCar.MaxSpeed;
        lineCarControl.Brake = CarManager.Instance.currentCar.Brake;
        lineCarControl.Acc = CarManager.Instance.currentCar.Acc;
        lineCarControl.Fuel = CarManager.Instance.currentCar.Fuel;
        // The mirror list is rebuilt to hold only this car's back camera before the saved mirror
        // setting is applied again.
        SetManager.Instance.mirrorList.Clear();
        SetManager.Instance.mirrorList.Add(lineCarControl.backCamera);
        SetManager.Instance.SetUseMirrors(SetManager.Instance.UseMirrors);
        // The order of this list fixes the view indexes 0 to 3 used by SetCarBodyRotate,
        // SetCameraParent and SetManager.CameraType.
        cameraParent = new List<Transform>();
        cameraParent.Add(lineCarControl.cameraFollow1);
        cameraParent.Add(lineCarControl.cameraFollow2);
        cameraParent.Add(GamePlay.Instance.CameraFollow3);
        cameraParent.Add(lineCarControl.cameraFollow3);
        // CameraType must be between 0 and 3, or the indexing below throws.
        currentCameraParentIndex = SetManager.Instance.CameraType;
        tran = cameraParent[currentCameraParentIndex];
        SetCarBodyRotate(currentCameraParentIndex);
        follow3 = GamePlay.Instance.follow;
        GameViewPresenter.Instance.UpdateFull(lineCarControl.Fuel);
        PauseViewPresenter.Instance.SetDefController();
        GameInfoViewPresenter.Instance.ShowTimeOrDisantce(MapManager.Instance.currentMap.type == Map.Type.Timer);
        lineCarControl.rigi.isKinematic = false;
        lineCarControl.collider.isTrigger = false;
        lineCarControl.useFull = false;
        InputSystem.inputSystem.lineCarControl = lineCarControl;
        // Only x and y are kept from here; GameUpdate rewrites z every frame.
        spawnParentTemp.x = lineCarControl.transform.position.x;
        spawnParentTemp.y = lineCarControl.transform.position.y;
        spawnParentTemp.z = lineCarControl.transform.position.z;
    }

    public void GameUpdate()
    {
        currentSpeed = lineCarControl.CurrentSpeed;
        // Uses the same 80 threshold as HighSpeedOnce.
        if (currentSpeed >= 80f)
        {
            highSpeedAll += Time.deltaTime;
        }
        HighSpeedOnce();
        triggerScoreCar.transform.position = lineCarControl.transform.position;
        if (useFull)
        {
            // Fuel drains only while positive.
            if (lineCarControl.Fuel > 0f)
            {
                lineCarControl.Fuel -= Time.deltaTime;
                GameViewPresenter.Instance.UpdateFull(lineCarControl.Fuel);
            }
        }
        else
        {
            // For example, from 0 fuel, ten seconds of refill give 1.0, clamped to the car's Fuel.
            lineCarControl.Fuel += Time.deltaTime * 0.1f;
            if (lineCarControl.Fuel > CarManager.Instance.currentCar.Fuel)
            {
                lineCarControl.Fuel = CarManager.Instance.currentCar.Fuel;
            }
            GameViewPresenter.Instance.UpdateFull(lineCarControl.Fuel);
        }
        UpdateCurrentSpeed();
        // follow3 keeps the x and y it had from GamePlay.follow at InitPlayer; only z trails the
        // car.
        follow3.z = lineCarControl.transform.position.z - GamePlay.Instance.follow.z;
        GamePlay.Instance.CameraFollow3.position = follow3;
        spawnParentTemp.z = lineCarControl.transform.position.z + 100f;
        spawnParent.transform.position = spawnParentTemp;
        // The spawn point moves every frame, but cars are spawned only once start is true.
        if (start)
        {
            spawnParent.SpawnCar();
        }
        // This is the z gap from the GamePlay origin scaled down; a gap of 2500 gives 2.5.
        distance = lineCarControl.transform.position.z - GamePlay.Instance.transform.position.z;
        distance *= 0.001f;
        UpdateDistance();
        ChangeCameraPosition();
    }

    /// <summary>
    /// Reloads the active scene and clears the run counters; miss is not cleared here, unlike in
    /// InitPlayer.
    /// </summary>
    public void StartGame()
    {
        startPlayTime = Time.time;
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        PauseViewPresenter.Instance.SetDefController();
        lineCarControl.rigi.isKinematic = false;
        lineCarControl.collider.isTrigger = false;
        time = 60;
        timer = 1f;
        score = 0;
        coins = 0;
        distance = 0f;
        highSpeedAll = 0f;
        highSpeedOnce = 0f;
        over = false;
    }

    public void GameOver()
    {
    }

    public void UpdateScore()
    {
        GameInfoViewPresenter.Instance.UpdateScore(score);
    }

    public void UpdateCurrentSpeed()
    {
        GameInfoViewPresenter.Instance.UpdateCurrentSpeed(currentSpeed);
        GameInfoViewPresenter.Instance.UpdateGear(lineCarControl.m_GearNum);
    }

    public void UpdateDistance()
    {
        GameInfoViewPresenter.Instance.UpdateDistance(distance);
        // The clock ticks only on Timer maps, because UpdateTime is reached only through this
        // call.
        if (MapManager.Instance.currentMap.type == Map.Type.Timer)
        {
            UpdateTime();
        }
    }

    /// <summary>
    /// Counting down from timer 1, about one second of frames takes time from 60 to 59 and resets
    /// timer to 1. Any overshoot is dropped on that path. When adding, timer grows five times
    /// faster and keeps its remainder, so 0.2 s adds one second.
    /// </summary>
    public void UpdateTime()
    {
        if (!addTime)
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                time--;
                timer = 1f;
                GameInfoViewPresenter.Instance.UpdateTime(time);
                if (time <= 0)
                {
                    CarTimeOver();
                }
            }
            return;
        }
        timer += Time.deltaTime * 5f;
        if (timer >= 1f)
        {
            time++;
            timer -= 1f;
            GameInfoViewPresenter.Instance.UpdateTime(time);
        }
    }

    /// <summary>
    /// The map type picks which best score (Score0, Score1 or Score2) to raise. Coins are capped at
    /// 2 before being paid, so 5 collected pays 2. The hit AI car is then returned to PoolW, and
    /// the over panel is shown through the GameOver callback.
    /// </summary>
    public void CarCollisionOver(GameObject obj)
    {
        switch (MapManager.Instance.currentMap.type)
        {
            case Map.Type.One:
                if (score > PlayerManager.Instance.player.Score0)
                {
                    PlayerManager.Instance.player.Score0 = score;
                }
                if (coins >= 2)
                {
                    coins = 2;
                }
                PlayerManager.Instance.AddCoins(coins);
                OverViewPresenter.Instance.UpdateOverInfo(score, coins, PlayerManager.Instance.player.Score0, distance, miss, highSpeedAll);
                break;
            case Map.Type.Two:
                if (score > PlayerManager.Instance.player.Score1)
                {
                    PlayerManager.Instance.player.Score1 = score;
                }
                if (coins >= 2)
                {
                    coins = 2;
                }
                PlayerManager.Instance.AddCoins(coins);
                OverViewPresenter.Instance.UpdateOverInfo(score, coins, PlayerManager.Instance.player.Score1, distance, miss, highSpeedAll);
                break;
            case Map.Type.Timer:
                if (score > PlayerManager.Instance.player.Score2)
                {
                    PlayerManager.Instance.player.Score2 = score;
                }
                if (coins >= 2)
                {
                    coins = 2;
                }
                PlayerManager.Instance.AddCoins(coins);
                OverViewPresenter.Instance.UpdateOverInfo(score, coins, PlayerManager.Instance.player.Score2, distance, miss, highSpeedAll);
                break;
        }
        PoolW.Instance.HideAICar(obj);
        GameManager.GameOver(ShowOverDelay);
    }

    public void ShowOverDelay()
    {
        OverViewPresenter.Instance.ShowPanel();
    }

    /// <summary>
    /// Updates Score2 like the Timer case above, but pays the coins uncapped and passes
    /// OverViewPresenter.Show as the callback.
    /// </summary>
    private void CarTimeOver()
    {
        if (score > PlayerManager.Instance.player.Score2)
        {
            PlayerManager.Instance.player.Score2 = score;
        }
        PlayerManager.Instance.AddCoins(coins);
        OverViewPresenter.Instance.UpdateOverInfo(score, coins, PlayerManager.Instance.player.Score2, distance, miss, highSpeedAll);
        GameManager.GameOver(OverViewPresenter.Instance.Show);
    }

    /// <summary>
    /// Sets the controller's useFull, not GameMgr.useFull, which GameUpdate reads for draining.
    /// </summary>
    public void CarFull(bool b)
    {
        lineCarControl.useFull = b;
        if (b)
        {
            // Turning the boost on with fuel left adds 20 to MaxSpeed; with no fuel, the flag is
            // reset to false and nothing else changes.
            if (lineCarControl.Fuel > 0f)
            {
                lineCarControl.fullAudioSource.Play();
                lineCarControl.MaxSpeed += 20f;
                lineCarControl.flame.SetActive(true);
            }
            else
            {
                lineCarControl.useFull = false;
            }
        }
        else
        {
            lineCarControl.fullAudioSource.Stop();
            lineCarControl.flame.SetActive(false);
            // Turning it off removes the 20 only while fuel is above zero.
            if (lineCarControl.Fuel > 0f)
            {
                lineCarControl.MaxSpeed -= 20f;
            }
        }
    }

    /// <summary>
    /// Resumes a stopped run: restores time, puts the body back at its local origin, turns physics
    /// and the solid collider back on and restarts the engine audio.
    /// </summary>
    public void CotinueGame()
    {
        Time.timeScale = 1f;
        over = false;
        lineCarControl.Body.transform.localPosition = Vector3.zero;
        lineCarControl.rigi.isKinematic = false;
        lineCarControl.collider.isTrigger = false;
        lineCarControl.lineCarAudio.source.Play();

    }

    /// <summary>
    /// On the first frame after tran changes, the camera container is only reparented. On later
    /// frames it eases toward zero local position and tran's rotation by 10 × deltaTime per frame,
    /// about a sixth at 60 fps. It stops once within 0.001.
    /// </summary>
    private void ChangeCameraPosition()
    {
        if (lineCarControl.cameraContnier.parent != tran)
        {
            lineCarControl.cameraContnier.parent = tran;
        }
        else if (Vector3.Distance(lineCarControl.cameraContnier.localPosition, Vector3.zero) > 0.001f)
        {
            lineCarControl.cameraContnier.localPosition = Vector3.Lerp(lineCarControl.cameraContnier.transform.localPosition, Vector3.zero, Time.deltaTime * 10f);
            lineCarControl.cameraContnier.rotation = Quaternion.Lerp(lineCarControl.cameraContnier.rotation, tran.rotation, Time.deltaTime * 10f);
        }
    }

    /// <summary>
    /// Cycles the views 0→1→2→3→0 over the four parents added by InitPlayer.
    /// </summary>
    public void SetCameraParent()
    {
        currentCameraParentIndex++;
        if (currentCameraParentIndex == cameraParent.Count)
        {
            currentCameraParentIndex = 0;
        }
        tran = cameraParent[currentCameraParentIndex];
        SetCarBodyRotate(currentCameraParentIndex);
    }

    /// <summary>
    /// index is not checked and must be a valid index into cameraParent.
    /// </summary>
    public void SetCameraParent(int index)
    {
        tran = cameraParent[index];
        SetCarBodyRotate(index);
    }

    /// <summary>
    /// Per-view body tilt. On view 0 motorbikes get a -15 roll.
    /// </summary>
    private void SetCarBodyRotate(int index)
    {
        // Views 1 and 3 use the same tilt; any other index leaves the previous tilt unchanged.
        switch (index)
        {
            case 0:
                lineCarControl.bodyRotationY = 3f;
                lineCarControl.bodyRotationX = 0f;
                if (lineCarControl.isMoto)
                {
                    lineCarControl.bodyRotationZ = -15f;
                }
                else
                {
                    lineCarControl.bodyRotationZ = 1.5f;
                }
                break;
            case 1:
                lineCarControl.bodyRotationY = 4f;
                lineCarControl.bodyRotationX = 2f;
                lineCarControl.bodyRotationZ = 4f;
                break;
            case 2:
                lineCarControl.bodyRotationY = 5f;
                lineCarControl.bodyRotationX = 2f;
                lineCarControl.bodyRotationZ = 4f;
                break;
            case 3:
                lineCarControl.bodyRotationY = 4f;
                lineCarControl.bodyRotationX = 2f;
                lineCarControl.bodyRotationZ = 4f;
                break;
            default:
                break;
        }
    }

    public void SetCarRearLight(bool b)
    {
        lineCarControl.rearLight.SetActive(b);
    }

    /// <summary>
    /// For example, three seconds at 85 shows 3.0; one frame below 80 hides the display and starts
    /// the next stretch from zero.
    /// </summary>
    public void HighSpeedOnce()
    {
        if (currentSpeed >= 80f)
        {
            highSpeedOnce += Time.deltaTime;
            GameInfoViewPresenter.Instance.UpdateHighSpeed(highSpeedOnce);
            GameInfoViewPresenter.Instance.ShowOrHideHighSpeed(true);
        }
        else
        {
            highSpeedOnce = 0f;
            GameInfoViewPresenter.Instance.ShowOrHideHighSpeed(false);
        }
    }
}
