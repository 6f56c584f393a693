namespace FenroNo{
    /// <summary>
    /// Типы значков-бэйджей для иконок дерева справа внизу.
    /// </summary>
    internal enum IconBadge
    {
        /// <summary>
        /// No badge is shown.
        /// </summary>
        None,
        Add,      // Красный +
        Delete    // Красный крест ×
    }
}
