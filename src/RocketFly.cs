/*
 * Flies the rocket forward, then explodes it: Fly shows the fire and tweens local x. On
 * completion, DestroyRocket sets destroyed, spawns the explosion and removes the object after 0.3
 * s.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class RocketFly : MonoBehaviour
{
    public float maxFlyDistance;
    public float flySpeed;
    public Transform RocketFire;

    public ParticleSystemCleaner ExplosionFX;

    public bool destroyed;

    public void Fly()
    {

        RocketFire.gameObject.SetActive(true);
        Vector3 toPos = new Vector3(transform.position.x + maxFlyDistance, transform.position.y, 0);

        // flySpeed is the tween's duration in seconds, so a larger value flies slower.
        transform.DOLocalMoveX(toPos.x, flySpeed).SetEase(Ease.Linear).OnComplete(DestroyRocket);

    }

    public void DestroyRocket()
    {
        destroyed = true;
        Instantiate(ExplosionFX, transform.position, Quaternion.identity);
        Destroy(gameObject, 0.3f);
    }
}
