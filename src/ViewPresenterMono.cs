/*
 * Base for all presenters. Awake takes the view from the same GameObject, publishes the component
 * of type T as Instance, and subscribes Execute to the view's OnSendMessage.
 */
using UnityEngine;

public class ViewPresenterMono<T, T2> : MonoBehaviour where T2:ViewMono
{
    /// <summary>
    /// Static per closed generic type, so each presenter has its own Instance; a later Awake of the
    /// same type overwrites it.
    /// </summary>
    public static T  Instance;
    public T2 ViewComponent;

    protected virtual void Awake()
    {
        ViewComponent = gameObject.GetComponent<T2>();
        Instance = GetComponent<T>();
        InitPanel();
    }

    protected virtual void Execute(ViewEvent ve, object o)
    {

    }

    protected virtual void InitPanel()
    {
        ViewComponent.OnSendMessage += Execute;
    }

    public virtual void ShowPanel()
    {
        ViewComponent.ShowPanel();
    }

    public virtual void HidePanel()
    {
        ViewComponent.HidePanel();
    }
}
