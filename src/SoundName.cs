using UnityEngine;

/// <summary>
/// Sound effects named by enum; the name is the clip's file name under SoundManager.ResDir.
/// </summary>
public enum SoundName
{
    click
}
