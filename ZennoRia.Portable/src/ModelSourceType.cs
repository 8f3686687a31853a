namespace ZennoRia.Portable
{
    /// <summary>
    /// Where a model on the shelf comes from; ModelItem.ModelSourceType holds it as an int.
    /// </summary>
    public enum ModelSourceType
    {
        Local,
        Norvirex,
        Sample,
        ModelSourceFiles
    }

    /// <summary>
    /// The same model sources as ints, to compare with ModelItem.ModelSourceType.
    /// </summary>
    public static class ModelSourceTypes
    {
        public const int Local = (int)ModelSourceType.Local;
        public const int Norvirex = (int)ModelSourceType.Norvirex;
        public const int Sample = (int)ModelSourceType.Sample;
        public const int ModelSourceFiles = (int)ModelSourceType.ModelSourceFiles;
    }

    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
