using System;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// Shows the hint of the toolbar button or menu item under the mouse in the status bar,
    /// and checks the button of a toolbar group that stands for the current choice.
    /// </summary>
    internal class ToolbarHelper
    {
        private Form form;
        private ToolStripStatusLabel statusLabel;

        public ToolbarHelper(Form form, ToolStripStatusLabel statusLabel)
        {
            this.form = form;
            this.statusLabel = statusLabel;
            // Strips present now are found at any depth; strips or items added later need
            // AddStatusHint called for them.
            foreach (Control control in form.Controls)
                this.AddStatusHints(control);
        }

        private void AddStatusHints(Control control)
        {
            if (control is ToolStrip)
                this.AddStatusHint((ToolStrip)control);
            foreach (Control child in control.Controls)
                this.AddStatusHints(child);
        }

        /// <summary>Adds the hints of all items of a toolbar, menu or context menu.</summary>
        public void AddStatusHint(ToolStrip strip)
        {
            foreach (ToolStripItem item in strip.Items)
                this.AddStatusHint(item);
        }

        /// <summary>Shows the item's tool tip (or text) in the status bar while the mouse is on it.</summary>
        public void AddStatusHint(ToolStripItem item)
        {
            item.MouseEnter += new EventHandler(this.item_MouseEnter);
            item.MouseLeave += new EventHandler(this.item_MouseLeave);
            if (item is ToolStripDropDownItem)
            {
                // Submenu entries get hints too, at any depth.
                foreach (ToolStripItem child in ((ToolStripDropDownItem)item).DropDownItems)
                    this.AddStatusHint(child);
            }
        }

        private void item_MouseEnter(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            // The tool tip is preferred; the text is the fallback.
            this.statusLabel.Text = string.IsNullOrEmpty(item.ToolTipText) ? item.Text : item.ToolTipText;
        }

        private void item_MouseLeave(object sender, EventArgs e)
        {
            // Leaving an item clears the status bar.
            this.statusLabel.Text = string.Empty;
        }

        /// <summary>
        /// Checks the buttons of the toolbars that equal the choice (a button, an array of
        /// buttons or a template file name) and unchecks the others; null unchecks all.
        /// </summary>
        public static void CheckButton(ToolStrip[] strips, object choice, Actions actions)
        {
            // A single choice is wrapped so one loop handles both forms.
            object[] choices = choice is object[] ? (object[])choice : new object[] { choice };
            foreach (ToolStrip strip in strips)
            {
                foreach (ToolStripItem item in strip.Items)
                {
                    ToolStripButton button = item as ToolStripButton;
                    // Only buttons take part; other items keep their state.
                    if (button == null)
                        continue;
                    bool check = false;
                    foreach (object c in choices)
                        check |= c != null && button.Equals(c);
                    button.Checked = check;
                }
            }
        }
    }
}
