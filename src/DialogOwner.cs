using System.Windows.Forms;

namespace FenroNo
{
    /// <summary>
    /// Picks the closest visible, healthy form to act as the owner of a modal
    /// dialog, instead of hard-coding MainForm.Form everywhere. A modal opened
    /// from a drilled-down or secondary form should be owned by that form, so
    /// when it closes the user lands back where they were rather than on the
    /// main window.
    ///
    /// Heuristics (in order):
    ///   1. The form of the given control, if it is usable.
    ///   2. The currently active form, if it is visible and not disposed.
    ///   3. MainForm.Form, if it is visible and not disposed.
    ///   4. null (caller falls back to a parent-less, centred dialog).
    ///
    /// "Usable" is conservative: we never hand a dispose-able or hidden form
    /// to a modal as its owner because that would either crash (disposed) or
    /// leave the modal floating free orphaned from the UI tree.
    /// </summary>
    public static class DialogOwner
    {
        /// <summary>
        /// Returns the best owner candidate for a modal dialog that wants to
        /// be parented to <paramref name="control"/> *if* that control still
        /// has a usable form, and otherwise to ActiveForm or MainForm.Form.
        /// </summary>
        public static IWin32Window For(System.Windows.Forms.Control control)
        {
            // Uses the control's own form first, so the modal returns focus to the form it was
            // opened from.
            if (control != null)
            {
                var form = control.FindForm();
                if (Usable(form))
                    return form;
            }
            return Current;
        }

        /// <summary>
        /// Picks the best available owner without any hint about where the
        /// dialog was opened from: ActiveForm first, then MainForm.Form, then
        /// null. Prefer the control-aware <see cref="For(System.Windows.Forms.Control)"/>
        /// overload at call sites that have a control handy.
        /// </summary>
        public static IWin32Window Current
        {
            get
            {
                var active = System.Windows.Forms.Form.ActiveForm;
                if (Usable(active))
                    return active;

                var main = MainForm.Form;
                if (Usable(main))
                    return main;

                return null;
            }
        }

        /// <summary>
        /// A form is "usable" as a modal owner if it's visible, has a window
        /// handle and is still actually alive (not disposed).
        /// </summary>
        private static bool Usable(System.Windows.Forms.Form form)
        {
            // A hidden form would leave the modal unanchored, and a form without a handle cannot
            // own a window. A disposed form would throw when shown as owner.
            return form != null
                && !form.IsDisposed
                && form.IsHandleCreated
                && form.Visible;
        }
    }
}
