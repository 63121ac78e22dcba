/*
 * Tilts this object slightly with the device's accelerometer, easing away from its starting
 * rotation.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour {

    public Vector2 range = new Vector2(5f, 3f);

    Transform mTrans;
    Quaternion mStart;
    Vector2 mRot = Vector2.zero;

    void Start() {
        mTrans = transform;
        mStart = mTrans.localRotation;
    }

    void Update() {
        Vector3 pos = Input.acceleration;
        // Tilt is clamped to 0.5 and 0.3 and multiplied by 10, so the object turns at most 5
        // degrees sideways and 3 up or down.
        float fx = Mathf.Clamp(pos.x * 2f, -0.5f, 0.5f);
        float fy = Mathf.Clamp(pos.y * 2f, -0.3f, 0.3f);
        mRot = Vector2.Lerp(mRot, new Vector2(fx, fy), Time.deltaTime * 1.5f);
        mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * 10f, mRot.x * 10f, 0f);
    }
}
