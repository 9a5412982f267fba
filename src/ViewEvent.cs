/*
 * Lists the kinds of message a view can report, one value each, numbered by default from Back as 0
 * up to Restart as 40.
 */
using UnityEngine;

/// <summary>
/// Messages a view sends to its presenter through ViewMono.OnSendMessage.
/// </summary>
public enum ViewEvent
{
    Back,
    Next,
    Rate,
    Share,
    Rank,
    Level,
    Achievement,
    Set,
    Sound,
    Mirrors,
    CameraChange,
    ControlChange,
    FreeCoins,
    MoreGame,
    Exit,
    Game1,
    Game2,
    Game3,
    Sign,
    PreCar,
    NextCar,
    BuyCar,
    ShowColor,
    ChangeColor,
    ColorRest,
    ApplyColor,
    Upgrade,
    Bonus,
    LoadScene,
    Locked,
    SelectedMap,
    SelectedType,
    Left,
    Right,
    Brake,
    Throttle,
    Full,
    Horn,
    Pause,
    Resume,
    Restart
}
