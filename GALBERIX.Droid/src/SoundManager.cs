/*
 * Plays looping background music and short sound effects using Android MediaPlayer instances
 * created on first use. Music follows the stored music preference each time PlayMusic runs.
 * PlayMusic also copies the stored sound preference into the flag that PlaySound checks, so
 * effects stay silent until PlayMusic or SetSoundEnabled has been called. One player is cached per
 * effect and reused.
 */
using Android.Content;
using Android.Media;
using System.Collections.Generic;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class SoundManager : GALBERIX.Core.ISoundManager
    {
        private readonly Context _context;
        private MediaPlayer _musicPlayer;
        private readonly Dictionary<Sounds, MediaPlayer> _soundPlayers;
        private IPreferencesService _preferencesService;

        /// <summary>
        /// The preferences service is resolved on first access, not in the constructor.
        /// </summary>
        private IPreferencesService PreferencesService => _preferencesService ?? (_preferencesService = ComponentFactory.Resolve<IPreferencesService>());

        private bool _isSoundEnabled;

        public SoundManager(Context context)
        {
            _context = context;
            _soundPlayers = new Dictionary<Sounds, MediaPlayer>();
        }

        public void SetSoundEnabled(bool isEnabled)
        {
            _isSoundEnabled = isEnabled;
        }

        private void CreatePlayer()
        {
            _musicPlayer = MediaPlayer.Create(_context, Resource.Raw.background_music);
            _musicPlayer.Looping = true;
            _musicPlayer.SetVolume(100, 100);
        }

        public void PauseMusic()
        {
            if (_musicPlayer == null)
            {
                return;
            }

            if (_musicPlayer.IsPlaying)
            {
                _musicPlayer.Pause();
            }
        }

        public void PlayMusic()
        {
            // The effect flag is refreshed from preferences even when music is disabled and the
            // method returns early.
            SetSoundEnabled(PreferencesService.IsSoundEnabled);

            if (!PreferencesService.IsMusicEnabled)
            {
                return;
            }

            if (_musicPlayer == null)
            {
                CreatePlayer();
            }

            // Starting only when the player is idle means repeated calls do not restart the track.
            // After PauseMusic, this resumes from the paused position.
            if (!_musicPlayer.IsPlaying)
            {
                _musicPlayer.Start();
            }
        }

        private int GetSoundId(Sounds sound)
        {
            switch (sound)
            {
                case Sounds.MatchStart:
                    return Resource.Raw.match_start;

                case Sounds.Win:
                    return Resource.Raw.success;

                case Sounds.GoalForUs:
                    return Resource.Raw.goal_us;

                case Sounds.GoalAgainstUs:
                    return Resource.Raw.goal_against_us;

                case Sounds.MatchEnd:
                    return Resource.Raw.match_end;

                default:
                    // Any Sounds value not listed above falls back to this resource.
                    return Resource.Raw.game_start;
            }
        }

        public void PlaySound(Sounds sound)
        {
            if (!_isSoundEnabled)
            {
                return;
            }

            // Each effect gets one player, created on its first play and kept in the dictionary
            // for reuse.
            if (!_soundPlayers.TryGetValue(sound, out MediaPlayer player))
            {
                player = MediaPlayer.Create(_context, GetSoundId(sound));
                player.SetVolume(100, 100);
                _soundPlayers[sound] = player;
            }

            // If the effect is still sounding, it is rewound so that the replay starts from the
            // beginning instead of simply continuing.
            if (player.IsPlaying)
            {
                player.Pause();
                player.SeekTo(0);
            }

            player.Start();
        }
    }
}
