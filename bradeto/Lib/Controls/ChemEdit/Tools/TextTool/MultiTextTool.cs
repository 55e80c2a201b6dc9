/*
 * Lets the user create and edit text objects in the chemistry editor in place. Mouse events first
 * pass through the highlighting base and then go to the current AbstractTextToolState. Each mouse
 * down and each Deactivate call rebuilds that state through DetermineState, which ends any running
 * edit. While no edit box is shown, moving the mouse makes the text object under the pointer the
 * highlight. The highlight decides the I-beam cursor and whether the next click edits existing
 * text or starts new text. The states edit through one multiline TextBox owned here, placed over
 * the editor by ShowTextBox and taken off again by RemoveTextBox.
 */
using System;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TextTool
{
    internal class MultiTextTool : AbstractHighlightingTool
    {
        //---------------------------- definitions ---------------------------
        private const int EM_GETLINECOUNT = 0x00ba;  // Gets number of lines
        private const int EM_LINELENGTH = 0x00c1;  // Gets length of line
        private const int EM_LINEINDEX = 0x00bb;   // Gets index of line
        private const int EM_GETLINE = 0x00c4;  // Gets chars from line

        //-------------------------- attributes ------------------------------
        private AbstractTextToolState state = AbstractTextToolState.NULL;
        /// <summary>
        /// Created once and reused for every edit; it belongs to the editor's controls only between
        /// ShowTextBox and RemoveTextBox.
        /// </summary>
        private TextBox textBox;
        /// <summary>
        /// Set only around the programmatic Text assignment in ShowTextBox, so that assignment does
        /// not trigger a height recalculation.
        /// </summary>
        private bool ignoreTextChanged;
        /// <summary>
        /// Lower bound for the box height, stored on each ShowTextBox call; 0 lets the height
        /// follow the text alone.
        /// </summary>
        private int minHeight;

        //-------------------------- Constructors -----------------------
        public MultiTextTool(IEditor editor)
            : base(editor)
        {
            // TextToolData casts ToolData back to this type, so it must stay a MultiTextToolData.
            ToolData = new MultiTextToolData();
            textBox = new TextBox();
            // Starts hidden; MouseMove and SetCursor treat a visible box as an edit in progress.
            textBox.Hide();
            textBox.Multiline = true;
            textBox.BorderStyle = BorderStyle.FixedSingle;
            textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
            textBox.TextChanged += new EventHandler(textBox_TextChanged);
        }

        //-------------------------- properties ------------------------------
        public override Tools ToolType
        {
            get
            {
                return Tools.TextTool;
            }
        }

        protected AbstractTextToolState State
        {
            get { return state; }
            set { state = value; }
        }

        //-------------------------- methods -----------------------------
        private void DetermineState()
        {
            // A running edit or a cancel wins first, so a click while editing only ends the edit
            // and the NULL state receives that click; only a click with no edit running opens the
            // highlighted text or starts new text.
            if ((state.IsEditing) || (OperationCanceled))
            {
                state.EndEditing();
                state = AbstractTextToolState.NULL;
            }
            else if (Highlight != null)
            {
                state.EndEditing();
                state = new EditTextState(this);
            }
            else
            {
                state.EndEditing();
                state = new NewTextOrRegionState(this);
            }

            // Clears the cancel flag so it affects only this one decision.
            ResetCanceledFlag();
        }

        internal MultiTextToolData TextToolData
        {
            get { return (MultiTextToolData) ToolData; }
        }

        //-------------------------- methods -----------------------------
        internal TextBox TextBox
        {
            get { return textBox; }
        }

        private void SetCursor(PointF lp)
        {
            Cursor NEWCURSOR;
            // I-beam only over a highlighted text while no box is open; during editing the pointer
            // stays an arrow.
            if ((Highlight != null) && (!(textBox.Visible)))
                NEWCURSOR = Cursors.IBeam;
            else
                NEWCURSOR = Cursors.Arrow;

            // Assigns only when the cursor differs, so repeated moves do not reassign the same
            // cursor.
            if (Editor.Cursor != NEWCURSOR)
                Editor.Cursor = NEWCURSOR;
        }

        //---------------------------- work on events ----------------------------
        public override void MouseUp(MouseEventArgs e, PointF lp)
        {
            base.MouseUp(e, lp);
            State.MouseUp(e, lp);
        }

        public override void MouseDrag(MouseEventArgs e, PointF lp)
        {
            base.MouseDrag(e, lp);
            State.MouseDrag(e, lp);
        }

        public override void MouseMove(MouseEventArgs e, PointF lp)
        {
            base.MouseMove(e, lp);
            // Highlighting is frozen while the box is shown, so the highlight chosen before
            // editing is kept until the box is hidden.
            if (!(textBox.Visible))
            {
                SetHighlighting(lp);
                CalculateAndUpdate();
            }

            SetCursor(lp);
        }

        public override void MouseDown(MouseEventArgs e, PointF lp)
        {
            base.MouseDown(e, lp);
            // The state is rebuilt before it sees the click, so the click goes to the new state.
            DetermineState();
            State.MouseDown(e, lp);
        }

        public override void Deactivate()
        {
            // Routed through DetermineState, whose first branch ends any running edit.
            DetermineState();
        }

        internal void RemoveTextBox()
        {
            textBox.Hide();
            // Detaches the box from the editor; ShowTextBox adds it back for the next edit.
            Editor.Controls.Remove(textBox);
        }

        private void AdjustTextBoxHeight()
        {
            // Both branches count display lines of the box, so wrapped lines raise the height as
            // well as typed line breaks.
            int LINES = (Environment.OSVersion.Platform == PlatformID.Win32NT)
                ? bradeto.Lib.Classes.Windows.WinAPI.SendMessage(textBox.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero)
                : textBox.GetLineFromCharIndex(textBox.TextLength) + 1;    // Mono's box answers EM_GETLINECOUNT with 0

            System.Drawing.Graphics GFX = System.Drawing.Graphics.FromHwnd(textBox.Handle);
            var FONT = textBox.Font;

            // Point size to pixels: 12 pt at 96 dpi gives 12 / 72 * 96 = 16 pixels per em.
            float EMHEIGHT = FONT.Size / 72.0f * GFX.DpiY;
            var FONTSTYLE = FONT.Style;
            // Scales the em height to the family's line spacing; at a spacing of 1.15 em the 16
            // pixels become 18.4, rounded below to 18.
            EMHEIGHT *= (FONT.FontFamily.GetLineSpacing(FONTSTYLE) / FONT.FontFamily.GetEmHeight(FONTSTYLE));

            int LINEHEIGHT = (int)Math.Round(EMHEIGHT);
            // PreferredHeight covers one line plus borders, so each further line adds one line
            // height: PreferredHeight 22 with 3 lines gives 22 + 2 * 18 = 58, raised to minHeight
            // if that is larger.
            int HEIGHT = Math.Max(textBox.PreferredHeight + (LINES - 1) * LINEHEIGHT, minHeight);

            // When the editor is a control, the box is capped at the client height and moved up so
            // its bottom stays inside the client area.
            if (Editor is Control)
            {
                Control EDITORCONTROL = (Control)Editor;
                System.Drawing.Rectangle CR = EDITORCONTROL.ClientRectangle;
                if (HEIGHT > CR.Height)
                    HEIGHT = CR.Height;

                if (textBox.Top + HEIGHT > CR.Height)
                    textBox.Top = CR.Height - HEIGHT;
            }

            textBox.Height = HEIGHT;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Skipped while ShowTextBox sets the initial text; it then calls AdjustTextBoxHeight
            // itself once font, width and minHeight are in place.
            if (ignoreTextChanged)
                return;

            AdjustTextBoxHeight();
        }

        internal void ShowTextBox(MultiTextData text, int x, int y, int width)
        {
            // Shows the box with no minimum height.
            ShowTextBox(text, x, y, width, 0);
        }

        internal void ShowTextBox(MultiTextData text, int x, int y, int width, int minHeight)
        {
            // Must be stored before AdjustTextBoxHeight below reads it.
            this.minHeight = minHeight;
            textBox.Location = new System.Drawing.Point(x, y);

            // Font and width are set before the text, so line count and line height are measured
            // with the final layout.
            textBox.Font = GetTextBoxFont(text.Font);

            textBox.Width = width;
            // An alignment not listed here keeps whatever TextAlign the box had from an earlier
            // edit.
            switch (text.XAlignment)
            {
                case XAlignments.Center:
                    textBox.TextAlign = HorizontalAlignment.Center;
                    break;

                case XAlignments.Left:
                    textBox.TextAlign = HorizontalAlignment.Left;
                    break;

                case XAlignments.Right:
                    textBox.TextAlign = HorizontalAlignment.Right;
                    break;
            }

            ignoreTextChanged = true;
            textBox.Text = text.Text;
            ignoreTextChanged = false;

            AdjustTextBoxHeight();

            // Added to the editor's controls before it is shown and focused, so the box appears
            // inside the editor and takes keyboard input.
            Editor.Controls.Add(textBox);
            textBox.Show();
            textBox.Focus();
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            Keys KEY = e.KeyCode;
            switch (KEY)
            {
                // Escape cancels the operation and then picks the next state again.
                case Keys.Escape:
                    e.Handled = true;
                    CancelOperation();
                    DetermineState();
                    break;

                case Keys.Return:
                    // Exact comparison: only Ctrl with no other modifier ends editing; plain
                    // Return is left to the box.
                    if (e.Modifiers == Keys.Control)
                    {
                        e.Handled = true;
                        State.EndEditing();
                    }
                    break;
            }
        }

        public override void CancelOperation()
        {
            // CancelAvailable is the state's flag, so with nothing to cancel neither the base nor
            // the state is touched.
            if (!CancelAvailable)
                return;

            base.CancelOperation();
            if (State.CancelAvailable)
                State.CancelOperation();

            // If the base has flagged the cancel, DetermineState ends editing, returns to the NULL
            // state and clears the flag; Refresh then repaints the editor.
            DetermineState();
            Editor.Refresh();
        }

        public override bool CancelAvailable
        {
            get { return State.CancelAvailable; }
        }

        private void SetHighlighting(PointF lp)
        {
            // Finds the visual object above the point within HighlightGap; only a text object
            // becomes the highlight, and anything else or nothing clears it.
            AbstractVisualObject OBJ = Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);
            if ((OBJ != null) && (OBJ.ObjectData.MainObjectType == MainObjectTypes.Text))
                Highlight = OBJ.ObjectData;
            else
                Highlight = null;
        }

        private System.Drawing.Font GetTextBoxFont(System.Drawing.Font baseFont)
        {
            // The size is multiplied by Editor.Scale so the box matches the zoomed sketch: 10 pt
            // at scale 1.5 gives 15 pt. Name, style, unit and character set are kept.
            return new System.Drawing.Font(
                baseFont.Name, baseFont.Size * Editor.Scale,
                baseFont.Style, baseFont.Unit,
                baseFont.GdiCharSet, baseFont.GdiVerticalFont);
        }

        public override void PostSketchCalculate()
        {
            base.PostSketchCalculate();
            State.PostSketchCalculate();
        }

        public override void PostSketchDraw(System.Drawing.Graphics drawGraphics, Rectangle clipRectangle)
        {
            base.PostSketchDraw(drawGraphics, clipRectangle);
            State.PostSketchDraw(drawGraphics, clipRectangle);
        }

        public override void FocusLost()
        {
            base.FocusLost();
            // Losing focus ends any running edit but keeps the current state object.
            State.EndEditing();
        }

        public override void PerformAction(object hint)
        {
            base.PerformAction(hint);
            // Only an ObjectDataItem whose original data is a text starts editing; any other hint
            // does only the base action.
            if (!(hint is ObjectDataItem))
                return;

            ObjectDataItem ITEM = (ObjectDataItem)hint;
            if (ITEM.OriginalObjectData.MainObjectType != MainObjectTypes.Text)
                return;

            // Ends the current edit before the state is replaced, then opens the given text
            // directly without a click; the cast expects text data to be MultiTextData.
            State.EndEditing();
            State = new EditTextState(this);
            ((EditTextState)State).BeginEditing((MultiTextData)ITEM.OriginalObjectData);
        }

        public override bool WantsKey(Keys Key, Keys Modifiers)
        {
            if (base.WantsKey(Key, Modifiers))
                return true;

            // Ctrl+C, Ctrl+V, Ctrl+Z and Ctrl+A are claimed only while editing, otherwise the
            // editor keeps them; the mask test also accepts them with Shift or Alt held.
            if ((Modifiers & Keys.Control) == Keys.Control && (Key == Keys.C))
                return State.IsEditing;

            if ((Modifiers & Keys.Control) == Keys.Control && (Key == Keys.V))
                return State.IsEditing;

            if ((Modifiers & Keys.Control) == Keys.Control && (Key == Keys.Z))
                return State.IsEditing;

            if ((Modifiers & Keys.Control) == Keys.Control && (Key == Keys.A))
                return State.IsEditing;

            return false;
        }

        public override void KeyDown(KeyEventArgs e)
        {
            // Each shortcut is marked handled even when its Process method does nothing because no
            // edit runs.
            if (e.Control && (e.KeyCode == Keys.C))
            {
                ProcessCopy();
                e.Handled = true;
                return;
            }

            if (e.Control && (e.KeyCode == Keys.V))
            {
                ProcessPaste();
                e.Handled = true;
                return;
            }

            if (e.Control && (e.KeyCode == Keys.Z))
            {
                ProcessUndo();
                e.Handled = true;
                return;
            }

            if (e.Control && (e.KeyCode == Keys.A))
            {
                ProcessSelectAll();
                e.Handled = true;
                return;
            }
        }

        private void ProcessCopy()
        {
            if (!State.IsEditing)
                return;

            TextBox.Copy();
        }

        private void ProcessPaste()
        {
            if (!State.IsEditing)
                return;

            // Plain text goes through the box's own paste; a copied sketch is used only when no
            // plain text is on the clipboard.
            if (Clipboard.Text.ContainedInClipboard)
            {
                TextBox.Paste();
                return;
            }

            if (Clipboard.jalviMexSketch.ContainedInClipboard)
                ProcessPasteChemSketch();
        }

        private void ProcessPasteChemSketch()
        {
            int SELSTART = TextBox.SelectionStart;
            int SELLENGTH = TextBox.SelectionLength;
            ObjectData.Containers.ObjectDataContainer CONTAINER = Clipboard.jalviMexSketch.FetchFromClipboard();
            string TEXT = string.Empty;
            // Joins the text objects' strings with single spaces; an empty string at the start
            // adds no leading space. Texts OH and CH3 give OH CH3.
            foreach (MultiTextData TD in CONTAINER.Texts)
            {
                if (!string.IsNullOrEmpty(TEXT))
                    TEXT += " ";
                TEXT += TD.Text;
            }

            // Replaces the selection or inserts at the caret: abcd with the caret at 2 becomes
            // abOH CH3cd. Setting Text raises TextChanged, so the height adjusts.
            if (TextBox.SelectionLength == 0)
                TextBox.Text = TextBox.Text.Insert(SELSTART, TEXT);
            else TextBox.Text = TextBox.Text.Substring(0, SELSTART) + TEXT + TextBox.Text.Substring(SELSTART + SELLENGTH);

            // Puts the caret after the inserted text: 2 + 6 = 8.
            TextBox.SelectionStart = SELSTART + TEXT.Length;
        }

        private void ProcessUndo()
        {
            if (!State.IsEditing)
                return;

            TextBox.Undo();
        }

        private void ProcessSelectAll()
        {
            if (!State.IsEditing)
                return;

            TextBox.SelectAll();
        }
    }
}
