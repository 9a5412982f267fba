using UnityEngine;

/// <summary>
/// The game state LcAds draws its promotion buttons for.
/// </summary>
public enum GameStateLc
{
    MENU,
    GAMEPLAY,
    PAUSE,
    GAMEOVER,
    MORE,
    EXIT
}
