namespace RennoVex.AsyncMessages
{
    /// <summary>
    /// A message the robot sends on its own (not as the answer to a command), as the game receives
    /// it through Sytavan.ReceivedAsyncMessage.
    /// </summary>
    public class AsyncMessage
    {
    }
}
