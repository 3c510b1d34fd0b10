using System;

/// <summary>
/// A product of the store, by its store id.
/// </summary>
[Serializable]
public class InAppProduct
{
    public string itemId;
}
