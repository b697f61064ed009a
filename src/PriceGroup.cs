/*
 * A price amount and its currency, such as LevelManager's try-again cost.
 */
using System;

[Serializable]
public class PriceGroup
{
    public PriceType type;
    public int amount;
}
