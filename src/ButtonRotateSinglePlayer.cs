/*
 * Turns player look input into rotation vectors for FPS_Event: on Android it works as a touch
 * button registered with PlayerInput, whose callbacks report finger drags, and elsewhere it reads
 * the mouse axes every frame. The touch divider and the mouse sensitivities live in the
 * serializable RotatePlayerBtn settings.
 */
using UnityEngine;
using System;

public class ButtonRotateSinglePlayer : MonoBehaviour {
    bool isComputerControlled;
    public PlayerInput.Button btnInfo = new PlayerInput.Button();
    public RotatePlayerBtn rotatePlayerBtn = new RotatePlayerBtn();
    [Serializable]
    public class RotatePlayerBtn {
        public float rotatePlayerDivider = 3f;
        public float mouseSensitivityX = 15f;
        public float mouseSensitivityY = 15f;
    }
    public void Awake() {
        if ( Application.platform == RuntimePlatform.Android )
            isComputerControlled = false;
        else
            isComputerControlled = true;
        // Awake runs before OnEnable, so these callbacks are already set when OnEnable hands
        // btnInfo to PlayerInput.
        btnInfo.OnTouchDown = OnTouchDown;
        btnInfo.OnTouchHold = OnTouchHold;
        btnInfo.OnTouchUp = OnTouchUp;
    }
    void Update() {
        if ( isComputerControlled == true ) {
            // Mouse movement is scaled by sensitivity, frame time and 10, so a 15 sensitivity at a
            // 0.02 s frame multiplies the axis by 3.
            float mouseX = Input.GetAxis("Mouse X") * rotatePlayerBtn.mouseSensitivityX * Time.deltaTime * 10.0f;
            float mouseY = Input.GetAxis("Mouse Y") * rotatePlayerBtn.mouseSensitivityY * Time.deltaTime * 10.0f;
            FPS_Event.InputRotationVector(new Vector3(mouseX, mouseY, 0));
        }
    }
    public void OnTouchDown(Touch touch) {
    }
    public void OnTouchHold(Touch touch) {
        // Drag deltas are scaled against a 960x640 reference screen; on a 1920-wide screen with
        // divider 3, a 30-pixel drag gives 30 / (3 * 2) = 5.
        FPS_Event.InputRotationVector(new Vector3((touch.deltaPosition.x / (rotatePlayerBtn.rotatePlayerDivider * (Screen.width / 960.0f))),
                                                      (touch.deltaPosition.y / (rotatePlayerBtn.rotatePlayerDivider * (Screen.height / 640.0f))), 0));
    }
    public void OnTouchUp(Touch touch) {
        // Sending zero on release lets listeners stop turning when the finger lifts.
        FPS_Event.InputRotationVector(Vector3.zero);
    }
    void OnEnable() {
        PlayerInput.AddButton(btnInfo);
    }
    void OnDisable() {
        PlayerInput.RemoveButton(btnInfo);
    }
}
