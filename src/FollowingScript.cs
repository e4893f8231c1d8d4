/*
 * Keeps this object at x 0 and z 0, level with StepToFollowGO on each physics step.
 */
using UnityEngine;

public class FollowingScript : MonoBehaviour {

    public GameObject StepToFollowGO;

    private void FixedUpdate () {
        transform.position = new Vector3(0f, StepToFollowGO.transform.position.y);
    }
}
