using UnityEngine;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Static so GPG can read it; how many whole units the ball has gone below where it started
    /// this run, at its deepest. Start sets it back to 0.
    /// </summary>
    public static int Score;

    /// <summary>
    /// Revives left; PlayBTN sets it back to 3, Restart keeps it and ReviveBall spends one.
    /// </summary>
    public static int BallLifes = 3;

    public float CameraHalfHeight = 5f;
    public GameObject RewardedVideoDialouge;
    public GameObject GameOverMenu;

    private GameObject BallGO;
    private GameObject CameraGO;
    private float BallStartY;

    void Start()
    {
        Score = 0;
        BallGO = GameObject.Find("Ball");
        CameraGO = GameObject.Find("Main Camera");
        BallStartY = BallGO.transform.position.y;
    }

    void FixedUpdate()
    {
        if (BallMovment.Alive == true)
        {
            int Depth = (int)(BallStartY - BallGO.transform.position.y);
            if (Depth > Score)
            {
                Score = Depth;
            }

            // The ball is lost once it falls more than half the camera's height below the camera.
            if (BallGO.transform.position.y < CameraGO.transform.position.y - CameraHalfHeight)
            {
                BallLost();
            }
        }
    }

    /// <summary>
    /// The rewarded-video dialogue opens only when a life is left and a video is loaded; otherwise
    /// the run ends.
    /// </summary>
    private void BallLost()
    {
        BallMovment.Alive = false;
        if (BallLifes > 0 && GetComponent<AdmobScript>().IsVideoLoaded())
        {
            ShowRewardedVideodialouge(true);
        }
        else
        {
            DeathNow();
        }
    }

    public void ShowRewardedVideodialouge(bool ShowOrHide)
    {
        RewardedVideoDialouge.SetActive(ShowOrHide);
    }

    /// <summary>
    /// Spends a life and puts the ball, stopped, 2 above the camera, where CameraFollowing keeps it.
    /// </summary>
    public void ReviveBall()
    {
        BallLifes--;
        BallGO.transform.position = new Vector3(0f, CameraGO.transform.position.y + 2);
        BallGO.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        BallMovment.Alive = true;
    }

    /// <summary>
    /// GPG drops the score and the achievements when not signed in.
    /// </summary>
    public void DeathNow()
    {
        BallMovment.Alive = false;
        GameOverMenu.SetActive(true);
        GetComponent<GPG>().PostInLeaderBoard(Score);
        GetComponent<GPG>().CheckAcheivmentsProgress();
    }
}
