namespace HTTPModule
{
    /// <summary>
    /// A file to upload: Key is the form field, FilePath the file on disk.
    /// </summary>
    public class FileData
    {
        public string Key { get; set; }
        public string FilePath { get; set; }
    }
}
