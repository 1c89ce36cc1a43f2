/*
 * Keeps the list of live blocks for a level and answers grid queries on it. Blocks are added when
 * they register in Start and removed when they die or are destroyed. The life-block check decides
 * game over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlockArea
{
    public List<Block> blocks = new List<Block>();

    void Start()
    {

    }

    public void AddNewBlock(Block createdBlock)
    {
        blocks.Add(createdBlock);
    }

    public void RemoveBlock(Block deadBlock)
    {
        blocks.Remove(deadBlock);

    }

    public bool LifeBlocksExist => blocks.Any(b => b.isLifeBlock);

    public bool BlockAtPosition(Vector2 position)
    {
        // Casting truncates toward zero, so 2.7 becomes 2. Callers pass already rounded cell
        // positions.
        var vInt = new Vector2Int((int)position.x, (int)position.y);
        // With integer vectors, a distance under 0.1 means the two cells are the same.
        return blocks.Any(b => Vector2Int.Distance(b.position, vInt) < 0.1f);
    }

    public List<Block> GetNeighbours(Vector2 position, BlockColour colour)
    {
        List<Vector2> neighbourPositions = new List<Vector2>
        {
            new Vector2(position.x + 1, position.y),
            new Vector2(position.x - 1, position.y),
            new Vector2(position.x, position.y + 1),
            new Vector2(position.x, position.y - 1),
        };

        // Only same-colour blocks in the four orthogonal cells count. A block not yet registered,
        // such as one just instantiated, is never among the results.
        var matches = blocks.Where(b => b.Colour == colour && neighbourPositions.Any(n => Vector2.Distance(n, b.position) < 0.1f)).ToList();
        return matches;
    }
}
