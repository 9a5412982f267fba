/*
 * Panel that offers a random locked car, either bought with coins or tried for one run after a
 * rewarded ad. ShowPanel saves the current game state and picks the car; if none is locked it
 * returns without showing anything. The buttons it shows depend on whether build index 0 is the
 * active scene. Unlocking or trying a car in scene 0 goes back to the car view with that car
 * selected; in any other scene it starts the game. The static Instance is set on wake, and preCar
 * keeps the last unlocked current car so OverView can restore it after a trial.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RecoCarView : ViewMono
{
    /// <summary>
    /// Scratch list of locked car indices, cleared and refilled on each ShowRandowCar call.
    /// </summary>
    private ArrayList al=new ArrayList();
    [HideInInspector]
    public int car = -1;
    /// <summary>
    /// Static so OverView can read it when a trial ends.
    /// </summary>
    public static int preCar = -1;
    public static RecoCarView Instance;
    GameState preState;
	private void Awake()
	{
        gameState = GameState.RecoCar;
        base.Awake();
        // Instance is assigned after base.Awake, and no presenter is added here, unlike the other
        // views.
        Instance = this;
    }

	protected override bool HandButton(GameObject btn)
	{
        Debug.Log(btn.gameObject.name);
        // The base result is ignored, so the names below are checked even when the base handled
        // the click.
        base.HandButton(btn);
		switch (btn.gameObject.name)
		{
            case "btnClose":
                HidePanel();
                // Closing restores the state saved in ShowPanel.
                GameMgr.Instance.GameState = preState;
                break;
            case "btnUnlock":
                // GetCoins receives the car price; a true result unlocks the car, and a false one
                // shows a tip and opens the shop panel with argument 0.
                if(PlayerManager.Instance.GetCoins(CarManager.Instance.cars[car].price))
                {
                    if(SceneManager.GetActiveScene().buildIndex==0)
                    {
                        HidePanel();
                        CarManager.Instance.cars[car].Locked = false;
                        CarManager.Instance.currentCar = CarManager.Instance.cars[car];
                        CarsView.Instance.UpdateInfo(CarManager.Instance.currentCar);
                        CarsViewPresenter.Instance.ShowPanel();
                        TipViewPresenter.Instance.UpdateTipMessage("解锁车辆成功!");
                    }
                     else
                     {
                        TipViewPresenter.Instance.UpdateTipMessage("解锁车辆成功!");
                        CarManager.Instance.cars[car].Locked = false;
                        CarManager.Instance.currentCar = CarManager.Instance.cars[car];
                        AdsManager.HideBanner();
                        GameMgr.Instance.StartGame();
                     }
                            }
                            else
                            {
                                TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
                                ShopView.Instance.ShowPanel(0);
                            }
                break;
            case "btnWatch":
                // Reward runs only as the ad callback and acts on the car chosen in ShowPanel.
                AdsManager.ShowRewardAds(Reward);
                break;
            case "btnNext":
                AdsManager.HideBanner();
                GameMgr.Instance.StartGame();
                break;
        }
		return true; 
	}
    void ShowCar(int index)
    {
        // For index 1 to 5 exactly one image is active, e.g. index 3 activates only imgCar3; any
        // other index leaves all five hidden.
        ImgDict["imgCar" + 1].gameObject.SetActive(index == 1);
        ImgDict["imgCar" + 2].gameObject.SetActive(index == 2);

        ImgDict["imgCar" + 3].gameObject.SetActive(index == 3);
        ImgDict["imgCar" + 4].gameObject.SetActive(index == 4);
        ImgDict["imgCar" + 5].gameObject.SetActive(index == 5);
        TextDict["txtPrice"].text = CarManager.Instance.cars[index].price+"";
    }
    public override void ShowPanel()
    {
        preState = GameMgr.Instance.GameState;
        // A fresh random pick happens on every show. When no car is locked the method returns
        // before base.ShowPanel, so the panel stays hidden.
        car = ShowRandowCar();
        Debug.Log("car:"+car);
        if (car==-1)
        {
            return;
        }
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            CarsView.Instance.CarPos.gameObject.SetActive(false);
        }
        base.ShowPanel();
        ShowCar(car);
        // In scene 0 only Close is offered; in other scenes Next and Watch appear instead of
        // Close.
        ButtonDict["btnNext"].gameObject.SetActive(SceneManager.GetActiveScene().buildIndex != 0);
        ButtonDict["btnClose"].gameObject.SetActive(SceneManager.GetActiveScene().buildIndex == 0);
        ButtonDict["btnWatch"].gameObject.SetActive(SceneManager.GetActiveScene().buildIndex != 0);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        // The car display comes back only if the panel was opened from car selection in scene 0.
        if (SceneManager.GetActiveScene().buildIndex == 0 && preState== GameState.CARSSELECT)
        {
            CarsView.Instance.CarPos.gameObject.SetActive(true);
        }
    }

    public int ShowRandowCar()
    {
        al.Clear();
        for(int i=0;i<CarManager.Instance.cars.Count;i++)
        {
            if(CarManager.Instance.cars[i].Locked==true)
            {
                al.Add(i);
            }
        }
        int c=-1;
        if(al.Count>0)
        {
            // Random.Range with int bounds excludes the upper bound, so every locked index can be
            // drawn, e.g. locked cars {2, 4} give al.Count = 2 and a pick of al[0] or al[1].
            c = (int)al[Random.Range(0,al.Count)];
        }
        return c;
    }

    public void Reward()
    {
        // preCar changes only when the current car is unlocked, so after an earlier trial it keeps
        // the last owned car.
        if(!CarManager.Instance.currentCar.Locked)
        {
            preCar = CarManager.Instance.currentCar.id;
        }
        
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            HidePanel();
            // isTry marks the car as a trial; OverView.Show clears it and switches back to preCar.
            CarManager.Instance.cars[car].isTry = true;
            CarManager.Instance.currentCar = CarManager.Instance.cars[car];
            CarsView.Instance.UpdateInfo(CarManager.Instance.currentCar);
            CarsViewPresenter.Instance.ShowPanel();
            TipViewPresenter.Instance.UpdateTipMessage("试用一次成功!");
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("试用一次成功!");
            CarManager.Instance.cars[car].isTry = true;
            CarManager.Instance.currentCar = CarManager.Instance.cars[car];
            AdsManager.HideBanner();
            GameMgr.Instance.StartGame();
        }
    }
}
