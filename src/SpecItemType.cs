namespace FenroNo
{
    /// <summary>
    /// Special values of report parameters that are not ids.
    /// </summary>
    public enum SpecItemType
    {
        /// <summary>
        /// Все группы: the report providers take -3 and below as every group of product types 1
        /// and 2.
        /// </summary>
        Folder = -3
    }
}
