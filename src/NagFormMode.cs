/*
 * Enumerates two form modes; Activate is the zero default value.
 */
namespace FenroNo {
    public enum NagFormMode {
        Activate,
        WebActivate
    }
}
