using UnityEngine;

/// <summary>
/// Raised by Attribute when its Level changes; Attribute is the sender itself.
/// </summary>
public class AttributeChangedEventArgs : System.EventArgs
{
	/// <summary>
	/// Gets or sets the attribute that changed.
	/// </summary>
	/// <value>The attribute.</value>
	public Attribute Attribute { get; set; }
}
