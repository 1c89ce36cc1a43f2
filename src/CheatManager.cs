/*
 * Debug shortcuts that work only when cheatsAvailable is set. The back-quote key toggles cheat
 * mode, and L then kills every life block through GameState, which can end the game.
 */
using System.Linq;
using UnityEngine;

public class CheatManager : MonoBehaviour
{
    public bool cheatsAvailable;
    public bool cheatModeEnabled;

    // Update is called once per frame
    void Update()
    {
        if (!cheatsAvailable)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.BackQuote))
        {
            cheatModeEnabled = !cheatModeEnabled;
        }

        if (cheatModeEnabled && Input.GetKeyUp(KeyCode.L))
        {
            // ToList takes a copy first, because BlockDied removes each block from the list being
            // walked.
            GameState.instance.blockArea.blocks.Where(b => b.isLifeBlock).ToList().ForEach(b =>
              {
                  GameState.instance.BlockDied(b);
              });
        }
    }
}
