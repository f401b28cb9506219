namespace Assets.Content.Scripts.System
{
    /// <summary>
    /// Names match the engine's SystemLanguage names, which are the language keys.
    /// </summary>
    public enum LanguagesEnum
    {
        Default,
        English
    }
}
