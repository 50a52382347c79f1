/*
 * Turns touch drags into camera rotation, with yaw unbounded and pitch limited to 80 degrees
 * either way. While the camera manager reports a switch, touches only record positions and never
 * rotate. Otherwise the angles at touch start are stored, and each move adds the drag distance
 * scaled to the screen size.
 */
using UnityEngine;

namespace EGO {
    public class CameraRotation : MonoBehaviour
    {
        private Vector3 firstpoint;
        private Vector3 secondpoint;

        private float xAngle;
        private float yAngle;
        private float xAngTemp;
        private float yAngTemp;

        private CameraManager _cm;
        private GameManager _gm;
        private InputManager _im;

        void Start()
        {
            _cm = FindObjectOfType<CameraManager>();
            _gm = FindObjectOfType<GameManager>();
            _im = FindObjectOfType<InputManager>();



            //Set up starting points
            xAngle = 0.0f;
            yAngle = 0.0f;

            transform.rotation = Quaternion.Euler(yAngle, xAngle, 0.0f);
        }

        void Update()
        {
            // During a switch, both points follow the current touch and the angles stay unchanged.
            if (_cm.IsSwitching())
            {
                if (Input.touchCount > 0)
                {
                    firstpoint = Input.GetTouch(0).position;
                    secondpoint = Input.GetTouch(0).position;
                }
            }
            else {

                if (Input.touchCount > 0)
                {

                    // Finger is pressed down!
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {

                        firstpoint = Input.GetTouch(0).position;
                        // The angles saved at touch start are the base for the whole drag, so each
                        // move is measured from where the touch began, not from the previous
                        // frame.
                        xAngTemp = xAngle;
                        yAngTemp = yAngle;

                    }

                    // If touch and drag
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {

                        secondpoint = Input.GetTouch(0).position;
                        //__//__//_ CAMERA DRAG-LOOK CODE _//__//__//

                        xAngle = xAngTemp + (secondpoint.x - firstpoint.x) * 180.0f / Screen.width;
                        // A drag over the full screen height changes pitch by 90 degrees, and the
                        // result is clamped to -80..80.
                        yAngle = Mathf.Clamp(yAngTemp - (secondpoint.y - firstpoint.y) * 90.0f / Screen.height, -80, 80);
                        // Both angles are negated here, so the camera turns opposite to the
                        // finger's movement.
                        transform.rotation = Quaternion.Euler(-yAngle, -xAngle, 0.0f);
                    }

                }
            }
        }
    }
}
