namespace FenroNo {
    /// <summary>
    /// Одна запись списка изменений (whatsnew.json): версия и что в ней нового.
    /// </summary>
    public class VersionChange {
        public string Version { get; set; }
        public string Changes { get; set; }
    }
}
