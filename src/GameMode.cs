/// <summary>
/// Whether a session runs as a normal game or a tutorial.
/// </summary>
public enum GameMode
{
    Normal,
    Tutorial
}
