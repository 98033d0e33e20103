/*
 * Contract for a platform service that plays a sound file by name.
 */
namespace Appinventario.Interfaces
{
    public interface IAudio
    {
        void PlayAudioFile(string fileName);
    }
}
