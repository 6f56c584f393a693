namespace FenroNo
{
    /// <summary>
    /// The result of comparing an imported record with existing data.
    /// </summary>
    public enum ImportItemStatus
    {
        New,        // новая запись — будет добавлена
        Duplicate,  // точный дубликат — будет пропущена
        Changed,     // дубликат, но поля отличаются — будет перезаписана
        /// <summary>
        /// A similar record already exists. The user chooses how to resolve it.
        /// </summary>
        SimilarExists
    }
}
