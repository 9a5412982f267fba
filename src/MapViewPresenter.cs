/*
 * Runs the map and mode picker. Back returns to the car screen, Next shows the mode panel with
 * each mode's best score, and LoadScene opens the scene named Play plus the current map's Id, such
 * as Play2 for Id 2. MapManager.Instance.currentMap is the shared state: SelectedMap or a purchase
 * sets it, SelectedType writes its type, and the police flag on GameMgr follows that type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MapViewPresenter: ViewPresenterMono<MapViewPresenter, MapView>
{
    
    protected override void Execute(ViewEvent ve, object o)
    {
        switch(ve)
        {
            case ViewEvent.Back:
                HidePanel();
                CarsViewPresenter.Instance.ShowPanel();
                break;
            case ViewEvent.Next:
                ShowType();
                PopularizeViewPresenter.Instance.HidePanel();
                break;
            case ViewEvent.LoadScene:
                // ShowPanel clears police, so mode One sets it again right before the scene loads.
                if (MapManager.Instance.currentMap.type == Map.Type.One)
                    GameMgr.Instance.police = true;
                SceneManager.LoadScene("Play" + MapManager.Instance.currentMap.Id);
                break;

            case ViewEvent.Locked:
                UnLockedMap((int)o);
                break;
            case ViewEvent.SelectedMap:
                SelectedMap((int)o);
                break;
            case ViewEvent.SelectedType:
                SelectedType((int)o);
                break;
            case ViewEvent.FreeCoins:
                AdsManager.ShowRewardAds();
                break;
            default:
                break;

        }
        SoundManager.Instance.PlayAudio("click");        
    }

    private void LoadGameDeleay()
    {

    }


    /// <summary>
    /// Index i comes from the view and must fall within mapList. On payment, the map becomes
    /// current and unlocked, and its lock image and the coin label refresh; otherwise a tip appears
    /// and shop tab 0 opens.
    /// </summary>
    private void UnLockedMap(int i)
    {
        if (PlayerManager.Instance.GetCoins(MapManager.Instance.mapList[i].Price))
        {
            MapManager.Instance.currentMap = MapManager.Instance.mapList[i];
            MapManager.Instance.currentMap.Locked = false;
            ViewComponent.UpdateImgLocked(i, MapManager.Instance.mapList[i].Locked);
            ViewComponent.UpdatePlayCoins(PlayerManager.Instance.player.Coins);
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
            ShopView.Instance.ShowPanel(0);
        }
    }

    private void SelectedMap(int i)
    {
        // A locked map can't be chosen, and currentMap stays as it was.
        if (MapManager.Instance.mapList[i].Locked)
        {
            TipViewPresenter.Instance.UpdateTipMessage("未解锁");
            return;
        }
        MapManager.Instance.currentMap = MapManager.Instance.mapList[i];
        ViewComponent.SetMapBgPos(i);
    }

    private void SelectedType(int i)
    { 
        // The highlight moves before the switch, so an index outside 0–3 still moves it and clears
        // police while the map keeps its earlier type.
        ViewComponent.SetMapBg2Pos(i);

        // The type is written onto the current map, so the mode choice must come after the map
        // choice. Only mode One turns police on; another choice turns it off.
        GameMgr.Instance.police = false;
        switch (i)
        {
            case 0:
                MapManager.Instance.currentMap.type = Map.Type.One;
                GameMgr.Instance.police = true;
                break;
            case 1:
                MapManager.Instance.currentMap.type = Map.Type.Two;
                break;
            case 2:
                MapManager.Instance.currentMap.type = Map.Type.Timer;
                break;
            case 3:
                MapManager.Instance.currentMap.type = Map.Type.No;
                break;
            default:
                break;

        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        ViewComponent.UpdatePlayCoins(PlayerManager.Instance.player.Coins);
        // Clearing police here keeps a flag left from an earlier run out of the next one.
        GameMgr.Instance.police = false;
    }

    public override void HidePanel()
    {
        base.HidePanel();
        // The Popularize panel is hidden together with this one.
        PopularizeViewPresenter.Instance.HidePanel();
    }

    /// <summary>
    /// 显示场景
    /// </summary>
    public void ShowScene()
    {
        ViewComponent.UpdatePlayCoins(PlayerManager.Instance.player.Coins);
        // View slot i mirrors mapList[i], so the view needs one slot for each map.
        for (int i = 0; i < MapManager.Instance.mapList.Count; i++)
        {
            ViewComponent.UpdateImgLocked(i, MapManager.Instance.mapList[i].Locked);
            ViewComponent.UpdateTextPrice(i, MapManager.Instance.mapList[i].Price);
        }
        ViewComponent.ShowImgScene();
    }

    //显示游戏模式
    public void ShowType()
    {
        // Slots 0–2 show Score0–Score2, the same fields that OverViewPresenter.Score links to
        // modes One, Two and Timer.
        ViewComponent.UpdateTextScore(0, PlayerManager.Instance.player.Score0);
        ViewComponent.UpdateTextScore(1, PlayerManager.Instance.player.Score1);
        ViewComponent.UpdateTextScore(2, PlayerManager.Instance.player.Score2);
        ViewComponent.ShowImgType();
    }

    public void UpdateCoins()
    {
        ViewComponent.UpdatePlayCoins(PlayerManager.Instance.player.Coins);
    }
}
