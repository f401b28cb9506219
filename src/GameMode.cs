/// <summary>
/// Cup must stay the default (0): GameManager re-applies the stored mode on every menu load and
/// throws on any other value.
/// </summary>
public enum GameMode
{
    Cup = 0
}
