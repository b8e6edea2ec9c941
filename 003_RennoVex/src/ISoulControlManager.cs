using RennoVex.Internal.Control;

namespace RennoVex
{
    /// <summary>
    /// A robot that carries a soul the game can reach through an ISoulControl.
    /// </summary>
    public interface ISoulControlManager
    {
        ISoulControl SoulControl { get; }
    }
}
