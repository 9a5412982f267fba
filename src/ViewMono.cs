using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// base class of Mono View
/// </summary>
public class ViewMono : MonoBehaviour
{

    [HideInInspector]
    public GameState gameState;

    //handle func delegate
    public delegate void ViewDelegate(ViewEvent ve, object o = null);

    //constant char
    public const string BTN = "btn";
    public const string IMG = "img";
    public const string TXT = "txt";

    //all buttons name and object dictionary
    protected Dictionary<string, UnityEngine.UI.Button> ButtonDict = new Dictionary<string, Button>();
    //text name and obejct dictionary
    protected Dictionary<string, Text> TextDict = new Dictionary<string, Text>();
    //image name and dictionary
    protected Dictionary<string, Image> ImgDict = new Dictionary<string, Image>();

    //result   view object of this view
    [SerializeField]
    protected GameObject ViewObject;

    public ViewDelegate OnSendMessage = null;

    #region public function
    /// <summary>
    /// Dictionaries are filled before InitPanel so overriding panels can already look up children
    /// by name.
    /// </summary>
    protected virtual void Awake()
    {
        InitButton();
        InitText();
        InitImg();
        InitPanel();
    }
    

    protected virtual void InitPanel() { }
    #endregion

    #region protect function
    /// <summary> 
    /// initializtion all button and add to dictionary
    /// </summary>
    protected virtual void InitButton()
    {
        // Passing true includes inactive children, so hidden buttons are registered too;
        // ViewObject must be assigned beforehand.
        Button[] buttons = ViewObject.transform.GetComponentsInChildren<Button>(true);
        foreach (var item in buttons)
        {
            // Only children whose name starts with "btn" are tracked; the match is case-sensitive.
            if (item.name.StartsWith(BTN))
            {
                if (ButtonDict.ContainsKey(item.name))
                {
                    Debug.Log(item.name);
                    Debug.LogError(" Button has key");
                }
                // Clicks route to HandButton with the button's GameObject; its return value is
                // discarded.
                item.onClick.AddListener(() =>
                {
                    HandButton(item.gameObject);
                });
                // On a duplicate name the later button replaces the entry, but the earlier one
                // keeps its listener.
                ButtonDict[item.name] = item;
            }
        }
    }

    protected virtual Button GetButton(string key)
    {
        if (ButtonDict.ContainsKey(key))
        {
            return ButtonDict[key];
        }
        // Missing keys yield null instead of throwing, unlike direct dictionary indexing.
        return null;
    }
    /// <summary>
    /// initialize all text and add to dictionary 
    /// </summary>
    protected virtual void InitText()
    {
        Text[] texts = ViewObject.transform.GetComponentsInChildren<Text>(true);
        foreach (var item in texts)
        {
            if (item.name.StartsWith(TXT))
            {
                if (TextDict.ContainsKey(item.name))
                {
                    Debug.Log(item.name);
                    Debug.LogError(" TextDict has key:" + item.name);
                }
                TextDict[item.name] = item;
            }
        }
    }
    /// <summary>
    /// initialize all image and add to dictionary
    /// </summary>
    protected virtual void InitImg()
    {
        Image[] images = ViewObject.transform.GetComponentsInChildren<Image>(true);
        foreach (var item in images)
        {
            if (item.name.StartsWith(IMG))
            {
                if (ImgDict.ContainsKey(item.name))
                {
                    Debug.LogError(" ImgDict has key");
                }
                // A duplicate image name is logged, and the last one found wins.
                ImgDict[item.name] = item;
            }
        }
    }


    /// <summary>
    /// hand button 
    /// </summary>
    protected virtual bool HandButton(GameObject btn)
    {
        if (OnSendMessage != null)
        {
            
            return false;
        }

        return true;
    }


    /// <summary>
    /// set button interactable
    /// </summary>
    protected virtual void SetButtonInteractable(string key,bool flag)
    {
        // Unknown keys are silently ignored here and in the two setters below.
        if (ButtonDict.ContainsKey(key))
        {
            ButtonDict[key].interactable = flag;
        }
    }
    /// <summary>
    /// set button active
    /// </summary>
    protected virtual void SetButtonActive(string key, bool flag = true)
    {
        if (ButtonDict.ContainsKey(key))
        {
            ButtonDict[key].gameObject.SetActive(flag);
        }
    }
    /// <summary>
    /// set image state
    /// </summary>
    protected virtual void SetImageState(string key, bool flag)
    {
        if (ImgDict.ContainsKey(key))
        {
            ImgDict[key].gameObject.SetActive(flag);
        }
    }

    #endregion

    #region override function
    /// <summary>
    /// show panel , set panel game object active
    /// </summary>
    public virtual void ShowPanel()
    {
        // Views left at GameState.None show without changing the global game state.
        if (gameState != GameState.None)
        {
            GameMgr.Instance.GameState = gameState;
        }
        if (!ViewObject.activeSelf)
        {
            ViewObject.SetActive(true);
        }
    }

    /// <summary>
    /// hide panel
    /// </summary>
    public virtual void HidePanel()
    {
        if (ViewObject.activeSelf)
        {
            ViewObject.SetActive(false);
        }
    }
    #endregion

}
