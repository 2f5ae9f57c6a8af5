/// <summary>
/// Six difficulty values, two each for easy, medium and hard.
/// </summary>
public enum Level
{
    Easy,
    Easy2,
    Medium,
    Medium2,
    Hard,
    Hard2
}
