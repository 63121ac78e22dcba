/*
 * Handles what happens when a fired bullet hits something: the tag of the hit collider and the
 * level number from TheGameController decide the outcome. An in-range hit on an enemy updates the
 * kill counter on GameplayController, plays sounds through AdjustVolumeGamePlay and spawns blood.
 * It then either plays a death animation or swaps the enemy for a destroy effect. Killed bodies
 * have their colliders retagged "crackzombie", so later bullets only draw blood on them. Most
 * paths freeze the bullet, hide its first three children and let waitForDestroyEnemy remove it two
 * seconds later, while a hit count for levels 1 to 10 is carried between bullets through
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    /// <summary>
    /// Each bullet sets this in Awake, overwriting the last, so it refers to the most recently
    /// created bullet rather than one fixed object.
    /// </summary>
    public static BulletScript instance;

    public GameObject DestroyHulkPrefab;
    public GameObject DestroyHulkPrefab_Night;
    /// <summary>
    /// Set only on the paths that replace an enemy with a destroy effect; it stays null when the
    /// enemy plays a death animation instead, so waitForDestroyEnemy then leaves BulletCamera on.
    /// </summary>
    GameObject destroyEffect;
    /// <summary>
    /// Turned off by waitForDestroyEnemy only when destroyEffect still exists two seconds after the
    /// hit.
    /// </summary>
    public GameObject BulletCamera;
    public GameObject BloodParticle;
    public GameObject BulletHole;
    public GameObject DemageBody;
    public GameObject HeadShootText;

    /// <summary>
    /// Hit count for levels 1 to 10, seeded from the saved "BulletCounter" in Start so it continues
    /// from earlier bullets instead of restarting at zero for each new bullet.
    /// </summary>
    private int count;

    private AudioClip zombieDeathClip;

    /// <summary>
    /// Indexed with Random.Range(0, 5), whose integer upper bound is exclusive, so entries 0 to 4
    /// are used and the array needs at least five animation state names.
    /// </summary>
    public string[] DeathAnimString;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read once per bullet; with no saved key PlayerPrefs.GetInt returns 0.
        count = PlayerPrefs.GetInt("BulletCounter");
    }

    /// <summary>
    /// Tag checks are separate ifs, not else-ifs. Kill branches retag the body's colliders, so each
    /// check reads the tag the collider had when it was hit.
    /// </summary>
    void OnCollisionEnter(Collision target)
    {
        string hitTag = target.gameObject.tag;
        if (hitTag == "Head")
        {
            // An out-of-range hit skips to the else at the end of this block, where the bullet is
            // stopped and removed without harming the enemy.
            if (RayCastShootSinglePlayer.instance.InRange)
            {
                // Ranges are tested as 1-10, 11-50, 51-60, 61-100; a level outside 1 to 100
                // matches none, so the hit changes nothing and the bullet keeps its physics.
                if(TheGameController.instance.LevelNumber >= 1 && TheGameController.instance.LevelNumber <= 10)
                {
                    // Head hits raise the shared count too, but only the body-hit branch compares
                    // the saved value with the level's enemy count.
                    count++;
                    // Saved only while at or below the level's enemy count. Example:
                    // GetLevelEnemy() returns 5 and 5 is saved; the next bullet reaches count 6,
                    // nothing is written and the saved value stays 5.
                    if (count <= TheGameController.instance.GetLevelEnemy())
                    {
                        PlayerPrefs.SetInt("BulletCounter", count);
                    }

                    // Source 5 plays its own clip; source 6 first gets a random clip from
                    // zombieDeath, which needs at least one entry for index 0 to exist.
                    AdjustVolumeGamePlay.instance.SoundSource[5].Play();
                    int y = Random.Range(0, AdjustVolumeGamePlay.instance.zombieDeath.Length);
                    zombieDeathClip = AdjustVolumeGamePlay.instance.zombieDeath[y];
                    AdjustVolumeGamePlay.instance.SoundSource[6].clip = zombieDeathClip;
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();

                    // In levels 1 to 10 the text spawns at the bullet with the prefab's rotation;
                    // the later level branches place it at the hit collider with the bullet's
                    // rotation.
                    GameObject headShotText = Instantiate(HeadShootText, transform.position, HeadShootText.transform.rotation);
                    Destroy(headShotText, 1f);
                    // Counter and its label are updated as a pair each time a kill is counted.
                    GameplayController.instance.EnemyDieCounter++;
                    GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();
                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);

                    // Parenting the blood to the hit collider makes it follow that body part as
                    // the enemy moves or falls.
                    blood.transform.SetParent(target.transform);
                    int randomIndex = Random.Range(0, 5);
                    // Animator and NavMeshAgent are fetched from the hierarchy root, so the hit
                    // collider can be any child of the enemy.
                    target.transform.root.gameObject.GetComponent<Animator>().Play(DeathAnimString[randomIndex]);
                    // Disabling the agent stops the enemy's navigation so it stays in place during
                    // the death animation.
                    target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    // Child 1 of the enemy root must hold the body colliders; retagging them
                    // routes any later bullet into the crackzombie branch, so a dead body cannot
                    // be killed or counted again.
                    Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                    for (int i = 0; i <= body_collider.Length - 1; i++)
                    {
                        body_collider[i].gameObject.tag = "crackzombie";
                    }

                    // Freezes the bullet at the impact point and turns off its first three
                    // children, which must exist; the bullet object itself lives on until
                    // waitForDestroyEnemy removes it.
                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    // In levels 1 to 10 the enemy root is not destroyed here; it is left in its
                    // death animation.
                    StartCoroutine(waitForDestroyEnemy());
                } else if (TheGameController.instance.LevelNumber >= 11 && TheGameController.instance.LevelNumber <= 50) {
                    AdjustVolumeGamePlay.instance.SoundSource[5].Play();
                    int y = Random.Range(0, AdjustVolumeGamePlay.instance.zombieDeath.Length);
                    zombieDeathClip = AdjustVolumeGamePlay.instance.zombieDeath[y];
                    AdjustVolumeGamePlay.instance.SoundSource[6].clip = zombieDeathClip;
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();

                    GameObject headShotText = Instantiate(HeadShootText, target.transform.position, transform.rotation);
                    Destroy(headShotText, 1f);
                    GameplayController.instance.EnemyDieCounter++;
                    GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();

                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);

                    blood.transform.SetParent(target.transform);

                    // Lambent_Female clones die by animation; any other enemy in these levels is
                    // removed at once and replaced by DestroyHulkPrefab.
                    if (TheGameController.instance.LevelNumber >= 11 && TheGameController.instance.LevelNumber <= 20)
                    {
                        // Instantiate appends "(Clone)" to the object's name, so this test matches
                        // spawned copies of the prefab, not an object placed with the bare name.
                        if (target.transform.root.gameObject.name.Contains("Lambent_Female(Clone)"))
                        {
                            target.transform.root.gameObject.GetComponent<Animator>().Play("Death");
                            target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                            for (int i = 0; i <= body_collider.Length - 1; i++)
                            {
                                body_collider[i].gameObject.tag = "crackzombie";
                            }
                        }
                        else
                        {
                            // The effect is stored in destroyEffect so waitForDestroyEnemy can remove
                            // it early and turn off BulletCamera.
                            destroyEffect = Instantiate(DestroyHulkPrefab, target.transform.position, target.transform.rotation);
                            // Destroying the root removes the whole enemy, including the blood
                            // just parented to the hit collider.
                            Destroy(target.transform.root.gameObject);
                            // Removes the effect after 2 s. This can race with waitForDestroyEnemy,
                            // which also waits 2 s and checks destroyEffect for null.
                            Destroy(destroyEffect, 2f);
                        }
                    } else if(TheGameController.instance.LevelNumber > 40){
                        destroyEffect = Instantiate(DestroyHulkPrefab_Night, target.transform.position, target.transform.rotation);
                        Destroy(target.transform.root.gameObject);
                        Destroy(destroyEffect, 2f);
                    }else if (target.transform.root.gameObject.name.Contains("zombie_fat(Clone)") || target.transform.root.gameObject.name.Contains("zombie_strong(Clone)"))
                    {
                        destroyEffect = Instantiate(DestroyHulkPrefab, target.transform.root.position, target.transform.root.rotation);
                        Destroy(target.transform.root.gameObject);
                        Destroy(destroyEffect, 2f);
                    }
                    else
                    {
                        // Other zombies in 21 to 40 play a random death animation and are removed
                        // 3 s later, one second after this bullet.
                        int randomIndex = Random.Range(0, 5);
                        target.transform.root.gameObject.GetComponent<Animator>().Play(DeathAnimString[randomIndex]);
                        target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                        Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                        for (int i = 0; i <= body_collider.Length - 1; i++)
                        {

                            body_collider[i].gameObject.tag = "crackzombie";
                        }

                        Destroy(target.transform.root.gameObject, 3f);
                    }

                    // Runs after every outcome of the 11 to 50 branch above, so the bullet is
                    // stopped in each sub-case.
                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    StartCoroutine(waitForDestroyEnemy());
                } else if(TheGameController.instance.LevelNumber >= 51 && TheGameController.instance.LevelNumber <= 60){
                    GameplayController.instance.EnemyDieCounter++;
                    GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();

                    AdjustVolumeGamePlay.instance.SoundSource[5].Play();
                    int y = Random.Range(0, AdjustVolumeGamePlay.instance.zombieDeath.Length);
                    zombieDeathClip = AdjustVolumeGamePlay.instance.zombieDeath[y];
                    AdjustVolumeGamePlay.instance.SoundSource[6].clip = zombieDeathClip;
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();

                    GameObject headShotText = Instantiate(HeadShootText, target.transform.position, transform.rotation);
                    Destroy(headShotText, 1f);
                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
                    blood.transform.SetParent(target.transform);
                    target.transform.root.gameObject.GetComponent<Animator>().Play("Death");
                    target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                    for (int i = 0; i <= body_collider.Length - 1; i++)
                    {
                        body_collider[i].gameObject.tag = "crackzombie";
                    }

                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    StartCoroutine(waitForDestroyEnemy());
                } else if(TheGameController.instance.LevelNumber >= 61 && TheGameController.instance.LevelNumber <= 100){
                    GameplayController.instance.EnemyDieCounter++;
                    GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();

                    AdjustVolumeGamePlay.instance.SoundSource[5].Play();
                    int y = Random.Range(0, AdjustVolumeGamePlay.instance.zombieDeath.Length);
                    zombieDeathClip = AdjustVolumeGamePlay.instance.zombieDeath[y];
                    AdjustVolumeGamePlay.instance.SoundSource[6].clip = zombieDeathClip;
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();

                    GameObject headShotText = Instantiate(HeadShootText, target.transform.position, transform.rotation);
                    Destroy(headShotText, 1f);
                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
                    blood.transform.SetParent(target.transform);
                    target.transform.root.gameObject.GetComponent<Animator>().Play("Death");
                    target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                    for (int i = 0; i <= body_collider.Length - 1; i++)
                    {
                        body_collider[i].gameObject.tag = "crackzombie";
                    }

                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    StartCoroutine(waitForDestroyEnemy());
                }
            }
            else
            {
                // No sound, counter or blood for an out-of-range hit, only the stop-and-remove
                // sequence.
                GetComponent<Rigidbody>().isKinematic = true;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                // Started by name here; this runs the same coroutine as the other paths.
                StartCoroutine("waitForDestroyEnemy");
            }
        }

        // Body hits use the same level ranges as head shots, but in levels 1 to 10 a hit made at
        // the enemy limit goes through a separate sequence.
        if (hitTag == "Enemy")
        {
            if (RayCastShootSinglePlayer.instance.InRange)
            {
                if(TheGameController.instance.LevelNumber >= 1 && TheGameController.instance.LevelNumber <= 10)
                {
                    count++;
                    if (count <= TheGameController.instance.GetLevelEnemy())
                    {
                        PlayerPrefs.SetInt("BulletCounter", count);
                    }

                    // Compares the saved value, not count, so once the limit is stored every later
                    // body hit in the level lands here. Example: limit 5, saved 4; this bullet's
                    // count becomes 5, is saved, and matches.
                    if (PlayerPrefs.GetInt("BulletCounter") == TheGameController.instance.GetLevelEnemy())
                    {
                        // Counts hits made at the limit across bullets: the first blinks the
                        // enemy, the second kills it, and any later one only removes the bullet.
                        GameplayController.instance.Bulletcounter++;

                        if (GameplayController.instance.Bulletcounter == 1)
                        {
                            GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
                            blood.transform.SetParent(target.transform);
                            // The mesh is hidden before BlinkEnemy starts, so the blink begins
                            // from hidden.
                            target.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

                            GetComponent<Rigidbody>().isKinematic = true;
                            transform.GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(1).gameObject.SetActive(false);
                            transform.GetChild(2).gameObject.SetActive(false);


                            // BlinkEnemy runs for 0.7 s, inside this bullet's two-second lifetime,
                            // so it completes before the object running it is destroyed.
                            StartCoroutine("BlinkEnemy", target.gameObject);
                            StartCoroutine(waitForDestroyEnemy());
                        }
                        else if (GameplayController.instance.Bulletcounter == 2)
                        {
                            // Second hit at the limit is the kill: counter, blood, a random death
                            // sound and a random death animation.
                            GameplayController.instance.EnemyDieCounter++;
                            GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();
                            GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);

                            blood.transform.SetParent(target.transform);

                            int y = Random.Range(0, AdjustVolumeGamePlay.instance.zombieDeath.Length);
                            zombieDeathClip = AdjustVolumeGamePlay.instance.zombieDeath[y];
                            AdjustVolumeGamePlay.instance.SoundSource[6].clip = zombieDeathClip;
                            AdjustVolumeGamePlay.instance.SoundSource[6].Play();
                            int randomIndex = Random.Range(0, 5);
                            target.transform.root.gameObject.GetComponent<Animator>().Play(DeathAnimString[randomIndex]);
                            target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                            for (int i = 0; i <= body_collider.Length - 1; i++)
                            {
                                body_collider[i].gameObject.tag = "crackzombie";
                            }


                            GetComponent<Rigidbody>().isKinematic = true;
                            transform.GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(1).gameObject.SetActive(false);
                            transform.GetChild(2).gameObject.SetActive(false);

                            StartCoroutine(waitForDestroyEnemy());
                        }
                        else
                        {
                            // Third and later hits at the limit leave the enemy untouched.
                            StartCoroutine(waitForDestroyEnemy());
                        }

                    }
                    else
                    {
                        // Below the limit a body hit kills at once; source 6 plays its current
                        // clip without a new random one being picked.
                        GameplayController.instance.EnemyDieCounter++;
                        GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();
                        GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);

                        blood.transform.SetParent(target.transform);

                        AdjustVolumeGamePlay.instance.SoundSource[6].Play();
                        int randomIndex = Random.Range(0, 5);
                        target.transform.root.gameObject.GetComponent<Animator>().Play(DeathAnimString[randomIndex]);
                        target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                        Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                        for (int i = 0; i <= body_collider.Length - 1; i++)
                        {
                            body_collider[i].gameObject.tag = "crackzombie";
                        }


                        GetComponent<Rigidbody>().isKinematic = true;
                        transform.GetChild(0).gameObject.SetActive(false);
                        transform.GetChild(1).gameObject.SetActive(false);
                        transform.GetChild(2).gameObject.SetActive(false);

                        StartCoroutine(waitForDestroyEnemy());
                    }

                }else if(TheGameController.instance.LevelNumber >= 11 && TheGameController.instance.LevelNumber <= 50){
                    // Body hits in 11 to 50 count the kill before the type checks, including for
                    // enemies that are then destroyed outright.
                    GameplayController.instance.EnemyDieCounter++;
                    GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();
                    // Plays whatever clip source 6 already holds; body hits in this range never
                    // assign one.
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();
                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
                    blood.transform.SetParent(target.transform);

                    if (TheGameController.instance.LevelNumber >= 11 && TheGameController.instance.LevelNumber <= 20)
                    {
                        if (target.transform.root.gameObject.name.Contains("Lambent_Female(Clone)"))
                        {
                            target.transform.root.gameObject.GetComponent<Animator>().Play("Death");
                            target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                            for (int i = 0; i <= body_collider.Length - 1; i++)
                            {
                                body_collider[i].gameObject.tag = "crackzombie";
                            }
                        }
                        else
                        {
                            destroyEffect = Instantiate(DestroyHulkPrefab, target.transform.position, target.transform.rotation);
                            Destroy(target.transform.root.gameObject);
                            Destroy(destroyEffect, 2f);
                        }
                    } else {
                        // Levels 21 to 50 reach here; source 6 is started again, then the same
                        // night, fat/strong and animation choices as the head-shot branch apply.
                        AdjustVolumeGamePlay.instance.SoundSource[6].Play();
                        if(TheGameController.instance.LevelNumber > 40){
                            destroyEffect = Instantiate(DestroyHulkPrefab_Night, target.transform.position, target.transform.rotation);
                            Destroy(target.transform.root.gameObject);
                            Destroy(destroyEffect, 2f);
                        } else if (target.transform.root.gameObject.name.Contains("zombie_fat(Clone)") || target.transform.root.gameObject.name.Contains("zombie_strong(Clone)"))
                        {
                            destroyEffect = Instantiate(DestroyHulkPrefab, target.transform.root.position, target.transform.root.rotation);
                            Destroy(target.transform.root.gameObject);
                            Destroy(destroyEffect, 2f);
                        }
                        else
                        {
                            int randomIndex = Random.Range(0, 5);
                            target.transform.root.gameObject.GetComponent<Animator>().Play(DeathAnimString[randomIndex]);
                            target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                            for (int i = 0; i <= body_collider.Length - 1; i++)
                            {

                                body_collider[i].gameObject.tag = "crackzombie";
                            }

                            // Removed after 3 s, one second after the bullet is destroyed.
                            Destroy(target.transform.root.gameObject, 3f);
                        }
                        
                    }

                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    StartCoroutine(waitForDestroyEnemy());
                }else if(TheGameController.instance.LevelNumber >= 51 && TheGameController.instance.LevelNumber <= 60){
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();
                    GameplayController.instance.EnemyDieCounter++;
                    GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();
                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
                    blood.transform.SetParent(target.transform);
                    target.transform.root.gameObject.GetComponent<Animator>().Play("Death");
                    target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                    for (int i = 0; i <= body_collider.Length - 1; i++)
                    {
                        body_collider[i].gameObject.tag = "crackzombie";
                    }

                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    StartCoroutine(waitForDestroyEnemy());
                } else if(TheGameController.instance.LevelNumber >= 61 && TheGameController.instance.LevelNumber <= 100){
                    AdjustVolumeGamePlay.instance.SoundSource[6].Play();

                    // In 61 to 100 a body hit is counted only in 71-80 and 91-100; in 61-70 and
                    // 81-90 the enemy still dies but EnemyDieCounter and its text stay unchanged.
                    if ((TheGameController.instance.LevelNumber >= 71 && TheGameController.instance.LevelNumber <= 80) || 
                    (TheGameController.instance.LevelNumber >= 91 && TheGameController.instance.LevelNumber <= 100))
                    {
                        GameplayController.instance.EnemyDieCounter++;
                        GameplayController.instance.EnemyCountText.text = GameplayController.instance.EnemyDieCounter.ToString();
                    }
                    
                    GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
                    blood.transform.SetParent(target.transform);
                    target.transform.root.gameObject.GetComponent<Animator>().Play("Death");
                    target.transform.root.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    Collider[] body_collider = target.transform.root.GetChild(1).GetComponentsInChildren<Collider>();
                    for (int i = 0; i <= body_collider.Length - 1; i++)
                    {
                        body_collider[i].gameObject.tag = "crackzombie";
                    }

                    GetComponent<Rigidbody>().isKinematic = true;
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(false);

                    StartCoroutine(waitForDestroyEnemy());
                }
            }
            else
            {
                GetComponent<Rigidbody>().isKinematic = true;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                StartCoroutine(waitForDestroyEnemy());
            }
        }
        // Untagged surfaces get a bullet hole at the impact point, removed after 3 s, one second
        // after the bullet.
        if (hitTag == "Untagged")
        {
            GameObject bullethole = Instantiate(BulletHole, transform.position, BulletHole.transform.rotation);

            Destroy(bullethole, 3f);
            GetComponent<Rigidbody>().isKinematic = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            StartCoroutine(waitForDestroyEnemy());
        }
        // Colliders retagged by an earlier kill: blood only, no counter or sound, and the bullet
        // is removed at once instead of through waitForDestroyEnemy.
        if (hitTag == "crackzombie")
        {
            GameObject blood = Instantiate(BloodParticle, transform.position, BloodParticle.transform.rotation);
            blood.transform.SetParent(target.transform);
            GetComponent<Rigidbody>().isKinematic = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);

            // Destroy takes effect at the end of the frame, so the bullet disappears without the
            // two-second delay used elsewhere.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Toggles the first SkinnedMeshRenderer under the enemy root every 0.1 s, seven switches over
    /// 0.7 s, starting from the hidden state set by the caller and ending with it shown; the
    /// renderer is looked up again at each step.
    /// </summary>
    IEnumerator BlinkEnemy(GameObject Enemy)
    {
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        Enemy.transform.root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
    }

    /// <summary>
    /// The 2 s delay lets the effects and sounds play before the bullet goes. The camera and
    /// destroyEffect are cleared only if an effect is still alive.
    /// </summary>
    IEnumerator waitForDestroyEnemy()
    {
        yield return new WaitForSeconds(2f);
        // Only the effect paths set destroyEffect, and its own 2 s timed Destroy may already have
        // removed it by now.
        if (destroyEffect != null)
        {
            BulletCamera.SetActive(false);
            Destroy(destroyEffect.gameObject);

        }
        // Removes the bullet on every path that started this coroutine, whether or not an effect
        // existed.
        Destroy(transform.gameObject);
    }
}
