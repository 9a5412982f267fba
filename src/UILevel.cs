/*
 * Level list entry driven by UpdateInfo, which copies index, name, star count and lock state from
 * a Level into write-only properties. It also wires the background button to report the level
 * index through OnClickLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UILevel : MonoBehaviour
{
     [SerializeField]
     private Button btnBg;
     [SerializeField]
     private Image imgLock;
     [SerializeField]
     private Image[] imgStars;
     [SerializeField]
     private Text txtLevel;
     [SerializeField]
     private Text txtName;

     public Action<int> OnClickLevel;

     /// <summary>
     /// 设置星星
     /// </summary>
     public int Star
     {
          set
          {

               // All stars are hidden first, so a value outside 1 to imgStars.Length leaves none
               // shown. Example: Star = 2 with three images shows the first two.
               foreach (Image tempI in imgStars)
               {
                    tempI.gameObject.SetActive(false);
               }

               if (value > 0 && value <= imgStars.Length)
               {
                    for (int i = 0; i < imgStars.Length; i++)
                    {
                         imgStars[i].gameObject.SetActive(value > i);
                    }
               }
          }
     }

     public bool Lock
     {
          set
          {
               imgLock.gameObject.SetActive(value);
          }
     }

     public string Name
     {
          set
          {
               txtName.text = value;
          }
     }

     public int Level
     {
          set
          {
               // Zero or negative levels leave the previous text unchanged.
               if (value > 0)
               {
                    txtLevel.text = value.ToString();
               }
          }
     }

     public void UpdateInfo(Level lev)
     {
          Level = lev.Index;
          Name = lev.Name;
          Star = lev.Star;
          
          Lock = lev.Lock;

          // Each call adds another listener without removing earlier ones, so one click invokes
          // OnClickLevel once per UpdateInfo call.
          btnBg.onClick.AddListener(() =>
          {
               if (OnClickLevel != null)
               {
                    OnClickLevel.Invoke(lev.Index);
               }
          });

     }
}
