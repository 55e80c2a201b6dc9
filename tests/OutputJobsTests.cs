/*
 * Drives the main window's output jobs through its private members. Each test runs on its own
 * thread through MainFormTests helpers, starts a window, loads a short chain from
 * SketchTests.Chain, and calls handlers by reflection or clicks menu items. It then checks the
 * formula, the atoms or the drawn pixels. Each test clears the editor's modified flag before
 * Close, so that closing does not stop to ask about unsaved changes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using bradeto.app.chem.editor;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using Xunit;
using static drataTix.Tests.MainFormTests;
using Editor = bradeto.Lib.Controls.ChemEdit.ChemEdit;
using FormulaText = bradeto.app.chem.editor.Formula.Formula;

namespace drataTix.Tests
{
    // 013's output jobs from the main window: the formula panel, printing, the
    // clipboard, the OLE embedding data and dropped files.
    public class OutputJobsTests
    {
        /// <summary>
        /// Private instance members, for the handlers called by reflection and for the panel's
        /// configuration field.
        /// </summary>
        private const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        private static void Call(MainForm form, string handler, params object[] arguments)
        {
            typeof(MainForm).GetMethod(handler, Private).Invoke(form, arguments);
        }

        // the width the panel gives a formula, laid out as the panel lays it out
        private static float Width(FormulaPanel panel, FormulaText formula)
        {
            // Lays the formula out with the panel's own graphics and its private mass
            // configuration, so the width is comparable with the one the panel shows.
            using (Graphics g = panel.CreateGraphics())
                formula.Precalc(g, (bradeto.app.chem.editor.Formula.FormulaMassConfiguration)typeof(FormulaPanel).GetField("conf", Private).GetValue(panel));
            return formula.BoundingRectangleF.Width;
        }

        /// <summary>
        /// Routes posted callbacks to the given control's BeginInvoke, so they run on that window's
        /// thread.
        /// </summary>
        private class FormContext : System.Threading.SynchronizationContext
        {
            private readonly Control control;
            public FormContext(Control control) { this.control = control; }
            public override void Post(System.Threading.SendOrPostCallback d, object state) { control.BeginInvoke(d, state); }
        }

        [Fact]
        public void FormulaPanelShowsTheFormulaAndFollowsAnEdit()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                // Mono posts WinForms completions to the thread of the first window ever made (an earlier test's): post to this one
                System.Threading.SynchronizationContext.SetSynchronizationContext(new FormContext(form));
                Editor editor = Field<Editor>(form, "chemEdit");
                FormulaPanel panel = Field<FormulaPanel>(form, "formulaPanel");
                if (!panel.Visible)
                    Call(form, "action_FormulaPanel", form, EventArgs.Empty);
                Assert.True(panel.Visible);
                foreach (int carbons in new[] { 2, 5 })
                {
                    editor.ImportString(SketchTests.Chain(carbons), ImportableFormats.MolFile, true);
                    DateTime end = DateTime.Now.AddSeconds(10);
                    // The formula is computed by a background worker. Messages are pumped until a
                    // formula exists and the worker is idle, for at most 10 seconds.
                    while ((panel.Formula == null || Field<System.ComponentModel.BackgroundWorker>(form, "formulaBackgroundWorker").IsBusy) && DateTime.Now < end)
                        Application.DoEvents();
                    Assert.NotNull(panel.Formula);
                    // The panel's width must match a fresh layout of the editor's current formula,
                    // to two decimal places.
                    Assert.Equal(Width(panel, new FormulaText(Formula(editor))), panel.Formula.BoundingRectangleF.Width, 2);
                }
                Assert.Equal("C5H12O", Formula(editor));
                // After the edit, the width must differ from the two-carbon formula's, showing
                // that the panel followed the second import.
                Assert.NotEqual(Width(panel, new FormulaText("C2H6O")), panel.Formula.BoundingRectangleF.Width, 2);
                Call(form, "action_FormulaPanel", form, EventArgs.Empty);
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        [Fact]
        public void PrintPageDrawsTheStructure()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
                // A white bitmap of 850 by 1100 pixels stands in as the printed page.
                using (Bitmap page = new Bitmap(850, 1100))
                {
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        Rectangle bounds = new Rectangle(0, 0, 850, 1100);
                        // The same rectangle is passed as both the margin bounds and the page
                        // bounds.
                        Call(form, "printDocument_PrintPage", form, new PrintPageEventArgs(g, bounds, bounds, new PageSettings()));
                    }
                    // More than 20 dark pixels show that the handler drew the structure.
                    Assert.True(SketchTests.DarkPixels(page) > 20);
                }
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        [Fact]
        public void CopyThenPasteAddsTheStructureAgain()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
                // Atom count before copying, for the doubling check after the paste.
                int atoms = editor.GetMainDataObjectContainerCopy().Atoms.Count;
                Field<ToolStripMenuItem>(form, "menuSelectAll").PerformClick();
                Field<ToolStripMenuItem>(form, "menuCopy").PerformClick();
                // the clipboard is looked at once a second (Windows tells the clipboard viewer instead)
                DateTime until = DateTime.Now.AddSeconds(5);
                // Messages are pumped until Paste is enabled, for at most 5 seconds.
                while (!Field<ToolStripMenuItem>(form, "menuPaste").Enabled && DateTime.Now < until)
                    Application.DoEvents();
                Field<ToolStripMenuItem>(form, "menuPaste").PerformClick();
                Application.DoEvents();
                Assert.Equal(2 * atoms, editor.GetMainDataObjectContainerCopy().Atoms.Count);
                // Two identical fragments are counted as "2C2H6O".
                Assert.Equal("2C2H6O", Formula(editor));
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        [Fact]
        public void InternalDataSetOnTheFormGivesTheMolfileBack()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                string data = SketchTests.Open(SketchTests.Chain(2)).GetInternalData();
                // The internal data comes from a sketch opened outside the window; the true result
                // reports that it was taken.
                Assert.True(form.SetInternalData(data));
                Assert.Equal("C2H6O", Formula(editor));
                // Round trip: the form's internal data converted back to a molfile must end with
                // the "M  END" line and reopen to the same formula.
                string molfile = form.GetMolOrRxnFileData(form.GetInternalData());
                Assert.Contains("M  END", molfile);
                Assert.Equal("C2H6O", SketchTests.Open(molfile).Formula);
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        [Fact]
        public void DroppedMolfileOpens()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                // A unique temporary file name, with the extension that marks it as a molfile.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mol");
                File.WriteAllText(file, SketchTests.Chain(3));
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
                // No keys are held at (100,100). Copy is allowed, and the effect starts as None,
                // so the enter handler must set it.
                DragEventArgs drag = new DragEventArgs(data, 0, 100, 100, DragDropEffects.Copy, DragDropEffects.None);
                // OnDragEnter is protected on Control. Invoking it by reflection on the editor
                // runs the editor's override.
                typeof(Control).GetMethod("OnDragEnter", Private).Invoke(editor, new object[] { drag });
                Assert.Equal(DragDropEffects.Copy, drag.Effect);
                typeof(Control).GetMethod("OnDragDrop", Private).Invoke(editor, new object[] { drag });
                Assert.Equal("C3H8O", Formula(editor));
                // The file is deleted only after the drop has read it.
                File.Delete(file);
                editor.ResetModifiedFlag();
                form.Close();
            });
        }
    }
}
