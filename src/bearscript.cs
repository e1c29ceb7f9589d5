/*
 * Each frame in Bear mode, holding P hands this bear to BearLogic, which leaves Bear mode so the
 * call is not repeated.
 */
using UnityEngine;

public class bearscript : MonoBehaviour {
    

    void Start() {
    }

    void Update() {
        if(BearLogic.S.mode == GameMode.Bear) {
            if (Input.GetKey(KeyCode.P)) {
                Debug.Log("The Bear pooped!");
                BearLogic.S.BearPooped(gameObject);
            }

        }
    }
}
