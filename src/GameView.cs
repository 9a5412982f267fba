/*
 * Turns the driving controls into press and release events. InitPanel attaches an
 * EventTriggerListener to each button, and its down and up callbacks go through BTN, which maps
 * the button's GameObject name to a ViewEvent sent with true on press and false on release. The
 * pause button instead goes through the click path in HandButton. GameViewPresenter is attached in
 * Awake, and UpdateImgFull drives a fill bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameView : ViewMono
{
    /// <summary>
    /// Each constant matches a button's GameObject name. The W, G and A variants of throttle and
    /// brake send the same events, so a receiver cannot tell which set was pressed.
    /// </summary>
    public const string btnSteerLeft = "btnSteerLeft";
    public const string btnSteerRight = "btnSteerRight";
    public const string btnFull = "btnFull";

    public const string btnBrakeW = "btnBrakeW";
    public const string btnThrottleW = "btnThrottleW";

    public const string btnBrakeG = "btnBrakeG";
    public const string btnThrottleG = "btnThrottleG";

    public const string btnThrottleA = "btnThrottleA";
    public const string btnBrakeA = "btnBrakeA";
    public const string btnHorn = "btnHorn";
    public const string btnCamera = "btnCamera";
    Image imgFull;
    /// <summary>
    /// Flags the player as having played before base.Awake runs; the check only skips a redundant
    /// write.
    /// </summary>
    protected override void Awake()
    {

        if (!PlayerManager.Instance.player.IsPlayedGame)
        {
            PlayerManager.Instance.player.IsPlayedGame = true;
        }
        base.Awake();
        gameObject.AddComponent<GameViewPresenter>();


    }

    /// <summary>
    /// Runs after base.InitPanel, so ButtonDict and ImgDict are read once the base has set up the
    /// panel. Every button gets press and release callbacks, including any BTN has no case for,
    /// which it then ignores.
    /// </summary>
    protected override void InitPanel()
    {
        base.InitPanel();
        foreach (var item in ButtonDict.Values)
        {
            EventTriggerListener viewLis = item.gameObject.AddComponent<EventTriggerListener>();
            viewLis.onDown = OnDown;
            viewLis.onUp = OnUp;
        }
        imgFull = ImgDict["imgFull"];
    }

    /// <summary>
    /// Each known name forwards the pressed state b; the null check skips sending when nothing is
    /// subscribed to OnSendMessage.
    /// </summary>
    void BTN(GameObject go, bool b)
    {
        switch (go.name)
        {
            case btnSteerLeft:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Left, b);
                    }
                    break;
                }
            case btnSteerRight:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Right, b);
                    }
                    break;
                }
            case btnFull:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Full, b);
                    }
                    break;
                }
            case btnBrakeW:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Brake, b);
                    }
                    break;
                }
            case btnThrottleW:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Throttle, b);
                    }
                    break;
                }
            case btnBrakeG:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Brake, b);
                    }
                    break;
                }
            case btnThrottleG:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Throttle, b);
                    }
                    break;
                }
            case btnThrottleA:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Throttle, b);
                    }
                    break;
                }
            case btnBrakeA:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Brake, b);
                    }
                    break;
                }
            case btnHorn:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.Horn, b);
                    }
                    break;
                }
            case btnCamera:
                {
                    if (null != OnSendMessage)
                    {
                        OnSendMessage(ViewEvent.CameraChange, b);
                    }
                    break;
                }
        }
    }

    void OnUp(GameObject go)
    {
        BTN(go, false);
    }
    void OnDown(GameObject go)
    {
        BTN(go, true);
    }


    /// <summary>
    /// f is scaled by 0.1, so f = 10 fills the bar and f = 5 fills half.
    /// </summary>
    public void UpdateImgFull(float f)
    {
        imgFull.fillAmount = f * 0.1f;
    }

    /// <summary>
    /// After the base declines the click, only btnPause is handled here. It sends ViewEvent.Pause,
    /// then calls showKds with "native" and 5 inside a try whose empty catch ignores failures. The
    /// method returns true either way.
    /// </summary>
    protected override bool HandButton(GameObject btn)
    {
        if (base.HandButton(btn))
        {
            return true;
        }
        switch (btn.name)
        {
            case "btnPause":
                {

                    Debug.Log("====> GameView.HandButton");
                    OnSendMessage(ViewEvent.Pause);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native",5);
                    }
                    catch{
                        
                    }
                    break;
                }
        }

        return true;
    }

    /// <summary>
    /// Public form of the same showKds call with "native" and 5 that the pause handler makes.
    /// </summary>
    public void ShowNative5()
    {
        Debug.Log("====> CarsView.ShowNative5");
        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
        ajc.CallStatic("showKds", "native", 5);

    }
}
