/// <summary>
/// Who walks the map. The value is also the bit of a map cell that marks the cell as closed to
/// that walker (raltavioGameObjectMap.IsRoad reads bit GetHashCode()).
/// </summary>
public enum HumanType
{
    cook = 0,
    server = 1,
    customer = 2,
}
