// Does the Unity editor's part: builds the scene that a scene file would hold, then plays it.
using System;
using UnityEngine;

public static class Program {

    /// <summary>
    /// Clears the engine first, so each call starts a fresh scene at time zero; objects made with
    /// false stay out of the scene and serve only as templates to copy.
    /// </summary>
    public static BearLogic Build() {
        Engine.Clear();
        // Any Awake on BearLogic runs inside this AddComponent, before the fields below are set;
        // Start waits for the first Frame, by which time they all are.
        BearLogic logic = new GameObject().AddComponent<BearLogic>();
        logic.bearCamera = new GameObject().AddComponent<Camera>();
        logic.bird = new GameObject();
        logic.birdCamera = logic.bird.AddComponent<Camera>();
        logic.bearPrefab = new GameObject(false);
        logic.bearPrefab.AddComponent<Animator>();
        logic.bearPrefab.AddComponent<LineRenderer>();
        logic.pooParticle = new GameObject(false) { tag = "Poo" };
        logic.pooParticle.AddComponent<Rigidbody>();
        new GameObject().AddComponent<SoundManager>().backgroundMusic = new GameObject().AddComponent<AudioSource>();
        new GameObject { transform = { position = new Vector3(10f, 0f, 20f) } }.AddComponent<bearscript>();
        for (int i = 1; i <= 2; i++) {
            // The initializer sets the position before AddComponent runs, so each bear's Awake
            // records its start: (-5, 0, 8) for i = 1 and (-10, 0, 8) for i = 2.
            new GameObject { tag = "Bear", transform = { position = new Vector3(-5f * i, 0f, 8f) } }.AddComponent<OtherBearControls>();
        }
        return logic;
    }

    static void Main() {
        BearLogic logic = Build();
        // Each line is a command: "reset", "P" for one frame with P held, or otherwise a frame
        // count, which int.Parse rejects with an exception if it is not a number.
        for (string line; (line = Console.ReadLine()) != null;) {
            if (line == "reset") {
                logic.gameObject.SendMessage("Reset");
            } else if (line == "P") {
                Input.held.Add(KeyCode.P);
                Engine.Frame();
            } else {
                for (int n = int.Parse(line); n > 0; n--) Engine.Frame();
            }
            Console.WriteLine($"{Engine.time:F2}s {logic.mode} bearCamera={logic.bearCamera.enabled} bird={logic.bird.transform.position} poo={GameObject.FindGameObjectsWithTag("Poo").Length} music={SoundManager.S?.backgroundMusic.isPlaying}");
        }
    }
}
