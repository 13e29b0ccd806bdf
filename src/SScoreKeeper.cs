/*
 * Keeps the score shown on screen, shows a win message once it reaches mWinScore, and quits the
 * application on Escape.
 */
using TMPro;
using UnityEngine;

public class SScoreKeeper : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI mScoreText;

    [SerializeField]
    private int mCurrentScore;

    [SerializeField]
    private int mHighScore;

    [SerializeField] 
    private int mWinScore = 500;

    [SerializeField] 
    private TextMeshProUGUI mWinText;

    void Start()
    {
        mCurrentScore = 0;
        mScoreText.text = "Score: " + mCurrentScore.ToString();

        mWinText.text = "";
    }

    public void AddScore(int pointsToAdd)
    {
        // Zero and negative points are ignored, so the score never decreases here.
        if (pointsToAdd <= 0)
        {
            return;
        }

        mCurrentScore += pointsToAdd;
        mScoreText.text = "Score: " + mCurrentScore.ToString();

        // At 10 points per enemy and the default 500, the fiftieth kill shows the message.
        if (mCurrentScore >= mWinScore)
        {
            mWinText.text = "Invaders Defeated!";
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

}
