/*
 * Any trigger or collision entry counts as a hit on the player, but only while the obstacle object
 * is active.
 */
using UnityEngine;

public class OnObstacleHit : MonoBehaviour 
{
    void OnTriggerEnter()
    {
        if (gameObject.active)
        {
            GameManager.Player.Health.OnHit();
        }
    }

    void OnCollisionEnter()
    {
        if (gameObject.active)
        {
            GameManager.Player.Health.OnHit();
        }
    }
}
