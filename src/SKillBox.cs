/*
 * Destroys every object whose collider enters this trigger, regardless of tag.
 */
using UnityEngine;

public class SKillBox : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
