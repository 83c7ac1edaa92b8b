using UnityEngine;

/*
 * Stores sound clip and its variations.
 */
namespace DominoStars.Sound
{
    /// <summary>
    /// One clip with a base volume and pitch. Variations are plus-or-minus ranges: pitch 1 with
    /// variation 0.05 gives 0.95 to 1.05.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObjects/SoundClipData")]
    public class SoundClipData : ScriptableObject
    {
        // An audio clip.
        public AudioClip clip;
        // Default volume of audio clip.
        public float volume = 1f;
        // Maximum variation volume will be randomized within +- range.
        public float volumeVariation = 0.05f;
        // Default pitch of audio clip.
        public float pitch = 1f;
        // Maximum variation pitch will be randomized within +- range.
        public float pitchVariation = 0.05f;
    }
}
