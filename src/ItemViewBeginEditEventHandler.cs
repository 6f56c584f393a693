/*
 * Declares a handler signature taking a sender and plain EventArgs, carrying no data.
 */
using System;

namespace FenroNo{
    public delegate void ItemViewBeginEditEventHandler(
        object sender,
        EventArgs e
    );
}
