/*
 * Relays rotation input to subscribers of OnInputRotationVector, first scaling it by a step chosen
 * from the game controller's sensitivity and by the smoothed frame time.
 */
using UnityEngine;
using System;

public class FPS_Event : MonoBehaviour {

    /* -------------- Input Rotation Vector -------------- */
    public static event Action<Vector3> OnInputRotationVector;
    static float Scrollval;
    public static void InputRotationVector(Vector3 input) {
        if ( OnInputRotationVector != null ) {
            // Any exception while reading sensitivity or inside a handler is swallowed, which
            // drops that input.
            try {
                // Sensitivity picks a step: 0.5 gives 100, so input (2, 1, 0) at a 0.016 s
                // smoothed frame becomes (3.2, 1.6, 0); a boundary such as 0.2 takes the lower
                // band, and a value outside 0 to 1 leaves Scrollval at its last value, which
                // starts at 0.
                if ( TheGameController.instance.GetSensitivity() >= 0.0f && TheGameController.instance.GetSensitivity() <= 0.2 ) {
                    Scrollval = 25;

                } else if ( TheGameController.instance.GetSensitivity() >= 0.2 && TheGameController.instance.GetSensitivity() <= 0.4 ) {
                    Scrollval = 50;

                } else if ( TheGameController.instance.GetSensitivity() >= 0.4 && TheGameController.instance.GetSensitivity() <= 0.6 ) {
                    Scrollval = 100;
                } else if ( TheGameController.instance.GetSensitivity() >= 0.6 && TheGameController.instance.GetSensitivity() <= 0.8 ) {
                    Scrollval = 150;
                } else if ( TheGameController.instance.GetSensitivity() >= 0.8 && TheGameController.instance.GetSensitivity() <= 1.0 ) {
                    Scrollval = 200;
                }

                OnInputRotationVector(input * Scrollval * Time.smoothDeltaTime);

            } catch {
            }
        }
    }
    /* =============== Input Rotation Vector =============== */
}
