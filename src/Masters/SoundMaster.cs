/*
 * Persistent singleton that plays music and sound effects through two AudioSources, one for music
 * and one for effects, so each can be muted on its own. Each public Play method picks a configured
 * clip and hands it to a shared helper. The helper applies the clip's volume and pitch with a
 * random offset. An unassigned clip or source makes the call do nothing.
 */
using DominoStars.Sound;
using UnityEngine;

namespace DominoStars.Masters
{
    public class SoundMaster : MonoBehaviour
    {
        public static SoundMaster Instance { get; private set; }

        [Header("Music")]
        [SerializeField] AudioSource musicSource;
        [SerializeField] SoundClipData menuMusic;

        [Header("SFX")]
        [SerializeField] AudioSource sfxSource;
        [SerializeField] SoundClipData buttonClick;
        [SerializeField] SoundClipData coin;
        [SerializeField] SoundClipData tilesMatch;
        [SerializeField] SoundClipData drawFromBoneyard;
        [SerializeField] SoundClipData roundStart;
        [SerializeField] SoundClipData results;
        [SerializeField] SoundClipData tileReveal;        

        void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public bool IsMusicMuted()
        {
            // Mute state lives only on the AudioSources; nothing here stores it.
            return musicSource.mute;
        }

        public bool IsSFXMuted()
        {
            return sfxSource.mute;
        }

        public void PlayMenuMusic()
        {
            Play(musicSource, menuMusic, true);
        }

        public void MuteMusic(bool mute)
        {
            musicSource.mute = mute;
        }
        
        public void MuteSFX(bool mute)
        {
            sfxSource.mute = mute;
        }

        public void PlayTilesMatch()
        {                        
            PlayOneShot(sfxSource, tilesMatch);
        }

        public void PlayDrawFromBoneyard()
        {                        
            PlayOneShot(sfxSource, drawFromBoneyard);
        }

        public void PlayRoundStart()
        {                        
            PlayOneShot(sfxSource, roundStart);
        }

        public void PlayResults()
        {                        
            PlayOneShot(sfxSource, results);
        }

        public void PlayTileReveal()
        {                        
            PlayOneShot(sfxSource, tileReveal);
        }

        public void PlayButtonClick()
        {                        
            PlayOneShot(sfxSource, buttonClick);
        }        

        public void PlayCoinSFX()
        {
            PlayOneShot(sfxSource, coin);
        }

        void PlayOneShot(AudioSource audioSource, SoundClipData clipToPlay)
        {
            // Unassigned inspector references compare equal to null in Unity, so this check also
            // covers fields left empty.
            if (clipToPlay == null || audioSource == null) return;
                       
            audioSource.clip = clipToPlay.clip;
            // Float Random.Range includes both ends, so volume 0.8 with variation 0.1 lands
            // between 0.7 and 0.9. The source keeps these values until the next call overwrites
            // them.
            audioSource.volume = clipToPlay.volume + Random.Range(-clipToPlay.volumeVariation, clipToPlay.volumeVariation);
            audioSource.pitch = clipToPlay.pitch + Random.Range(-clipToPlay.pitchVariation, clipToPlay.pitchVariation);
            // PlayOneShot lets effects overlap on this one source instead of cutting off the one
            // already playing.
            audioSource.PlayOneShot(clipToPlay.clip);
        }

        void Play(AudioSource audioSource, SoundClipData clipToPlay, bool loop = false)
        {
            if (clipToPlay == null || audioSource == null) return;

            audioSource.clip = clipToPlay.clip;
            audioSource.volume = clipToPlay.volume + Random.Range(-clipToPlay.volumeVariation, clipToPlay.volumeVariation);
            audioSource.pitch = clipToPlay.pitch + Random.Range(-clipToPlay.pitchVariation, clipToPlay.pitchVariation);
            // Unlike PlayOneShot, Play replaces whatever the source was playing, and loop decides
            // whether the music repeats.
            audioSource.loop = loop;
            audioSource.Play();
        }

        void Stop(AudioSource audioSource)
        {
            if (audioSource == null) return;
            audioSource.Stop();
        }
    }
}
