using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopView : ViewMono {

    public static ShopView Instance;
    public GameState preState;

    private int curShow;
    private string payItem;
    private int gettimes;
    public bool istest = false;
    void Awake()
    {
        gameState = GameState.Shop;
        base.Awake();
        Instance = this;
        string y = DateTime.Today.Year.ToString();
        string m = DateTime.Today.Month.ToString();
        string d = DateTime.Today.Day.ToString();
        string nowtime = y + m + d;
        string str = PlayerPrefs.GetString("zjzdiamondtime", nowtime);
        if (nowtime != str)
        {
            PlayerPrefs.SetInt("zjzfreetoget", 0);
            gettimes = 0;
        }
        
        Debug.Log("====> ShopView.awake==="+this.name);
        AndroidJavaClass mJavaClass = new AndroidJavaClass("com.selrobex.huawei.Comm");
        string re = mJavaClass.CallStatic<string>("isVideoLoad");
        
        if (re.Equals("true"))
        {
            Debug.Log("====> ShopView.awake111===");
            ImgDict["imgShopDiamond"].gameObject.transform.FindChild("btnShopItem1").gameObject.active=true;
        }else if(re.Equals("false")){
            Debug.Log("====> ShopView.awake222===");
            ImgDict["imgShopDiamond"].gameObject.transform.FindChild("btnShopItem1").gameObject.active=false;
        }
    }
    
    protected override bool HandButton(GameObject btn)
    {
        Debug.Log("====> ShopView.HandButton"+this.name);
        base.HandButton(btn);
        switch (btn.gameObject.name)
        {
            case "btnShowDiamond":
                curShow = 0;
                ImgDict["imgShopGift"].gameObject.SetActive(false);
                ImgDict["imgShopDiamond"].gameObject.SetActive(true);
                break;
            case "btnBack":
                HidePanel();
                GameMgr.Instance.GameState = preState;
                break;
            case "btnBuyGift":
                payItem = "giftunlockall";
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                    jc.CallStatic("pay", "特惠礼包", 1000, "特惠礼包");
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
#if UNITY_EDITOR
                    Payed("特惠礼包");
#endif
                }
                break;
            default:
                break;
        }
        if (btn.gameObject.name == "btnShopItem4")
        {
            payItem = "d600";
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石600个", 500, "钻石600个");
               
            }
            catch (Exception e)
            {
                Debug.LogException(e);
#if UNITY_EDITOR
                Payed("钻石600个");
#endif
            }
        }
        else if (btn.gameObject.name == "btnShopItem8")
        {
            payItem = "d7500";
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石7500个", 3000, "钻石7500个");
                
            }
            catch (Exception e)
            {
                Debug.LogException(e);
#if UNITY_EDITOR
                Payed("钻石7500个");
#endif
            }
        }
        else if (btn.gameObject.name == "btnShowGift")
        {
            curShow = 1;
            ImgDict["imgShopGift"].gameObject.SetActive(true);
            ImgDict["imgShopDiamond"].gameObject.SetActive(false);
        }
        if (btn.gameObject.name == "btnShopItem7")
        {
            payItem = "d3500";
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石3500个", 2000, "钻石3500个");
               
            }
            catch (Exception e)
            {
                Debug.LogException(e);
#if UNITY_EDITOR
                Payed("钻石3500个");
#endif
            }
        }
        else if (btn.gameObject.name == "btnShopItem6")
        {
            payItem = "d2000";
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石2000个", 1500, "钻石2000个");
               
            }
            catch (Exception e)
            {
                Debug.LogException(e);
#if UNITY_EDITOR
                Payed("钻石2000个");
#endif
            }
        }
        else if (btn.gameObject.name == "btnShopItem5")
        {
            payItem = "d950";
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石950个", 800, "钻石950个");
               
            }
            catch (Exception e)
            {
                Debug.LogException(e);
#if UNITY_EDITOR
                Payed("钻石950个");
#endif
            }
        }
        if (btn.gameObject.name == "btnShopItem3")
        {
            payItem = "d340";
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石340个", 300, "钻石340个");
                
            }
            catch (Exception e)
            {
                Debug.LogException(e);
#if UNITY_EDITOR
                Payed("钻石340个");
#endif
            }
        }
        if (btn.gameObject.name == "btnShopItem2")
        {
            payItem = "d210";
            istest = false;
            if (istest)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("pay", "钻石210个", 1, "钻石210个");
            }
            else
            {
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                    jc.CallStatic("pay", "钻石210个", 200, "钻石210个");
                   
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
#if UNITY_EDITOR
                    Payed("钻石210个");
#endif
                }
            }
        }
        if (btn.gameObject.name == "btnShopItem1")
        {
            payItem = "d100";
            AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
           
            if (jc.CallStatic<int>("getBlack") == 0)
            {
                if (PlayerPrefs.GetInt("zjzfreetoget",0) < 1)
                {
                    Payed("钻石100");
                }
                else
                {
                    jc.CallStatic("toast", "今日领取已达上限");
                }
            }
            else
            {
                try
                {
                    if (PlayerPrefs.GetInt("zjzfreetoget", 0) < 1)
                    {
                        jc.CallStatic("showKds", "video", 3, "UI,Payed,钻石100");
                    }
                    else
                    {
                        jc.CallStatic("toast", "今日领取已达上限");
                    }
                }
                catch
                {
                    jc.CallStatic("toast", "暂无广告");
                }
            }
        }
        return true;
    }


    public void ShowPanel(int i)
    {
        this.curShow = i;
        this.preState = GameMgr.Instance.GameState;
        Debug.Log("preState:" + preState);
        this.ShowPanel();
        if (i == 1)
        {
            ImgDict["imgShopGift"].gameObject.SetActive(true);
            ImgDict["imgShopDiamond"].gameObject.SetActive(false);
        }
        else
        {
            ImgDict["imgShopGift"].gameObject.SetActive(false);
            ImgDict["imgShopDiamond"].gameObject.SetActive(true);
        }
    }
    public void UpdateDiamonds()
    {
        TextDict["txtPlayerCoin"].text = PlayerManager.Instance.player.Coins.ToString(); 
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            CarsView.Instance.CarPos.gameObject.SetActive(false);
        }
        UpdatePanel();
    }

    private void UpdatePanel()
    {
        if (curShow == 1)
        {
            ImgDict["imgShopGift"].gameObject.SetActive(!PlayerManager.Instance.player.IsGetedGift);
        }
        ButtonDict["btnShowGift"].gameObject.SetActive(!PlayerManager.Instance.player.IsGetedGift);
        UpdateDiamonds();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        if (SceneManager.GetActiveScene().buildIndex == 0 && preState == GameState.CARSSELECT)
        {
            CarsView.Instance.CarPos.gameObject.SetActive(true);
        }
    }
    public void Payed(string re)
    {
        Debug.Log("====> ShopView.Payed111=="+re);
        if (re == "1")
        {
            PlayerManager.Instance.player.Coins++;
        }
        if (re == "1000")
        {
            TipViewPresenter.Instance.UpdateTipMessage("解锁车辆成功!");            
            for(int i = 0; i < CarManager.Instance.cars.Count; i++){
                CarManager.Instance.cars[i].Locked = false;
            }
            if (SceneManager.GetActiveScene().buildIndex != 0)
            {
                TipViewPresenter.Instance.UpdateTipMessage("解锁这辆车成功!");
                CarManager.Instance.cars[RecoCarView.Instance.car].Locked = false;
                CarManager.Instance.currentCar = CarManager.Instance.cars[RecoCarView.Instance.car];
                AdsManager.HideBanner();
                GameMgr.Instance.StartGame();
            }
            
            PlayerManager.Instance.player.IsGetedGift = true;
        }else if (re == "200"){
            PlayerManager.Instance.player.Coins += 210;
            TipViewPresenter.Instance.UpdateTipMessage("获得210钻石");
        }else if(re == "300"){
            PlayerManager.Instance.player.Coins += 340;
            TipViewPresenter.Instance.UpdateTipMessage("获得340钻石");
        }else if(re == "500"){
            PlayerManager.Instance.player.Coins += 600;
            TipViewPresenter.Instance.UpdateTipMessage("获得600钻石");
        }else if(re == "800"){
            PlayerManager.Instance.player.Coins += 950;
            TipViewPresenter.Instance.UpdateTipMessage("获得950钻石");
        }else if(re == "1500"){
            PlayerManager.Instance.player.Coins += 2000;
            TipViewPresenter.Instance.UpdateTipMessage("获得2000钻石");
        }else if(re == "2000"){
            PlayerManager.Instance.player.Coins += 3500;
            TipViewPresenter.Instance.UpdateTipMessage("获得3500钻石");
        }else if(re == "3000"){
            PlayerManager.Instance.player.Coins += 7500;
            TipViewPresenter.Instance.UpdateTipMessage("获得7500钻石");
        }else if(re == "钻石340个"){
            PlayerManager.Instance.player.Coins += 340;
            TipViewPresenter.Instance.UpdateTipMessage("获得340钻石");
        }else if(re == "钻石210个"){
            PlayerManager.Instance.player.Coins += 210;
            TipViewPresenter.Instance.UpdateTipMessage("获得210钻石");
        }else if (re == "钻石950个")
        {
            PlayerManager.Instance.player.Coins += 950;
            TipViewPresenter.Instance.UpdateTipMessage("获得950钻石");
        }else if(re == "钻石7500个"){
            PlayerManager.Instance.player.Coins += 7500;
            TipViewPresenter.Instance.UpdateTipMessage("获得7500钻石");
        }

        else if (re == "特惠礼包")
        {
            TipViewPresenter.Instance.UpdateTipMessage("解锁车辆成功!");            
            for(int i = 0; i < CarManager.Instance.cars.Count; i++){
                CarManager.Instance.cars[i].Locked = false;
            }
            if (SceneManager.GetActiveScene().buildIndex != 0)
            {
                TipViewPresenter.Instance.UpdateTipMessage("解锁这辆车成功!");
                CarManager.Instance.cars[RecoCarView.Instance.car].Locked = false;
                CarManager.Instance.currentCar = CarManager.Instance.cars[RecoCarView.Instance.car];
                AdsManager.HideBanner();
                GameMgr.Instance.StartGame();
            }
            
            PlayerManager.Instance.player.IsGetedGift = true;
        }
        
		
		else if (re == "钻石100")
		{
			PlayerManager.Instance.player.Coins += 100;
			TipViewPresenter.Instance.UpdateTipMessage("获得100钻石");
            string y = DateTime.Today.Year.ToString();
            string m = DateTime.Today.Month.ToString();
            string d = DateTime.Today.Day.ToString();
            string nowtime = y + m + d;
            gettimes = gettimes + 1;
            PlayerPrefs.SetString("zjzdiamondtime", nowtime);
            PlayerPrefs.SetInt("zjzfreetoget", gettimes);
		}
       else if (re == "钻石3500个")
        {
            PlayerManager.Instance.player.Coins += 3500;
            TipViewPresenter.Instance.UpdateTipMessage("获得3500钻石");
        }	  
        else if (re == "钻石2000个")
        {
            PlayerManager.Instance.player.Coins += 2000;
            TipViewPresenter.Instance.UpdateTipMessage("获得2000钻石");
        }
        
        else if (re == "钻石600个")
        {
            PlayerManager.Instance.player.Coins += 600;
            TipViewPresenter.Instance.UpdateTipMessage("获得600钻石");
        }
        else if (re == "adfalse")
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
                jc.CallStatic("toast", "暂无视频广告，请稍后重试");
                
            }
            catch
            {                
            }
        }
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            CarsViewPresenter.Instance.UpdateCoin();
        }
        UpdatePanel();
    }
}
