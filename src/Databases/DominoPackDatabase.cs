/*
 * Asset listing the packs the game can offer, as a plain serialized list of pack assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DominoStars.Databases
{
    [CreateAssetMenu(menuName = "ScriptableObjects/DominoPackDatabase")]
    public class DominoPackDatabase : ScriptableObject
    {
        public List<DominoPackData> availablePacks;
    }
}
