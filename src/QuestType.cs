/// <summary>
/// Three quest kinds; Regular is 0 and the default value.
/// </summary>
public enum QuestType
{
    Regular, Arena, DuelArena
}
