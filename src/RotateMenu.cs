/*
 * Turns a target about its vertical axis toward a goal angle that moves in fixed steps, easing a
 * little closer each frame.
 */
using UnityEngine;

public class RotateMenu : MonoBehaviour {
    public float current;
    public float desired;
    public Transform target;
    public float step = 60f;
    public float speed = 10f;
    public void Update() {
        // Each frame closes speed × deltaTime of the gap, so 10 at 60 fps closes about a sixth of
        // it.
        current = Mathf.Lerp(current, desired, speed * Time.deltaTime);
        target.localRotation = Quaternion.Euler(new Vector3(0f, current, 0f));
    }
    public void incrementStep(int val) {
        // incrementStep(1) adds 60° with the default step; negative values turn back.
        desired += step * val;
    }
}
