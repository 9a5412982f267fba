using UnityEngine;

/// <summary>
/// Index into GameMgr.cameraParent, in the order InitPlayer builds it.
/// </summary>
public enum CameraParentType
{
    Near = 0,
    Mid = 1,
    Far = 2,
    Front = 3
}
