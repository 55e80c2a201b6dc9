using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using bradeto.app.chem.editor;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Grids;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool;
using Xunit;
using static drataTix.Tests.MainFormTests;
using Editor = bradeto.Lib.Controls.ChemEdit.ChemEdit;

namespace drataTix.Tests
{
    // 013's jobs from the main window's menus, buttons and dialogs: zoom, flip, the periodic
    // table, settings and templates.
    public class AppJobsTests
    {
        private static Editor Opened(MainForm form)
        {
            Editor editor = Field<Editor>(form, "chemEdit");
            editor.ImportString(SketchTests.Chain(2), ImportableFormats.MolFile, false);
            return editor;
        }

        [Fact]
        public void ZoomTo200PercentDoublesTheScaleAndFlipMirrorsTheStructure()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Opened(form);
                editor.ScalePercent = 100;
                ToolStripComboBox zoom = Field<ToolStripComboBox>(form, "toolStripComboScale");
                zoom.SelectedItem = "200%";
                typeof(MainForm).GetMethod("toolStripComboScale_DropDownClosed", BindingFlags).Invoke(form, new object[] { zoom, EventArgs.Empty });
                Application.DoEvents();
                Assert.Equal(200f, editor.ScalePercent, 3);
                Assert.Equal(2f, editor.ScaleFactor, 3);
                // a scale the editor refuses leaves the box showing the scale it keeps
                zoom.Text = "1200";
                typeof(MainForm).GetMethod("toolStripComboScale_KeyUp", BindingFlags).Invoke(form, new object[] { zoom, new KeyEventArgs(Keys.Return) });
                Assert.Equal(200f, editor.ScalePercent, 3);
                Assert.Equal("200%", zoom.Text);

                ObjectDataContainer before = editor.GetMainDataObjectContainerCopy();
                Field<ToolStripMenuItem>(form, "menuFlipHorizontal").PerformClick();
                ObjectDataContainer after = editor.GetMainDataObjectContainerCopy();
                float sum = before.Atoms[0].Position.X + before.Atoms[2].Position.X;
                Assert.Equal(sum - before.Atoms[1].Position.X, after.Atoms[1].Position.X, 2);
                Assert.Equal(before.Atoms[2].Position.X, after.Atoms[0].Position.X, 2);
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        private const System.Reflection.BindingFlags BindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        [Fact]
        public void ElementChosenInThePeriodicTableBecomesTheAtomToolsElement()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                ToolStripButton pse = Field<ToolStripButton>(form, "toolBtnAtomPSE");
                Answered(form, table => Clicked(table.Controls.OfType<Control>().SelectMany(Descendants).OfType<CheckBox>().First(b => b.Text == "N")), pse.PerformClick);
                Assert.Equal(Tools.AtomTool, editor.ActiveTool);
                Assert.Equal(7, ((PSEAtomData)((bradeto.Lib.Controls.ChemEdit.Tools.AtomTool.AtomToolData)editor.ActiveToolData).StandardAtomData).Atom.PSEIndex);
                // the menu item shows the table as the button does
                Answered(form, table => Clicked(table.Controls.OfType<Control>().SelectMany(Descendants).OfType<CheckBox>().First(b => b.Text == "O")), Field<ToolStripMenuItem>(form, "menuAtomPSE").PerformClick);
                Assert.Equal(8, ((PSEAtomData)((bradeto.Lib.Controls.ChemEdit.Tools.AtomTool.AtomToolData)editor.ActiveToolData).StandardAtomData).Atom.PSEIndex);
                form.Close();
            });
        }

        private static void Clicked(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags).Invoke(control, new object[] { EventArgs.Empty });
        }

        internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            return new[] { control }.Concat(control.Controls.OfType<Control>().SelectMany(Descendants));
        }

        [Fact]
        public void SettingsLeftUnchangedKeepPrintLandscapeQueryFeaturesAndLocation()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                AppSettings.Instance.PrintLandscape = true;
                AppSettings.Instance.QueryFeatures = false;
                AppSettings.Instance.Location = new Point(12, 34);

                Answered(form, DialogResult.OK, Field<ToolStripMenuItem>(form, "menuSettings").PerformClick);

                Assert.True(AppSettings.Instance.PrintLandscape);
                Assert.False(AppSettings.Instance.QueryFeatures);
                Assert.Equal(new Point(12, 34), AppSettings.Instance.Location);
                AppSettings.Instance.PrintLandscape = false;
                AppSettings.Instance.QueryFeatures = true;
                form.Close();
            });
        }

        [Fact]
        public void SettingsWithAnotherHydrogenDisplayChangeWhatTheEditorShows()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Opened(form);
                editor.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode = HydrogenDisplayModes.ShowNone;
                editor.Recalculate();
                int before = SketchTests.DarkPixels(Shown(editor));

                Answered(form, dialog =>
                {
                    ((SettingsDlg)dialog).Settings.SketchConfig.AtomConfiguration.HydrogenDisplayMode = HydrogenDisplayModes.ShowAll;
                    dialog.DialogResult = DialogResult.OK;
                }, Field<ToolStripMenuItem>(form, "menuSettings").PerformClick);

                Assert.Equal(HydrogenDisplayModes.ShowAll, editor.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode);
                int after = SketchTests.DarkPixels(Shown(editor));
                Assert.NotEqual(before, after);
                form.Close();
            });
        }

        // the picture of the editor's sketch, drawn as the editor draws it
        private static Bitmap Shown(Editor editor)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            editor.Save(file, ExportableFormats.Png, false, false);
            Bitmap picture = new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
            File.Delete(file);
            return picture;
        }


        [Fact]
        public void TemplatesAreListedByNameAndAClearedSelectionClearsTheTemplateTool()
        {
            OnOwnThread(() =>
            {
                MainForm.InitSettingsAndLanguage(false);
                string[] folders = new[] { "A", "B" }.Select(n => Path.Combine(AppSettings.Instance.PrivateTemplates, "Test" + n + Guid.NewGuid().ToString("N"))).ToArray();
                foreach (int carbons in new[] { 4, 2, 3, 1 })   // written out of the names' order
                {
                    string folder = folders[carbons == 1 ? 1 : 0];
                    Directory.CreateDirectory(folder);
                    Sketch template = SketchTests.Open(SketchTests.Chain(carbons));
                    template.SetFirstText("C" + carbons);
                    template.Save(Path.Combine(folder, "0" + carbons + "-C" + carbons + ".ecsk"), ExportableFormats.jalviMexSketch);
                }
                try
                {
                    MainForm form = Started();
                    Editor editor = Field<Editor>(form, "chemEdit");
                    TemplateGrid grid = Field<TemplateGrid>(form, "templateGrid");
                    ToolStrip first = TemplateToolStrip.GetTemplateToolStrip(folders[0]);
                    Assert.Equal(new[] { "02-C2.ecsk", "03-C3.ecsk", "04-C4.ecsk" }, first.Items.Cast<TemplateToolStripButton>().Select(b => Path.GetFileName(b.Filename)));
                    first.Items[1].PerformClick();
                    Assert.Equal(Path.Combine(folders[0], "03-C3.ecsk"), grid.GetFileName(grid.SelectedCellIndex));
                    Assert.Equal("C3H8O", Sketch.GetFormula(((TemplateToolData)editor.ActiveToolData).Template));

                    // the other folder's toolbar: the grid's selection clears, then its template is picked
                    TemplateToolStrip.GetTemplateToolStrip(folders[1]).Items[0].PerformClick();
                    Assert.Equal("CH4O", Sketch.GetFormula(((TemplateToolData)editor.ActiveToolData).Template));

                    // deleting the selected template: one question (no error after it), the tool keeps no template
                    HashSet<Form> dialogs = new HashSet<Form>();
                    Timer answer = new Timer { Interval = 100 };
                    answer.Tick += delegate
                    {
                        foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                            if (open != form && open.Visible && open.Modal && dialogs.Add(open))
                                open.DialogResult = DialogResult.Yes;
                    };
                    answer.Start();
                    Field<ToolStripMenuItem>(form, "deleteTemplateToolStripMenuItem").PerformClick();
                    answer.Stop();
                    Assert.Single(dialogs);
                    Assert.False(File.Exists(Path.Combine(folders[1], "01-C1.ecsk")));
                    Assert.Null(((TemplateToolData)editor.ActiveToolData).Template);
                    form.Close();
                }
                finally
                {
                    foreach (string folder in folders)
                        Directory.Delete(folder, true);
                }
            });
        }

        [Fact]
        public void TemplateAddedToAFolderIsListedInTheGridAndPlacedOnTheCanvas()
        {
            OnOwnThread(() =>
            {
                MainForm.InitSettingsAndLanguage(false);
                string folder = Path.Combine(AppSettings.Instance.PrivateTemplates, "Test" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                try
                {
                    MainForm form = Started();
                    Editor editor = Field<Editor>(form, "chemEdit");
                    // Options > Templates: the mouse passes over the empty preview, then a structure is added under a name
                    Answered(form, dialog =>
                    {
                        TemplateEditor preview = Descendants(dialog).OfType<TemplateEditor>().Single();
                        ChemEditTests.Mouse(preview, "OnMouseMove", MouseButtons.None, new Point(50, 50));
                        preview.OpenString(SketchTests.Chain(3), ImportableFormats.MolFile);
                        Descendants(dialog).OfType<ComboBox>().Single().Text = Path.GetFileName(folder);
                        Descendants(dialog).OfType<TextBox>().Single().Text = "Propanol";
                        Descendants(dialog).OfType<Button>().Single(b => b.Text == "Add").PerformClick();
                    }, Field<ToolStripMenuItem>(form, "menuTemplates").PerformClick);
                    Field<ToolStripButton>(form, "toolBtnTemplateTool").PerformClick();
                    ToolStripComboBox folders = Field<ToolStripComboBox>(form, "toolComboTemplateDir");
                    folders.SelectedItem = folders.Items.Cast<object>().First(item => item.ToString() == Path.GetFileName(folder));
                    TemplateGrid grid = Field<TemplateGrid>(form, "templateGrid");
                    Assert.Equal(folder, Path.GetDirectoryName(grid.GetFileName(0)));

                    grid.SelectedCellIndex = 0;
                    ChemEditTests.Mouse(editor, "OnMouseMove", MouseButtons.None, new Point(150, 150));
                    ChemEditTests.Mouse(editor, "OnMouseDown", MouseButtons.Left, new Point(150, 150));
                    ChemEditTests.Mouse(editor, "OnMouseUp", MouseButtons.Left, new Point(150, 150));
                    Assert.Equal("C3H8O", Sketch.GetFormula(editor.GetMainDataObjectContainerCopy()));
                    editor.ResetModifiedFlag();
                    form.Close();
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            });
        }
    }
}
