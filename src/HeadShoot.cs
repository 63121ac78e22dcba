/*
 * Dissolves an enemy after a bullet hits one of its parts. A collider tagged "Bullet" triggers it,
 * but only while RayCastShootSinglePlayer reports InRange. On levels 1-10 head hits count, and
 * body hits count unless Bulletcounter is 1. On 11-20 only a root named "Lambent_Female(Clone)"
 * dissolves; on 21-30 and 41 and up any part does. After 1.5 s the root's renderer takes
 * dissolvematerial, and Update fades and destroys the whole root.
 */
using UnityEngine;
using System.Collections;

public class HeadShoot : MonoBehaviour
{
    bool dissolve;
    public Material dissolvematerial;
    float sliceAmount;
    public float dissolveSpeed = 0.1f;

    
    void Update()
    {
        // Uses the same curve as EnemyChase, 0.65 + 0.783 × sliceAmount. At dissolveSpeed 0.1 it
        // passes 0.4 after about 3.2 s. Destroying transform.root removes the enemy along with all
        // its parts.
        if (dissolve)
        {
            sliceAmount -= Time.deltaTime * dissolveSpeed;
            transform.root.gameObject.GetComponentInChildren<Renderer>().material.SetFloat("_DissolvePower", 0.65f + Mathf.Sin(0.9f) * sliceAmount);
            if (transform.root.gameObject.GetComponentInChildren<Renderer>().material.GetFloat("_DissolvePower") < 0.4f)
            {
                Destroy(transform.root.gameObject);
            }
        }
    }
    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "Bullet")
        {
            if (TheGameController.instance.LevelNumber >= 1 && TheGameController.instance.LevelNumber <= 10)
            {
                if (transform.gameObject.tag == "Head")
                {
                    if (RayCastShootSinglePlayer.instance.InRange)
                    {
                        StartCoroutine(WaitForDissolvedObject());
                    }
                }
                else
                {
                    // Clearing dissolve here also halts a fade that this part had already started.
                    if (GameplayController.instance.Bulletcounter == 1)
                    {
                        dissolve = false;
                    }
                    else
                    {
                        if (RayCastShootSinglePlayer.instance.InRange)
                        {
                            StartCoroutine(WaitForDissolvedObject());
                        }
                    }
                }
            }
            if (TheGameController.instance.LevelNumber >= 11 && TheGameController.instance.LevelNumber <= 20)
            {
                if (RayCastShootSinglePlayer.instance.InRange)
                {
                    if (transform.root.gameObject.name == "Lambent_Female(Clone)")
                    {
                        StartCoroutine(WaitForDissolvedObject());
                    }
                }
            }
            if (TheGameController.instance.LevelNumber >= 21 && TheGameController.instance.LevelNumber <= 30 || TheGameController.instance.LevelNumber >= 41)
            {
                if (RayCastShootSinglePlayer.instance.InRange)
                {
                    StartCoroutine(WaitForDissolvedObject());
                }
            }
        }
    }
    /// <summary>
    /// Each qualifying hit starts its own coroutine, so later hits reapply the material and pick a
    /// new random offset, while sliceAmount keeps counting down.
    /// </summary>
    IEnumerator WaitForDissolvedObject()
    {
        yield return new WaitForSeconds(1.5f);
        this.transform.root.gameObject.GetComponentInChildren<Renderer>().material = dissolvematerial;
        this.transform.root.gameObject.GetComponentInChildren<Renderer>().material.SetTextureOffset("_DissolveTex", new Vector2(Random.Range(1.0f, 10f), Random.Range(1.0f, 10f)));
        dissolve = true;
    }
}
