/*
 * Hides a random number of balls each round: ResetSet shows every ball and sets currentBalls to
 * maxBalls, then SetBallsNumber disables balls from the end of the array, decrementing
 * currentBalls once per hidden ball.
 */
using UnityEngine;

public class BallSet : MonoBehaviour
{
    public Transform[] balls;
    public int maxBalls;
    public int minBalls;
    [ReadOnly]
    public int currentBalls;

    public void SetBallsNumber()
    {
        ResetSet();
        // Integer Random.Range excludes its maximum, so min 2 and max 6 gives a count from 2 to 5.
        int ballsNumber = Random.Range(minBalls, maxBalls);
        for (int i = balls.Length; i > ballsNumber; i--)
        {
            balls[i - 1].gameObject.SetActive(false);
            currentBalls--;
        }
    }
    public void ResetSet()
    {
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].gameObject.SetActive(true);
            currentBalls=maxBalls;
        }
    }

}
