using UnityEngine;

/// <summary>
/// Race input. The pedal and steer buttons set the flags below; each physics step of a started
/// run hands them to the player's car, with the steer taken from the tilt in control mode 0.
/// </summary>
public class InputSystem : MonoBehaviour
{
    public static InputSystem inputSystem;

    public LineCarControl lineCarControl;

    public bool left;
    public bool right;

    private float accel;
    private int brake;

    /// <summary>
    /// 0 tilt, 1 buttons, 2 wheel, as SetManager.ControlType.
    /// </summary>
    private int controller;

    private void Awake()
    {
        inputSystem = this;
    }

    public void Accel(bool b)
    {
        accel = b ? 1 : 0;
    }

    public void Brake(bool b)
    {
        brake = b ? 1 : 0;
    }

    public void SwitchController(int type)
    {
        controller = type;
    }

    /// <summary>
    /// Runs only after the countdown has set GameMgr.start; it keeps running after a crash, so the
    /// car can play out its crash slide.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameMgr.Instance.start)
        {
            return;
        }
        float steer;
        if (controller == 0)
        {
            steer = Input.acceleration.x;
        }
        else
        {
            steer = (right ? 1 : 0) - (left ? 1 : 0);
        }
        lineCarControl.Move(steer, accel, brake);
    }
}
