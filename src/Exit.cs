/*
 * Calls Win on the GameController's Game when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("GameController").GetComponent<Game>().Win();
        }
    }
}
