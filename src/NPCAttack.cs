using UnityEngine;

/// <summary>
/// Casts a ray forward from eye height each frame and damages the player it hits.
/// </summary>
public class NPCAttack : MonoBehaviour {
    private Transform myTransform;							//current transform data of this enemy
       public Vector3 rayOrigin;								//RayCast origin
    public LayerMask layerTodetect;							//layers to detect with RayCast
       public float damage;									//min damage amount
    private float damageAmt;									//damage amount after min and max range
    private float range = 500;
   

    void OnEnable()
    {
        myTransform = transform;
    }
	
    void Update()
    {
        CheckTargetInRange();
    }
                         
    void CheckTargetInRange()
    {
        RaycastHit targetHit;												//RaycastHit variable 
        // eyeHeight comes from EnemyChase.instance, the last enemy awoken, not necessarily this
        // object.
        rayOrigin=new Vector3(myTransform.position.x,myTransform.position.y + EnemyChase.instance.eyeHeight,myTransform.position.z);
        
        if (Physics.Raycast(rayOrigin, transform.forward, out targetHit, range, layerTodetect))
        {   // if true then hit
            // Damage falls between damage and twice damage.
            damageAmt = Random.Range(damage, damage + damage);								//get random damage
            
            // Only layer 8 takes damage, and only when it carries a PlayerHealthManager. Damage is
            // applied every frame the ray hits, so it scales with frame rate.
            switch (targetHit.collider.gameObject.layer)									//layer type detection
            {
                    // human/enimies
                case (8):
                    if (targetHit.collider.gameObject.GetComponent<PlayerHealthManager>())
                        targetHit.collider.gameObject.GetComponent<PlayerHealthManager>().ApplyDamage(damageAmt);
                    break;
                default:
                    break;
            }
        }
    }
}
