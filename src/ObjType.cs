/// <summary>
/// Two object kinds, Regular and Rare; Regular is 0, the default.
/// </summary>
public enum ObjType
{
    Regular, Rare
}
