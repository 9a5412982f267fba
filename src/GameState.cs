using UnityEngine;

/// <summary>
/// The screen the game is on. None, the default of ViewMono.gameState, leaves the state unchanged.
/// </summary>
public enum GameState
{
    None,
    HOME1,
    CARSSELECT,
    RecoCar,
    Shop,
    PLAY,
    PAUSE
}
