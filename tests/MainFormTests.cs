/*
 * These tests drive MainForm inside the test process as the program would. Each test runs on its
 * own STA thread through OnOwnThread, makes the window with Started, and reaches private controls
 * and fields by reflection through Field. Modal dialogs are answered by a WinForms Timer that
 * ticks on the same thread while the dialog's message loop runs: Answered handles the first
 * dialog, and AnsweredEach handles each new one in turn. BoxText and Started read Mono-only
 * private fields and do nothing, or give null, where those fields are absent. Temp gives each file
 * its own folder, and Formula lets tests compare sketches as one string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using bradeto.app.chem.editor;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using Xunit;
using Editor = bradeto.Lib.Controls.ChemEdit.ChemEdit;

namespace drataTix.Tests
{
    // 013's main window, made as Program makes it: opening, saving, new, errors, and the
    // menu items and buttons joined to their actions.
    public class MainFormTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // MainForm names its thread, as the program's one thread: each test runs on a thread of its own.
        internal static void OnOwnThread(System.Action body)
        {
            // An exception left on the worker thread would end the process rather than fail the
            // test, so it is caught and rethrown after Join, with the original as inner exception.
            Exception failure = null;
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try { body(); }
                catch (Exception e) { failure = e; }
            });
            // WinForms windows, the clipboard and OLE need a single-threaded apartment, and the
            // apartment must be set before Start.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        internal static MainForm Started()
        {
            // the program makes one main window: Mono keeps the message filters of the earlier tests' windows
            ((System.Collections.IList)typeof(Application).GetField("message_filters", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null))?.Clear();
            MainForm.InitSettingsAndLanguage(false);
            MainForm form = new MainForm();
            form.Show();
            // DoEvents lets the new window handle its pending messages before the test touches it.
            Application.DoEvents();
            return form;
        }

        internal static T Field<T>(MainForm form, string name)
        {
            // The name must match a private instance field of MainForm exactly; otherwise GetField
            // returns null and GetValue throws.
            return (T)typeof(MainForm).GetField(name, Private).GetValue(form);
        }

        // Runs an action that shows a modal dialog, answers the dialog and gives its caption.
        internal static string Answered(MainForm form, DialogResult answer, System.Action action)
        {
            return Answered(form, dialog => dialog.DialogResult = answer, action);
        }

        // Runs an action that shows a modal dialog, lets the user's part act on it and gives its caption.
        internal static string Answered(MainForm form, Action<Form> user, System.Action action)
        {
            string caption = null;
            // A Forms Timer ticks through the thread's message loop, which keeps running inside
            // the modal dialog that blocks action(); every 100 ms it looks for a visible modal
            // form other than the main window.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form && open.Visible && open.Modal)
                    {
                        // The timer stops before user runs, so the dialog is handled only once
                        // even if closing takes longer than one tick.
                        timer.Stop();
                        caption = open.Text;
                        user(open);
                        return;
                    }
                }
            };
            timer.Start();
            // action returns once the dialog closes; if no dialog appeared, caption stays null,
            // which the tests check with NotNull.
            action();
            timer.Stop();
            return caption;
        }

        // Runs an action, lets the user's part act on each modal dialog it shows, one after another.
        private static void AnsweredEach(MainForm form, Action<Form> user, System.Action action)
        {
            // last remembers the dialog already handled so a later tick does not act on it again
            // while it closes. The timer keeps running, so a second dialog shown after the first,
            // such as an error box after a save dialog, is answered too.
            Form last = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form && open != last && open.Visible && open.Modal)
                    {
                        last = open;
                        user(open);
                        return;
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
        }

        // the text of a message box (Mono's message box form keeps it in a field)
        private static string BoxText(Form box)
        {
            // Gives null where the field is absent, so callers fall back to the dialog's Text.
            return (string)box.GetType().GetField("msgbox_text", Private)?.GetValue(box);
        }

        private static string Temp(string name, string text = null)
        {
            // A folder of its own lets tests use fixed names such as ethanol.mol or x; with no
            // text, only the path is made, which gives a missing file.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name);
            if (text != null)
                File.WriteAllText(file, text);
            return file;
        }

        internal static string Formula(Editor editor)
        {
            // The formula string stands for the whole sketch in comparisons, for example C2H6O for
            // Chain(2).
            return Sketch.GetFormula(editor.GetMainDataObjectContainerCopy());
        }

        [Fact]
        public void OpenedMolfileIsSavedAsMolfileAndSketchThatReadBack()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                form.OpenFileInternal(Temp("ethanol.mol", SketchTests.Chain(2)));
                Assert.Equal("C2H6O", Formula(editor));
                // A freshly opened file must not count as modified.
                Assert.False(editor.Modified);

                foreach (string name in new[] { "copy.mol", "copy.ecsk" })
                {
                    string file = Temp(name);
                    // SaveInternal is private and is picked by its single string parameter; the
                    // test passes only a path, so the saved type must follow the extension, which
                    // the reopen with the matching format checks.
                    typeof(MainForm).GetMethod("SaveInternal", Private, null, new[] { typeof(string) }, null).Invoke(form, new object[] { file });
                    Sketch sketch = new Sketch(new SketchConfiguration());
                    sketch.Open(file, name.EndsWith(".mol") ? ImportableFormats.MolFile : ImportableFormats.jalviMexSketch);
                    Assert.Equal("C2H6O", sketch.Formula);
                }
                form.Close();
            });
        }

        [Fact]
        public void SaveAsWritesTheChosenTypeAndRefusesARxnfileWithoutArrowWithItsReason()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                form.OpenFileInternal(Temp("ethanol.mol", SketchTests.Chain(2)));
                // Temp("x") is used only for a new folder; the bare name x is typed into the
                // dialog, and the file appears as x.mol, while x.rxn must not exist.
                string x = Path.Combine(Path.GetDirectoryName(Temp("x")), "x");
                List<string> shown = new List<string>();
                foreach (string type in new[] { "MDL molfile", "MDL rxnfile" })
                {
                    // One Save As per type: the dialog holding a combo with that type gets the
                    // type and the file name, and any other modal box, here the refusal for the
                    // rxnfile, is just closed with OK.
                    AnsweredEach(form, dialog =>
                    {
                        shown.Add(BoxText(dialog) ?? dialog.Text);
                        List<ComboBox> boxes = AppJobsTests.Descendants(dialog).OfType<ComboBox>().ToList();
                        ComboBox types = boxes.Find(c => c.Items.Contains(type));
                        if (types == null)
                        {
                            dialog.DialogResult = DialogResult.OK;
                            return;
                        }
                        types.SelectedItem = type;
                        // The editable combo (DropDown style) is the file name box.
                        boxes.Find(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = x;
                        ((Button)dialog.AcceptButton).PerformClick();
                    }, Field<ToolStripMenuItem>(form, "menuSaveAs").PerformClick);
                }
                // Two save dialogs, then one message box whose text BoxText read, for the rxnfile
                // without an arrow.
                Assert.Equal(new[] { "Save Sketch As", "Save Sketch As", "The sketch cannot be saved as a rxnfile: a reaction needs exactly one arrow." }, shown);
                Assert.True(File.Exists(x + ".mol"));
                Assert.False(File.Exists(x + ".rxn"));
                form.Close();
            });
        }

        [Fact]
        public void ItemsNamedApartAreJoinedToTheActionsOfTheirTwins()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                // each item belongs to the action of its twin and reads the action's text
                Actions actions = Field<Actions>(form, "actions");
                // In each pair, the second name is an item already joined to an action, and the
                // first must belong to that same action.
                foreach (string[] twins in new[] { new[] { "hotspotToolStripMenuItem", "toolBtnHotspot" }, new[] { "contextMenuAddTemplate", "menuTemplates" },
                    new[] { "toolStripMnuHydrogensOff", "menuViewHydrogensOff" }, new[] { "toolStripMnuHydrogensAll", "menuViewHydrogensAll" }, new[] { "toolBtnExtBondInChain", "menuBondPropTopChain" } })
                {
                    ToolStripItem item = Field<ToolStripItem>(form, twins[0]);
                    bradeto.app.chem.editor.Action action = null;
                    // Finds the action whose items hold the twin; if several match, the last one
                    // wins.
                    foreach (bradeto.app.chem.editor.Action each in actions)
                        if (Items(each).Contains(Field<ToolStripItem>(form, twins[1])))
                            action = each;
                    Assert.Contains(item, Items(action));
                    Assert.False(string.IsNullOrEmpty(action.Text));
                    // A non-empty, equal text shows the item takes its text from the action.
                    Assert.Equal(action.Text, item.Text);
                }

                Field<ToolStripItem>(form, "hotspotToolStripMenuItem").PerformClick();
                Assert.Equal(bradeto.Lib.Controls.ChemEdit.Tools.Tools.HotSpotTool, editor.ActiveTool);
                Field<ToolStripItem>(form, "toolStripMnuHydrogensAll").PerformClick();
                Assert.Equal(HydrogenDisplayModes.ShowAll, editor.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode);
                form.Close();
            });
        }

        private static List<ToolStripItem> Items(bradeto.app.chem.editor.Action action)
        {
            return (List<ToolStripItem>)typeof(bradeto.app.chem.editor.Action).GetField("items", Private).GetValue(action);
        }

        [Fact]
        public void ToolbarsLieInRowsBelowTheMenuAndStayWhenOneIsHidden()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                ToolStripContainer container = Field<ToolStripContainer>(form, "toolStripContainer");
                System.Action allShown = () =>
                {
                    Application.DoEvents();
                    // Checked after DoEvents so layout has run: the toolbar container starts below
                    // the menu strip, and the top panel ends above the content panel.
                    Assert.True(container.Top >= Field<MenuStrip>(form, "menuStrip").Bottom);
                    ToolStripPanel panel = container.TopToolStripPanel;
                    Assert.True(panel.Bottom <= container.ContentPanel.Top);
                    foreach (Control toolbar in panel.Controls)
                        foreach (Control other in panel.Controls)
                            if (toolbar.Visible && other.Visible && toolbar != other)
                                Assert.False(toolbar.Bounds.IntersectsWith(other.Bounds), toolbar.Name + " lies on " + other.Name);
                    foreach (Control toolbar in panel.Controls)
                        Assert.True(!toolbar.Visible || panel.ClientRectangle.Contains(new System.Drawing.Point(toolbar.Left, toolbar.Bottom - 1)), toolbar.Name);
                };
                allShown();
                // The same checks run at the start size, at 1300 by 900, and with the standard
                // toolbar hidden.
                form.ClientSize = new System.Drawing.Size(1300, 900);
                allShown();
                Field<ToolStrip>(form, "toolStripStandard").Visible = false;
                allShown();

                // the buttons that had no image or a transparent one show the framed placeholder
                foreach (string button in new[] { "toolBtnUndo", "toolBtnFilterAtoms", "toolbtnFilterText" })
                    Assert.NotEqual(0, new System.Drawing.Bitmap(Field<ToolStripItem>(form, button).Image).GetPixel(8, 8).A);
                form.Close();
            });
        }

        [Fact]
        public void ShortcutKeysSelectCutUndoRedoAndNew()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, true);
                Func<Keys, bool> press = keys =>
                {
                    // 0x100 is WM_KEYDOWN; ProcessCmdKey is called directly with Control plus the
                    // key and returns true when the form handled it.
                    object[] args = { Message.Create(form.Handle, 0x100, IntPtr.Zero, IntPtr.Zero), Keys.Control | keys };
                    return (bool)typeof(Form).GetMethod("ProcessCmdKey", Private).Invoke(form, args);
                };
                // With &&, Ctrl+X is pressed only if Ctrl+A was handled.
                Assert.True(press(Keys.A) && press(Keys.X));
                Assert.True(editor.IsEmpty);
                Assert.True(press(Keys.Z));
                Assert.Equal("C2H6O", Formula(editor));
                Assert.True(press(Keys.Y));
                Assert.True(editor.IsEmpty);
                // Ctrl+N on the modified sketch must show a dialog; Cancel keeps the sketch, and
                // the flag is then cleared so Close does not ask again.
                Assert.NotNull(Answered(form, DialogResult.Cancel, () => press(Keys.N)));
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        [Fact]
        public void NewAsksAboutUnsavedChangesThenClears()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                editor.ImportString(SketchTests.Chain(3), ImportableFormats.MolFile, true);
                Assert.True(editor.Modified);
                ToolStripMenuItem menuNew = Field<ToolStripMenuItem>(form, "menuNew");

                // Cancel keeps the propane chain, and No discards it and clears the sketch.
                Assert.NotNull(Answered(form, DialogResult.Cancel, menuNew.PerformClick));
                Assert.Equal("C3H8O", Formula(editor));
                Assert.NotNull(Answered(form, DialogResult.No, menuNew.PerformClick));
                Assert.True(editor.IsEmpty);
                form.Close();
            });
        }

        [Fact]
        public void MissingOrMalformedFileShowsAnErrorAndKeepsTheSketch()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                form.OpenFileInternal(Temp("ethanol.mol", SketchTests.Chain(2)));

                // Both a missing file and a malformed one must show a box captioned with the
                // application name.
                string missing = Answered(form, DialogResult.OK, () => form.OpenFileInternal(Temp("missing.mol")));
                string malformed = Answered(form, DialogResult.OK, () => form.OpenFileInternal(Temp("bad.mol", "\n\n\n  x  y  0  0\nnot a molfile\n")));
                Assert.Equal(GlobalStrings.ApplicationName, missing);
                Assert.Equal(GlobalStrings.ApplicationName, malformed);
                // a sketch file without a structure: the box gives the cause, not the wrapping ImportException
                string reason = null;
                AnsweredEach(form, box => { reason = BoxText(box); box.DialogResult = DialogResult.OK; }, () => form.OpenFileInternal(Temp("empty.ecsk", "no structure")));
                // The expected ending is the message XmlDocument gives for the same text, so the
                // check does not depend on the runtime's wording or language.
                Assert.EndsWith(Record.Exception(() => new System.Xml.XmlDocument().LoadXml("no structure")).Message, reason);
                // After all three failures the previously opened ethanol is still there.
                Assert.Equal("C2H6O", Formula(editor));
                form.Close();
            });
        }

        [Fact]
        public void MenuItemsAndButtonsAreJoinedToTheirActions()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");

                Field<ToolStripButton>(form, "toolBtnAtomTool").PerformClick();
                Assert.Equal(bradeto.Lib.Controls.ChemEdit.Tools.Tools.AtomTool, editor.ActiveTool);
                // A bond menu item switches to the bond tool and checks the matching toolbar
                // button too.
                Field<ToolStripMenuItem>(form, "menuBondDouble").PerformClick();
                Assert.Equal(bradeto.Lib.Controls.ChemEdit.Tools.Tools.BondTool, editor.ActiveTool);
                Assert.True(Field<ToolStripButton>(form, "toolBtnBondDouble").Checked);

                editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, true);
                // The Undo button removes the imported chain, leaving the editor empty.
                Field<ToolStripButton>(form, "toolBtnUndo").PerformClick();
                Assert.True(editor.IsEmpty);
                // the items of New, Open, Save and Undo belong to the actions that hold their handlers
                Actions actions = Field<Actions>(form, "actions");
                foreach (string name in new[] { "New", "Open", "Save", "Undo" })
                {
                    // The action is fetched by name, and its private items list is read by
                    // reflection, as Items does above.
                    var items = (List<ToolStripItem>)typeof(bradeto.app.chem.editor.Action).GetField("items", Private).GetValue(actions.GetAction(name));
                    Assert.Contains(Field<ToolStripItem>(form, "menu" + name), items);
                    Assert.Contains(Field<ToolStripItem>(form, "toolBtn" + name), items);
                }
                form.Close();
            });
        }
    }
}
