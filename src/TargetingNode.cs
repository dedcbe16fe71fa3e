/*
 * Drives the readout panel attached to the rocket. It shows the rocket's position, distance,
 * velocity, speed and spin relative to the chosen reference point. Each frame it compares the
 * parent's ReferencePoint data with the data on RocketController.referencePoint, or shows a prompt
 * when none is set.
 */
using TMPro;
using UnityEngine;

public class TargetingNode : MonoBehaviour
{
    private RocketController controller;
    private TextMeshProUGUI nameText;
    private TextMeshProUGUI coordText;
    private TextMeshProUGUI distanceText;
    private TextMeshProUGUI speed;
    private TextMeshProUGUI velocity;
    private TextMeshProUGUI angularVelocity;

    // Start is called before the first frame update
    void Start()
    {
        // The parent must carry both RocketController and ReferencePoint. The six labels are
        // children 1 to 6 of the first child, in the order name, coordinates, distance, velocity,
        // speed, rotation.
        controller = transform.parent.GetComponent<RocketController>();
        nameText = transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>();
        coordText = transform.GetChild(0).GetChild(2).GetComponent<TextMeshProUGUI>();
        distanceText = transform.GetChild(0).GetChild(3).GetComponent<TextMeshProUGUI>();
        velocity = transform.GetChild(0).GetChild(4).GetComponent<TextMeshProUGUI>();
        speed = transform.GetChild(0).GetChild(5).GetComponent<TextMeshProUGUI>();
        angularVelocity = transform.GetChild(0).GetChild(6).GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Resets world rotation every frame so the panel stays level while the rocket turns.
        transform.eulerAngles = new Vector3(0, 0, 0);
        if(controller.referencePoint != null)
        {
            ReferencePoint myData = transform.parent.GetComponent<ReferencePoint>();
            ReferencePoint refData = controller.referencePoint.GetComponent<ReferencePoint>();
            // All values are the rocket's minus the reference's. Example: rocket at (30, 0) with
            // the star at the origin shows X: 30.00 and Distance: 30.00.
            Vector3 coord = transform.parent.position - controller.referencePoint.position;
            Vector2 vel = myData.velocity - refData.velocity;
            float spd = vel.magnitude;
            float angularSpeed = myData.rotationSpd - refData.rotationSpd;

            nameText.text = controller.rocketName;
            coordText.text = string.Format("X: {0:0.00}, Y: {1:0.00}", coord.x, coord.y);
            distanceText.text = string.Format("Distance: {0:0.00}", Vector3.Distance(transform.parent.position, controller.referencePoint.position));
            velocity.text = "Velocity: " + vel;
            speed.text = string.Format("Speed: {0:0.00}", spd);
            angularVelocity.text = string.Format("Rotation: {0:0}°", angularSpeed);
        }
        else
        {
            nameText.text = controller.rocketName;
            coordText.text = "No reference point set.";
            distanceText.text = "Click an object to set.";
            velocity.text = string.Empty;
            speed.text = string.Empty;
            angularVelocity.text = string.Empty;
        }
    }
}
