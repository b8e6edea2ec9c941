namespace RennoVex
{
    /// <summary>
    /// The SPRK+ model of the soul-carrying robot; the game picks its own firmware versions file
    /// for it.
    /// </summary>
    public class SPRKPlus : Sytavan
    {
        public SPRKPlus(string id)
            : base(id)
        {
        }
    }
}
