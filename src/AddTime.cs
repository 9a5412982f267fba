/*
 * While any collider is inside this trigger, GameMgr's addTime flag is set and the info background
 * turns green; when it leaves, both reset. The trigger deactivates itself once it is more than 50
 * units behind the player.
 */
using UnityEngine;

public class AddTime : MonoBehaviour {

	private void OnTriggerEnter(Collider col)
    {
        GameMgr.Instance.addTime = true;
        GameInfoViewPresenter.Instance.SetImgColorBgColor(Color.green);
    }

    private void OnTriggerExit(Collider col)
    {
        GameMgr.Instance.addTime = false;
        GameInfoViewPresenter.Instance.SetImgColorBgColor(Color.white);
    }

    private void Update()
    {
        if (transform.position.z - GameMgr.Instance.lineCarControl.transform.position.z < -50)
        {
            gameObject.SetActive(false);
        }
    }
}
