/*
 * Plays the explode and lose clips once at Start. It then blinks by switching scale between zero
 * and 3 every 0.05 s, about twenty switches, and destroys itself after one second.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    private float flashTimer;
    private bool flash = true;
    private float flashInterval = 0.05f;
    private float lifetime = 1f;
    public AudioClip explodeSfx;
    public AudioClip loseSfx;
    AudioSource aud;

    void Awake()
    {
        aud = GetComponent<AudioSource>();
    }

    void Start()
    {
        aud.PlayOneShot(explodeSfx);
        aud.PlayOneShot(loseSfx);
    }

    void Update()
    {
        lifetime -= Time.deltaTime;
        if (lifetime <= 0)
        {
            Destroy(gameObject);
        }

        flashTimer += Time.deltaTime;
        if (flashTimer >= flashInterval)
        {
            // Subtracting rather than zeroing keeps the blink rate steady across uneven frames.
            flashTimer -= flashInterval;
            if (flash)
            {
                transform.localScale = Vector3.zero;
            }
            else
            {
                transform.localScale = new Vector3(3,3,3);
            }
            flash = !flash;
        }
    }
}
