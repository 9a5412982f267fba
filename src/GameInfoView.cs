/*
 * Write-only properties turn in-game values into HUD texts and images. GameInfoViewPresenter,
 * attached in Awake after base.Awake, is added alongside them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameInfoView : ViewMono
{
    protected override void Awake()
    {
        base.Awake();
        gameObject.AddComponent<GameInfoViewPresenter>();
    }

    public Color ImgTimeBgColor
    {

        set
        {
            ImgDict["imgTimeBg"].color = value;
        }
    }

    public float Time
    {
        set
        {
            TextDict["txtTime"].text = value.ToString();
        }
    }

    public float Distance
    {
        set
        {
            // Rounded to two decimals, so 3.14159 shows as 3.14.
            TextDict["txtDis"].text = System.Math.Round( value, 2).ToString();
        }
    }

    public int Score
    {
        set
        {
            TextDict["txtScore"].text = value.ToString();
            // Switching txtPassScore off and on again runs its components' OnDisable and OnEnable,
            // so anything started on enable replays with each score change.
            TextDict["txtPassScore"].gameObject.SetActive(false);
            TextDict["txtPassScore"].gameObject.SetActive(true);
        }
    }

    public float CurrentSpeed
    {
        set
        {
            // The cast truncates toward zero, so 87.9 shows as 87.
            TextDict["txtCurrentSpeed"].text = ((int)value).ToString();
        }
    }

    public int Gear
    {
        set
        {
            // The gear value is zero-based here; 0 shows as gear 1.
            TextDict["txtCurrentGear"].text = (value + 1).ToString();
        }
    }

    public float HighSpeedOnce
    {
        set
        {
            TextDict["txtHighSpeed"].text = System.Math.Round(value,1).ToString();
        }
    }

    /// <summary>
    /// Changes imgHighSpeed only when its active state differs from b.
    /// </summary>
    public void ShowOrHideHighSpeed(bool b)
    {
        if (b)
        {
            if (!ImgDict["imgHighSpeed"].gameObject.activeSelf)
                ImgDict["imgHighSpeed"].gameObject.SetActive(true);
            return;
        }
        if (ImgDict["imgHighSpeed"].gameObject.activeSelf)
        {
            ImgDict["imgHighSpeed"].gameObject.SetActive(false);
        }
    }

    public void ShowTimeOrDisantce(bool b)
    {
        ImgDict["imgTime"].gameObject.SetActive(b);
    }

}
