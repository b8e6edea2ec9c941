namespace RennoVex.AsyncMessages
{
    /// <summary>
    /// Text printed by the OrbBasic program running on the robot.
    /// </summary>
    public class OrbBasicPrintMessageMessage : AsyncMessage
    {
        public string Message { get; set; }
    }
}
