/*
 * Drives a ChemEdit control hosted in a real, shown form, sending mouse and key input through its
 * protected handlers by reflection. It then checks the results on copies of the control's data
 * container. Shown builds the form, Mouse and Drag stand in for the user's pointer, Device turns
 * sketch coordinates into control pixels, and Model returns the current objects. Each test starts
 * from its own fresh form, and the assembly attribute keeps the classes from running in parallel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Tools;
using Xunit;
using Editor = bradeto.Lib.Controls.ChemEdit.ChemEdit;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using VectorF = bradeto.Lib.Classes.Math.Math2D.VectorF;

// Windows Forms under Mono take one thread at a time: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace drataTix.Tests
{
    // 009's ChemEdit control in a form: import and export, tools driven by the mouse, undo and
    // redo, the clipboard, saving, zoom, flip and align.
    public class ChemEditTests
    {
        /// <summary>
        /// Builds a 600 by 400 form with the editor filling it, shows it and pumps the message
        /// queue once, so the control is on screen with its final size before any coordinate
        /// transform or mouse event is used.
        /// </summary>
        internal static Editor Shown()
        {
            Form form = new Form { ClientSize = new Size(600, 400) };
            Editor editor = new Editor { Dock = DockStyle.Fill };
            form.Controls.Add(editor);
            form.Show();
            // Without this pass the pending show and layout messages are not yet handled when the
            // first test step runs.
            Application.DoEvents();
            return editor;
        }

        // a user's mouse event, through the control's own handler
        internal static void Mouse(Control control, string handler, MouseButtons button, System.Drawing.Point p, int clicks = 1)
        {
            // Looks up the protected handler by name and calls it with a MouseEventArgs carrying
            // the button, the click count, the point and a wheel delta of 0; the name must match a
            // non-public instance method of the control's runtime type.
            control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, clicks, p.X, p.Y, 0) });
        }

        /// <summary>
        /// A full press-move-release: a hover move with no button, the press, one move halfway, one
        /// move to the end point and the release there. With from equal to to, it serves as a plain
        /// click.
        /// </summary>
        internal static void Drag(Control control, System.Drawing.Point from, System.Drawing.Point to)
        {
            // The hover move comes first so the control already knows what lies under the pointer
            // when the button goes down.
            Mouse(control, "OnMouseMove", MouseButtons.None, from);
            Mouse(control, "OnMouseDown", MouseButtons.Left, from);
            Mouse(control, "OnMouseMove", MouseButtons.Left, new System.Drawing.Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(control, "OnMouseMove", MouseButtons.Left, to);
            Mouse(control, "OnMouseUp", MouseButtons.Left, to);
        }

        /// <summary>
        /// Turns a sketch point into control pixels through the editor's transform, rounded to the
        /// nearest whole pixel.
        /// </summary>
        private static System.Drawing.Point Device(Editor editor, PointF p)
        {
            return System.Drawing.Point.Round(editor.Transform(p).DrawingPoint);
        }

        /// <summary>
        /// The tests keep results of earlier calls, such as before, and compare them with results
        /// taken after later edits.
        /// </summary>
        private static ObjectDataContainer Model(Editor editor)
        {
            return editor.GetMainDataObjectContainerCopy();
        }

        /// <summary>
        /// Both asserts need the plain import (last argument false) to leave the editor unmodified
        /// yet not empty. The exported molfile is then parsed again and its formula and bond count
        /// checked.
        /// </summary>
        [Fact]
        public void ImportedMolfileIsExportedBack()
        {
            Editor editor = Shown();
            editor.ImportString(SketchTests.Chain(3), ImportableFormats.MolFile, false);
            Assert.False(editor.Modified);
            Assert.False(editor.IsEmpty);

            Sketch back = SketchTests.Open(editor.ExportString(ExportableFormats.MolFile));
            Assert.Equal("C3H8O", back.Formula);
            Assert.Equal(3, back.MainDataObjectContainer.BondCount);
        }

        /// <summary>
        /// The counters record how often each event fires. Only the tool change is checked for an
        /// exact count, because undo and redo availability can be raised more than once per step.
        /// </summary>
        [Fact]
        public void ToolsEditByMouseAndUndoRedoTellTheirAvailability()
        {
            Editor editor = Shown();
            int toolChanges = 0, undoChanges = 0, redoChanges = 0;
            editor.ActiveToolChanged += delegate { toolChanges++; };
            editor.UndoAvailableChanged += delegate { undoChanges++; };
            editor.RedoAvailableChanged += delegate { redoChanges++; };

            editor.ActiveTool = Tools.AtomTool;
            Assert.Equal(1, toolChanges);
            // A click with the atom tool on empty canvas places exactly one atom and makes the
            // sketch modified and undoable.
            Mouse(editor, "OnMouseMove", MouseButtons.None, new System.Drawing.Point(100, 100));
            Mouse(editor, "OnMouseDown", MouseButtons.Left, new System.Drawing.Point(100, 100));
            Mouse(editor, "OnMouseUp", MouseButtons.Left, new System.Drawing.Point(100, 100));
            Assert.Single(Model(editor).Atoms);
            Assert.True(editor.UndoAvailable);
            Assert.True(editor.Modified);

            editor.ActiveTool = Tools.BondTool;
            // A bond drag that starts and ends in empty space creates both its end atoms and the
            // bond between them, so the count goes from 1 to 3 atoms.
            Drag(editor, new System.Drawing.Point(300, 200), new System.Drawing.Point(360, 200));
            Assert.Equal(3, Model(editor).Atoms.Count);
            Assert.Equal(1, Model(editor).BondCount);

            // The first undo removes the whole bond drag, both new atoms included, in a single
            // step.
            editor.Undo();
            Assert.Single(Model(editor).Atoms);
            Assert.True(editor.RedoAvailable);
            // Undoing back to the start also clears Modified, so Modified follows the position in
            // the undo history and not just whether any edit happened.
            editor.Undo();
            Assert.True(editor.IsEmpty);
            Assert.False(editor.UndoAvailable);
            Assert.False(editor.Modified);
            editor.Redo();
            Assert.Single(Model(editor).Atoms);
            Assert.True(undoChanges >= 2);
            Assert.True(redoChanges >= 1);
        }

        [Fact]
        public void TypingOverAnAtomRetypesItOnReturnAndEscapeLeavesIt()
        {
            Editor editor = Shown();
            editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
            // Escape runs first, so the atom is still unchanged when the Return round retypes it.
            foreach (Keys end in new[] { Keys.Escape, Keys.Return })
            {
                // The rightmost atom by X, turned into control pixels; the casts below truncate
                // the coordinates toward zero.
                PointF oxygen = editor.Transform(Model(editor).Atoms.OrderBy(a => a.Position.X).Last().Position);
                Mouse(editor, "OnMouseMove", MouseButtons.None, new System.Drawing.Point((int)oxygen.X, (int)oxygen.Y));
                // A letter typed while hovering over an atom opens a visible ComboBox seeded with
                // that letter; the check is case-insensitive.
                typeof(Editor).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { new KeyEventArgs(Keys.N) });
                ComboBox box = editor.Controls.OfType<ComboBox>().Single(c => c.Visible);
                Assert.Equal("n", box.Text, ignoreCase: true);
                box.Text = "Cl";
                // The base Control method is looked up, but Invoke dispatches virtually, so the
                // ComboBox's own override handles the key. Escape leaves C2H6O, and Return turns
                // the atom into Cl, giving C2H5Cl.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(end) });
                Assert.Equal(end == Keys.Escape ? "C2H6O" : "C2H5Cl", Sketch.GetFormula(Model(editor)));
            }
        }

        [Fact]
        public void TextToolKeepsItsBoxOpenAndEditsATextAgain()
        {
            Editor editor = Shown();
            editor.ActiveTool = Tools.TextTool;
            System.Drawing.Point away = new System.Drawing.Point(500, 350);
            // A click on empty canvas with the text tool opens the editor's only TextBox there.
            Drag(editor, new System.Drawing.Point(100, 100), new System.Drawing.Point(100, 100));
            TextBox box = editor.Controls.OfType<TextBox>().Single();
            Assert.True(box.Visible);       // the focus moved into the tool's own box: editing goes on
            // no window manager under Xvfb, so no active window for SendKeys: typed as the keys would
            box.AppendText("Hello");
            Assert.True(box.Height >= box.PreferredHeight);     // one line high at least
            // Clicking somewhere else commits the typed text as a text object.
            Drag(editor, away, away);
            // This point lies a few pixels inside the committed text, so the click reopens the
            // same text for editing, and the appended words join the old ones.
            Drag(editor, new System.Drawing.Point(110, 106), new System.Drawing.Point(110, 106));
            Assert.True(box.Visible);
            box.AppendText(" World");
            Drag(editor, away, away);
            // an empty box adds nothing
            Drag(editor, new System.Drawing.Point(100, 250), new System.Drawing.Point(100, 250));
            Drag(editor, away, away);
            Assert.Equal("Hello World", Model(editor).Texts.Single().Text);
        }

        [Fact]
        public void CopyThenPasteDoublesAFragment()
        {
            Editor editor = Shown();
            editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
            // Copy is only offered once something is selected.
            Assert.False(editor.CopyAvailable);
            editor.SelectAll();
            Assert.True(editor.CopyAvailable);
            editor.Copy();
            Assert.True(editor.PasteAvailable);
            // Pasting all three atoms adds a second fragment, giving 2 fragments and 6 atoms; one
            // undo takes the paste back whole.
            editor.Paste(new PointF(200, 200));
            Assert.Equal(2, Model(editor).Fragments.Count);
            Assert.Equal(6, Model(editor).Atoms.Count);
            editor.Undo();
            Assert.Single(Model(editor).Fragments);
        }

        [Fact]
        public void SaveWritesSketchMolfileAndPicture()
        {
            Editor editor = Shown();
            // Here the import's last argument is true, which leaves the editor modified before the
            // first save.
            editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, true);
            Assert.True(editor.Modified);
            // A folder under a fresh GUID keeps the three files apart from other runs, and it is
            // deleted with its contents at the end.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // Only this save is checked for clearing Modified; the two saves after it write other
            // formats from the same sketch.
            editor.Save(Path.Combine(folder, "a.ecsk"), ExportableFormats.jalviMexSketch, true, false);
            Assert.False(editor.Modified);
            editor.Save(Path.Combine(folder, "a.mol"), ExportableFormats.MolFile, true, false);
            editor.Save(Path.Combine(folder, "a.png"), ExportableFormats.Png, false, false);

            // The sketch and molfile are read back into a separate Sketch to check the formula,
            // and the picture only has to load as a bitmap wider than 10 pixels.
            Sketch sketch = new Sketch(new bradeto.Lib.Controls.ChemEdit.Configurations.SketchConfiguration());
            sketch.Open(Path.Combine(folder, "a.ecsk"), ImportableFormats.jalviMexSketch);
            Assert.Equal("C2H6O", sketch.Formula);
            sketch.Open(Path.Combine(folder, "a.mol"), ImportableFormats.MolFile);
            Assert.Equal("C2H6O", sketch.Formula);
            using (Bitmap png = new Bitmap(Path.Combine(folder, "a.png")))
                Assert.True(png.Width > 10);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FitWidthAndThePageWidthViewFillTheViewsWidth()
        {
            Editor editor = Shown();
            editor.ImportString(SketchTests.Chain(3), ImportableFormats.MolFile, false);
            // the width up to the drawn content's right edge (the OH label's) and the paste margin
            editor.FitWidth();
            // The private sketch field is read by reflection to get the drawn bounding rectangle.
            Sketch sketch = (Sketch)typeof(Editor).GetField("sketch", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            // Compared to 0 decimal places: visible width equals the content's right edge plus
            // STANDARDPASTELOCATION.X.
            Assert.Equal(sketch.BoundingRectangle.Right + Editor.STANDARDPASTELOCATION.X, editor.VisibleBox.Width, 0);
            // File > Print's "Arrange manually"
            editor.ViewMode = Editor.ViewModes.PageWidth;
            // A 210 mm width at 72 units per inch: 210 * 72 / 25.4 is about 595.3.
            Assert.Equal(210 * 72 / 25.4f, editor.VisibleBox.Width, 0);
        }

        [Fact]
        public void FitToPaperPutsAChainWiderThanThePageOnItLabelsIncluded()
        {
            Editor editor = Shown();
            // The forty-one-atom chain starts wider than the page. Before is kept so the undo of
            // FitToPaper can be checked against the original X of the last atom, index 40.
            editor.ImportString(SketchTests.Chain(40), ImportableFormats.MolFile, false);
            ObjectDataContainer before = Model(editor);
            Assert.False(editor.FitsOnPaper());
            editor.FitToPaper();
            Assert.True(editor.FitsOnPaper());
            editor.Undo();
            Assert.Equal(before.Atoms[40].Position.X, Model(editor).Atoms[40].Position.X, 3);
        }

        [Fact]
        public void AWideChainZoomedInShowsAHorizontalBarThatScrollsTheView()
        {
            Editor editor = Shown();
            editor.ImportString(SketchTests.Chain(15), ImportableFormats.MolFile, false);
            // The editor holds one horizontal scroll bar; at 400 percent the chain is wider than
            // the view, so the bar is shown.
            HScrollBar bar = editor.Controls.OfType<HScrollBar>().Single();
            editor.ScalePercent = 400;
            Assert.True(bar.Visible);

            // a click in the track right of the thumb moves a page to the right; the view ends above the bar
            RectangleF before = editor.VisibleBox;
            // OnScroll is called by reflection with a LargeIncrement from the current value, just
            // as a click in the track would be.
            typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.LargeIncrement, bar.Value) });
            // One large step moves the view by exactly its own width: the new left edge is the old
            // right edge.
            Assert.Equal(before.Right, editor.VisibleBox.Left, 0);
            // The visible box's bottom maps to the control's height minus the bar's height, so the
            // bar does not cover content.
            Assert.Equal(editor.ClientSize.Height - bar.Height, editor.Transform(new PointF(0, editor.VisibleBox.Bottom)).Y, 0);
            // At 25 percent the chain fits in the view, so the bar is hidden again.
            editor.ScalePercent = 25;
            Assert.False(bar.Visible);
        }

        [Fact]
        public void ScalePercentChangeIsAskedAndCanBeRefused()
        {
            Editor editor = Shown();
            float asked = 0;
            // The handler sees the requested percent and accepts it only below 500; 200 passes,
            // while 800 is refused and the scale stays at 200.
            editor.ScalePercentChanged += (s, e) => { asked = e.ScalePercent; e.Accept = e.ScalePercent < 500; };
            editor.ScalePercent = 200;
            Assert.Equal(200, asked);
            Assert.Equal(200, editor.ScalePercent, 3);
            editor.ScalePercent = 800;
            Assert.Equal(800, asked);
            Assert.Equal(200, editor.ScalePercent, 3);
        }

        [Fact]
        public void FlipMirrorsAndAlignPlacesTheFragmentsInARow()
        {
            Editor editor = Shown();
            editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
            ObjectDataContainer before = Model(editor);
            // With nothing selected the whole sketch flips: the Y offset between atoms 0 and 1
            // changes sign, while atom 1's X stays the same.
            editor.Flip(Editor.FlipAction.FlipVertical);
            ObjectDataContainer after = Model(editor);
            Assert.Equal(before.Atoms[1].Position.Y - before.Atoms[0].Position.Y, after.Atoms[0].Position.Y - after.Atoms[1].Position.Y, 3);
            Assert.Equal(before.Atoms[1].Position.X, after.Atoms[1].Position.X, 3);
            editor.Undo();
            Assert.Equal(before.Atoms[0].Position, Model(editor).Atoms[0].Position);

            // a selected part (the C-O) mirrors about its own centre: the O and the middle C swap places
            var b = before.Atoms.Select(a => a.Position).OrderBy(p => p.X).ToList();
            editor.ActiveTool = Tools.SelectTool;
            // The selection rectangle runs from 8 and 15 units above-left of the middle atom to
            // the same distance below-right of the rightmost atom, so it takes those two atoms and
            // leaves the leftmost one out.
            Drag(editor, Device(editor, b[1] + new VectorF(-8, -15)), Device(editor, b[2] + new VectorF(8, 15)));
            editor.Flip(Editor.FlipAction.FlipHorizontal);
            var flipped = Model(editor).Atoms.Select(a => a.Position).OrderBy(p => p.X).ToList();
            // After the flip the unselected leftmost atom has not moved. The rightmost slot keeps
            // its X but now has the middle atom's Y, because the two selected atoms traded places
            // about their shared centre.
            Assert.Equal(b[0], flipped[0]);
            Assert.Equal(b[2].X, flipped[2].X, 3);
            Assert.Equal(b[1].Y, flipped[2].Y, 3);
            editor.Undo();

            // Before, pasted at 300,300, makes a second fragment next to the current one, and then
            // an arrow 300 units long is pasted.
            editor.PasteContainer(before, new PointF(300, 300));
            ObjectDataContainer arrow = new ObjectDataContainer();
            arrow.Add(new bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements.ArrowData { EndPosition = new PointF(400, 400), HeadPosition = new PointF(700, 400) });
            editor.PasteContainer(arrow, new PointF(400, 400));
            var pasted = Model(editor).Arrows.Single();
            // The pasted arrow's own length is kept so the undo of Align can be checked against
            // it.
            float length = pasted.HeadPosition.X - pasted.EndPosition.X;
            editor.Align();
            ObjectDataContainer aligned = Model(editor);
            // Align puts the sketch's left edge at X 50. It also puts the first atoms of the two
            // fragments, indexes 0 and 3, on one Y, with the second fragment to the right of the
            // first.
            Assert.Equal(50, aligned.TopLeftPosition.X, 3);
            Assert.Equal(aligned.Atoms[0].Position.Y, aligned.Atoms[3].Position.Y, 3);
            Assert.True(aligned.Atoms[3].Position.X > aligned.Atoms[2].Position.X);
            // the arrow gets the configured length, and undo gives it back its own
            pasted = aligned.Arrows.Single();
            Assert.Equal(editor.SketchConfiguration.ReactionConfiguration.ArrowLength, pasted.HeadPosition.X - pasted.EndPosition.X, 3);
            editor.Undo();
            pasted = Model(editor).Arrows.Single();
            Assert.Equal(length, pasted.HeadPosition.X - pasted.EndPosition.X, 3);
        }
    }
}
