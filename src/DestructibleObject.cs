/*
 * Destroys its object once the assigned player is more than 20 units to its right; for example, an
 * object at x 100 goes when the player passes x 120. Until Init is called, it does nothing.
 */
using EduUtils.Common;
using EduUtils.Events;
using UnityEngine;

public class DestructibleObject : MonoBehaviour
{
    private readonly float offsetX = -20f;
    private float x;
    private Transform player;

    public void Init(Transform player)
    {
        this.player = player;
    }

    private void Update()
    {
        if (player != null)
        {
            x = transform.position.x;
            if (x - offsetX < player.position.x)
            {
                Destroy(gameObject);
            }
        }
    }
}
