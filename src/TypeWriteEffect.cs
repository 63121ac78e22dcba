/*
 * Types fullText into the Text on this object one character every 0.04 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TypeWriteEffect : MonoBehaviour {

    public string fullText;
    public float Delay = 0.001f;
    private string CurrentText = string.Empty;

    void Start () {
        // Starting by name lets StopCoroutine("ShowText") stop it.
        StartCoroutine("ShowText");
    }
    IEnumerator ShowText() {
        // The loop runs Length + 1 times, starting from an empty string, so "Hi" shows "", "H" and
        // then "Hi".
        for ( int i = 0 ; i <= fullText.Length ; i++ ) {
            CurrentText = fullText.Substring(0, i);
            gameObject.GetComponent<Text>().text = CurrentText;
            yield return new WaitForSeconds(0.04f);
        }
    }
}
