/*
 * Mute switch and one-shot sound effects played by effect name.
 */
namespace BrataRen.Framework.Services.AudioService
{
    public interface IAudio : IProvider
    {
        bool IsMuted();
        void ToggleAudio();
        void PlayEffect(string effect);
    }
}
