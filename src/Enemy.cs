/*
 * Wandering enemy that tweens in a straight line, with linear ease, to a random point in x [-9, 9]
 * and y [-5, 5]. The move takes the time that a TimeCalculator built from tSpeed gives, and each
 * finished move chains the next.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class Enemy : MonoBehaviour
{
    public float tSpeed;
    TimeCalculator tCalc;
	// Use this for initialization
	void Start ()
    {
         tCalc = new TimeCalculator(1f,tSpeed);
        MoveEnemy();
	}
	
	// Update is called once per frame
	void Update ()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position,1f);

        foreach (var c in colliders)
        {
            // Each nearby collider tagged neither racheta nor enemy cancels the tween and picks a
            // new target, on every frame it stays within radius 1.
            if (c.tag != "racheta" && c.tag != "enemy")
            {
                MoveEnemy();
            }
        }
    }

    void MoveEnemy()
    {
        transform.DOKill();

        Vector3 point = GetPoint();

        float t = tCalc.calcTime(transform.position, point);

        transform.DOMove(point, t).SetEase(Ease.Linear).OnComplete(MoveEnemy);
    }

    Vector3 GetPoint()
    {
        float x = Random.Range(-9f, 9f);
        float y = Random.Range(-5f, 5f);

        return new Vector3(x, y, 0);
    }
}
