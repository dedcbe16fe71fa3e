using UnityEngine;

/// <summary>
/// The tray's trigger collider. A block dropped while it overlaps the tray is deleted by the
/// workshop.
/// </summary>
public class TrayScript : MonoBehaviour
{
    private bool colliding;

    void FixedUpdate()
    {
        // Cleared before every physics step, so a block deleted on the tray does not leave it set.
        colliding = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Draggable")
        {
            colliding = true;
        }
    }

    public bool Colliding()
    {
        return colliding;
    }
}
