/// <summary>
/// Turns collision sounds on and off and plays the shake-up and shake-down sounds.
/// </summary>
public interface IShakeSoundPlayer
{
    void TurnOffCollisionSounds();
    void TurnOnCollisionSounds();
    void PlayShakeDownSound();
    void PlayShakeUpSound();
}
