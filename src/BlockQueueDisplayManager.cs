/*
 * Shows the next four queued blocks as four sprite slots, each tinted and given a sprite. It reads
 * BlockPlacer's colour and appearance queues and BlockColouring's colour lookup, and it is reached
 * through the static instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockQueueDisplayManager : MonoBehaviour
{
    public SpriteRenderer item1;
    public SpriteRenderer item2;
    public SpriteRenderer item3;
    public SpriteRenderer item4;

    public static BlockQueueDisplayManager instance;

    void Awake()
    {
        BlockQueueDisplayManager.instance = this;
    }

    public void BlockTaken()
    {
        // Needs an Animator on this same object with a "Take" trigger.
        this.GetComponent<Animator>().SetTrigger("Take");
    }

    public void UpdateDisplay()
    {
        // Both queues must hold at least four entries, since indices 0 to 3 are read without
        // checks.
        List<BlockColour> queue = BlockPlacer.instance.colourQueue;
        List<Sprite> appearanceQueue = BlockPlacer.instance.appearanceQueue;

        item1.gameObject.SetActive(true);
        item2.gameObject.SetActive(true);
        item3.gameObject.SetActive(true);
        item4.gameObject.SetActive(true);

        item1.color = BlockColouring.instance.GetColour(queue[0]);
        item2.color = BlockColouring.instance.GetColour(queue[1]);
        item3.color = BlockColouring.instance.GetColour(queue[2]);
        item4.color = BlockColouring.instance.GetColour(queue[3]);

        item1.sprite = appearanceQueue[0];
        item2.sprite = appearanceQueue[1];
        item3.sprite = appearanceQueue[2];
        item4.sprite = appearanceQueue[3];
    }
}
