/*
 * Moves a traffic car along its own facing every physics step, either straight or with lane
 * changes toward a lane x from RoadSetting's roadWay array. BeforeGetObject re-randomises speed,
 * the first lane-change delay and the movement mode, and on Map.Type.Two maps it turns cars in
 * lanes One and Two around. Every 0.2 s two rays, one ahead and one behind, set minSpeed and
 * addSpeed. FixedUpdate then turns those flags into a speed change of 4 per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarAI : AI {

    public AIType type;
    public Way way;
    /// <summary>
    /// Shares RoadSetting's roadWay array, where index 0 to 3 gives the x of lanes One to Foure.
    /// </summary>
    private float[] roadWay;
    public float speed;
    /// <summary>
    /// timer counts up each step in MoveChanage, and a lane change starts when it reaches restimer.
    /// </summary>
    private float timer;
    private float restimer;
    private bool change;
    Rigidbody rig;


    public Way newWay;
    private GameObject lightRed;
    private GameObject lightYellow;

    //碰撞注意
    LayerMask lm = 9220;
    private Vector3 dir;
    /// <summary>
    /// Target lane x that MoveChanage slides toward; RandomWay sets it.
    /// </summary>
    public float temp;

    /// <summary>
    /// Set by RayHit; when both are true in the same step, the two speed changes cancel out.
    /// </summary>
    public bool addSpeed;
    public bool minSpeed;
    private void Awake()
    {
        roadWay = RoadSetting.Instance.roadWay;
        rig = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // On two-way maps, lanes One and Two run the other way, facing 180 degrees;
        // BeforeGetObject repeats this check when the car is reused.
        if (MapManager.Instance.currentMap.type == Map.Type.Two)
        {
            if (way == Way.One || way == Way.Two)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }

    }


    /// <summary>
    /// Collects elapsed time so that RayHit runs only every 0.2 s; resetting to 0 drops any time
    /// left over.
    /// </summary>
    float t;
    public void FixedUpdate()
    {
        switch (type)
        {
            case AIType.Vertical:
                MoveVertical();
                break;
            case AIType.Chanage:
                MoveChanage();
                break;
        }


        t += Time.deltaTime;
        if (t> 0.2f)
        {
            t = 0;
            RayHit();
        }
        if (addSpeed)
        {
            speed += Time.deltaTime * 4;
        }
        if (minSpeed)
        {
            speed -= Time.deltaTime * 4;
        }

    }

    public void BeforeGetObject()
    {
        speed = Random.Range(GameMgr.Instance.aiSpeed, GameMgr.Instance.aiSpeed + 10);
        // The int overload of Random.Range excludes its upper bound, so the first change comes
        // after 6 to 9 whole seconds.
        restimer = Random.Range(6, 10);
        timer = 0;
        // r is 0 or 1, giving an even chance of Vertical or Chanage.
        int r = Random.Range(0, 2);

        if (r == 0)
        {
            type = AIType.Vertical;
        }
        else if (r == 1)
        {
            type = AIType.Chanage;
        }


        // While police are out, every car is set to drive straight, whatever r picked.
        if (GameMgr.Instance.police)
        {
            type = AIType.Vertical;
        }

        if (MapManager.Instance.currentMap.type == Map.Type.Two)
        {
            if (way == Way.One || way == Way.Two)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }

    }



    private void MoveVertical()
    {
        // Translate works in local space, so a car turned 180 degrees moves toward -z.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    private void MoveChanage()
    {
        timer += Time.deltaTime;
        // Once the delay runs out, a new lane is picked; restimer = 10000 stops this from firing
        // again while the car is still sliding.
        if (timer >= restimer)
        {
            change = true;
            restimer = 10000;
            RandomWay();
        }

        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        if (change)
        {
            // Translate is local and transform.right is a world vector, so for cars at 0 and 180
            // degrees the two flips cancel and this moves toward smaller world x, at 0.25 units
            // per second.
            if (transform.position.x - temp >= 0.2f)
            {
                transform.Translate(-transform.right * Time.deltaTime * 0.25f);
            }
            else if (transform.position.x - temp < -0.2f)
            {
                transform.Translate(transform.right * Time.deltaTime * 0.25f);
            }
            else
            {
                // Within 0.2 of the target x the slide ends, and the next change waits 3 or 4
                // seconds, since Range(3, 5) is the int overload.
                change = false;
                timer = 0;
                restimer = Random.Range(3, 5);
            }
        }

    }

    private void RandomWay()
    {
        int r;

        // On two-way maps a car only switches between the two lanes on its own side, so it never
        // crosses into oncoming lanes.
        if (MapManager.Instance.currentMap.type == Map.Type.Two)
        {
            r = Random.Range(0, 2);
            if (way == Way.One || way == Way.Two)
            {
                switch (r)
                {
                    case 0:
                        way = Way.One;
                        temp = roadWay[0];
                        break;
                    case 1:
                        way = Way.Two;
                        temp = roadWay[1];
                        break;
                }
            }
            else if (way == Way.Three || way == Way.Foure)
            {
                switch (r)
                {
                    case 0:
                        way = Way.Three;
                        temp = roadWay[2];
                        break;
                    case 1:
                        way = Way.Foure;
                        temp = roadWay[3];
                        break;
                }
            }
        }
        else
        {
            r = Random.Range(0, 4);
            switch (r)
            {
                case 0:
                    way = Way.One;
                    break;
                case 1:
                    way = Way.Two;
                    break;
                case 2:
                    way = Way.Three;
                    break;
                case 3:
                    way = Way.Foure;
                    break;
            }
            // r lines up with the Way order above, so the same index picks the lane's x.
            temp = roadWay[r];
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Sets the velocity along world +z, whichever way the car faces.
            rig.velocity = 15 * Vector3.forward;
        }
    }


    public void RedLight(bool b)
    {
        lightRed.SetActive(b);
    }

    public void YellowLight()
    {
        StartCoroutine(Yellow());
    }

    IEnumerator Yellow()
    {
        // Blinks the yellow light four times: 0.1 s on and 0.1 s off, 0.8 s in all.
        for (int i = 0; i < 4; i++)
        {
            lightYellow.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            lightYellow.SetActive(false);
            yield return new WaitForSeconds(0.1f);
        }
    }



    /// <summary>
    /// Both rays run along the car's own facing, ahead and behind, up to 10 units, against the lm
    /// layers. A hit ahead sets minSpeed and a hit behind sets addSpeed.
    /// </summary>
    private void RayHit()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 10,lm))
        {
            minSpeed = true;
        }
        else {
            minSpeed = false;
        }
        if (Physics.Raycast(transform.position, -transform.forward, out hit, 10,lm))
        {
            addSpeed = true;
        }
        else
        {
            addSpeed = false;
        }
    }
}
