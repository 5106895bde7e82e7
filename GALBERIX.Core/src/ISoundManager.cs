/*
 * Declares playing and pausing music, playing a Sounds value, and toggling sound.
 */
namespace GALBERIX.Core
{
	public interface ISoundManager
	{
		void PlayMusic();

		void PauseMusic();

		void PlaySound(Sounds sound);

		void SetSoundEnabled(bool isEnabled);
	}
}
