/*
 * Game-over panel. ShowPanel counts plays in a static counter, hides the in-game panels and
 * schedules Show one second later. Show ends any trial car, picks the crashed or over image from a
 * native Android query, and sets time scale to 0, which freezes the game. Buttons send view
 * events, start ad, payment or native video flows, or return to the menu. Callbacks from those
 * flows (RemoveAds, btnCancelActive, BackMenuDelay) update the panel or load scene 0. ZjzFuhuo is
 * named inside the string passed to the native video call, together with this object's name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OverView : ViewMono
{
    /// <summary>
    /// Static, so the count survives scene reloads and is shared by every OverView; ShowPanel
    /// increments it before any restart check reads it.
    /// </summary>
    static int playedCount = 0;
    protected override void Awake()
    {
        base.Awake();
        this.gameObject.AddComponent<OverViewPresenter>();
    }

    protected override bool HandButton(GameObject btn)
	{
		if (base.HandButton(btn))
		{
			return true; 
		}
		string btnName = btn.name;
		if (btnName == "btnRank") {
            OnSendMessage(ViewEvent.Rank);
        } else if (btnName == "btnRate") {
            OnSendMessage(ViewEvent.Rate);
        } else if (btnName == "btnMenu") {
            AdsManager.HideBanner();
            // BackMenuDelay is passed as a callback; GameManager decides when it runs, and when it
            // does it loads build index 0.
            GameManager.BackMenu(BackMenuDelay);
		} else if (btnName == "btnLevel") {
			OnSendMessage (ViewEvent.Achievement);
		}else if (btnName == "btnFree") {
            Debug.Log("====> OverView.HandButton.btnFree=="+this.name);
            try {
                AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
                // A native result of 0 sends FreeCoins directly; any other value plays a native
                // video instead, and any exception falls back to FreeCoins.
                if(unityActivity.CallStatic<int>("getBlack") == 0)
                {
                    OnSendMessage(ViewEvent.FreeCoins);
                }
                else
                {
                    unityActivity.CallStatic("showKds", "video", 9, this.name + ",ZjzFuhuo,fuhuo");
                }
            }catch {
                OnSendMessage(ViewEvent.FreeCoins);
            }
        } else if (btnName == "btnCancel") {
            // btnCancelActive is the callback for the full-screen ad; it swaps imgCrashed for
            // imgOver.
            AdsManager.ShowFullAds(btnCancelActive,true);
        } else if (btnName == "btnRemoveAds")
        {
            GameManager.OpenPay("removead",RemoveAds,false);
        } else if (btnName == "btnRestart") {
            // Restart offers a locked car on every third show. Shows 3, 6 and 9 open the car panel
            // when a locked car exists; all other shows restart at once. E.g. playedCount = 4
            // gives 4 % 3 = 1, so Restart is sent.
            if (playedCount % 3 == 0)
            {
                // ShowRandowCar returns -1 when no car is locked; RecoCarView.ShowPanel then draws
                // its own random car again.
                if(RecoCarView.Instance.ShowRandowCar()!=-1)
                {
                    RecoCarView.Instance.ShowPanel();
                }
                else
                {
                    OnSendMessage(ViewEvent.Restart);
                }
            }
            else
            {
                OnSendMessage(ViewEvent.Restart);
            }
		}else if (btnName == "btnMoreCar") {
            // Unlike restart, btnMoreCar does nothing when every car is already unlocked.
            if (RecoCarView.Instance.ShowRandowCar() != -1)
            {
                RecoCarView.Instance.ShowPanel();
            }
        } else if (btnName == "btnShare") {
            OnSendMessage(ViewEvent.Share);
        } else if (btnName == "btnTG") {
			OnSendMessage (ViewEvent.Game3);
		
		}
        return true; 
	}

    public void RemoveAds()
    {
        AdsManager.SetRemoveAds(true);
        PlayerManager.Instance.player.Removeads = true;
        TipViewPresenter.Instance.UpdateTipMessage("Remove Ads Success!");
        // The flag was set just above, so this hides the button.
        ButtonDict["btnRemoveAds"].gameObject.SetActive(!PlayerManager.Instance.player.Removeads);
    }
    void BackMenuDelay()
    {
        SceneManager.LoadScene (0);
    }

    public void btnCancelActive()
    {
        ImgDict ["imgCrashed"].gameObject.SetActive (false);
        ImgDict ["imgOver"].gameObject.SetActive (true);
    }

    
    public override void ShowPanel()
    {
        playedCount++;
        ButtonDict["btnRemoveAds"].gameObject.SetActive(!PlayerManager.Instance.player.Removeads);
        GameInfoViewPresenter.Instance.HidePanel();
        GameViewPresenter.Instance.HidePanel();
        base.ShowPanel();
        // Invoke follows Time.timeScale, so the one-second delay elapses only while the time scale
        // is above 0.
        Invoke("Show" , 1f);
       
    }

    void Show()
    {
        Debug.Log("====> OverView.Show1111=="+this.name);
        // If any car is on trial, the current car goes back to the car at RecoCarView.preCar, and
        // every isTry flag is cleared, so a trial lasts one run.
        for(int i = 0; i <CarManager.Instance.cars.Count ; i++)
        {
            if(CarManager.Instance.cars[i].isTry)
            {
                CarManager.Instance.currentCar = CarManager.Instance.cars[RecoCarView.preCar];
            }
            CarManager.Instance.cars[i].isTry = false;
        }
        ButtonDict["btnRemoveAds"].gameObject.SetActive(!PlayerManager.Instance.player.Removeads);
        try
        {
            AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
            // A result of 0 shows imgOver and any other value shows imgCrashed; an exception also
            // shows imgOver.
            if(unityActivity.CallStatic<int>("getBlack") == 0)
            {
                ImgDict["imgOver"].gameObject.SetActive(true);
            }
            else
            {
				ImgDict["imgCrashed"].gameObject.SetActive(true);
            }
            
        }
        catch
        {
            ImgDict["imgOver"].gameObject.SetActive(true);
        }
        // Freezes scaled time; MenuView.InitPanel sets it back to 1.
        Time.timeScale = 0f;
    }

    public void Show2()
    {
        Debug.Log("====> OverView.Show2222=="+this.name);
        // Show2 activates the view object directly, without base.ShowPanel and without counting a
        // play.
        ViewObject.gameObject.SetActive(true);
        ImgDict["imgBroken"].gameObject.SetActive(false);
        ImgDict["imgOver"].gameObject.SetActive(true);
        Time.timeScale = 0f;
    }

    public void UpdateOverInfo(int score, int coins, int hightScore, float dis, float miss, float highSpeed)
    {
		TextDict ["txtScore"].text = "" + score;
		TextDict ["txtCoins"].text = "" + coins;
		TextDict ["txtHightScore"].text = "" + hightScore;
        // Distance and high speed are rounded to one decimal, e.g. 12.34 shows as 12.3; miss is
        // printed as it is.
        TextDict["txtDistance"].text = Math.Round(dis, 1).ToString();
		TextDict ["txtMiss"].text = miss.ToString();
        TextDict["txtHighSpeed"].text = Math.Round(highSpeed ,1).ToString();
    }

    public void ZjzFuhuo(string re)
    {
        // Only the exact result string "fuhuo" grants FreeCoins; re must not be null, since Equals
        // is called on it.
        if (re.Equals("fuhuo"))
        {
            OnSendMessage(ViewEvent.FreeCoins);
        }
    }
}
