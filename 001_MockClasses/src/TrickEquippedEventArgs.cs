/// <summary>
/// Raised by TrickInfoPanel when the trick it shows is made the selected trick.
/// </summary>
public class TrickEquippedEventArgs : System.EventArgs {
}
