/*
 * Drives the first-person player's view and placement. Rotation vectors from FPS_Event turn the
 * body around Y through RotatePlayerInfo and tilt the camera through CameraInfo; Start moves the
 * player to a spawn point picked by level number, and ApplyDamage kicks the camera by a random
 * recoil. instance points at the most recently awakened PlayerScript.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(PlayerInput))]
public class PlayerScript : MonoBehaviour {
    public static PlayerScript instance;
    public CameraInfo camInfo = new CameraInfo();
    public RotatePlayerInfo rotatePlayerInfo = new RotatePlayerInfo();
    [Serializable]
    public class CameraInfo {
        [HideInInspector]
        public float rotationY;
        public Transform camObj;
        public Vector2 minMaxRotation;

        public void Rotate(float yRot) {
            rotationY += yRot;
            // Pitch accumulates and is clamped to minMaxRotation, then negated, so positive input
            // tilts the view up.
            rotationY = Mathf.Clamp(rotationY, minMaxRotation.x, minMaxRotation.y);
            camObj.localEulerAngles = new Vector3(-rotationY, 0, 0);
        }
    }
    [Serializable]
    public class RotatePlayerInfo {
        [HideInInspector]
        public float rotationY;
        public Transform thisTrans;
        public Vector2 minMaxRotation;

        public void Rotate(float yRot) {
            // A zero range means free turning relative to the current yaw; otherwise yaw is
            // accumulated and set absolutely, but clamped only on levels 1 to 20.
            if ( minMaxRotation != Vector2.zero ) {
                rotationY += yRot;
                if ( TheGameController.instance.LevelNumber >= 1 && TheGameController.instance.LevelNumber <= 20 ) {
                    rotationY = Mathf.Clamp(rotationY, minMaxRotation.x, minMaxRotation.y);
                }
                thisTrans.localEulerAngles = new Vector3(0, rotationY, 0);
            } else {
                thisTrans.Rotate(0, yRot, 0);
            }

        }
    }

    /* ------------- Event & Awake & Start ---------- */
    void OnEnable() {
        // Subscribing here and leaving in OnDisable keeps a disabled player from receiving
        // rotation.
        FPS_Event.OnInputRotationVector += InputRotationVector;
    }
    void OnDisable() {
        FPS_Event.OnInputRotationVector -= InputRotationVector;
    }
    private void Awake() {
        instance = this;
    }

    void Start () {
        // Levels 21 to 90 get one of three fixed spawn points, with 41 to 50 reusing the 21 to 30
        // point; other levels keep the position set in the scene.
        if ( TheGameController.instance.LevelNumber >= 21 && TheGameController.instance.LevelNumber <= 30 ) {
            transform.position = new Vector3(100.5f, 1.84f, 90.0f);
        } else if ( TheGameController.instance.LevelNumber >= 31 && TheGameController.instance.LevelNumber <= 40 ) {
            transform.position = new Vector3(101f, 7f, 78.38f);
        } else if ( TheGameController.instance.LevelNumber > 40 && TheGameController.instance.LevelNumber <= 50 ) {
            transform.position = new Vector3(100.5f, 1.84f, 90.0f);
        } else if ( TheGameController.instance.LevelNumber > 50 && TheGameController.instance.LevelNumber < 91 ) {
            transform.position = new Vector3(30.1f, -9.1f, -17.5f);
        }
    }
    /* ------------- FPS_EVENT ---------------------- */

    void InputRotationVector(Vector3 rotation) {
        rotatePlayerInfo.Rotate(rotation.x);
        camInfo.Rotate(rotation.y);
    }
    /* ------------ FPS_EVENT ------------------------*/

    public void ApplyDamage() {
        Vector3 localEularAngles = new Vector3();
        Quaternion localRotation;
        int gunRecoilAngleX = 0;
        int gunRecoilAngleY = 0;

        gunRecoilAngleX = UnityEngine.Random.Range(100, -100);
        // A recoil with magnitude between 0 and 50 is pushed out to 50 with its sign kept, so 20
        // becomes 50 and -10 becomes -50, while 0 stays 0.
        if ( gunRecoilAngleX < 50 && gunRecoilAngleX > 0 ) {
            gunRecoilAngleX = 50;
        }
        if ( gunRecoilAngleX < 0 && gunRecoilAngleX > -50 ) {
            gunRecoilAngleX = -50;
        }
        gunRecoilAngleY = UnityEngine.Random.Range(100, -100);
        if ( gunRecoilAngleY < 50 && gunRecoilAngleY > 0 ) {
            gunRecoilAngleY = 50;
        }
        if ( gunRecoilAngleY < 0 && gunRecoilAngleY > -50 ) {
            gunRecoilAngleY = -50;
        }

        localEularAngles = camInfo.camObj.localRotation.eulerAngles - new Vector3(gunRecoilAngleX, gunRecoilAngleY, 0);
        localRotation = Quaternion.Euler(localEularAngles);
        // t comes out as 4, and Slerp clamps its parameter to 1, so the camera takes the recoil
        // rotation at once.
        float t = Mathf.Clamp(10f, 1, 4);
        camInfo.camObj.localRotation = Quaternion.Slerp(camInfo.camObj.localRotation, localRotation, t);
    }
}
