using UnityEngine;

/// <summary>
/// The exhaust, child 0 of a thruster or burster cube. Each Thrust shows it for showTime, so a
/// thruster firing every frame keeps it on and a burster's single push shows it briefly.
/// </summary>
public class ThrusterAnimation : MonoBehaviour
{
    public float showTime = 0.1f;
    private float showTimer;
    private SpriteRenderer sprite;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        sprite.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        showTimer -= Time.deltaTime;
        sprite.enabled = showTimer > 0;
    }

    public void Thrust()
    {
        showTimer = showTime;
        sprite.enabled = true;
    }
}
