namespace SELRIRA
{
    /// <summary>
    /// The theme the whole program draws with. The connection window sets it from the saved theme
    /// and from its theme toggle; views read it when they pick colours and icons.
    /// </summary>
    public static class Appearance
    {
        public static bool DarkTheme { get; set; }
    }
}
