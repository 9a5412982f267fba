/*
 * Moves the player's car from steer, accelerate and brake input. It also drives the body tilt,
 * steering wheel, camera offset, speedometer, gear needle, and the Revs value that LineCarAudio
 * reads. An outside caller must call Move each step: it updates speed from the input or from the
 * boost (useFull, limited by Fuel), keeps speed between a floor and MaxSpeed, and moves the car
 * forward and sideways. Move then runs CalculateRevs, GearChanging and SetPointerAngle in that
 * order. Once GameMgr.over is set, Move instead slides the body back and eases speed down. Hits on
 * AI cars can end the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LineCarControl : MonoBehaviour
{
    public bool isMoto;
    public Transform cameraTransform;
    public Transform cameraFollow1;
    public Transform cameraFollow2;
    public Transform cameraFollow3;
    public Transform cameraContnier;
    public Transform shadow;
    GameObject light;
    public GameObject backCamera;
    [HideInInspector]
    public TriggerStarFont tsf;
    [HideInInspector]
    public LineCarAudio lineCarAudio;
    [HideInInspector]
    public Rigidbody rigi;

    [HideInInspector]
    public Collider collider;

    public Transform Body;

    [SerializeField] private GameObject hand;
    public GameObject rearLight;

    [SerializeField] private Transform[] wheelMesh;
    [SerializeField] private Transform steeringWheel;

    public float steery;

    public Transform speedPointer;
    public Transform gearPointer;



    [HideInInspector]
    public AudioSource fullAudioSource;
    [HideInInspector]
    public AudioSource skidAudioSource;

    public GameObject flame;
    /// <summary>
    /// Internal speed; CurrentSpeed multiplies it by 3.6, and MaxSpeed is compared on that
    /// CurrentSpeed scale.
    /// </summary>
    float speed;
    [HideInInspector]
    public float Brake;
    [HideInInspector]
    public float Acc;
    [HideInInspector]
    public float Fuel;
    [HideInInspector]
    public float MaxSpeed;
    [HideInInspector]
    public bool start;


    /// <summary>
    /// GearChanging keeps this between 0 and NoOfGears - 1, which is 4.
    /// </summary>
    public int m_GearNum;

    public float maxSteerAngle = 45;

    static int NoOfGears = 5;


    private Vector3 v1 = new Vector3(0, 0, 0.01f);
    private Vector3 v2 = new Vector3(0, 0, -0.01f);

    /// <summary>
    /// Starting needle angles for gears 1 to 5; SetPointerAngle moves from these toward -70 as the
    /// gear factor rises.
    /// </summary>
    private float gear1AngleZ = 96.5f;
    private float gear2AngleZ = 62.5f;
    private float gear3AngleZ = 28.5f;
    private float gear4AngleZ = -4.5f;
    private float gear5AngleZ = -38.5f;

    float m_GearFactor;
    public float Revs;


    /// <summary>
    /// How far the body has slid back after game over; it grows 20 per second.
    /// </summary>
    float overZ;

    [HideInInspector]
    public bool useFull;

    #region 设置

    public float bodyRotationY;
    public float bodyRotationX;
    public float bodyRotationZ;

    public float bodyRotationSpeed;

    public float pitch;

    public float camerZ;

    #endregion
    float f;

    Quaternion target;
    Quaternion target2;
    Quaternion wheelTarget;

    public bool wheelControl;

    public Transform RL;
    public Transform RR;

    public GameObject skidMark;
    GameObject skR;
    GameObject skL;

    /// <summary>
    /// Sets how strongly steering moves the car sideways in Move; Awake sets 40 for a motorbike and
    /// 25 for a car.
    /// </summary>
    public int Xspeed;

    /// <summary>
    /// 1 while boosting and 0 otherwise; it adds into f so the body pitches even without accel.
    /// </summary>
    int full;

    public float CurrentSpeed
    {
        get
        {
            return speed * 3.6f;
        }
    }

    public float motoX;
    public float motoY;
    public float motoZ;

    private float speedPointerAngleZ;
    private float gearPoniterAngleZ;
    private void Awake()
    {

        lineCarAudio = GetComponent<LineCarAudio>();

        // The needle's resting angle is read once, so SetPointerAngle adds its offset to a fixed
        // base rather than piling up.
        speedPointerAngleZ = speedPointer.localEulerAngles.z;

        // Two AudioSources are added at runtime; fullAudioSource only gets its clip in Start.
        fullAudioSource = gameObject.AddComponent<AudioSource>();

        skidAudioSource = gameObject.AddComponent<AudioSource>();

        rigi = GetComponent<Rigidbody>();

        collider = GetComponent<Collider>();

        // Outside the Garage scene, the child named "Light" is hidden and engine audio is switched
        // on. In the Garage, the camera rig, the shadow and the hand are hidden instead.
        if (SceneManager.GetActiveScene().name != "Garage")
        {
            light = transform.Find("Light").gameObject;
            light.SetActive(false);
            lineCarAudio.enabled = true;
            lineCarAudio.source.enabled = true;
        }
        else
        {
            cameraContnier.gameObject.SetActive(false);
            if (shadow)
            {
                shadow.gameObject.SetActive(false);
            }

            if (hand)
            {
                hand.SetActive(false);
            }
        }

        if (isMoto)
        {
            Xspeed = 40;
        }
        else
        {
            Xspeed = 25;
        }
    }

    void Start()
    {
        fullAudioSource.clip = ResManager.Instance.LoadPrefab(SoundManager.Instance.ResDir + "dq") as AudioClip;
        Body.transform.localPosition = Vector3.zero;
    }

    public void Move(float steer, float accel, int brake)
    {
        // brake is not clamped, and the branches below test accel and brake for exactly 0 or 1. A
        // partial accel such as 0.5 matches none of them, so outside of a boost, input leaves
        // speed unchanged that step.
        steer = Mathf.Clamp(steer, -1, 1);
        accel = Mathf.Clamp(accel, 0f, 1);

        // Without wheelControl the steering wheel snaps to its angle; with it, the wheel eases
        // toward the target at rate 5.
        if (!wheelControl)
        {
            if (isMoto)
            {
                steeringWheel.rotation = transform.rotation * Quaternion.Euler(motoX, motoY, steer * maxSteerAngle + motoZ);
                Vector3 cam;
                cam.y = 0;
                cam.z = 0;
               // The motorbike camera drifts sideways toward steer × 0.3 and rolls up to 8 degrees
               // against the steer.
               cam.x = Mathf.Lerp(cameraTransform.localPosition.x, steer*0.3f, Time.deltaTime * 2);
                cameraTransform.localPosition = cam;
                cameraTransform.localRotation = Quaternion.Lerp(cameraTransform.localRotation, Quaternion.Euler(0, 0, -steer * 8), Time.deltaTime * 2);
            }
            else
            {
                steeringWheel.rotation = transform.rotation * Quaternion.Euler(21, steery, steer * maxSteerAngle * -1);
            }
        }
        else
        {
            wheelTarget = transform.rotation * Quaternion.Euler(21, 0, steer * maxSteerAngle * -1);
            steeringWheel.rotation = Quaternion.Lerp(steeringWheel.rotation, wheelTarget, Time.deltaTime * 5);
        }


        // The boost adds 10 speed per second and drains Fuel by 1 per second. When Fuel reaches 0,
        // MaxSpeed drops by 20 and the boost, its sound and the flame all stop.
        if (useFull)
        {
            speed += Time.deltaTime * 10;
            Fuel -= Time.deltaTime;
            // In every branch only the sign changes, never the size. bodyRotationX turns negative,
            // except when both pedals are down or a boost has just ended. camerZ turns positive
            // for boost, accel, or both pedals, and negative for brake or coast.
            bodyRotationX = -(bodyRotationX > 0 ? bodyRotationX : -bodyRotationX);
            camerZ = camerZ > 0 ? camerZ : -camerZ;
            full = 1;

            if (Fuel <= 0)
            {
                MaxSpeed -= 20;
                useFull = false;
                fullAudioSource.Stop();
                full = 0;
                bodyRotationX = bodyRotationX > 0 ? bodyRotationX : -bodyRotationX;
                flame.SetActive(false);
            }
        }
        else if (accel == 1 && brake == 0)
        {
            speed += Time.deltaTime * Acc;
            bodyRotationX = -(bodyRotationX > 0 ? bodyRotationX : -bodyRotationX);
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, pitch, Time.deltaTime * 10);
            camerZ = camerZ > 0 ? camerZ : -camerZ;
          


        }
        else if (accel == 0 && brake == 1)
        {
            speed -= Time.deltaTime * Brake;
            bodyRotationX = -(bodyRotationX > 0 ? bodyRotationX : -bodyRotationX);
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, 0, Time.deltaTime * 10);
            camerZ = -(camerZ > 0 ? camerZ : -camerZ);
            
        }
        else if (accel == 0 && brake == 0)
        {
            speed -= Time.deltaTime * 2;
            bodyRotationX = -(bodyRotationX > 0 ? bodyRotationX : -bodyRotationX);
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, 0, Time.deltaTime * 10);
            camerZ = -(camerZ > 0 ? camerZ : -camerZ);
        }
        else if (accel == 1 && brake == 1)
        {
            speed -= Time.deltaTime * Brake;
            bodyRotationX = bodyRotationX > 0 ? bodyRotationX : -bodyRotationX;
            lineCarAudio.p = Mathf.Lerp(lineCarAudio.p, 0, Time.deltaTime * 10);
            camerZ = camerZ > 0 ? camerZ : -camerZ;
        }

        // f is 0 when coasting and 1 whenever any pedal or the boost is active; for example, accel
        // 1 plus brake 1 gives 2, which is clamped to 1. It scales the body pitch below.
        f = accel + brake + full;

        f = Mathf.Clamp(f, 0, 1);

        if (GameMgr.Instance.over)
        {
            // After game over the body slides back at 20 per second while speed eases toward 2;
            // the speed clamps below are skipped.
            overZ += Time.deltaTime * 20;
            Vector3 body;
            body.x = body.y = 0;
            body.z = -overZ;
            Body.localPosition = body;
            speed = Mathf.Lerp(speed, 2, Time.deltaTime * 5);
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
        else
        {

            // Caps speed at MaxSpeed / 3.6; for example, MaxSpeed 180 gives 180 × 0.27778 ≈ 50.
            if (speed * 3.6f >= MaxSpeed)
            {
                speed = MaxSpeed * 0.27778f;
            }


            // Floor of 7.77778, which is 28 on the CurrentSpeed scale, so the car never stops
            // while the game runs.
            if (speed < 7.77778f)
            {
                speed = 7.77778f;
            }
            if (GameMgr.Instance.currentCameraParentIndex == 0)
            {
                // At steer 0 this multiplies speed by acos(0) ≈ 1.571, and at full steer either way by
                // about 1.288.
                transform.Translate(Vector3.forward * Time.deltaTime * speed * Mathf.Acos(6.28f * (16 * Mathf.Abs(steer) / 360f)));
            }
            else
            {
                // In other camera views the car moves at plain speed, and each wheel mesh spins by
                // speed degrees every step.
                transform.Translate(Vector3.forward * Time.deltaTime * speed );
                for (int i = 0; i < wheelMesh.Length; i++)
                {
                    wheelMesh[i].Rotate(Vector3.right * speed);
                }
            }

            // Moves sideways at speed × asin(6.28 × Xspeed × steer / 360). For a car at full steer
            // this gives asin(0.436) ≈ 0.45 × speed; for a motorbike, asin(0.698) ≈ 0.77 × speed.
            transform.Translate(Vector3.right * Time.deltaTime * speed * Mathf.Asin(6.28f * (Xspeed * steer / 360f)));

            // The body pitches by bodyRotationX × f, and its yaw and roll follow steer; it eases
            // toward that pose at bodyRotationSpeed.
            target = Quaternion.Euler(bodyRotationX * f, bodyRotationY * steer, bodyRotationZ * steer);
            Body.rotation = Quaternion.Lerp(Body.rotation, target, Time.deltaTime * bodyRotationSpeed);

            Vector3 camfollow;
            camfollow.x = camfollow.y = 0;
            camfollow.z = camerZ;

            target2 = Quaternion.Euler(0, bodyRotationY * steer, 0);

            // The camera follow point eases toward local z camerZ at rate 10, moving ahead or
            // behind as camerZ's sign changes above.
            cameraFollow1.localPosition = Vector3.Lerp(cameraFollow1.localPosition, camfollow, Time.deltaTime * 10);

        }

        // CalculateRevs reads m_GearNum before GearChanging updates it, so on a shift the revs use
        // the old gear for one step.
        CalculateRevs();
        GearChanging();
        SetPointerAngle();
    }

    private void SetPointerAngle()
    {
        Vector3 v;
        v.x = speedPointer.localEulerAngles.x;
        v.y = speedPointer.localEulerAngles.y;
        // At MaxSpeed the needle has turned 180 degrees from its resting angle.
        v.z = speedPointerAngleZ + (this.CurrentSpeed / this.MaxSpeed) * 180f;
        speedPointer.localEulerAngles = v;

        if (m_GearNum == 0)
        {
            // Each gear starts at its own angle, gear 0 at 131, and moves toward -70 as the factor
            // rises.
            gearPoniterAngleZ = Mathf.Lerp(131, -70, m_GearFactor);
        }
        else if (m_GearNum == 1)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear1AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 2)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear2AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 3)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear3AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 4)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear4AngleZ, -70, m_GearFactor);
        }
        else if (m_GearNum == 5)
        {
            gearPoniterAngleZ = Mathf.Lerp(gear5AngleZ, -70, m_GearFactor);
        }

        Vector3 vector;
        vector.x = vector.y = 0;
        vector.z = gearPoniterAngleZ;
        gearPointer.transform.localEulerAngles = vector;
    }

    public void GearChanging()
    {
        float f = Mathf.Abs(CurrentSpeed / this.MaxSpeed);




        // Each gear covers a 0.2 band of CurrentSpeed / MaxSpeed. For example, gear 1 at ratio
        // 0.45 is above 0.4 and goes up to gear 2, at most one gear per call.
        float upgearlimit = 0.2f * (m_GearNum + 1);
        float downgearlimit = 0.2f * m_GearNum;

        if (m_GearNum > 0 && f < downgearlimit)
        {
            m_GearNum--;
        }

        if (m_GearNum < NoOfGears - 1 && f > upgearlimit)
        {
            m_GearNum++;
        }

    }

    /// <summary>
    /// Ease-out curve: 0 stays 0, 1 stays 1, and 0.4 gives 1 - 0.6² = 0.64.
    /// </summary>
    static float CurveFactor(float factor)
    {
        return 1 - (1 - factor) * (1 - factor);
    }

    /// <summary>
    /// Unlike Mathf.Lerp, value is not clamped, so values outside 0 to 1 go past the ends.
    /// </summary>
    public static float ULerp(float from, float to, float value)
    {
        return (1.0f - value) * from + value * to;
    }

    private void CalculateGearFactor()
    {
        float f = 1f / NoOfGears;
        // Finds where the speed ratio sits within the current gear's 1/5 band, clamped to 0 to 1,
        // and eases m_GearFactor toward it at rate 5. For example, gear 2 at ratio 0.5 gives 0.5
        // in the band 0.4 to 0.6.
        float targetGearFactor = Mathf.InverseLerp(f * m_GearNum, f * (m_GearNum + 1), Mathf.Abs(CurrentSpeed / MaxSpeed));
        m_GearFactor = Mathf.Lerp(m_GearFactor, targetGearFactor, Time.deltaTime * 5f);
    }

    private void CalculateRevs()
    {
        CalculateGearFactor();
        // The lowest revs rise with the gear through CurveFactor, and revsRangeMax is always 1.
        // For example, gear 2 gives a minimum of 0.64, and with a gear factor of 0.5, Revs is
        // 0.82.
        float gearNumFactor = this.m_GearNum / (float)NoOfGears;
        float revsRangeMin = ULerp(0f, 1, CurveFactor(gearNumFactor));
        float revsRangeMax = ULerp(1, 1, gearNumFactor);
        Revs = ULerp(revsRangeMin, revsRangeMax, this.m_GearFactor);
    }

    private void OnCollisionEnter(Collision col)
    {


        if (col.gameObject.tag == "AI")
        {
            // Plays one of two horn clips at random, plus the impact sound at the car.
            int r = Random.Range(0,2);
            if (r==1)
            {
                SoundManager.Instance.PlayAudio("medium_horn_0");
            }
            else
            {
                SoundManager.Instance.PlayAudio("medium_horn_1");
            }
            SoundManager.Instance.PlayAudio("ZQ", transform.position);

            //碰撞对面车的速度

            float otherSpeed = col.gameObject.GetComponent<CarAI>().speed;
            // Besides a speed gap above 1, the hit also counts when the two cars face more than 90
            // degrees apart, as with an oncoming car, whatever their speeds.
            if ((speed - otherSpeed) > 1 || Vector3.Angle(transform.forward, col.transform.forward) > 90)//只有伤害差距大于1的时候会碰撞，如果是0则会有同一速度的车辆互撞。
            {
                // The game ends only when tsf.Check accepts the car and the current map type is
                // not Map.Type.No. The engine sound stops and over is set before
                // GameMgr.CarCollisionOver runs.
                if (tsf.Check(col.gameObject))
                {
                    if (MapManager.Instance.currentMap.type != Map.Type.No)
                    {
                        SoundManager.Instance.PlayAudio("Collsion");
                        lineCarAudio.source.Stop();
                        GameMgr.Instance.over = true;
                        GameMgr.Instance.CarCollisionOver(col.gameObject);

                        // A car, unlike a motorbike, becomes kinematic and a trigger, so physics
                        // no longer pushes it after the crash.
                        if (!isMoto)
                        {
                            rigi.isKinematic = true;
                            collider.isTrigger = true;
                        }
                    }
                }
            }

        }

        if (col.gameObject.tag == "Wall")
        {
            SoundManager.Instance.PlayAudio("ZQ", transform.position);
        }
    }

    float timer;
    private void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Wall")
        {

            timer += Time.deltaTime;
            // While scraping a wall, the impact sound repeats every 10 / speed seconds; for
            // example, speed 20 gives every 0.5 s. Subtracting the interval keeps the time left
            // over.
            if (timer > 10 / this.speed)
            {
                SoundManager.Instance.PlayAudio("ZQ", transform.position);
                timer -= 10 / this.speed;
            }
        }
    }
}
