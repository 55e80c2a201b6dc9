using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using bradeto.Lib.Classes.Chem.Data;


namespace bradeto.app.chem.editor
{
    /// <summary>
    /// The atom tool button for any element of the periodic table.
    /// A click shows the periodic table (<see cref="FormPeriodicTable"/>) with the element chosen last;
    /// once the user has chosen an element, it becomes the <see cref="SelectedAtom"/> and the click
    /// goes on to the handlers of the button (its action, which activates the atom tool with that element).
    /// Without a choice the click ends there.
    /// The button and the other items of its <see cref="Action"/> (the menu item) show the chosen element's symbol.
    /// </summary>
    public class PSEToolStripButton : ToolStripButton
    {

        /// <summary>
        /// The element the button stands for until the user chooses one: carbon
        /// </summary>
        private const int DefaultAtom = 6;

        /// <summary>
        /// Cleared in no place: once an element has been set, every later Action assignment hands
        /// the image on.
        /// </summary>
        private int selectedAtom = DefaultAtom;
        /// <summary>
        /// Stays false until a valid element is set, so assigning Action before any choice makes no
        /// image and leaves the button's own image alone.
        /// </summary>
        private bool atomChosen = false;
        private Image atomImage = null;
        private Action action = null;



        public PSEToolStripButton()
            : base()
        {
        }



        /// <summary>
        /// The PSE index (atomic number) of the element the button stands for
        /// </summary>
        public int SelectedAtom
        {
            get
            {
                return selectedAtom;
            }
            set
            {
                // An index for which PSE gives no symbol is ignored: the previous element and
                // image stay.
                if (PSE.GetAtomSymbol(value).Length == 0)
                {
                    return;
                }
                selectedAtom = value;
                atomChosen = true;
                UpdateImage();
            }
        }



        /// <summary>
        /// The action the button belongs to; the symbol image of the chosen element is handed
        /// to it, so that all its items show the element
        /// </summary>
        internal Action Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
                if (atomChosen)
                {
                    UpdateImage();
                }
            }
        }



        /// <summary>
        /// Lets the user choose the element first; the click goes on only if one was chosen
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // ChooseAtom sets SelectedAtom itself, so handlers reached through base.OnClick
            // already see the new element.
            if (!ChooseAtom())
            {
                return;
            }
            base.OnClick(e);
        }



        /// <summary>
        /// Shows the periodic table with the element chosen last
        /// </summary>
        /// <returns>true, if the user has chosen an element</returns>
        internal bool ChooseAtom()
        {
            using (FormPeriodicTable dlg = new FormPeriodicTable())
            {
                dlg.IsAtomList = false;
                dlg.SelectedAtoms = new string[] { PSE.GetAtomSymbol(selectedAtom) };

                // The dialog is owned by the strip's form when there is one; otherwise it is shown
                // without an owner.
                Form owner = (this.Owner != null) ? this.Owner.FindForm() : null;
                DialogResult result = (owner != null) ? dlg.ShowDialog(owner) : dlg.ShowDialog();
                // Only the first selected symbol counts; further ones are ignored.
                if (result != DialogResult.OK || dlg.SelectedAtoms.Length == 0)
                {
                    return false;
                }

                int psei = PSE.GetPSEIndex(dlg.SelectedAtoms[0]);
                // An index below 1 means PSE does not know the symbol, so this counts as no
                // choice.
                if (psei < 1)
                {
                    return false;
                }
                SelectedAtom = psei;
                return true;
            }
        }



        /// <summary>
        /// Shows the symbol of the element on the button and, through the action, on its other items
        /// </summary>
        private void UpdateImage()
        {
            // The old image is disposed only after the new one has been handed over, so no item
            // shows a disposed image in between.
            Image oldImage = atomImage;
            atomImage = createImage(PSE.GetAtomSymbol(selectedAtom));

            // With an action, only the action gets the image and passes it to its items, this
            // button among them.
            if (action != null)
            {
                action.Image = atomImage;
            }
            else
            {
                this.Image = atomImage;
            }

            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }



        private static Image createImage(String symbol)
        {
            // A 16 by 16 toolbar image; two-letter symbols get a 9 pixel font, single letters 11
            // pixels.
            Bitmap img = new Bitmap(16, 16);

            using (Graphics g = Graphics.FromImage(img))
            using (Font font = new Font(FontFamily.GenericSansSerif, (symbol.Length > 1) ? 9f : 11f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat())
            {
                g.Clear(Color.Transparent);
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.NoWrap;

                // The 20 pixel wide box runs from -2 to 18, centred at 8 like the bitmap, so a
                // wide symbol overflows evenly on both sides instead of wrapping.
                g.DrawString(symbol, font, Brushes.Black, new RectangleF(-2f, 0f, 20f, 16f), format);
            }

            return img;
        }


    }
}
