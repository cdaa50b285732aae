namespace Control
{
    public static class Function
    {
        /// <summary>Font family of the item labels.</summary>
        public static string FontFamilyS = "Microsoft YaHei";
    }
}
