/*
 * Shows the tooltip on Mousedown and hides it on Mouseup.
 */
using UnityEngine;

public class Mouseover : MonoBehaviour
{
    public GameObject tooltip;

    public void Mousedown()
    {
        tooltip.SetActive(true);
    }
    public void Mouseup()
    {
        tooltip.SetActive(false);
    }
}
