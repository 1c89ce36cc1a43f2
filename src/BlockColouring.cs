/*
 * Singleton lookup for block visuals, set in Awake. It maps a colour enum to a tint, picks random
 * block sprites, and maps a health value to a damage overlay sprite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlockColouring : MonoBehaviour
{
    [Serializable]
    public class BlockColourChoice
    {
        public BlockColour name;
        public Color colour;
    }

    [Serializable]
    public class DamageAppearance
    {
        public int health;
        public Sprite sprite;
    }

    public static BlockColouring instance;

    public List<BlockColourChoice> blockColours;
    public List<Sprite> blockAppearance;
    public List<DamageAppearance> damageAppearance;

    void Awake()
    {
        instance = this;
    }

    public Color GetColour(BlockColour colour)
    {
        // First throws if no entry exists for the colour, so every BlockColour used needs a
        // matching entry.
        return blockColours.Where(bc => bc.name == colour).Select(b => b.colour).First();
    }

    /// <summary>
    /// The integer Range excludes its upper bound, so any index from 0 to Count-1 can be chosen.
    /// </summary>
    public Sprite GetAppearance => blockAppearance[UnityEngine.Random.Range(0, blockAppearance.Count)];
    /// <summary>
    /// Returns null when no entry has this health; Block takes null to mean the overlay should be
    /// hidden.
    /// </summary>
    public Sprite GetDamage(int health) => damageAppearance.Where(da => da.health == health).Select(da => da.sprite).FirstOrDefault();

}
