/*
 * Chases the player along the road. While it is more than d ahead of the player, it eases its
 * speed toward just under theirs. Otherwise it speeds up, keeps the road object 2 units behind
 * itself, and every 0.2 s casts a forward ray from each lane marker. Calu picks the lane with the
 * longest clear ray. Move steers toward that lane until the car is 10 ahead of the player, and
 * then steers toward the player's x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceCar : MonoBehaviour {

    public Transform road;

    public Transform body;
    public Transform Wheel1;
    public Transform Wheel2;
    public Transform BlueLight;
    public Transform RedLight;

    public Transform[] roadWays;

    public float speed;
    public float angle;
    public float angleSpeed;

 

    /// <summary>
    /// One hit per lane, in the same order as roadWays; Calu indexes roadWays with any of these
    /// indices, so both arrays are expected to hold four entries.
    /// </summary>
    private RaycastHit[] hit = new RaycastHit[4];

    public float gotoRoad;
    public int roadId;

    private bool b;
    private bool change;

    private float t;

    Quaternion target;
    public LineCarControl player;
    private float steer;

    LayerMask lm = 9220;

    public AudioSource audio;

    private float dis;

    /// <summary>
    /// Switching between 10 and 0 gives hysteresis. Once the car is more than 10 ahead, it slows
    /// until it is no longer ahead of the player at all, then speeds up again until it is 10 ahead.
    /// </summary>
    private float d = 10;
    private void Start()
    {
        audio.Play();
    }

    private void FixedUpdate()
    {
        if (transform.position.z > player.transform.position.z + d)
        {
            // Eases toward a bit under the player's speed on the internal scale; for example,
            // CurrentSpeed 90 gives 90 × 0.277 - 2 ≈ 22.9.
            speed = Mathf.Lerp(speed, GameMgr.Instance.lineCarControl.CurrentSpeed * 0.277f - 2, Time.deltaTime);
            d = 0;
        }
        else
        {


            d = 10;

            speed += Time.deltaTime * 5;
            // The road object takes this car's y, keeps its own x, and sits 2 units behind in z.
            Vector3 pos = transform.position;
            pos.x = road.transform.position.x;
            pos.z = transform.position.z - 2;
            road.position = pos;

            t += Time.deltaTime;
            if (t > 0.2f)
            {
                t = 0;
                RayHit();
            }
        }

        Calu();
        Move();
    }

    /// <summary>
    /// 获取最大距离的轨道
    /// </summary>
    /// <returns></returns>
    private int Calu()
    {
        // Strictly greater means ties go to the lowest index; before the first RayHit every
        // distance is 0, so lane 0 wins.
        float max = hit[0].distance;
        int maxId = 0;

        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].distance > max)
            {
                max = hit[i].distance;
                maxId = i;
            }

        }

        gotoRoad = roadWays[maxId].position.x;
        dis = hit[maxId].distance;
        roadId = maxId;
        return maxId;
    }

    private void Move()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        // The wheels spin by speed degrees each step, and the beacons turn 10 degrees each step.
        Wheel1.Rotate(Vector3.right, speed);
        Wheel2.Rotate(Vector3.right, speed);
        BlueLight.Rotate(Vector3.up, 10);
        RedLight.Rotate(Vector3.up, 10);

        if (transform.position.z < player.transform.position.z + 10)
        {
            // Slides sideways at 5 units per second until within 0.2 of the chosen lane; steer is
            // set directly to -1, 0 or 1.
            if (transform.position.x - gotoRoad >= 0.2f)
            {
                transform.Translate(-transform.right * Time.deltaTime * 5);
                steer = -1;
            }
            else if (transform.position.x - gotoRoad <= -0.2f)
            {
                transform.Translate(transform.right * Time.deltaTime * 5);
                steer = 1;
            }
            else
            {
                steer = 0;
            }
        }
        else
        {
            if (transform.position.x - player.transform.position.x >= 0.2f)
            {
                // Once ahead, it tracks the player's x at 0.04 × speed sideways and eases steer
                // instead of snapping it.
                transform.Translate(-transform.right * Time.deltaTime * speed * 0.04f);
                steer = Mathf.Lerp(steer, -1, Time.deltaTime * 2);
            }
            else if (transform.position.x - player.transform.position.x <= -0.2f)
            {
                transform.Translate(transform.right * Time.deltaTime * speed * 0.04f);
                steer = Mathf.Lerp(steer, 1, Time.deltaTime * 2);
            }
            else
            {
                steer = Mathf.Lerp(steer, 0, Time.deltaTime * 2);

            }
        }




        // The body yaws by steer × angle degrees, easing toward it at angleSpeed.
        target = Quaternion.Euler(0, steer * angle, 0);
        body.rotation = Quaternion.Lerp(body.rotation, target, Time.deltaTime * angleSpeed);


    }

    private void RayHit()
    {
        for (int i = 0; i < roadWays.Length; i++)
        {
            if (Physics.Raycast(roadWays[i].position, Vector3.forward, out hit[i], 1000, lm))
            {
                Debug.DrawRay(roadWays[i].position, Vector3.forward * hit[i].distance, Color.red);
            }
            else
            {
                // A lane with nothing within 1000 units counts as 1000, the ray's full length, so
                // it beats any lane that got a hit.
                hit[i].distance = 1000;
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {

        }
        
            
    }
    /// <summary>
    /// Flashes the given car off and on twice in 0.2 s steps, 0.8 s in all, then passes it to
    /// PoolW.Instance.HideAICar; it must be run with StartCoroutine.
    /// </summary>
    IEnumerator HideCar(GameObject go)
    {
        go.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        go.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        go.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        go.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        PoolW.Instance.HideAICar(go);
    }

}
