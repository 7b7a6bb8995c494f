/*
 * Drives the main camera over a small map. Each frame the camera eases toward desiredPosition,
 * which mouse hovering near a screen edge nudges within a box of about ±0.8 on x and z.
 * setCameraPosition pins the camera zoomed in beside a point and suspends edge scrolling until
 * setCameraToPreviousPosition restores the saved spot at the initial height. OnGUI draws an Exit
 * button that returns to the menu.
 */
using UnityEngine;

public class MapController : MonoBehaviour {

    public GUISkin GUISkin;
    public float scrollSpeed = 0.001f;
    public Vector3 initialPosition = new Vector3(0, 5.8f, 0);
    public Vector3 desiredPosition;

    public float maxZoomIn = 2.8f;
    public float maxZoomOut = 3.2f;
    bool fixedPosition = false;
    Vector3 previousPosition;

    public ParticleEmitter cloudEmitter1;
    public ParticleEmitter cloudEmitter2;

    protected NecromancerGui gui = new NecromancerGui(); 

    // Use this for initialization
    void Start() {
        desiredPosition = initialPosition;
        cloudEmitter1.Simulate(5);
        cloudEmitter2.Simulate(5);
    }

    // Update is called once per frame
    void Update() {
        // Lerp by deltaTime*6 closes a fixed fraction of the remaining gap each frame, so movement
        // eases out. At 60 fps that is 1/60*6, or 10% per frame.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, desiredPosition, Time.deltaTime * 6f);
        
        if(!fixedPosition) {
            if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
                if (Camera.main.transform.position.y > maxZoomIn) {
                }
            }

            if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
                if (Camera.main.transform.position.y < maxZoomOut) {
                }
            }

         
            // A 50-pixel band at each screen edge scrolls. Each frame moves the target by
            // scrollSpeed/5, which is 0.0002 units at the default speed. The check runs before the
            // step, so the target can pass 0.8 by at most one step.
            if (Input.mousePosition.x > Screen.width - 50 && desiredPosition.x < 0.8) {
                desiredPosition = new Vector3(desiredPosition.x + (scrollSpeed / 5), desiredPosition.y, desiredPosition.z);
            }

            if (Input.mousePosition.x < 50 && desiredPosition.x > -0.8) {
                desiredPosition = new Vector3(desiredPosition.x - (scrollSpeed / 5), desiredPosition.y, desiredPosition.z);
            }

            if (Input.mousePosition.y > Screen.height - 50 && desiredPosition.z < 0.8) {
                desiredPosition = new Vector3(desiredPosition.x, desiredPosition.y, desiredPosition.z + (scrollSpeed / 5));
            }

            if (Input.mousePosition.y < 50 && desiredPosition.z > -0.8) {
                desiredPosition = new Vector3(desiredPosition.x, desiredPosition.y, desiredPosition.z - (scrollSpeed / 5));
            }
        }
    }

    void OnGUI() {
        GUI.skin = GUISkin;
        if (!LoadingScreen.loadingScreen) {

            if (GUI.Button(new Rect(20, 20, 80, 30), "Exit")) {
                if (GameHelper.fxOn) {
                    audio.Play();
                }

                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_SKIRMISH;
                Application.LoadLevel("Menu");
            }
        }
    }

    public void setCameraPosition(float x, float y, bool rightOffset) {
        // Only x and z of the saved position are reused. A second call before restoring replaces
        // the saved spot with the first pinned one.
        previousPosition = desiredPosition;
        fixedPosition = true;
        if (rightOffset) {
            // The 0.8 offset shifts the view to one side of the point. The y argument becomes the
            // z coordinate, and the height is set to maxZoomIn.
            desiredPosition = new Vector3(x+0.8f, maxZoomIn, y);
        } else {
            desiredPosition = new Vector3(x - 0.8f, maxZoomIn, y);
        }

    }

    public void setCameraToPreviousPosition() {
        fixedPosition = false;
        desiredPosition = new Vector3(previousPosition.x, initialPosition.y, previousPosition.z);
    }
}
