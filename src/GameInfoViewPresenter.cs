using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Thin pass-through from the in-game HUD callers to GameInfoView properties; no values are stored
/// here.
/// </summary>
public class GameInfoViewPresenter : ViewPresenterMono<GameInfoViewPresenter,GameInfoView>
{
    /// <summary>
    /// 显示或隐藏最高速度
    /// </summary>
    /// <param name="b"></param>
    public void ShowOrHideHighSpeed(bool b)
    {
        ViewComponent.ShowOrHideHighSpeed(b);
    }

    /// <summary>
    /// Only the value is set here; whether it is visible is controlled separately by
    /// ShowOrHideHighSpeed.
    /// </summary>
    public void UpdateHighSpeed(float f)
    {
        ViewComponent.HighSpeedOnce = f;
    }

    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="score"></param>
    public void UpdateScore(int score)
    {
        ViewComponent.Score = score;
    }
    /// <summary>
    /// 更新当前速度
    /// </summary>
    /// <param name="speed"></param>
    public void UpdateCurrentSpeed(float speed)
    {
        ViewComponent.CurrentSpeed = speed;
    }
    
    /// <summary>
    /// 更新档位
    /// </summary>
    /// <param name="gear"></param>
    public void UpdateGear(int gear)
    {
        ViewComponent.Gear = gear;
    }

    /// <summary>
    /// 更新距离
    /// </summary>
    /// <param name="f"></param>
    public void UpdateDistance(float f)
    {
        ViewComponent.Distance = f;
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    /// <param name="t"></param>
    public void UpdateTime(int t)
    {
        ViewComponent.Time = t;
    }

    /// <summary>                                       
    /// 显示时间或者距离
    /// </summary>                    
    public void ShowTimeOrDisantce(bool b)
    {
        ViewComponent.ShowTimeOrDisantce(b);
    }

    public void SetImgColorBgColor(Color c)
    {
        ViewComponent.ImgTimeBgColor = c;
    }
}
