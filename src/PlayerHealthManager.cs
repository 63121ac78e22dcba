/*
 * Subtracts damage from hitPoint and shows a banded value in healthTxt rather than the exact
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthManager : MonoBehaviour {
    public Text healthTxt;
    public float hitPoint = 100f;

    public void ApplyDamage(float damage) {
        Debug.Log("Hit");
        // Damage is applied while hitPoint is 0 or more; from 100, a 30 hit leaves 70 and shows
        // "60", and once below 0 later hits change nothing.
        if ( hitPoint >= 0f ) {
            hitPoint -= damage;
            Debug.Log(hitPoint);
            if ( hitPoint >= 75f ) {
                healthTxt.text = "90";
            } else if ( hitPoint < 75f && hitPoint >= 50f ) {
                healthTxt.text = "60";
            } else if ( hitPoint < 50f && hitPoint >= 25f ) {
                healthTxt.text = "45";
            } else if ( hitPoint < 25f ) {
                healthTxt.text = "0";
            }
        }
    }
}
