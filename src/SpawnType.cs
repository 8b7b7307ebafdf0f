/// <summary>
/// Spawn kinds Walk, Stay and Sit; Walk is 0, the default.
/// </summary>
public enum SpawnType
{
    Walk, Stay, Sit
}
