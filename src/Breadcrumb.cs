/*
 * Shows this object's sprite only while the Rocketship's RocketController has targetingNodeOn set
 * and a non-null referencePoint; Awake sets the starting state from targetingNodeOn alone.
 */
using UnityEngine;
using TMPro;

public class Breadcrumb : MonoBehaviour
{
    public RocketController rocketController;
    public SpriteRenderer sprite;

    void Awake()
    {
        rocketController = GameObject.Find("Rocketship").GetComponent<RocketController>();
        sprite = GetComponent<SpriteRenderer>();
        sprite.enabled = rocketController.targetingNodeOn;
    }

    // Update is called once per frame
    void Update()
    {
        sprite.enabled = rocketController.targetingNodeOn && rocketController.referencePoint != null;
    }
}
