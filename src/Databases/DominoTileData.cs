/*
 * Asset pairing one tile sprite with its two pip counts, which DominoTile.Setup reads.
 */
using UnityEngine;

namespace DominoStars.Databases
{
    [CreateAssetMenu(menuName = "ScriptableObjects/DominoTileData")]
    public class DominoTileData : ScriptableObject
    {
        public Sprite sprite;
        public int pips1;
        public int pips2;
    }
}
