/// <summary>
/// Currencies in which a PriceGroup amount can be counted.
/// </summary>
public enum PriceType
{
    Money,
    Gold
}
