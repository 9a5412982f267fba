/*
 * Sets the game up on Awake. It keeps a single GameContext, registers a package name and a game
 * interface, creates each manager singleton that is still null, and resets the time scale. Copies
 * that find gameContext already set destroy their own GameObject before doing any setup.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameContext : MonoBehaviour
{
    public static GameContext gameContext;
    public GameObject[] prefabs;

    private void Awake()
    {
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // When a GameContext already exists, this copy removes itself, so the managers below are
        // built only by the first one.
        if (gameContext)
        {
            Destroy(gameObject);
            return;
        }
        gameContext = this;
        GameManager.SetPackage("com.racing.in.bar.c");
        // The GameImp instance is passed to its own SetInterface.
        GameImp gameImp = new GameImp();
        gameImp.SetInterface(gameImp);
        if (CarManager.Instance == null)
        {
            // CarManager is sized from prefabs.Length, so the prefabs array must be assigned
            // before Awake runs.
            new CarManager(gameContext.prefabs.Length);
        }
        if (PlayerManager.Instance == null)
        {
            new PlayerManager();
        }
        if (SetManager.Instance == null)
        {
            new SetManager();
        }
        if (MapManager.Instance == null)
        {
            new MapManager();
        }
        if (GameMgr.Instance == null)
        {
            new GameMgr();
        }
        if (ResManager.Instance == null)
        {
            new ResManager();
        }
        // A time scale left at zero by a pause is set back to normal speed here.
        Time.timeScale = 1f;
    }
}
