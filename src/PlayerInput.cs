/*
 * Routes screen touches to registered on-screen buttons. Buttons join the static buttonList
 * through AddButton, which also keeps each button's camera once in cameraList. Each Update, a
 * touch that begins is raycast from every camera and is bound to each free button whose collider
 * it hits; later moves or holds of that finger go to the button's OnTouchHold, and its end or
 * cancel frees the button and calls OnTouchUp. The lists are static, so all PlayerInput instances
 * share them, and OnDestroy clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerInput : MonoBehaviour {

    static List<Button> buttonList = new List<Button>();
    static List<Camera> cameraList = new List<Camera>();
    /// <summary>
    /// Loop counters kept as fields; Update reuses them for its nested loops.
    /// </summary>
    int i;
    int r;
    int x;
    Touch touch;
    RaycastHit hitInfo;

    [Serializable]
    public class Button {
        public Collider collider;
        public string buttonName;
        public Camera guiCam;
        [HideInInspector]
        public Action<Touch> OnTouchDown;
        [HideInInspector]
        public Action<Touch> OnTouchHold;
        [HideInInspector]
        public Action<Touch> OnTouchUp;
        [HideInInspector]
        public int fingerId = 1111;
        public void Init() {
            PlayerInput.AddButton(this);
        }
    }
    public static void AddButton(PlayerInput.Button button) {
        try {
            // The button is listed even if already present, so adding it twice lists it twice.
            buttonList.Add(button);
            if ( cameraList.Count == 0 ) {
                cameraList.Add(button.guiCam);
            } else if ( !cameraList.Contains(button.guiCam) ) {
                cameraList.Add(button.guiCam);
            }
        } catch {

        }
    }
    public static void RemoveButton(PlayerInput.Button button) {
        try {
            if ( buttonList.Contains(button) ) {
                if ( button.guiCam != null ) {
                    int c = 0;
                    for ( int i = 0 ; i < buttonList.Count ; i++ ) {
                        if ( buttonList[i].guiCam == button.guiCam ) {
                            c++;
                        }
                    }
                    // The count still includes this button, so 1 means it is the camera's last.
                    if ( c == 1 ) {
                        cameraList.Remove(button.guiCam);
                    }
                }
                buttonList.Remove(button);

            }
        } catch {

        }


    }

    void Update() {
        if ( Input.touches.Length > 0 ) {
            for ( i = 0 ; i < Input.touches.Length ; i++ ) {
                touch = Input.touches[i];
                if ( touch.phase == TouchPhase.Began ) {
                    Debug.Log("Began");
                    for ( r = 0 ; r < cameraList.Count ; r++ ) {
                        try {
                            // The ray reaches the camera's far clip plane, and buttons are matched
                            // against the collider it hits first.
                            if ( Physics.Raycast(cameraList[r].ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0)), out hitInfo, cameraList[r].farClipPlane) ) {
                                for ( x = 0 ; x < buttonList.Count ; x++ ) {
                                    try {
                                        if ( buttonList[x].collider == hitInfo.collider && buttonList[x].fingerId == 1111 ) {
                                            buttonList[x].OnTouchDown(touch);
                                            // The finger is bound only after OnTouchDown returns;
                                            // if that callback throws, the catch skips the
                                            // binding.
                                            buttonList[x].fingerId = touch.fingerId;
                                        }
                                    } catch {
                                    }
                                }
                            }
                        } catch {

                        }
                    }
                }
                if ( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary ) {
                    Debug.Log("Move");
                    for ( r = 0 ; r < buttonList.Count ; r++ ) {
                        try {
                            if ( buttonList[r].fingerId == touch.fingerId ) {
                                buttonList[r].OnTouchHold(touch);
                            }
                        } catch {

                        }
                    }
                }
                if ( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) {
                    Debug.Log("cancle");
                    for ( r = 0 ; r < buttonList.Count ; r++ ) {
                        try {
                            if ( buttonList[r].fingerId == touch.fingerId ) {
                                // The sentinel is restored before OnTouchUp runs, so the button is
                                // already free when the callback sees it.
                                buttonList[r].fingerId = 1111;
                                buttonList[r].OnTouchUp(touch);
                            }
                        } catch {

                        }
                    }
                }

            }
        }

    }
    void OnDestroy() {
        buttonList.Clear();
        cameraList.Clear();
    }
}
