/*
 * Moves a Rigidbody2D character that is pushed upward by taps. Update reads the mouse, and each
 * allowed shot spends one ammo, clears velocity, adds an impulse along the body's up axis, adds a
 * torque whose sign follows the tilt, and replays a pooled particle effect. Holding the button
 * fires again every FireRate seconds through KeepTapping. Each frame also keeps the spin above a
 * minimum speed and turns rows climbed into score on the GameManager. PlayEffect takes the first
 * child of the effect container, which Awake empties and PrepareEffects refills, so Reset must run
 * before the first shot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaTix.Framework;
using UnityEngine;

public class FartBehaviour : MonoBehaviour
{
    /// <summary>
    /// How many particle copies PrepareEffects creates; PlayEffect rotates through them.
    /// </summary>
    public int MaxEffects = 10;
    private GameObject effectContainer;
    /// <summary>
    /// Smallest spin speed MinimalRotation allows in either direction; anything slower but nonzero
    /// gets an impulse torque of this size.
    /// </summary>
    public float MinRotationClamp = 2200f;
    /// <summary>
    /// Editor-only copy of the angular velocity last read by MinimalRotation, for inspection.
    /// </summary>
    public float DebugCurrentRotation = 2200f;

    public Rigidbody2D Rigidbody2D;

    /// <summary>
    /// Signed tilt in degrees between world up and this object's up, from -180 to 180; refreshed
    /// each Update during gameplay and read by AddForce and AddRotationForce.
    /// </summary>
    [SerializeField] private float angle;
    /// <summary>
    /// Shots left; zero blocks shooting unless super energy mode is on.
    /// </summary>
    public int currentAmmoCount = 0;
    private float currentHeight;

    [SerializeField]
    private FartConfig selectedFartConfig;

    public FartConfig SelectedFartConfig
    {
        get => selectedFartConfig;
        //we dont want to allow rewarded video secret to unlock our precious soundfarts
        set
        {
            // A config with this name is ignored outright, so ammo and the counter display stay as
            // they were.
            if (value.FartName == "UnlockAll" )
                return;

            selectedFartConfig = value;
            // Picking a config refills ammo to that config's Energy.
            currentAmmoCount = selectedFartConfig.Energy;
            MonoSingleton<GameManager>.Instance.UpdateInGameUIBullets();
        }
    }

    public Vector2 NextPos { get; internal set; }

    private Vector3 startPosition;
    /// <summary>
    /// Grid cell at spawn, the origin from which CalculateScore counts climbed rows.
    /// </summary>
    private Vector3Int startGridPosition;
    private float lastShootTime;

    /// <summary>
    /// One-frame trigger: set by a fresh press in Update and cleared at the end of the same pass,
    /// so one press fires one shot.
    /// </summary>
    public bool Fart = false;
    public bool Dead;

    [SerializeField] public Animator anim;

    private bool isFalling;
    private bool clockwiseRotation;

    public bool IsFalling => isFalling;

    [SerializeField]
    private Transform topLimit;

    [SerializeField]
    private Camera mainCamera;

    [Header("Effects")] [SerializeField]
    private GameObject speedStrokes;

    [SerializeField]
    private GameObject flash;

    [SerializeField]
    private GameObject redFlash;

    public GameObject MagnetEffect;
    public GameObject SuperEffect;

    public List<GameObject> EffectGameObjects = new List<GameObject>();
    /// <summary>
    /// Seconds the button has been held since the last repeat shot; cleared on release, after each
    /// repeat and in StopPlayer.
    /// </summary>
    private float holdTimer;
    public bool SecondChance = true;
    /// <summary>
    /// Exclusive upper bound for the random FartType; with 1 the animator always gets 0.
    /// </summary>
    public int FartAnimationsCounter = 1;

  

    private void Awake()
    {
        // Moving to the origin first makes startPosition zero, so ResetPositionAndRotation always
        // returns the player to the world origin.
        transform.position = Vector3.zero;

        startPosition = transform.position;

        // Needs a child named EffectContainer; any children placed there beforehand are destroyed,
        // and PrepareEffects fills it from the selected config.
        effectContainer = transform.Find("EffectContainer").gameObject;
        for (int childCount = effectContainer.transform.childCount, i = 0; i < childCount; ++i)
        {
            Destroy(effectContainer.transform.GetChild(i).gameObject);
        }

        Rigidbody2D = GetComponent<Rigidbody2D>();
        // Gravity stays off until the first shot, because Shoot calls ResetGravity only while
        // gravityScale is at or below zero.
        Rigidbody2D.gravityScale = 0;

        currentHeight = transform.position.y;

        startGridPosition = MonoSingleton<GameManager>.Instance.GetGridPosition(transform.position);

        Singleton<Events>.Instance.OnGameplayStatusChange += OnGameplayStatusChange;
    }

    private void OnGameplayStatusChange(GameplayStatus oldGameplayStatus, GameplayStatus newGameplayStatus)
    {
        // Only Menu and Game are handled; any other status throws. Kinematic mode in the menu
        // stops physics from moving the body.
        switch (newGameplayStatus)
        {
            case GameplayStatus.Menu:
                Rigidbody2D.isKinematic = true;
                break;
            case GameplayStatus.Game:
                Rigidbody2D.isKinematic = false;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(newGameplayStatus), newGameplayStatus, null);
        }
    }

    private bool lastrotation = false;

    private void Update()
    {
        // The minimum spin is not enforced while the tutorial panel is visible.
        if(!MonoSingleton<GameManager>.Instance.TutorialView.Container.gameObject.activeSelf)
            MinimalRotation();
        
        CalculateScore();


        Debug.DrawLine(transform.position, transform.position + new Vector3(Rigidbody2D.velocity.x, Rigidbody2D.velocity.y));
        clockwiseRotation = Rigidbody2D.angularVelocity > 0;
        if (lastrotation != clockwiseRotation)
        {
            lastrotation = clockwiseRotation;
        }
        isFalling = Rigidbody2D.velocity.y < 0;

        // Fart is cleared every frame; Shoot sets it back to true on the frame it fires.
        anim.SetBool("Fart", false);
        anim.SetBool("IsFalling", isFalling);
        anim.SetBool("ClockwiseRotation", clockwiseRotation);

        if (Singleton<Events>.Instance.GameplayStatus != GameplayStatus.Game)
        {
            anim.enabled = false;
        }
        else
        {
            anim.enabled = true;
            
            angle = Vector3.SignedAngle(Vector3.up, transform.up, Vector3.forward);

            // Shows the tutorial once it has been hidden for over 0.5 s, while it has not yet been
            // completed and the tilt is within 60 degrees of upright; no input is handled on that
            // frame.
            if (!MonoSingleton<GameManager>.Instance.tutorialShowned && !MonoSingleton<GameManager>.Instance.TutorialView.Container.gameObject.activeSelf &&
                Time.time > MonoSingleton<GameManager>.Instance.TutorialView.LastTutorialVisible + 0.5f && angle > -60 && angle < 60)
            {
                MonoSingleton<UIManager>.Instance.Switch(Layer.Tutorial, UIAction.Show, -1f);
                    
            }
            else
            {
                // Presses above topLimit's screen height are ignored, and any pending trigger is
                // dropped.
                if (Input.mousePosition.y > mainCamera.WorldToScreenPoint(topLimit.position).y)
                {
                    Fart = false;
                    return;
                }

                if (MonoSingleton<GameManager>.Instance.TutorialView.InhibitClick)
                {
                    Fart = false;
                    return; //prevent bad clicks
                }


                    // A fresh press fires at once and closes the tutorial panel if it is open.
                    if (Input.GetMouseButtonDown(0)) Fart = true;
                    if (Fart)
                    {
                        if (MonoSingleton<GameManager>.Instance.TutorialView.Container.gameObject.activeSelf)
                        {
                            MonoSingleton<UIManager>.Instance.Switch(Layer.Tutorial, UIAction.Hide, 0f);
                        }

                        Shoot();
                    }
                    else
                    {
                        
                    // A held button fires repeats only after the tutorial is done; releasing it
                    // resets the timer, so the next hold waits a full FireRate.
                    if (Input.GetMouseButton(0) && !Fart && MonoSingleton<GameManager>.Instance.tutorialShowned && !MonoSingleton<GameManager>.Instance.TutorialView.Container.gameObject
                        .activeSelf)
                        {
                            KeepTapping();
                        }
                    
        
                        else if (Input.GetMouseButtonUp(0))
                        {
                            anim.SetBool("Fart", false);
                            holdTimer = 0;
                        }
                    }
                        
                        

                Fart = false;
            }
       

            
        }
    }



    private void MinimalRotation()
    {
        float r = Rigidbody2D.angularVelocity;
        // Zero spin is left alone. With the clamp at 2200, r = 500 receives a +2200 impulse
        // torque, while r = -3000 is untouched.
        if (r != 0f)
        {
            if (r < MinRotationClamp && r > 0f)
            {
                Rigidbody2D.AddTorque(MinRotationClamp, ForceMode2D.Impulse);
            }
            else if (r > -MinRotationClamp && r < 0f)
            {
                Rigidbody2D.AddTorque(-MinRotationClamp, ForceMode2D.Impulse);
            }
        }

        if (Application.isEditor)
            DebugCurrentRotation = r;
    }


    private bool NotAllowedToFart()
    {
        // Blocked when out of ammo without super energy, outside Game status, or while the
        // tutorial inhibits clicks.
        return ((currentAmmoCount==0 && !MonoSingleton<GameManager>.Instance.SuperEnergyModeOn) ||
                Singleton<Events>.Instance.GameplayStatus != GameplayStatus.Game || MonoSingleton<GameManager>.Instance.TutorialView.InhibitClick);
    }

    public void Shoot()
    {
        if (NotAllowedToFart())
        {
            // A blocked shot plays a random empty sound and the red flash, and spends nothing.
            anim.SetBool("Fart", false);
            MonoSingleton<SoundManager>.Instance.Play(MonoSingleton<Config>.Instance.EmptySounds[UnityEngine.Random.Range(0,MonoSingleton<Config>.Instance.EmptySounds.Count)].name);
            redFlash.SetActive(true);
            return;
        }
        // During the first tutorial, one shot sets InhibitClick, which blocks further shots until
        // TutorialView clears it.
        if (!MonoSingleton<GameManager>.Instance.tutorialShowned)
            MonoSingleton<GameManager>.Instance.TutorialView.InhibitClick = true;
        
        lastShootTime = Time.time;
     
            anim.SetBool("Fart", true);
            anim.SetInteger("FartType",UnityEngine.Random.Range(0,FartAnimationsCounter));
            PlaySound();
        

        // Turns gravity on at the first shot after Awake or StopPlayer.
        if (Rigidbody2D.gravityScale <= 0f)
            ResetGravity();

        DecreaseBullets();

        // The gameplay text receives the tilt and position from before this shot's forces.
        MonoSingleton<GameManager>.Instance.IngameView.UpdateGameplayText(angle, transform.position);

        // AddForce clears velocity first, so each shot replaces the earlier motion instead of
        // adding to it.
        AddForce();
        AddRotationForce();

        PlayEffect();

        ShowFlash();
    }

    private static void PlaySound()
    {
        // Static, so it reads the config through GameManager's FartBehaviour reference instead of
        // this instance.
        MonoSingleton<SoundManager>.Instance.Play(MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.sounds[UnityEngine.Random
            .Range(0, MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.sounds.Length)].name);
    }

    public void ResetGravity()
    {
        // Scales with size: Weight 3 at a y scale of 0.5 gives a gravityScale of 1.5.
        Rigidbody2D.gravityScale = selectedFartConfig.Weight * transform.localScale.y;
    }

    private void KeepTapping()
    {
        holdTimer += Time.deltaTime;
        // With FireRate 0.5 at 60 fps, about 30 held frames pass between repeat shots.
        if (!(holdTimer >= SelectedFartConfig.FireRate)) return;
        DebugPrint.Print("Keep tapping");
        holdTimer = 0;
        Shoot();
    }



    private void CalculateScore()
    {
        // Rows climbed since spawn; only a new maximum updates height and score. The score is rows
        // divided by 3 as integers, so 10 rows gives 3.
        int gridPosition = (MonoSingleton<GameManager>.Instance.GetGridPosition(transform.position) - startGridPosition).y;
        if (gridPosition > MonoSingleton<GameManager>.Instance.CurrentHeight)
        {
            MonoSingleton<GameManager>.Instance.CurrentHeight = gridPosition;
            MonoSingleton<GameManager>.Instance.CurrentScore = gridPosition /3;
            MonoSingleton<GameManager>.Instance.UpdateInGameUIScore();
        }

        if (MonoSingleton<GameManager>.Instance.CurrentScore > MonoSingleton<GameManager>.Instance.HighScore)
        {
            MonoSingleton<GameManager>.Instance.HighScore = MonoSingleton<GameManager>.Instance.CurrentScore;
            // The new-highscore cue plays at most once while highscoreShowned stays false, and
            // only after the tutorial and from the second session on.
            if (!MonoSingleton<GameManager>.Instance.highscoreShowned && MonoSingleton<GameManager>.Instance.tutorialShowned && MonoSingleton<GameManager>.Instance.GameSessionsCounter > 1)
            {
                DebugPrint.Print("New Highscore reached!");
                MonoSingleton<SoundManager>.Instance.Play(MonoSingleton<GameManager>.Instance.newHighscoreSounds[UnityEngine.Random.Range(0,MonoSingleton<GameManager>.Instance.newHighscoreSounds.Length)].name);
                MonoSingleton<GameManager>.Instance.highscoreShowned = true;
                MonoSingleton<GameManager>.Instance.IngameView.ShowNewHighscoreText();
            }
        }
    }

    public void ResetToCurrentScore()
    {
        StopPlayer();
        // Places the player at x = 0, at the world height of the highest row reached. StopPlayer
        // has zeroed ammo and gravity, so ammo must be refilled before a shot can fire.
        transform.position = MonoSingleton<GameManager>.Instance.GetGridWorldPosition(Vector3Int.up * MonoSingleton<GameManager>.Instance.CurrentHeight).y * Vector3.up;
        transform.rotation = Quaternion.identity;
        Rigidbody2D.velocity = Vector2.zero;
        Rigidbody2D.angularVelocity = 0f;
    }

    private void DecreaseBullets()
    {
        if (MonoSingleton<GameManager>.Instance.SuperEnergyModeOn)
            return;
        
        // The clamp keeps ammo between 0 and Energy.
        currentAmmoCount = Mathf.Clamp(currentAmmoCount - 1, 0, SelectedFartConfig.Energy);
        MonoSingleton<GameManager>.Instance.UpdateInGameUIBullets();
    }

    private void AddForce()
    {
        Rigidbody2D.velocity = Vector2.zero;
        // Tilted more than 90 degrees from upright: thrust along up is cut to 30% and the vertical
        // boost to zero.
        bool invert = (angle > 90f && angle < 180f) || (angle < -90 && angle > -180);

        Rigidbody2D.AddForce(transform.up * SelectedFartConfig.ShootingForce * (invert ? 0.3f : 1f) * transform.localScale.y,
            ForceMode2D.Impulse);

        float currUp = transform.up.y;
        // up.y is the cosine of the tilt; within 60 degrees the boost is full. At 75 degrees up.y
        // is about 0.26, so only about 26% of UpForce is added.
        if (Mathf.Abs(transform.up.y) >= 0.5f)
        {
            currUp = 1;
        }
        
        Rigidbody2D.AddForce(currUp * Vector3.up * SelectedFartConfig.UpForce * (invert ? 0 : 1f) * transform.localScale.y,
            ForceMode2D.Impulse);
    }

    private void AddRotationForce()
    {
        float rotation = SelectedFartConfig.RotationForce * transform.localScale.y;
        // The torque takes the sign of the tilt, with zero counted as negative; clearing the spin
        // first makes each shot set a fresh spin.
        if (angle <= 0f)
            rotation *= -1f;

        Rigidbody2D.angularVelocity = 0f;
        Rigidbody2D.AddTorque(rotation, ForceMode2D.Impulse);
    }

    private void PlayEffect()
    {
        // Restarts the oldest copy by toggling it, then moves it last so the next shot uses the
        // copy that has waited longest. Throws if the container is empty.
        GameObject effect = effectContainer.transform.GetChild(0).gameObject;
        effect.SetActive(false);
        effect.SetActive(true);
        effect.transform.SetAsLastSibling();
    }

    private void PrepareEffects()
    {
        //Destroy old Effect List cause of bad referece holding
        ClearEffects();

        for (int i = 0; i < MaxEffects; i++)
        {
            GameObject effect = Instantiate(SelectedFartConfig.FartParticleEffectObj, effectContainer.transform);
            effect.SetActive(false);
            EffectGameObjects.Add(effect);
        }
    }

    private void ClearEffects()
    {
        foreach (var effect in EffectGameObjects)
        {
            Destroy(effect);
        }

        EffectGameObjects.Clear();
    }

    public void Reset()
    {
        DebugPrint.Print("Reset player");

        StopPlayer();
        ResetPositionAndRotation();

        // Ammo is refilled after StopPlayer, which zeroes it; gravity stays off until the next
        // shot.
        ResetAmmo();
        
        Dead = false;
        SecondChance = true;
        
        PrepareEffects();
    }

    private void ResetPositionAndRotation()
    {
        transform.rotation = Quaternion.identity;
        transform.position = startPosition;
    }

    public void ResetAmmo()
    {
        currentAmmoCount = selectedFartConfig.Energy;
        MonoSingleton<GameManager>.Instance.UpdateInGameUIBullets();
    }

    public void StopPlayer()
    {
        DebugPrint.Print("Stop player");

        holdTimer = 0;
        // Zero ammo blocks shooting until ResetAmmo or a new config is chosen.
        currentAmmoCount = 0;
        Rigidbody2D.gravityScale = 0f;
        Rigidbody2D.angularVelocity = 0f;
        Rigidbody2D.velocity = Vector2.zero;
        anim.StopPlayback();
        anim.SetBool("Fart", false);
        isFalling = false;
    }
    
    public void ShowStrokes()
    {
        speedStrokes.SetActive(true);
    }

    public void ShowFlash()
    {
        flash.SetActive(true);
    }
}
