/*
 * Drives a NavMesh enemy whose detection radius, chase target and stopping distance depend on
 * TheGameController's level number. Awake picks the radius and player target. Enbl may assign a
 * random villager to hunt (levels 31 and up) and sets speed. Start sets the stopping distance and
 * caches references. Each frame Update measures the distance to the villager or player and
 * switches to an attack once close enough. CheckIfPlayerinRange periodically re-paths the agent
 * when anything on detectionLayer lies within the radius. useMecanism acts as a busy flag that
 * blocks new attacks while a clip or pause runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class EnemyChase : MonoBehaviour
{
	/// <summary>
	/// Set by whichever enemy ran Awake last; NPCAttack reads eyeHeight through it, so every
	/// attacker uses that one enemy's value.
	/// </summary>
	public static EnemyChase instance;
       
    private Transform myTransform;							//current transform data of this enemy
    [HideInInspector]
    public bool spawned = false;
    public LayerMask detectionLayer;						//Layers to include in Raycast detection
    public NavMeshAgent myNavMeshAgent;						//this AI 'Nav mesh agent' component

    private Collider[] hitCollider = null;					//create a collider array called hitCollider

    private float checkRate;								//AI CPU management: how often does this AI check for presence of target
    private float nextCheck;								//tracks the next time this AI will check for target presence

    private float detectionRadious;							//Radious distance for this AI to acquire target

    [Tooltip("Height of rayCast origin which detects targets (can be raised if NPC origin is at their feet).")]
    public float eyeHeight = 1;
    public Transform target1;

    [Tooltip("If true, AI.cs will use Mecanim animations for this NPC.")]
    public bool useMecanism = false;

    NPCAttack NPCAttackComponent;							//Attack script on this NPC
    public float dissolveSpeed = 0.1f;
    public float runSpeed;
    public float distance;
    public AnimationClip enemyClip;
    public GameObject RadarPos;
    public GameObject eyes;
    /// <summary>
    /// Villager this enemy hunts on levels 31-40; it stays null until Enbl picks one, and the
    /// villager-specific code skips it while null.
    /// </summary>
    Transform myVillager;
    int myVillagerIndex;

    public Material dissolvematerial;
    float sliceAmount;
    /// <summary>
    /// When true, Update fades the material and destroys this object, and WaitForAttackAnim keeps
    /// useMecanism set so no further attacks start.
    /// </summary>
    bool dissolve;
    
  //Generates detection raduis for each level

    void Awake()
    {
        instance = this;
        // Level bands are tested in order, so level 20 takes only the first branch. Levels 31-40
        // leave target1 as it is, because chasing in that band uses myVillager instead.
        if (TheGameController.instance.LevelNumber <= 20)
        {
            detectionRadious = 50f;
            target1 = GameObject.Find("SingleFpsPlayer").transform;
        }
        else if (TheGameController.instance.LevelNumber >= 20 && TheGameController.instance.LevelNumber <= 30)
        {
            detectionRadious = 300f;
            target1 = GameObject.Find("SingleFpsCityPlayer").transform;
        }
        else if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40)
        {            
            detectionRadious = 400f;
        }
        else if (TheGameController.instance.LevelNumber >= 41 && TheGameController.instance.LevelNumber <= 50)
        {
            // The eyes object is switched on only for levels 41-50.
            eyes.SetActive(true);
            detectionRadious = 300f;
            target1 = GameObject.Find("SingleFpsCityPlayer").transform;
        }
        else if (TheGameController.instance.LevelNumber > 50)
        {
            detectionRadious = 300f;
            target1 = GameObject.Find("SingleFpsCityPlayer").transform;
        }
    }

	public void Enbl(){
		// When Villagers is empty nothing here runs, so speed and acceleration keep their
		// inspector values.
		if(Spawner21To50.instance.Villagers.Length > 0){
			if (TheGameController.instance.LevelNumber >= 31) {
				// Random.Range with int bounds excludes the upper bound, so myVillagerIndex is always
				// a valid index into Villagers.
				myVillagerIndex = Random.Range (0, Spawner21To50.instance.Villagers.Length);
				myVillager = Spawner21To50.instance.Villagers [myVillagerIndex].transform;
			}
			myTransform=transform;
			myNavMeshAgent=myTransform.GetComponent<NavMeshAgent>();
			// Stores the chosen villager index under this enemy's object name so checkForVillager
			// can later match it; enemies sharing a name overwrite each other's entry. Below level
			// 31, myVillagerIndex keeps its previous value, 0 by default.
			PlayerPrefs.SetInt(myTransform.name,myVillagerIndex);
	        myNavMeshAgent.speed=runSpeed;
			myNavMeshAgent.acceleration=60;
		}

        
	}
	
    void Start()
    {
        
        // The radar marker is shown only for levels 21-50.
        if(TheGameController.instance.LevelNumber>=21 && TheGameController.instance.LevelNumber <= 50)
        {
            RadarPos.SetActive(true);
        }
       
        // Stopping distance is 2 for levels 1-30, 1 for 31-40, and 3 for everything else. This
        // runs before setInitialReferences, so myNavMeshAgent must already be set from the
        // inspector or by an earlier Enbl call.
        if (TheGameController.instance.LevelNumber >= 1 && TheGameController.instance.LevelNumber <= 30)
        {
            myNavMeshAgent.stoppingDistance = 2f;
        }
        else if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40)
        {
            myNavMeshAgent.stoppingDistance = 1f;
        }
        else
        {
            myNavMeshAgent.stoppingDistance = 3f;
        }
        setInitialReferences();
    }

    void Update()
    {
        GetComponent<AudioSource>().volume = TheGameController.instance.GetMusics();
        // sliceAmount starts at 0 and drops by dissolveSpeed per second, so power is 0.65 + 0.783
        // × sliceAmount. With dissolveSpeed 0.1 it falls below 0.4 after about 3.2 s, and the
        // object is destroyed. Setting useMecanism stops every attack branch from firing
        // meanwhile.
        if (dissolve)
        {
            useMecanism = true;
            sliceAmount -= Time.deltaTime * dissolveSpeed;
            transform.GetComponentInChildren<Renderer>().material.SetFloat("_DissolvePower", 0.65f + Mathf.Sin(0.9f) * sliceAmount);
            if (transform.GetComponentInChildren<Renderer>().material.GetFloat("_DissolvePower") < 0.4f)
            {
                Destroy(this.gameObject);
            }
        }
        // On levels 31-40 distance is measured to the villager; without a villager, distance keeps
        // its last value.
        if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40)
        {
			if (myVillager) {
				distance = Vector3.Distance (transform.position, myVillager.transform.position);
			}
        }
        else
        {
            distance = Vector3.Distance(transform.position, target1.position);
        }

        // Within 3.7 units the agent is turned off and the NavMeshObstacle on. Because
        // CheckIfPlayerinRange needs an enabled agent, the enemy then stops re-pathing and stays
        // where it is.
        if (TheGameController.instance.LevelNumber <= 30)
        {
            if (!dissolve)
            {
                if (distance <= 3.7f && !useMecanism)
                {
                    GetComponent<NavMeshObstacle>().enabled = true;
                    myNavMeshAgent.enabled = false;
                    if (PainFade.instance.isGameOver == false)
                    {
                        GetComponent<Animator>().SetBool("attack", true);
                    }
                    else
                    {
                        GetComponent<Animator>().Play("Biting");
                    }
                }
            }
        }
        else if (TheGameController.instance.LevelNumber > 40)
        {
            if (!dissolve)
            {
                if (distance <= 3.7f && !useMecanism)
                {
                    if (PainFade.instance.isGameOver == false)
                    {
                        GetComponent<NavMeshObstacle>().enabled = true;
                        myNavMeshAgent.enabled = false;
                        if (gameObject.name.Contains("zombie_fat(Clone)") || gameObject.name.Contains("zombie_strong(Clone)"))
                        {
                            GetComponent<Animation>().Play("attack1");
                            StartCoroutine(WaitForAttackAnim());
                        }
                        else
                        {
                            GetComponent<Animator>().SetBool("attack", true);
                        }
                    }
                    else
                    {
                        GetComponent<Animator>().Play("Biting");
                    }
                }
            }
        }
        else
        {
            if (!dissolve)
            {
                if (distance <= 2f && !useMecanism && PainFade.instance.isGameOver == false)
                {
                    GetComponent<NavMeshObstacle>().enabled = true;
                    myNavMeshAgent.enabled = false;
                    if (gameObject.name.Contains("zombie_fat(Clone)") || gameObject.name.Contains("zombie_strong(Clone)"))
                    {
                        if (myVillager != null)
                        {
                            myVillager.GetComponent<HumanPathFollow>().enabled = false;
                            myVillager.GetComponent<Animation>().Play("idle");
                        }
                        GetComponent<Animation>().Play("attack1");
                        StartCoroutine(WaitForAttackAnim());
                        StartCoroutine(WaitForHumanHelthcount());
                    }
                    else
                    {
                        if (myVillager != null)
                        {
                            myVillager.GetComponent<HumanPathFollow>().enabled = false;
                            myVillager.GetComponent<Animation>().Play("idle");
                        }
                        GetComponent<Animator>().SetBool("attack", true);
                        StartCoroutine(WaitForHumanHelthcount());
                    }
                }
            }
        }
        CheckIfPlayerinRange();                             //check in everyframe
    }
    /// <summary>
    /// Blocks new attacks in Update for one enemyClip.length, then fades in the pain effect and
    /// lets attacks resume. If dissolving has already begun, useMecanism stays set.
    /// </summary>
    IEnumerator WaitForAttackAnim()
    {
        useMecanism = true;
        if (!dissolve)
        {
            yield return new WaitForSeconds(enemyClip.length);
            PainFade.instance.FadeIn();
            useMecanism = false;
        }
        else
        {
            useMecanism = true;
        }
    }
    /// <summary>
    /// The MonoBehaviour keeps running this coroutine while the component is disabled, so it can
    /// re-enable it after 5 s. Enbl then re-picks a random villager (levels 31 and up) and rewrites
    /// the stored index.
    /// </summary>
    IEnumerator WaitForScriptTrue()
    {
        HumanHealth.instance.health = false;
        yield return new WaitForSeconds(5f);
        useMecanism = false;
        gameObject.GetComponent<EnemyChase>().enabled = true;
        myNavMeshAgent.enabled = true;
        // Only the enemies with legacy Animation have a walk clip; Animator enemies go on as they are.
        if (GetComponent<Animation>())
        {
            GetComponent<Animation>().Play("walk");
        }
        Enbl();
    }
    /// <summary>
    /// Calls HealthCount once per attack, then holds useMecanism for the clip length so Update
    /// doesn't deal the hit again every frame.
    /// </summary>
    IEnumerator WaitForHumanHelthcount()
    {
        myVillager.GetComponent<HumanHealth>().HealthCount();
        useMecanism = true;
        yield return new WaitForSeconds(enemyClip.length);
        useMecanism = false;
    }
   
    void setInitialReferences(){                            
        myTransform = transform;
        myNavMeshAgent = GetComponent<NavMeshAgent>();
        // The interval is drawn once per enemy, so overlap checks of different enemies fall on
        // different frames.
        checkRate = Random.Range(0.8f, 0.12f);
    }

    void CheckIfPlayerinRange()
    {													
        // Example: with checkRate 0.5 and a check at Time.time 10.0, the next check waits until
        // after 10.5. An attacking enemy has its agent disabled and skips checks entirely.
        if (Time.time > nextCheck && myNavMeshAgent.enabled)
        {                         
            nextCheck = Time.time + checkRate;						
            // Any collider on detectionLayer inside the radius triggers re-pathing, whether or not
            // it is the target itself.
            hitCollider = Physics.OverlapSphere(myTransform.position, detectionRadious, detectionLayer);	
            if (hitCollider.Length > 0)
            {
                if (TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40)
                {
					if (myVillager) {
						// Warping to its own position re-places the agent at the transform before
						// the new destination is set.
						myNavMeshAgent.Warp (transform.position);
						myNavMeshAgent.SetDestination (myVillager.position);
					}
                }
                else
                {
                    					
                    myNavMeshAgent.Warp(transform.position);
                  myNavMeshAgent.SetDestination (target1.position);
                }
            }
            
        }
    }

    /// <summary>
    /// Pauses this enemy when the index stored under its name in Enbl equals villagerIndex. Script,
    /// obstacle and agent are all turned off, and WaitForScriptTrue restores them after 5 s.
    /// </summary>
    public void checkForVillager(int villagerIndex)
    {
        if (PlayerPrefs.GetInt(myTransform.name) == villagerIndex)
        {
            useMecanism = true;
            GetComponent<EnemyChase>().enabled = false;
            GetComponent<NavMeshObstacle>().enabled = false;
            myNavMeshAgent.enabled = false;
            StartCoroutine(WaitForScriptTrue());
        }
    }
	
}
