/*
 * Runs a two-phase bear and bird game. In Bear mode the bear camera is shown. BearPooped switches
 * to Bird mode: it places the bird camera above and behind the spot, spawns a dead bear, and
 * starts a particle burst and the music. Each frame, Update eases birdFocus toward infCenter,
 * raises the bird and aims it, and draws the dead bear's heading. While in Bird mode, EvalCamera
 * recomputes infCenter every three seconds from the Poo-tagged objects.
 */
using UnityEngine;
using System.Collections;


//adjustable mode enum
public enum GameMode { None, Bear, Bird, GameOver }


public class BearLogic : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can read it from their own Start or Update.
    /// </summary>
    public static BearLogic S;

    public  GameMode mode;

    //game pieces

    public GameObject bearPrefab;
    Transform bearTransform;
    Vector3 bearPosition;
    GameObject bearInstance;
    Animator bearInstanceAnim;
    public GameObject pooParticle;

    public Camera bearCamera;
    //bird points
    public Camera birdCamera;
    public GameObject bird;
    private Vector3 birdRise;

    public float pooForce = 500f;

    private Vector3 focusVelocity = Vector3.zero;
    private Vector3 birdFocus;
    private Vector3 infCenter;  //center of the infection

    void Awake() {
        S = this;
    }
     
    void Start() {
        LevelReset();
    }

    void Update() {
        AdjustFocus();
        MoveCamera();
        DrawBearHeading();
    }

    /// <summary>
    /// Called from both Start and Reset, it restores Bear mode and the bear camera.
    /// </summary>
    void LevelReset() {
        mode = GameMode.Bear;

        bearPosition = Vector3.zero;

        //camera setup
        bearCamera.enabled = true;
        birdCamera.enabled = false;
        // Units per second: climbs 1.2 and backs off 0.6.
        birdRise = new Vector3(0f, 1.2f, -0.6f);
        
    }

    void Reset() {
        //Reset the Level Logic
        LevelReset();

        if (bearInstance) {
            Destroy(bearInstance);
        }

        //reset all existing bears
        GameObject[] otherBears = GameObject.FindGameObjectsWithTag("Bear");
        // Every object tagged Bear needs an OtherBearControls component for this call.
        foreach(GameObject bear in otherBears) {
            bear.GetComponent<OtherBearControls>().Reset();
        }
    }

    void MoveCamera() {

        // The movement is scaled by deltaTime, so at 60 fps the bird climbs 0.02 and backs off
        // 0.01 each frame.
        if (mode == GameMode.Bird) {
            //slowly raise the camera

            bird.transform.position += birdRise * Time.deltaTime;
            //face the bird at the bear

            bird.transform.LookAt(birdFocus);
        }

    }

    void AdjustFocus() {
        // focusVelocity carries the speed from frame to frame, so it must persist between calls;
        // the smoothing time is 3 seconds.
        birdFocus = Vector3.SmoothDamp(birdFocus, infCenter, ref focusVelocity, 3f);
    }

    public IEnumerator EvalCamera() {
        while (mode == GameMode.Bird) {
            yield return new WaitForSeconds(3f);
            // Because the bounds start as a zero-size box at birdFocus, the current focus always
            // stays inside.
            Bounds totalBounds = new Bounds(birdFocus, Vector3.zero);
            GameObject[] infected = GameObject.FindGameObjectsWithTag("Poo");
            
            // With zero or one Poo object, infCenter is left unchanged.
            if (infected.Length > 1) {

                foreach (GameObject poo in infected) {
                    totalBounds.Encapsulate(poo.transform.position);
                }
                // For example, a focus at (0,0,0) and poo at (4,0,0) and (2,0,6) give bounds from
                // (0,0,0) to (4,0,6), so the center is (2,0,3).
                infCenter = totalBounds.center;
                Debug.Log("infection center: " + infCenter);
            }
        }
    }

    public void BearPooped(GameObject bear) {

        //save where the bear pooped
        bearTransform = bear.transform;
        bearPosition = bear.transform.position;
        Debug.Log("Bear Location: " + bearPosition);

        //show the bird camera
        bearCamera.enabled = false;
        birdCamera.enabled = true;

        //position the bird high above the bear
        Vector3 birdPoint = new Vector3(0f, 5f, -15f);
        // The offset uses world axes, so a bear at (10,0,0) puts the camera at (10,5,-15)
        // whichever way the bear faces.
        birdCamera.transform.position = bearPosition + birdPoint;
        birdFocus = bearPosition;

        bird.transform.LookAt(birdFocus);

        // Matching infCenter to the focus makes SmoothDamp start at rest on the bear.
        infCenter = birdFocus;

        // This must come before EvalCamera starts, because its loop checks the mode first.
        mode = GameMode.Bird;

        StartCoroutine(EvalCamera());

        //spawn a dead bear at the bear's position
        bearInstance = Instantiate(bearPrefab, bearPosition, bear.transform.rotation) as GameObject;
        bearInstanceAnim = bearInstance.GetComponent<Animator>();

        bearInstanceAnim.SetBool("isWalking", false);
        bearInstanceAnim.SetBool("isDead", true);

        // The Infected tag keeps the dead bear out of the Poo search in EvalCamera.
        bearInstance.tag = "Infected";

        StartCoroutine(PooSplosion(bear.transform));

        SoundManager.S.playMusic();

    }
    
    public IEnumerator PooSplosion(Transform pooSource) {

        // Fifteen particles 0.05 seconds apart make the burst last about 0.75 seconds.
        for (int i = 0; i < 15; i++) {

            //set up a new poo particle
            Vector3 nugDirection = pooSource.forward;
            // Each particle spawns 3 units behind the source and 1 unit along its up.
            Vector3 nugSpawn = pooSource.position - 3f*nugDirection + pooSource.up;
            GameObject nugget = Instantiate(pooParticle, nugSpawn, pooSource.rotation) as GameObject;

            Rigidbody nuggetRB = nugget.GetComponent<Rigidbody>();

            //send it flying, with some random spread
            nuggetRB.AddForce(nugDirection * -pooForce + Random.insideUnitSphere * pooForce * 0.4f);

            yield return new WaitForSeconds(0.05f);

        }

    }

    void DrawBearHeading() {

        // The dead bear's prefab needs a LineRenderer, which draws a 20-unit line along its
        // forward.
        if (bearInstance != null) {
            LineRenderer lr = bearInstance.GetComponent<LineRenderer>();

            lr.SetVertexCount(2);

            lr.SetPosition(0, bearInstance.transform.position);
            lr.SetPosition(1, (bearInstance.transform.forward * 20f) + bearInstance.transform.position);
        }
    }
}
