/*
 * Draws the placement preview in the next block's colour. While BlockPlacer's cooldown runs it is
 * faint and squashed vertically, and it grows back to full height as the cooldown ends.
 */
using UnityEngine;

public class PotentialBlockDisplay : MonoBehaviour
{
    public bool isValidPosition = true;
    public GameObject cross;

    void LateUpdate()
    {
        // Example: cooldown 2 and timer 1.5 give 0.25. A timer of 0 gives 1, meaning ready.
        float progress = (BlockPlacer.instance.cooldown - BlockPlacer.instance.cooldownTimer) / BlockPlacer.instance.cooldown;
        Color colour = BlockColouring.instance.GetColour(BlockPlacer.instance.NextColour);

        cross.SetActive(!isValidPosition);

        if (progress < 1)
        {
            // Unavailable
            GetComponent<SpriteRenderer>().color = new Color(colour.r, colour.g, colour.b, 0.3f);
        } else {
            // Available
            GetComponent<SpriteRenderer>().color = new Color(colour.r, colour.g, colour.b, 0.7f);
        }

        // Lerp clamps its input, so 0.25 gives a y scale of 0.4 and 1 gives full height.
        float scaleToSet = Mathf.Lerp(0.2f, 1, progress);
        transform.localScale = new Vector3(1, scaleToSet, 1);
    }
}
