/*
 * Declares a handler taking CancelEventArgs, so subscribers can set Cancel to veto.
 */
using System.ComponentModel;

namespace FenroNo{
    public delegate void ItemViewBeforeAcceptChangesEventHandler(
        object sender,
        CancelEventArgs e
    );
}
