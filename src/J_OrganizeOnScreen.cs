/*
 * Pins this object to a point in the camera's view, xPercent and yPercent across the viewport at
 * distance length, also in the editor, and repositions it only when the screen size changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class J_OrganizeOnScreen : MonoBehaviour {
    public float xPercent;
    public float yPercent;
    public float length;
    public Camera cam;
    Transform tran;
    float scrnX;
    float scrnY;

    void Awake() {
        tran = transform;
        // Zero sizes never match the screen, so the first Update with a camera always places the
        // object.
        scrnX = 0;
        scrnY = 0;
    }

    void Update() {
        if ( cam != null ) {
            if ( scrnX != Screen.width || scrnY != Screen.height ) {
                tran.position = cam.ViewportToWorldPoint(new Vector3(xPercent, yPercent, length));
                scrnX = Screen.width;
                scrnY = Screen.height;
            }

        }

    }
}
