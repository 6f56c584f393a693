/*
 * Enumerates five import conflict actions; None is the zero default value.
 */
namespace FenroNo
{
    public enum ImportConflictAction
    {
        None,
        UseExisting,
        AddNew,
        Skip,
        Load
    }
}
