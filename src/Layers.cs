/// <summary>
/// Two integer constants, car and offroad, shared through static access.
/// </summary>
public static class Layers
{
    public const int car = 8;
    public const int offroad = 9;
}
