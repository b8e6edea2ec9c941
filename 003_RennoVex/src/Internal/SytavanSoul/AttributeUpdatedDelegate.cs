using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Delegate for called when robot attribute has been updated.
    /// </summary>
    /// <param name="soulAttribute">Attribute that was upgraded.</param>
    /// <param name="success">True if upgrade was successful.</param>
    /// <param name="attributePoints">New attribute points upon upgrade.</param>
    public delegate void AttributeUpdatedDelegate(SoulAttribute soulAttribute, bool success, ushort attributePoints);
}
