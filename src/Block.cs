/*
 * Models one placed block: its life, colour and damage overlay. It reports hits and death through
 * two events that carry the block type, the current life and the starting life. Awake sets life to
 * startLife, and placement code may raise it for neighbours before Start registers the block with
 * GameState, which attaches score and sound listeners. Death goes through GameState.BlockDied,
 * which destroys the object; OnDestroy then removes it from the shared BlockArea.
 */
using System;
using UnityEngine;

[Serializable]
public class BlockCollisionEvent : UnityEngine.Events.UnityEvent<EBlockType, int, int>
{

}

public class Block : MonoBehaviour
{

    public BlockCollisionEvent onCollisionBlock;
    public BlockCollisionEvent onCollisionBlockDead;

    public Vector2Int position;


    [Range(0, 10)]
    private int life = 3;
    public int startLife = 3;
    public int lifeMax = 5;

    public bool invincible = false;

    BlockColour colour;

    public SpriteRenderer sprite;
    public SpriteRenderer damageRenderer;

    public EBlockType blockType;
    public bool isLifeBlock
    {
        get
        { return blockType == EBlockType.LIFE; }
        set
        { if (value != isLifeBlock) blockType = value ? EBlockType.LIFE : EBlockType.SIMPLE; }
    }

    public BlockColour Colour
    {
        get { return colour; }
        set
        {
            colour = value;
            sprite.color = BlockColouring.instance.GetColour(colour);
        }
    }

    public int Life
    {
        get
        {
            return life;
        }
        set
        {
            // An invincible block keeps its life, but the overlay refresh and the events below
            // still run with the unchanged value.
            if (!invincible)
            {
                // Clamped to 0..lifeMax, so with lifeMax 5 a block already at 5 that gains a
                // neighbour stays at 5.
                life = Mathf.Clamp(value, 0, lifeMax);
            }
            var damageSprite = BlockColouring.instance.GetDamage(life);
            if (damageSprite == null)
            {
                damageRenderer.gameObject.SetActive(false);
            }
            else
            {
                damageRenderer.gameObject.SetActive(true);
                damageRenderer.sprite = damageSprite;
            }

            // Events fire only below startLife. A block raised to 5 with startLife 3 takes two
            // silent hits (5 to 4, 4 to 3) before the hit to 2 fires onCollisionBlock.
            if (life < startLife)
            {

                if (life > 0)
                {
                    onCollisionBlock.Invoke(blockType, Life, startLife);
                }
                else
                {
                    onCollisionBlockDead.Invoke(blockType, 0, startLife);
                    // Die must follow the dead event, because BlockDied destroys this object.
                    Die();
                }
            }
        }
    }

    void Awake()
    {
        life = startLife;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Registration happens before the life setter runs, so BlockCreated sees startLife plus any
        // neighbour bonus added since Awake.
        GameState.instance.BlockCreated(this);
        // alert score manager
        Life = life;
    }

    public virtual void Die()
    {
        GameState.instance.BlockDied(this);
    }

    void OnDestroy()
    {
        GameState.instance.blockArea.RemoveBlock(this);
    }
}
