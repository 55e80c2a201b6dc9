/*
 * These tests call MainForm's host methods directly and reach its private controls through
 * MainFormTests' helpers, imported with using static, each test on its own STA thread. The first
 * test plays the host: it sets host names, opens a molfile, changes the sketch, uses the close
 * item, and rebuilds a Sketch from the data handed to OnUpdateContainer. The second drives the
 * canvas menu: ContextMenuItem simulates a right click by invoking the editor's protected mouse
 * handlers, then finds the menu now shown and returns the item whose text matches a main menu
 * item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using bradeto.app.chem.editor;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using Xunit;
using static drataTix.Tests.MainFormTests;
using Editor = bradeto.Lib.Controls.ChemEdit.ChemEdit;

namespace drataTix.Tests
{
    // 013's main window as an OLE host and a user reach it: the embedding API and
    // the canvas context menu.
    public class EmbeddingTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void HostOpensAFileAndUpdateAndExitHandsTheEditBack()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                List<string> updates = new List<string>();
                // Every update is recorded, so the later Single shows that closing hands the data
                // back exactly once.
                form.OnUpdateContainer += (sender, data) => updates.Add(data);
                form.SetHostNames("Host", "Drawing 1");
                Assert.Contains("Drawing 1 in Host", form.Text);
                // The file is deleted right after opening, so the following checks read only what
                // the form itself holds.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mol");
                File.WriteAllText(file, SketchTests.Chain(2));
                form.OpenFile(file);
                File.Delete(file);
                Assert.Equal("C2H6O", Formula(editor));
                // GetCopyData and GetMolOrRxnFileData turn the sketch into molfile text, which
                // SketchTests.Open reads back for its formula.
                Assert.Equal("C2H6O", SketchTests.Open(form.GetMolOrRxnFileData(form.GetCopyData())).Formula);

                // After the edit to Chain(3), the handed-back formula C3H8O shows the host
                // receives the edited sketch, not the opened file.
                editor.ImportString(SketchTests.Chain(3), ImportableFormats.MolFile, true);
                ToolStripMenuItem close = Field<ToolStripMenuItem>(form, "menuClose");
                Assert.Equal("Update Host and Exit", close.Text);
                close.PerformClick();
                Assert.False(form.Visible);
                Assert.Single(updates);
                Sketch handedBack = new Sketch(new SketchConfiguration());
                handedBack.SetInternalData(updates[0]);
                Assert.Equal("C3H8O", handedBack.Formula);
            });
        }

        // the context menu shown at a right click on the canvas (Mono lists its tool strips in ToolStripManager)
        private static ToolStripItem ContextMenuItem(Editor editor, ToolStripMenuItem like)
        {
            // Right button, one click, at (5, 5); down and then up are invoked as a real click
            // would send them.
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0);
            typeof(Editor).GetMethod("OnMouseDown", Private).Invoke(editor, new object[] { click });
            typeof(Editor).GetMethod("OnMouseUp", Private).Invoke(editor, new object[] { click });
            // DoEvents lets the menu actually show before it is looked for.
            Application.DoEvents();
            // The list holds weak references, so dead targets are skipped by the type test; only a
            // visible ContextMenuStrip is searched, and null comes back when none has a matching
            // item.
            foreach (WeakReference strip in (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
                if (strip.Target is ContextMenuStrip menu && menu.Visible)
                    foreach (ToolStripItem item in menu.Items)
                        if (item.Text == like.Text)
                            return item;
            return null;
        }

        [Fact]
        public void RightClickOnTheCanvasPastesAndUndoesFromItsMenu()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
                Field<ToolStripMenuItem>(form, "menuSelectAll").PerformClick();
                Field<ToolStripMenuItem>(form, "menuCopy").PerformClick();
                // the clipboard is looked at once a second
                DateTime until = DateTime.Now.AddSeconds(5);
                // Polls for up to five seconds, pumping messages so the clipboard check can enable
                // Paste.
                while (!Field<ToolStripMenuItem>(form, "menuPaste").Enabled && DateTime.Now < until)
                    Application.DoEvents();

                ToolStripItem paste = ContextMenuItem(editor, Field<ToolStripMenuItem>(form, "menuPaste"));
                Assert.NotNull(paste);
                Assert.True(paste.Enabled);
                paste.PerformClick();
                // Hiding the menu lets the next right click open it afresh for Undo.
                paste.Owner.Hide();
                // "2C2H6O" means two ethanol fragments: the original and the pasted copy.
                Assert.Equal("2C2H6O", Formula(editor));
                ContextMenuItem(editor, Field<ToolStripMenuItem>(form, "menuUndo")).PerformClick();
                Assert.Equal("C2H6O", Formula(editor));
                // Clearing the flag keeps Close from asking about unsaved changes.
                editor.ResetModifiedFlag();
                form.Close();
            });
        }
    }
}
