/*
 * Follows the mouse over the build area, shows a preview block, and places a real block on a valid
 * click. It keeps two four-item queues, one of colours and one of sprites, which feed each new
 * block. Placement is limited by a cooldown that GameDifficultyManager shortens over time. Each
 * new block gains one life per same-colour neighbour, and each such neighbour also gains one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Script to handle input and display for block placing.
/// </summary>
public class BlockPlacer : MonoBehaviour
{
    public LayerMask buildAndBlockers;
    public Block block;

    /// <summary>
    /// cooldown is the wait applied after each placement; cooldownTimer counts it down each frame.
    /// </summary>
    public float cooldown;
    public float cooldownTimer;

    public static BlockPlacer instance;

    public PotentialBlockDisplay potentialBlock;

    void Awake()
    {
        instance = this;
    }

    public List<BlockColour> colourQueue = new List<BlockColour>();
    public List<Sprite> appearanceQueue = new List<Sprite>();

    /// <summary>
    /// Picks uniformly among all enum values; the integer Range excludes Length.
    /// </summary>
    public BlockColour RandomColour => (BlockColour)System.Enum.GetValues(typeof(BlockColour)).GetValue(UnityEngine.Random.Range(0, System.Enum.GetValues(typeof(BlockColour)).Length));
    /// <summary>
    /// Peeks without removing; PickBlockFromQueue consumes the colour.
    /// </summary>
    public BlockColour NextColour => colourQueue[0];

    /// <summary>
    /// Removes the front colour, tops the queue back up to four random colours, and tells the queue
    /// display to shift.
    /// </summary>
    public BlockColour PickBlockFromQueue()
    {
        BlockColour result = colourQueue[0];

        colourQueue.RemoveAt(0);
        while (colourQueue.Count < 4)
        {
            colourQueue.Add(RandomColour);
        }

        BlockQueueDisplayManager.instance.BlockTaken();

        return result;
    }
    /// <summary>
    /// Same refill as the colour queue, but with no display update.
    /// </summary>
    public Sprite PickAppearanceFromQueue()
    {
        Sprite result = appearanceQueue[0];

        appearanceQueue.RemoveAt(0);
        while (appearanceQueue.Count < 4)
        {
            appearanceQueue.Add(BlockColouring.instance.GetAppearance);
        }

        return result;
    }

    /// <summary>
    /// The block's Awake has already set life to startLife when this runs, and its Start has not
    /// yet registered it. The neighbour bonus therefore cannot count the block itself and fires no
    /// events. Example: startLife 3 with two same-colour neighbours gives 5.
    /// </summary>
    public void GenerateBlock(Vector2 position)
    {
        var block = Instantiate(this.block, position, Quaternion.identity);
        block.position = new Vector2Int(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));
        block.Colour = NextColour;
        block.sprite.sprite = PickAppearanceFromQueue();

        var area = GameState.instance.blockArea;
        var neighbours = area.GetNeighbours(position, block.Colour);
        block.Life += neighbours.Count;
        // Each neighbour goes through the Life setter, so its clamp, overlay and any below-start
        // event apply.
        neighbours.ForEach(n => n.Life++);
    }

    // Start is called before the first frame update
    void Start()
    {
        while (colourQueue.Count < 4)
        {
            colourQueue.Add(RandomColour);
        }

        while (appearanceQueue.Count < 4)
        {
            appearanceQueue.Add(BlockColouring.instance.GetAppearance);
        }

        // Refreshes the display only after both queues are filled, so it can read four entries.
        BlockQueueDisplayManager.instance.UpdateDisplay();

    }

    // Update is called once per frame
    void Update()
    {
        if (cooldownTimer > 0)
        {
            cooldownTimer -= Time.deltaTime;
        }
        // Pointer over UI hides the preview and skips placement so UI clicks do not build.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            potentialBlock.gameObject.SetActive(false);
            return;
        }

        var mouseInWorldSpace = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A zero direction makes the raycast a point query at the cursor.
        var hits = Physics2D.RaycastAll(new Vector2(mouseInWorldSpace.x, mouseInWorldSpace.y), Vector2.zero,
                                    100, buildAndBlockers);
        if (hits.Length != 0)
        {

            var hit = hits[0];
            // Hit an extra block, move this display there
            var hitPosition = new Vector2(Mathf.Round(hit.point.x), Mathf.Round(hit.point.y));
            // Hidden unless some hit is on the Build Area layer and no hit carries a Block.
            if (!hits.Any(h => h.collider.gameObject.layer == LayerMask.NameToLayer("Build Area"))
                || hits.Any(h => h.collider.gameObject.GetComponent<Block>() != null))
            {
                potentialBlock.gameObject.SetActive(false);
            }
            else
            {
                potentialBlock.gameObject.SetActive(true);
                potentialBlock.transform.position = hitPosition;

                // A single hit means only the build area is under the cursor; any other blocker
                // marks the cell invalid.
                if (hits.Length == 1)
                {
                    potentialBlock.isValidPosition = true;

                    if (!GameState.instance.blockArea.BlockAtPosition(hitPosition))
                    {
                        // If click, generate as well as display differently
                        if (Input.GetMouseButtonDown(0))
                        {
                            // A click during cooldown is dropped, not queued.
                            if (cooldownTimer > 0)
                            {
                                return;
                            }

                            cooldownTimer = cooldown;
                            // GenerateBlock reads NextColour before PickBlockFromQueue removes it,
                            // so this order must hold.
                            GenerateBlock(hitPosition);
                            PickBlockFromQueue();
                        }
                    }
                }
                else
                {
                    potentialBlock.isValidPosition = false;
                }
            }
        }
        else
        {
            potentialBlock.gameObject.SetActive(false);
        }
    }
}
