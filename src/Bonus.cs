/*
 * Runs a scrolling bonus reel and awards the image that stops nearest a marker. StartBonusGame
 * locks both buttons and starts the StartGame coroutine. That coroutine moves every reel image
 * along x for a random time, wrapping any image that passes minx. It then calls Check, which
 * passes the image closest to the check marker to AwardAnimation. That animation moves the image
 * to the marker, scales it, holds it, returns it, and only then clears isStart and re-enables the
 * buttons. While isStart is set, BackBonusGame cannot hide the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class Bonus : MonoBehaviour
{
     public Button btnBonusBack, btnBonusStart;
     public Image[] imgBonus;
     public Image check;
     public AnimationCurve ac;
     public AnimationCurve ac2;

     /// <summary>
     /// Local x at which a reel image is wrapped; StartGame resets it to -477 on each spin.
     /// </summary>
     float minx;

     /// <summary>
     /// True whenever no spin or award animation is running.
     /// </summary>
     public bool IsOK
     {
          get
          {
               return ! isStart;
          }
     }

     public bool isStart = false;

     public void StartBonusGame()
     {
          // Ignores presses while a spin or award is still running, so only one StartGame
          // coroutine runs at a time.
          if (isStart)
               return;
          isStart = true;

          btnBonusBack.interactable = false;
          btnBonusStart.interactable = false;

          StartCoroutine(StartGame());
     }

     /// <summary>
     /// 退出 转盘 游戏
     /// </summary>
     public void BackBonusGame()
     {
          if (isStart)
               return;
          check.transform.parent.gameObject.SetActive(false);
     }

     IEnumerator StartGame()
     {
          minx = -477;
          float timer = 0;
          // Random.Range with int arguments excludes the maximum, so s is a whole number from 200
          // to 399 and t is 7 to 10 seconds.
          float s = Random.Range(200, 400);

          float ss = 0;
          int t = Random.Range(7, 11);
          while (timer <= t)
          {
               yield return 1;
               timer += Time.deltaTime;
               // Speed factor follows the ac curve over the spin, and motion stops once the curve
               // reaches 1. Example: with s = 300 and ac giving 0.5, ss = -150, so each image
               // moves 150 units per second times Vector3.left's sign flipped.
               ss = (ac.Evaluate(timer/ t) - 1) * s;
               for (int i = 0; i < imgBonus.Length; i++)
               {
                    imgBonus[i].rectTransform.Translate(Vector3.left * Time.deltaTime * ss);
               }

               // A wrapped image is placed one width after its predecessor, and image 0 goes after
               // the last one. All images are spaced by image 0's width. Example: if image 1 sits
               // at x = 100 and the width is 120, image 2 moves to 220.
               for (int i = 0; i < imgBonus.Length; i++)
               {
                    if (imgBonus[i].rectTransform.localPosition.x <= minx)
                    {
                         if (i == 0)
                              imgBonus[0].rectTransform.localPosition = new Vector3(imgBonus[imgBonus.Length - 1].rectTransform.localPosition.x + imgBonus[0].rectTransform.sizeDelta.x, imgBonus[0].rectTransform.localPosition.y, imgBonus[0].rectTransform.localPosition.z);
                         else
                              imgBonus[i].rectTransform.localPosition = new Vector3(imgBonus[i - 1].rectTransform.localPosition.x + imgBonus[0].rectTransform.sizeDelta.x, imgBonus[i - 1].rectTransform.localPosition.y, imgBonus[i - 1].rectTransform.localPosition.z);
                    }
               }
          }

          Check();
     }

     public void Check()
     {
          // The comparison is strict, so on equal distances the lower index wins.
          int n = 0;
          for (int i = 0; i < imgBonus.Length; i++)
          {
               if (Vector3.Distance(check.transform.position, imgBonus[i].transform.position) <
                         Vector3.Distance(check.transform.position, imgBonus[n].transform.position))
               {
                    n = i;
               }
          }

          ShowAward(imgBonus[n].rectTransform);
     }

     public void ShowAward(RectTransform rct)
     {
          StartCoroutine(AwardAnimation(rct));
     }

     IEnumerator AwardAnimation(RectTransform rct)
     {
          check.gameObject.SetActive(false);
          // Drawing it last puts the awarded image above its sibling reel images.
          rct.SetAsLastSibling();

          Vector3 oldPos = rct.position;
          Vector3 tempPos = check.transform.position;
          Vector3 tempScale = Vector3.one;

          float timer = 0;
          while (timer < 5)
          {
               yield return 1;
               timer += Time.deltaTime;

               // For the first 2 seconds the image scales to twice ac2. During the first 0.5
               // seconds it also slides to the marker, since timer*2 reaches 1 at 0.5. From 2 to
               // 4.5 seconds it holds still.
               if (timer <= 2)
               {
                    if (timer < 0.5f)
                         rct.position = Vector3.Lerp(oldPos, tempPos, timer * 2);
                    tempScale.x = ac2.Evaluate(timer / 2) * 2;
                    tempScale.y = ac2.Evaluate(timer / 2) * 2;
                    rct.localScale = tempScale;
               }

               // In the final half second it slides back to its reel slot and eases its scale
               // toward one.
               if (timer > 4.5)
               {
                    rct.position = Vector3.Lerp(tempPos, oldPos, (timer - 4.5f) * 2);
                    rct.localScale = Vector3.Lerp(rct.localScale, Vector3.one, (timer - 4.5f) * 2);
               }
          }

          isStart = false;
          check.gameObject.SetActive(true);

          btnBonusBack.interactable = true;
          btnBonusStart.interactable = true;
     }
}
