/*
 * Handles the single-player gun: aiming, a six-shot magazine, reloading and the slow-motion
 * finishing shot. FixedUpdate, at most once per fireRate seconds, casts a ray from the screen
 * center against the target and platform layers, setting InRange, InOutRange, the pointer colors
 * and the shared hit; GenerateBullet, from the Space key or other callers, spends a shell, spawns
 * a bullet aimed at hit.point and plays the shot effect; ReloadGun refills the shells, and firing
 * stays blocked until the reload clip has played.
 */
using UnityEngine;
using System.Collections;

public class RayCastShootSinglePlayer : MonoBehaviour {
    public static RayCastShootSinglePlayer instance;
    [Space(10)]
    [Header("===========Gun Pointers============")]
    [Space(10)]
    [SerializeField]
    GameObject pointerBlack;
    [SerializeField]
    GameObject pointerRed;
    [Space(10)]
    [Header("============Layer Mask============")]
    [Space(10)]
    [SerializeField]
    LayerMask touchInputMask;
    [SerializeField]
    LayerMask PlateformInputMask;
    Camera fpsCam;
    [Space(10)]
    [Header("=========Bullet Prefabe Variable========")]
    [Space(10)]
    [SerializeField]
    private GameObject MuzzleFlashes;
    [SerializeField]
    private GameObject Bullet;
    [SerializeField]
    GameObject BulletSpawner;
    [Space(10)]
    [Header("============Bullet Range============")]
    [Space(10)]
    public bool InRange;
    public bool InOutRange;
    [Space(10)]
    [Header("============UI Bullet Shell============")]
    [Space(10)]
    [SerializeField]
    private GameObject[] bulletShell;
    /// <summary>
    /// BulletCounter counts shots since the last reload; reaching 6 empties the magazine.
    /// </summary>
    [HideInInspector]
    int BulletCounter;

    [Space(10)]
    [Header("=========Reload Gun Variable=========")]
    [Space(10)]
    public GameObject ReloadButton;
    public GameObject Reload_Text;
    public bool IsReload;
    public bool Reloaded;
    public float nextFire;
    public float fireRate = 0.25f;
    [Space(10)]
    [Header("=========Gun Animations=========")]
    [Space(10)]
    [SerializeField]
    Animation GunAnim;
    [SerializeField]
    AnimationClip ReloadAnimClip;
    RaycastHit hit;
    /// <summary>
    /// The wait object is cached and reused for every muzzle flash.
    /// </summary>
    WaitForSeconds shotDuration = new WaitForSeconds(0.07f);
    float Speed;
    /// <summary>
    /// Once the finishing shot sets this, FixedUpdate stops aiming, so hit keeps the point that
    /// bullet was sent to.
    /// </summary>
    bool lastBullet;
    [Space(10)]
    [Header("========Player Hand Mesh========")]
    [Space(10)]


    [SerializeField]
    GameObject[] Hand;

    private void Awake() {
        instance = this;
    }
    void Start() {
        lastBullet = false;
        BulletCounter = 0;
        InRange = false;
        InOutRange = false;
        IsReload = false;
        Reloaded = false;
        fpsCam = GetComponentInParent<Camera>();

    }
    void Update() {

        if ( Input.GetKeyDown(KeyCode.Space) ) {
            GenerateBullet();
        }
        // After game over the reload controls are hidden again each frame, even if the sixth shot
        // or ReloadGun shows them.
        if ( PainFade.instance.isGameOver ) {
            ReloadButton.SetActive(false);
            Reload_Text.SetActive(false);
        }
    }
    void FixedUpdate() {
        // nextFire limits the aim rays to one pass per fireRate seconds, 0.25 by default, rather
        // than every physics step.
        if ( Time.time > nextFire ) {
            nextFire = Time.time + fireRate;
            Vector3 rayOrigin = fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
            if ( !lastBullet ) {
                // This draws with the previous pass's hit distance, since the raycast below has
                // not run yet.
                Debug.DrawRay(rayOrigin, fpsCam.transform.forward * hit.distance, Color.green);
                if ( Physics.Raycast(rayOrigin, fpsCam.transform.forward, out hit, Mathf.Infinity, touchInputMask) ) {
                    InRange = true;
                    pointerRed.SetActive(true);
                    pointerBlack.SetActive(false);
                } else {
                    InRange = false;
                    pointerRed.SetActive(false);
                    pointerBlack.SetActive(true);
                }
                // Whenever this ray finds a platform, hit.point below is the platform point rather
                // than the target point; a miss keeps the target hit.
                if ( Physics.Raycast(rayOrigin, fpsCam.transform.forward, out RaycastHit platformHit, Mathf.Infinity, PlateformInputMask) ) {
                    hit = platformHit;
                    Debug.DrawRay(rayOrigin, fpsCam.transform.forward * hit.distance, Color.red);
                    InOutRange = true;
                    pointerBlack.SetActive(true);
                } else {
                    InOutRange = false;
                }
            }
        }
    }
    public void GenerateBullet() {
        if ( !IsReload ) {
            BulletCounter++;
            // Shells disappear from the last UI slot toward the first: shot 1 hides bulletShell[5]
            // and shot 6 hides bulletShell[0] and asks for a reload.
            if ( BulletCounter == 1 ) {
                bulletShell[5].SetActive(false);
            } else if ( BulletCounter == 2 ) {
                bulletShell[4].SetActive(false);
            } else if ( BulletCounter == 3 ) {
                bulletShell[3].SetActive(false);
            } else if ( BulletCounter == 4 ) {
                bulletShell[2].SetActive(false);
            } else if ( BulletCounter == 5 ) {
                bulletShell[1].SetActive(false);
            } else if ( BulletCounter == 6 ) {
                bulletShell[0].SetActive(false);
                IsReload = true;
                ReloadButton.SetActive(true);
                Reload_Text.SetActive(true);

            }
            if ( BulletCounter <= 6 ) {
                // The spawner faces what the camera looks at, so the bullet spawns pointing there
                // even when no force is applied.
                BulletSpawner.transform.LookAt(GetCenterOfScreen());
                GameObject currentBullet = Instantiate(Bullet, BulletSpawner.transform.position, BulletSpawner.transform.rotation);
                // With the target ray on and GameplayController's counter at 1, this shot becomes
                // the finishing shot: the hands are hidden, time runs at half speed, the bullet
                // flies at speed 10, and the fire button is hidden.
                if ( InRange && GameplayController.instance.Bulletcounter == 1 ) {
                    lastBullet = true;
                    Hand[0].GetComponent<SkinnedMeshRenderer>().enabled = false;
                    Hand[1].GetComponent<SkinnedMeshRenderer>().enabled = false;
                    Time.timeScale = 0.5f;
                    StartCoroutine(waitForBulletCamTrue());
                    Speed = 10f;
                    GameplayController.instance.FireBtn.SetActive(false);
                } else if ( InOutRange || InRange ) {
                    // Bullet speed depends on level: 20 or below gives 50, 21 to 50 gives 175, and
                    // every other level 75.
                    if ( TheGameController.instance.LevelNumber <= 20 ) {
                        Speed = 50f;
                    } else if ( TheGameController.instance.LevelNumber >= 21 && TheGameController.instance.LevelNumber <= 50 ) {
                        Speed = 175f;
                    } else if ( TheGameController.instance.LevelNumber >= 91 && TheGameController.instance.LevelNumber <= 100 ) {
                        Speed = 75f;
                    } else {
                        Speed = 75f;
                    }
                }
                // With neither flag set the bullet is spawned without force; with either set, it
                // is pushed from this object's position toward hit.point by a velocity change of
                // Speed.
                if ( InRange || InOutRange ) {
                    Vector3 gunTarget = hit.point;
                    currentBullet.GetComponent<Rigidbody>().AddForce((gunTarget - transform.position).normalized * Speed, ForceMode.VelocityChange);

                }

                StartCoroutine(shotEffect());
            } else {
                AdjustVolumeGamePlay.instance.SoundSource[4].Play();
                GunAnim.Play("Fire");
            }
        }
    }
    IEnumerator waitForBulletCamTrue() {
        // WaitForSeconds uses scaled time, so at the 0.5 time scale set for the finishing shot
        // this waits about 0.2 real seconds.
        yield return new WaitForSeconds(0.1f);
        BulletScript.instance.BulletCamera.SetActive(true);
    }
    private IEnumerator shotEffect() {
        GunAnim.Play("Fire");
        MuzzleFlashes.SetActive(true);
        AdjustVolumeGamePlay.instance.SoundSource[3].Play();
        // The muzzle flash shows for 0.07 seconds per shot.
        yield return shotDuration;
        MuzzleFlashes.SetActive(false);


    }
    public void ReloadGun() {
        // Reload is accepted only after the sixth shot has set IsReload; every shell is shown
        // again and the counter returns to 0.
        if ( IsReload ) {
            Reloaded = true;
            GunAnim.Play("Reload");
            Reload_Text.SetActive(false);
            AdjustVolumeGamePlay.instance.SoundSource[1].Play();
            for ( int i = 0; i <= bulletShell.Length - 1; i++ ) {
                bulletShell[i].SetActive(true);
                BulletCounter = 0;
                StartCoroutine(waitforReloadfinish());
                ReloadButton.SetActive(false);
            }
        }
    }
    IEnumerator waitforReloadfinish() {
        // IsReload stays true for the length of the reload clip, so GenerateBullet ignores calls
        // until the animation has played.
        yield return new WaitForSeconds(ReloadAnimClip.length);
        IsReload = false;


    }
    private Vector3 GetCenterOfScreen() {
        Ray ray = new Ray();
        ray.origin = fpsCam.transform.position;
        ray.direction = fpsCam.transform.forward;
        RaycastHit hit = new RaycastHit();

        // The ray hits anything within 300 units; on a miss the aim point is 100 units ahead of
        // the camera.
        if ( Physics.Raycast(ray, out hit, 300) ) {
            return hit.point;

        } else {
            return fpsCam.transform.position + fpsCam.transform.forward * 100;
        }
    }


}
