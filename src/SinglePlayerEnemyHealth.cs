/*
 * Tracks an enemy's health and, once it is spent, plays the death animation, disables its collider
 * and navigation, and destroys the object three seconds later.
 */
using UnityEngine;
using System.Collections;

public class SinglePlayerEnemyHealth : MonoBehaviour {

    public static SinglePlayerEnemyHealth instance;
    public int currentHealth = 100;
   
    private void Awake() {
        instance = this;
    }
    public void Demage(int demageAmount) {
        // Death needs one more call after health reaches 0: with 100 health and 50 damage, the
        // second call leaves 0 and only the third starts the death.
        if ( currentHealth > 0 ) {
            currentHealth -= demageAmount;
        }
        else {
            GetComponent<Animator>().Play("Death");
            GetComponent<Collider>().enabled = false;
            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            StartCoroutine(waitforEnemydestroy());
        }
    }
    IEnumerator waitforEnemydestroy() {
        yield return new WaitForSeconds(3);
        Debug.Log("Destroy");
        Destroy(gameObject);
    }
}
