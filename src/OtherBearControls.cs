/*
 * Remembers where this bear stood and faced on waking, and puts it back there when Reset is
 * called.
 */
using UnityEngine;

public class OtherBearControls : MonoBehaviour {

    Vector3 startPosition;
    Quaternion startRotation;

    void Awake() {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public void Reset() {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
