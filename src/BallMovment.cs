/*
 * Moves the ball sideways from the device's tilt and plays a hit sound chosen by impact speed and
 * by what was hit. The static Alive flag is set when the ball starts and is read by the camera and
 * pause logic.
 */
using UnityEngine;

public class BallMovment : MonoBehaviour {

    [HideInInspector]
    public static bool Alive;
    public float Speed = 3f;
    float BallHighHitVelocity = 2.5f;
    float BallLowHitVelocity = 1.0f;
    bool LeftOnce;
    bool RightOnce;

    private Rigidbody2D MyRigidBody2D;
    private GameObject AudioManagerGO;

    void Start ()
    {
        Alive = true;
        MyRigidBody2D = GetComponent<Rigidbody2D>();
        AudioManagerGO = GameObject.Find("AudioManager");
    }

    void FixedUpdate()
    {
        BallMove();
    }

    void BallMove()
    {
        //Checking if the device is tilted right or left ================//

        if (Input.acceleration.x > 0)
        {
            LeftOnce = false;
            // On the first step after the tilt switches to the right, horizontal speed is reset to
            // 0.5, so the ball turns at once instead of first working off its leftward momentum;
            // later steps only add force.
            if (RightOnce == false)
            {
                RightOnce = true;
                MyRigidBody2D.velocity = new Vector2(0.5f, MyRigidBody2D.velocity.y);
            }
            MyRigidBody2D.AddForce(Vector2.right * Speed);
        } else if(Input.acceleration.x < 0)
        {
            RightOnce = false;
            if (LeftOnce == false)
            {
                LeftOnce = true;
                MyRigidBody2D.velocity = new Vector2(-0.5f, MyRigidBody2D.velocity.y);
            }
            MyRigidBody2D.AddForce(Vector2.left * Speed);
        }
        else
        {
            MyRigidBody2D.AddForce(Vector2.zero);
        }          
    }


    private void OnCollisionEnter2D(Collision2D other)
    {
        // The thresholds compare squared speed, so 2.5 means a speed of about 1.58. A hit at speed
        // 1.3 (squared 1.69) falls through to sound 3, even on a step or wall.
        if(MyRigidBody2D.velocity.sqrMagnitude > BallHighHitVelocity && other.gameObject.tag == "Steps")
        {
            AudioManagerGO.GetComponent<AudioManager>().CallSound(1);
        } else if (MyRigidBody2D.velocity.sqrMagnitude > BallHighHitVelocity && other.gameObject.tag == "Wall")
        {
            AudioManagerGO.GetComponent<AudioManager>().CallSound(2);
        } else if(MyRigidBody2D.velocity.sqrMagnitude > BallLowHitVelocity)
        {
            AudioManagerGO.GetComponent<AudioManager>().CallSound(3);
        }
    }
}
