namespace AssemblyCSharp
{
    /// <summary>
    /// The kind of a shop item.
    /// </summary>
    public enum InformationType
    {
        Weapon,
        Shield,
        Potion,
        Trasures
    }
}
