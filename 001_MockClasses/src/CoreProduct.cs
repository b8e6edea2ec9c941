using System;

/// <summary>
/// Something the store sells for cores: its price, which can change, and buying it.
/// </summary>
public interface CoreProduct
{
    uint Cost { get; }

    event EventHandler<CoreProductUpdatedEventArgs> CostUpdatedEvent;

    void Buy();
}
