/*
 * Drains a villager's UI health bar by a fixed fraction one second after each HealthCount call. At
 * empty, it plays the death animation, disables the collider, passes this villager's array index
 * to every zombie and asks the spawner to remove it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HumanHealth : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake keeps this reference; later ones leave it unchanged.
    /// </summary>
    public static HumanHealth instance;
    public bool health;
    public UnityEngine.UI.Image HealthBar;
    float SPBAmtDecrease;
    [SerializeField]
    float divisibleAmount;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // For example, divisibleAmount 4 gives 0.25 per hit, emptying the bar after four hits.
        SPBAmtDecrease = (1 / divisibleAmount);      
    }

    public void HealthCount()
    {
        StartCoroutine(waitForHealthMinus());       
    }
    IEnumerator waitForHealthMinus()
    {        
        yield return new WaitForSeconds(1);
        HealthBar.fillAmount -= SPBAmtDecrease;

        // Image.fillAmount clamps to 0, so an overshooting decrease still lands exactly on 0.
        if (HealthBar.fillAmount == 0)
        {            
                this.GetComponent<Animation>().Play("die");
            this.GetComponent<Collider>().enabled = false;
            GameObject[] Zombies = GameObject.FindGameObjectsWithTag("Zombie");
            foreach (GameObject zombie in Zombies)
            {
                
                zombie.GetComponent<EnemyChase>().checkForVillager(System.Array.IndexOf(Spawner21To50.instance.Villagers, this.gameObject));
            }
            Spawner21To50.instance.DestroyVillager(gameObject);                  
        }
    }
}
