namespace ResClassify.Scripts.Bean
{
    /// <summary>
    /// The local state of a catalog node.
    /// </summary>
    public enum CategoryNodeMode
    {
        Normal
    }
}
