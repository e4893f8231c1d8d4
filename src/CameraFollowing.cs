/*
 * Eases the camera after the ball while the ball is alive.
 */
using UnityEngine;

public class CameraFollowing : MonoBehaviour {

    public float CameraSpeed;
    public GameObject Ball;

	void Start () {
        Ball = GameObject.Find("Ball");
    }
	
	void FixedUpdate () {
        if (BallMovment.Alive == true)
        {
            Vector3 TargetPosition = new Vector3(0f, Ball.transform.position.y - 2, -10);
            // In FixedUpdate, deltaTime is the fixed step, so CameraSpeed 5 with a 0.02 step
            // closes a tenth of the gap each step.
            transform.position = Vector3.Lerp(transform.position, TargetPosition, CameraSpeed * Time.deltaTime);
        }       
	}
}
