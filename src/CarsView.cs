/*
 * Drives the car selection screen. It shows a 3D model of the chosen car on a stage transform,
 * fills stat texts, bars and upgrade prices from a Car, and hosts the color, upgrade, bonus and
 * daily sign-in panels. Button clicks arrive in HandButton, which forwards most of them as
 * ViewEvent messages through OnSendMessage and toggles some panels locally. The CarsViewPresenter
 * that Awake attaches is the counterpart of those messages. Many handlers then call the static
 * showKds method of an Android Java class inside a try block. The sign-in countdown fields are set
 * by CalculateTime and ticked down once per second by the UpdateSignTime coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.UI.Button;

public class CarsView : ViewMono
{
    /// <summary>
    /// Set in Awake so other code can reach this screen; each new instance that wakes overwrites
    /// it.
    /// </summary>
    public static CarsView Instance;
    /// <summary>
    /// Each constant equals a GameObject name that HandButton compares against, so renaming a
    /// button in the scene silently drops its case.
    /// </summary>
    public const string btnBack = "btnBack";
    public const string btnNext = "btnNext";
    public const string btnNextCar = "btnNextCar";
    public const string btnPreCar = "btnPreCar";
    public const string btnBuyCar = "btnBuyCar";

    public const string btnGetFree = "btnGetFree";
    public const string btnColorClose = "btnColorClose";
    /// <summary>
    /// The four upgrade buttons send ViewEvent.Upgrade with index 0 for speed, 1 for brake, 2 for
    /// fuel and 3 for acceleration.
    /// </summary>
    public const string btnUpSpeed = "btnUpSpeed";

    public const string btnUpBrake = "btnUpBrake";
    public const string btnUpFuel = "btnUpFuel";
    public const string btnUpAcc = "btnUpAcc";

    public const string btnColor = "btnColor";
    public const string btnUp = "btnUp";
    public const string btnShare = "btnShare";
    public const string btnRank = "btnRank";
    public const string btnLevel = "btnLevel";
    public const string btnSet = "btnSet";
    public const string btnTG = "btnTG";
    public const string btnBonus = "btnBonus";
    public const string btnBonusStart = "btnBonusStart";
    public const string btnBonusBack = "btnBonusBack";
    /// <summary>
    /// The ten color swatches send the color of their own Image component, so a swatch's color is
    /// whatever tint it has in the scene.
    /// </summary>
    public const string btnColor1 = "btnColor1";
    public const string btnColor2 = "btnColor2";
    public const string btnColor3 = "btnColor3";
    public const string btnColor4 = "btnColor4";
    public const string btnColor5 = "btnColor5";
    public const string btnColor6 = "btnColor6";
    public const string btnColor7 = "btnColor7";
    public const string btnColor8 = "btnColor8";
    public const string btnColor9 = "btnColor9";
    public const string btnColor10 = "btnColor10";
    public const string btnApplyColor = "btnApplyColor";
    public const string btnRate = "btnRate";
    /// <summary>
    /// Stage transform the car model is parented to at zero local position; toggling its active
    /// state is how the sign-in, bonus and panel show/hide code hides or reveals the car.
    /// </summary>
    [SerializeField]
    public Transform CarPos;

    public Bonus bonus;
    /// <summary>
    /// Holds the car instantiated by ShowCar, or null when none is shown, which is the test
    /// DestroyCar relies on.
    /// </summary>
    [HideInInspector]
    public GameObject CurrCarObj = null;
    /// <summary>
    /// Overlay switched by the Lock setter.
    /// </summary>
    [SerializeField]
    GameObject objLock;

    /// <summary>
    /// Countdown state shared by CalculateTime, which fills h, m and s with the time left until 24
    /// hours after the last sign-in and dayNum with the next slot, and UpdateSignTime, which reads
    /// and decrements them.
    /// </summary>
    DateTime now;
    int h, m, s;
    int dayNum;
    /// <summary>
    /// base.Awake runs first; then the screen records its game state, publishes itself as Instance,
    /// attaches its presenter and calls showKds with "banner" and 1.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        gameState = GameState.CARSSELECT;
        Instance = this;
        gameObject.AddComponent<CarsViewPresenter>();
        Debug.Log("====> CarsView.Awake");
        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
        ajc.CallStatic("showKds", "banner", 1);
    }


    /// <summary>
    /// Write-only: assigning true shows the lock overlay, false hides it.
    /// </summary>
    public bool Lock
    {
        set { objLock.SetActive(value); }
    }

    /// <summary>
    /// The base class sees the button first, and if it reports the click handled nothing here runs.
    /// Otherwise the GameObject name picks the case; names with no case fall to default and are
    /// ignored, and the method returns true in every case.
    /// </summary>
    protected override bool HandButton(GameObject btn)
    {
        Debug.Log("====>CarsView.HandButton==="+btn.name);
        if (base.HandButton(btn))
        {
            return true;
        }
        switch (btn.name)
        {
            case btnBuyCar:
                {
                    OnSendMessage(ViewEvent.BuyCar);
                    break;
                }
            case btnUpBrake:
                {
                    OnSendMessage(ViewEvent.Upgrade, 1);
                    break;
                }
            case btnBack:
                {
                    OnSendMessage(ViewEvent.Back);
                    break;
                }
            // Asks the presenter to reset the color first, then toggles the color panel, which
            // closes it when it is open.
            case btnColorClose:
                {
                    OnSendMessage(ViewEvent.ColorRest);
                    OnBtnShowColor();
                    break;
                }
            case btnRate:
                {

                    OnSendMessage(ViewEvent.Rate);
                    break;
                }
            case btnUpSpeed:
                {
                    OnSendMessage(ViewEvent.Upgrade, 0);
                    break;
                }
            // The coin and gift buttons open ShopView directly, on panel 0 and panel 1, without
            // going through the presenter.
            case "btnCoins":
                {
                    ShopView.Instance.ShowPanel(0);
                    break;
                }
            // The event carries the swatch's current Image color. The showKds call that follows
            // sits in a try with an empty catch, so a failing Java call never interrupts the
            // click, and the color event has already been sent by then.
            case btnColor7:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor7].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnRank:
                {
                    OnSendMessage(ViewEvent.Rank);
                    break;
                }
            case btnColor6:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor6].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnColor4:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor4].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            // Unlike the close button, opening the color panel is left to the presenter through
            // ViewEvent.ShowColor.
            case btnColor:
                {
                    OnSendMessage(ViewEvent.ShowColor);
                    break;
                }
            case btnColor3:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor3].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnColor2:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor2].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnColor5:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor5].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnColor8:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor8].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            // Closing the sign-in panel uses the same OnBtnSign as the claim buttons but sends no
            // Sign event.
            case "btnSignClose":
                {
                    OnBtnSign();
                    break;
                }
            case btnColor1:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor1].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnLevel:
                {
                    OnSendMessage(ViewEvent.Level);
                    break;
                }
            case btnNextCar:
                {
                    OnSendMessage(ViewEvent.NextCar);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnColor9:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor9].GetComponent<Image>().color);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case "btnGame3":
                {
                    OnSendMessage(ViewEvent.Game3);
                    break;
                }
            // btnNext and btnSet pass 8 to showKds where most other handlers pass 4.
            case btnNext:
                {
                    OnSendMessage(ViewEvent.Next);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 8);
                    }
                    catch
                    {

                    }
                    break;
                }
            case "btnGift":
                {
                    ShopView.Instance.ShowPanel(1);
                    break;
                }
            case btnBonusStart:
                {
                    OnSendMessage(ViewEvent.Bonus);
                    break;
                }
            case btnUpFuel:
                {
                    OnSendMessage(ViewEvent.Upgrade, 2);
                    break;
                }
            // The upgrade panel is toggled locally; see OnBtnShowUp.
            case btnUp:
                {
                    OnBtnShowUp();
                    break;
                }
            // The payment request is keyed "removead", and RemoveAds is passed as the callback
            // that applies the result.
            case "btnRemoveAds":
                {
                    GameManager.OpenPay("removead", RemoveAds);
                    break;
                }
            case btnGetFree:
                {
                    OnSendMessage(ViewEvent.FreeCoins);
                    break;
                }
            case btnUpAcc:
                {
                    OnSendMessage(ViewEvent.Upgrade, 3);
                    break;
                }
            case btnPreCar:
                {
                    OnSendMessage(ViewEvent.PreCar);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnApplyColor:
                {
                    OnSendMessage(ViewEvent.ApplyColor);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnSet:
                {
                    OnSendMessage(ViewEvent.Set);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 8);
                    }
                    catch
                    {

                    }
                    break;
                }
            // Each claim button closes the sign-in panel and sends ViewEvent.Sign with its slot
            // index; btnSign0 sends before closing, the others close first.
            case "btnSign3":
                {
                    OnBtnSign();
                    OnSendMessage(ViewEvent.Sign,3);
                    break;
                }
            case "btnSign2":
                {
                    OnBtnSign();
                    OnSendMessage(ViewEvent.Sign,2);
                    break;
                }
            // The bonus panel is opened locally by ShowBonus, while btnBonusStart asks the
            // presenter to start the bonus.
            case btnBonus:
                {
                    ShowBonus(true);
                    
                    break;
                }
            case "btnSign4":
                {
                    OnBtnSign();
                    OnSendMessage(ViewEvent.Sign,4);
                    break;
                }
            case "btnSign1":
                {
                    OnBtnSign();
                    OnSendMessage(ViewEvent.Sign,1);
 
                    break;
                }
            case "btnSign0":
                {
                    OnSendMessage(ViewEvent.Sign,0);
                    OnBtnSign();
                    break;

                }
            case btnBonusBack:
                {
                    ShowBonus(false);
                    try
                    {
                        AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
                        ajc.CallStatic("showKds", "native", 4);
                    }
                    catch
                    {

                    }
                    break;
                }
            case btnShare:
                {
                    OnSendMessage(ViewEvent.Share);
                    break;
                }
            // The tenth swatch sends its color without the showKds call the other swatches make.
            case btnColor10:
                {
                    OnSendMessage(ViewEvent.ChangeColor, ButtonDict[btnColor10].GetComponent<Image>().color);
                    break;
                }
            default:
                {
                    break;
                }
        }
        return true;

    }
    /// <summary>
    /// Coins and tickets are written as plain integer digits with no grouping.
    /// </summary>
    public void UpdatePlayerCoin(int coin)
    {
        TextDict["txtPlayerCoin"].text = coin.ToString();
    }

    public void UpdatePlayerTickets(int tickets)
    {
        TextDict["txtPlayerTickets"].text = tickets.ToString();
    }

    /// <summary>
    /// Replaces whatever car is shown: the old one is destroyed, then the prefab at index id in
    /// GameContext is instantiated, so id must be a valid index into prefabs. The prefab must carry
    /// both an AudioListener and a Rigidbody, because both GetComponent results are dereferenced.
    /// </summary>
    public void ShowCar(int id)
    {
        DestroyCar();
        CurrCarObj = GameObject.Instantiate(GameContext.gameContext.prefabs[id]);
        CurrCarObj.GetComponent<AudioListener>().enabled = false;
        // Kinematic, so physics does not move the display model off its stage position.
        CurrCarObj.GetComponent<Rigidbody>().isKinematic = true;
        // SetParent with false keeps the prefab's own local values, and the two lines after it
        // reset scale and position so the car sits exactly on CarPos.
        CurrCarObj.transform.SetParent(CarPos, false);
        CurrCarObj.transform.localScale = Vector3.one;
        CurrCarObj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Both methods check activeSelf first, so repeated calls only change the stage when its state
    /// differs.
    /// </summary>
    public void ActiveDown()
    {
        if (!CarPos.gameObject.activeSelf) CarPos.gameObject.SetActive(true);
    }
    public void DisActiveDown()
    {
        if (CarPos.gameObject.activeSelf) CarPos.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes every stat, price and bar from one Car. It also hides btnRemoveAds once the player
    /// has removed ads, which is why RemoveAds calls it.
    /// </summary>
    public void UpdateInfo(Car car)
    {
        ButtonDict["btnRemoveAds"].gameObject.SetActive(!PlayerManager.Instance.player.Removeads);
        TextDict["txtCarCoin"].text = car.price.ToString();
        TextDict["txtMaxSpeed"].text = car.MaxSpeed.ToString();
        TextDict["txtMaxFuel"].text = car.Fuel.ToString();
        TextDict["txtBrake"].text = car.Brake.ToString();


        TextDict["txtAcc"].text = car.Acc.ToString();

        // A next-upgrade price of 0 means there is no further level, shown as "Max"; the same rule
        // holds for brake, fuel and acceleration below.
        if (car.NextSpeedCoins != 0)
        {
            TextDict["txtSpeedUpCoins"].text = car.NextSpeedCoins.ToString();
        }
        else
        {
            TextDict["txtSpeedUpCoins"].text = "Max";
        }
        if (car.NextBrakeCoins != 0)
        {
            TextDict["txtBrakeUpCoins"].text = car.NextBrakeCoins.ToString();
        }
        else
        {
            TextDict["txtBrakeUpCoins"].text = "Max";
        }

        if (car.NextFuelCoins != 0)

        {
            TextDict["txtFuelUpCoins"].text = car.NextFuelCoins.ToString();
        }
        else
        {
            TextDict["txtFuelUpCoins"].text = "Max";
        }

        if (car.NextAccCoins != 0)
        {
            TextDict["txtAccUpCoins"].text = car.NextAccCoins.ToString();
        }
        else
        {
            TextDict["txtAccUpCoins"].text = "Max";
        }

        // Bars are fractions of fixed caps: speed over 200, brake over 20, fuel and acceleration
        // over 10. A car with MaxSpeed 150 fills 0.75 of the speed bar; Unity clamps fillAmount to
        // 0..1, so a value past its cap shows a full bar.
        ImgDict["imgSpeed"].fillAmount = car.MaxSpeed / 200f;
        ImgDict["imgBrake"].fillAmount = car.Brake / 20f;
        ImgDict["imgFuel"].fillAmount = car.Fuel / 10f;
        ImgDict["imgAcc"].fillAmount = car.Acc / 10f;

        // The lock overlay shows only for a car that is locked and not in try mode. An unlocked
        // car, or a locked one being tried, hides it.
        Lock = car.Locked && !car.isTry;

    }

    /// <summary>
    /// Does nothing when no car is shown. Clearing CurrCarObj afterwards lets ShowCar and HidePanel
    /// call this again without a second Destroy.
    /// </summary>
    public void DestroyCar()
    {

        if (null != CurrCarObj)
        {
            GameObject.Destroy(CurrCarObj);
            CurrCarObj = null;
        }
    }
    /// <summary>
    /// Shows the gift button only while the player has not yet received the gift, and makes sure
    /// the car stage is visible.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        ButtonDict["btnGift"].gameObject.SetActive(!PlayerManager.Instance.player.IsGetedGift);
        ActiveDown();
    }
    /// <summary>
    /// Destroys the model and hides the stage before the base hides the panel, so no car stays in
    /// the scene after leaving.
    /// </summary>
    public override void HidePanel()
    {
        DestroyCar();
        DisActiveDown();
        base.HidePanel();
    }

    /// <summary>
    /// Toggles the upgrade panel. Opening it also hides the color panel so the two are not shown
    /// together, while closing it leaves the color panel alone.
    /// </summary>
    void OnBtnShowUp()
    {
        if (ImgDict["imgUp"].gameObject.activeSelf)
        {
            ImgDict["imgUp"].gameObject.SetActive(false);
        }
        else
        {
            ImgDict["imgUp"].gameObject.SetActive(true);
            ImgDict["imgColor"].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plain toggle of the color panel; unlike OnBtnShowUp, it does not hide the other panel.
    /// </summary>
    public void OnBtnShowColor()
    {
        if (ImgDict["imgColor"].gameObject.activeSelf)
        {
            ImgDict["imgColor"].gameObject.SetActive(false);
        }
        else
        {
            ImgDict["imgColor"].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Closes the sign-in panel, shows the car stage again and stops the countdown. StopCoroutine
    /// with a string stops only coroutines started through StartCoroutine with that same name.
    /// </summary>
    public void OnBtnSign()
    {
        CarPos.gameObject.SetActive(true);
        ImgDict["imgSign"].gameObject.SetActive(false);
        StopCoroutine("UpdateSignTime");
    }
    /// <summary>
    /// Opens the sign-in panel with num slots already claimed. Each of the four slots first has its
    /// button and timer text hidden; claimed slots (i &lt; num) then show their collected mark, and
    /// the rest show their timer text. For num 2, slots 0 and 1 show marks, slots 2 and 3 show
    /// timers, and CalculateTime may then enable btnSign2.
    /// </summary>
    public void ShowSign(int num,bool b,DateTime last)
    {
        CarPos.gameObject.SetActive(false);
        ImgDict["imgSign"].gameObject.SetActive(true);
        for (var i = 0;i < 4; i++)
        {
            ButtonDict["btnSign" + i].gameObject.SetActive(false);
            TextDict["txtSign" + i].gameObject.SetActive(false);
            if (i < num)
            {
                ImgDict["imgGetSign" + i].gameObject.SetActive(true);
                continue;
            }
            TextDict["txtSign" + i].gameObject.SetActive(true);
        }
        // With nothing claimed yet, the first slot is claimable at once, without waiting for the
        // 24-hour check.
        if (num == 0)
        {
            ButtonDict["btnSign" + 0].gameObject.SetActive(true);
        }
        CalculateTime(last, num);
    }

    /// <summary>
    /// Decides whether slot num can be claimed and, if not, how long remains until 24 hours after
    /// last. A full day or more enables the slot's button and leaves h, m and s unchanged.
    /// Otherwise it subtracts the clock fields with borrows. For last 10:20:30 and now 14:10:50: h
    /// = 24 - 14 + 10 = 20, m = 20 - 10 = 10, then the seconds borrow gives s = 40 and m = 9, so
    /// 20:09:40 remain.
    /// </summary>
    public void CalculateTime(DateTime last, int num)
    {
        // Past the fourth slot there is nothing to count down, and dayNum and the timer fields
        // keep their old values.
        if (num > 3) return;
        dayNum = num;
        now = DateTime.Now;
        if ((now - last).Days >= 1)
        {
            ButtonDict["btnSign" + num].gameObject.SetActive(true);
        }
        else
        {
            // A later hour today puts the target tomorrow, so the remaining hours wrap past
            // midnight.
            if (now.Hour > last.Hour)
            {
                h = 24 - now.Hour + last.Hour;
            }
            else if (now.Hour < last.Hour)
            {
                // An earlier hour means last was yesterday and the target is later today; last
                // 22:00 and now 08:00 give 14.
                h = last.Hour - now.Hour;
            }
            else
            {
                // Same hour: a full 24 when last is today, and the minute and second borrows below
                // reduce it; when last is yesterday only the minutes and seconds are left.
                h = now.Date > last.Date ? 0 : 24;
            }


            // A later minute borrows an hour. For last 10:20 and now 14:40, h goes from 20 to 19
            // and m is 40.
            if (now.Minute > last.Minute)
            {
                m = 60 - now.Minute + last.Minute;
                h--;
            }
            else
            {
                m = last.Minute - now.Minute;
            }

            // A later second borrows a minute, and when that leaves m at -1 it becomes 59 and an
            // hour is borrowed too.
            if (now.Second > last.Second)
            {
                s = 60 - now.Second + last.Second;
                m--;
                if (m < 0)
                {
                    m = 59;
                    h--;
                }
            }
            else
            {
                s = last.Second - now.Second;
            }
        }


    }

    /// <summary>
    /// Once per second, writes a timer into each unclaimed slot from dayNum on, adding 24 hours for
    /// each slot further out: with dayNum 1 and h 20 the texts read 20, 44 and 68 hours with the
    /// same minutes and seconds. It then ticks s down, borrowing from m and h. The loop never ends
    /// by itself; OnBtnSign calls StopCoroutine on it by name.
    /// </summary>
    public IEnumerator UpdateSignTime()
    {
        while (true)
        {
        
            for (int i = dayNum; i < 4; i++)
            {
                TextDict["txtSign" + i].text = ((24 * (i - dayNum) + h).ToString("00")) + ":" + m.ToString("00") + ":" + s.ToString("00");
            }
            s--;
            if (s < 0)
            {
                s = 59;
                m--;
                if (m < 0)
                {
                    m = 59;
                    h--;
                    // h goes negative only on a minute borrow, when the countdown passes zero. The
                    // current slot's button then appears, and timer texts 0 through dayNum are
                    // hidden.
                    if (h < 0 && dayNum<4)
                    {
                        ButtonDict["btnSign" + dayNum].gameObject.SetActive(true);
                        for (int i = 0; i <= dayNum; i++)
                        {
                            TextDict["txtSign" + i].gameObject.SetActive(false);
                        }
                    }

                }
            }
            yield return new WaitForSeconds(1);
        }

    }

    /// <summary>
    /// While the bonus panel is open, the car stage and the back button are hidden, so btnBonusBack
    /// is the way out; closing restores both.
    /// </summary>
    void ShowBonus(bool isShow)
    {
        if (isShow)
        {
            CarPos.gameObject.SetActive(false);
            ImgDict["imgBonus"].gameObject.SetActive(true);
            ButtonDict[btnBack].gameObject.SetActive(false);
        }
        else
        {
            CarPos.gameObject.SetActive(true);
            ImgDict["imgBonus"].gameObject.SetActive(false);
            ButtonDict[btnBack].gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Callback given to GameManager.OpenPay. It records the removal in AdsManager and on the
    /// player, shows a tip, then refreshes the current car's info, which hides btnRemoveAds now
    /// that Removeads is true.
    /// </summary>
    public void RemoveAds()
    {
        AdsManager.SetRemoveAds(true);
        PlayerManager.Instance.player.Removeads = true;
        TipViewPresenter.Instance.UpdateTipMessage("Remove Ads Success!");
        UpdateInfo(CarManager.Instance.currentCar);
    }

    // Update is called once per frame
    public void Update()
    {

    }

    /// <summary>
    /// Public form of the showKds call with "native" and 4 that many button handlers make; the
    /// empty catch swallows any failure.
    /// </summary>
    public void ShowNative4()
    {
        Debug.Log("====> CarsView.ShowNative4");
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.selrobex.KdTool");
            ajc.CallStatic("showKds", "native", 4);
        }
        catch
        {

        }
    }
}
