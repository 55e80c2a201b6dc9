/*
 * Checks the side panel's property grid against the editor: objects are selected with simulated
 * mouse clicks, values are set through the grid's descriptors and rows, and the editor's data and
 * undo are read back. Opened and Close bracket most tests: they write the sketch to a temporary
 * file, open it, show the panel, pick the select tool, and later restore the panel and close the
 * window. Device turns sketch coordinates into control pixels, ClickAt, Row and Entered act as the
 * user would, and Root and Items walk the grid's tree of rows. Each check reads a fresh copy of
 * the editor's container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using bradeto.app.chem.editor;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.BracketTool;
using Xunit;
using static drataTix.Tests.MainFormTests;
using Editor = bradeto.Lib.Controls.ChemEdit.ChemEdit;

namespace drataTix.Tests
{
    // 013's side panel: the properties of the selected objects, changed through the grid.
    public class PropertyPanelTests
    {
        private static int Charge(Editor editor, int atom)
        {
            // Reads from a copy of the container, so each call sees the editor's current state.
            return ((AbstractPropAtomBaseData)editor.GetMainDataObjectContainerCopy().Atoms[atom]).Charge;
        }

        [Fact]
        public void ChargeChangedInTheGridChangesTheSelectedAtomUndoably()
        {
            OnOwnThread(() =>
            {
                MainForm form = Started();
                Editor editor = Field<Editor>(form, "chemEdit");
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mol");
                File.WriteAllText(file, SketchTests.Chain(2));
                form.OpenFileInternal(file);
                File.Delete(file);
                ToolStripButton panel = Field<ToolStripButton>(form, "toolBtnProperty");
                // Remembered so that the panel can be put back as it was found at the end.
                bool panelShown = panel.Checked;
                if (!panelShown)
                    panel.PerformClick();

                // a click on the first atom with the select tool selects it
                Field<ToolStripButton>(form, "toolBtnSelectTool").PerformClick();
                Assert.Equal(Tools.SelectTool, editor.ActiveTool);
                var atom = editor.GetMainDataObjectContainerCopy().Atoms[0].Position;
                // UnTransform maps control pixels to the sketch, so sampling it at 0 and at 100
                // gives the sketch's offset and its scale per 100 pixels.
                var origin = editor.UnTransform(0, 0);
                var unit = editor.UnTransform(100, 100);
                // Inverts that axis-aligned mapping. With origin (-2,-1) and unit (3,4), the
                // sketch point (0.5,1.5) lands at pixel (50,50).
                System.Drawing.Point p = new System.Drawing.Point(
                    (int)Math.Round((atom.X - origin.X) * 100 / (unit.X - origin.X)),
                    (int)Math.Round((atom.Y - origin.Y) * 100 / (unit.Y - origin.Y)));
                // The pointer moves to the point before pressing, as a real click arrives.
                ChemEditTests.Mouse(editor, "OnMouseMove", MouseButtons.None, p);
                ChemEditTests.Mouse(editor, "OnMouseDown", MouseButtons.Left, p);
                ChemEditTests.Mouse(editor, "OnMouseUp", MouseButtons.Left, p);
                Application.DoEvents();

                PropertyGrid grid = Field<PropertyGrid>(form, "propertyGrid");
                Assert.True(grid.Visible);
                // shown after the select tool's "No Items", the grid starts below the panel's toolbar
                Assert.Equal(Field<ToolStrip>(form, "toolStripPropertyGrid").Bottom, grid.Top);
                // The selection reaches the grid as a single PropertyBag wrapping the atom.
                PropertyBag bag = Assert.IsType<PropertyBag>(Assert.Single(grid.SelectedObjects));
                Assert.IsAssignableFrom<AbstractAtomBaseData>(bag.BaseObject);

                // the grid sets the value through its descriptor, then tells of the change
                PropertyDescriptor charge = TypeDescriptor.GetProperties(bag)["Charge"];
                object old = charge.GetValue(bag);
                charge.SetValue(bag, 2);
                GridItem item = Items(Root(grid.SelectedGridItem)).FirstOrDefault(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == "Charge");
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
                Application.DoEvents();

                Assert.Equal(2, Charge(editor, 0));
                // The second atom keeps charge 0, so only the selected atom changed.
                Assert.Equal(0, Charge(editor, 1));
                // the grid shows the changed atom anew, through copies of its own
                PropertyBag shown = (PropertyBag)Assert.Single(grid.SelectedObjects);
                // The grid now shows a new bag, built after the change.
                Assert.NotSame(bag, shown);
                Assert.Equal(2, TypeDescriptor.GetProperties(shown)["Charge"].GetValue(shown));
                // One undo restores charge 0.
                editor.Undo();
                Assert.Equal(0, Charge(editor, 0));

                if (!panelShown)
                    panel.PerformClick();
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        // the main window showing a sketch, with the side panel shown and the select tool active
        private static MainForm Opened(string text, string extension, out Editor editor, out bool panelShown)
        {
            MainForm form = Started();
            editor = Field<Editor>(form, "chemEdit");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(file, text);
            form.OpenFileInternal(file);
            File.Delete(file);
            // The panel's visibility is read from the application settings, and the button is
            // clicked only if the panel is hidden.
            panelShown = AppSettings.Instance.PropertyPanelVisible;
            if (!panelShown)
                Field<ToolStripButton>(form, "toolBtnProperty").PerformClick();
            Field<ToolStripButton>(form, "toolBtnSelectTool").PerformClick();
            return form;
        }

        // closes the window unasked, leaving the panel as it was
        private static void Close(MainForm form, Editor editor, bool panelShown)
        {
            if (!panelShown)
                Field<ToolStripButton>(form, "toolBtnProperty").PerformClick();
            editor.ResetModifiedFlag();
            form.Close();
        }

        // the point of the control showing a point of the sketch
        private static System.Drawing.Point Device(Editor editor, float x, float y)
        {
            var origin = editor.UnTransform(0, 0);
            var unit = editor.UnTransform(100, 100);
            // The same inverse mapping as in the charge test: the offset and the scale per 100
            // pixels come from two UnTransform samples.
            return new System.Drawing.Point((int)Math.Round((x - origin.X) * 100 / (unit.X - origin.X)), (int)Math.Round((y - origin.Y) * 100 / (unit.Y - origin.Y)));
        }

        // a click with the active tool at a point of the sketch
        private static void ClickAt(Editor editor, bradeto.Lib.Classes.Math.Math2D.PointF at)
        {
            System.Drawing.Point p = Device(editor, at.X, at.Y);
            ChemEditTests.Mouse(editor, "OnMouseMove", MouseButtons.None, p);
            ChemEditTests.Mouse(editor, "OnMouseDown", MouseButtons.Left, p);
            ChemEditTests.Mouse(editor, "OnMouseUp", MouseButtons.Left, p);
            Application.DoEvents();
        }

        // the grid's row of a property, found as the user sees it
        private static GridItem Row(PropertyGrid grid, string name)
        {
            return Items(Root(grid.SelectedGridItem)).FirstOrDefault(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == name);
        }

        // what the grid does with a value typed or chosen in a row: whether it took it
        private static bool Entered(PropertyGrid grid, string name, object value)
        {
            GridItem row = Row(grid, name);
            Assert.NotNull(row);
            object[] args = { value, null };
            // SetValue is looked up on the row's runtime type rather than on GridItem and called
            // with the value and a second null argument. Its bool result is returned as whether
            // the row took the value.
            bool taken = (bool)row.GetType().GetMethod("SetValue").Invoke(row, args);
            Application.DoEvents();
            return taken;
        }

        private static int Mapping(Editor editor, int atom)
        {
            // Reads the mapping number from a fresh copy of the container.
            return ((AbstractPropAtomBaseData)editor.GetMainDataObjectContainerCopy().Atoms[atom]).AtomAtomMappingNumber;
        }

        [Fact]
        public void MappingNumberChangedInTheGridKeepsTheReactionsMappingInOneUndoStep()
        {
            // reactant C1 C2 O3, product C1 C O3
            string rxn = "$RXN\n\n  test\n\n  1  1\n$MOL\n" + Mol("C", 1, "C", 2, "O", 3) + "$MOL\n" + Mol("C", 1, "C", 0, "O", 3);
            OnOwnThread(() =>
            {
                Editor editor;
                bool panelShown;
                MainForm form = Opened(rxn, ".rxn", out editor, out panelShown);
                var atoms = editor.GetMainDataObjectContainerCopy().Atoms;
                // Both oxygens carry mapping number 3. Ordering by X takes the leftmost as the
                // reactant's and the rightmost as the product's.
                int reactantO = Enumerable.Range(0, atoms.Count).Where(i => Mapping(editor, i) == 3).OrderBy(i => atoms[i].Position.X).First();
                int productO = Enumerable.Range(0, atoms.Count).Where(i => Mapping(editor, i) == 3).OrderBy(i => atoms[i].Position.X).Last();
                ClickAt(editor, atoms[reactantO].Position);
                PropertyGrid grid = Field<PropertyGrid>(form, "propertyGrid");
                List<string> messages = new List<string>();
                // Collects the messages the editor shows, in order.
                editor.ShowMessage += (sender, message) => messages.Add(message);

                // 1 is held by two atoms, 2 by one of the reactants: refused with a message, 3 is kept
                Assert.NotNull(Answered(form, DialogResult.OK, () => Entered(grid, "AtomAtomMappingNumber", 1)));
                Assert.NotNull(Answered(form, DialogResult.OK, () => Entered(grid, "AtomAtomMappingNumber", 2)));
                // One message for each refused number, in the order they were entered, and the
                // oxygen keeps 3.
                Assert.Equal(new[] { "MappingNoAlreadyAssigned", "MappingNoAlreadyExistInReactant" }, messages);
                Assert.Equal(3, Mapping(editor, reactantO));

                // a free number maps the partner too, and one undo takes both back
                Assert.True(Entered(grid, "AtomAtomMappingNumber", 7));
                Assert.Equal(7, Mapping(editor, reactantO));
                // The free number 7 is also given to the product oxygen that shared number 3.
                Assert.Equal(7, Mapping(editor, productO));
                editor.Undo();
                Assert.Equal(3, Mapping(editor, reactantO));
                Assert.Equal(3, Mapping(editor, productO));

                Close(form, editor, panelShown);
            });
        }

        private static string Mol(params object[] atoms)
        {
            // Builds a molfile block: a header and a counts line with the atom count padded to
            // width 3 and no bonds. The atom list alternates symbol and mapping number, so
            // ("C",1,"O",3) makes two atoms.
            string text = "\n  test\n\n" + (atoms.Length / 2).ToString().PadLeft(3) + "  0  0  0  0  0  0  0  0  0999 V2000\n";
            for (int i = 0; i < atoms.Length / 2; i++)
                text += string.Format("{0,10:0.0000}    0.0000    0.0000 {1,-3} 0  0  0  0  0  0  0  0  0{2,3}  0  0\n", 1.3 * i, atoms[2 * i], atoms[2 * i + 1]);
            return text + "M  END\n";
        }

        [Fact]
        public void AtomRowTakesAnElementAndBondTypeIsChosenFromTheList()
        {
            OnOwnThread(() =>
            {
                Editor editor;
                bool panelShown;
                MainForm form = Opened(SketchTests.Chain(2), ".mol", out editor, out panelShown);
                PropertyGrid grid = Field<PropertyGrid>(form, "propertyGrid");
                var atoms = editor.GetMainDataObjectContainerCopy().Atoms;
                // The carbons are kept so that the midpoint of their bond can be clicked later.
                var carbons = atoms.Where(a => ((PSEAtomData)a).Atom.AtomSymbol == "C").ToArray();

                // the selected O shows its element and position, takes N and refuses Zz
                ClickAt(editor, atoms.First(a => ((PSEAtomData)a).Atom.AtomSymbol == "O").Position);
                Assert.Equal("O", ((PSEAtomData.PSEAtom)Row(grid, "Atom").Value).AtomSymbol);
                Assert.NotNull(Row(grid, "Position"));
                Assert.True(Entered(grid, "Atom", "N"));
                // Turning the oxygen into nitrogen adds a hydrogen: C2H6O becomes C2H7N.
                Assert.Equal("C2H7N", Sketch.GetFormula(editor.GetMainDataObjectContainerCopy()));
                Entered(grid, "Atom", "Zz");
                // An unchanged formula shows that the symbol "Zz" was not applied.
                Assert.Equal("C2H7N", Sketch.GetFormula(editor.GetMainDataObjectContainerCopy()));

                // a bond type picked in the drop-down list is applied
                ClickAt(editor, new bradeto.Lib.Classes.Math.Math2D.PointF((carbons[0].Position.X + carbons[1].Position.X) / 2, (carbons[0].Position.Y + carbons[1].Position.Y) / 2));
                GridItem bondType = Row(grid, "BondType");
                UITypeEditor list = (UITypeEditor)bondType.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                // The list editor drops its list through Picker, which selects "Double"; the value
                // it returns is then entered in the row.
                object picked = list.EditValue((ITypeDescriptorContext)bondType, new Picker("Double"), bondType.Value);
                Assert.True(Entered(grid, "BondType", picked));
                Assert.Single(editor.GetMainDataObjectContainerCopy().Bonds, b => b.BondType == BondTypes.Double);

                Close(form, editor, panelShown);
            });
        }

        // a user picking an item of a drop-down list
        private class Picker : IServiceProvider, IWindowsFormsEditorService
        {
            /// <summary>
            /// The text of the list entry to pick.
            /// </summary>
            private string item;

            public Picker(string item)
            {
                this.item = item;
            }

            public object GetService(Type serviceType)
            {
                // Only the editor service is provided; any other request gets null.
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public void DropDownControl(Control control)
            {
                ListBox list = (ListBox)control;
                // IndexOf gives -1 when the item is not listed, which clears the selection.
                list.SelectedIndex = list.Items.IndexOf(item);
                // Raises the list's Click, so the editor reads the selection.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
            }

            public void CloseDropDown()
            {
            }

            public DialogResult ShowDialog(Form dialog)
            {
                // Any dialog is answered with Cancel.
                return DialogResult.Cancel;
            }
        }

        [Fact]
        public void BracketTypeIsChosenForTheToolAndForASelectedBracket()
        {
            OnOwnThread(() =>
            {
                Editor editor;
                bool panelShown;
                MainForm form = Opened(SketchTests.Chain(2), ".mol", out editor, out panelShown);
                PropertyGrid grid = Field<PropertyGrid>(form, "propertyGrid");
                Field<ToolStripButton>(form, "toolBtnBracketTool").PerformClick();
                Application.DoEvents();

                // the tool draws an SRU bracket around the chain
                Assert.True(Entered(grid, "BracketType", BracketTypes.SRU));
                Assert.IsType<SRUBracketData>(((BracketToolData)editor.ActiveToolData).StandardBracketData);
                var atoms = editor.GetMainDataObjectContainerCopy().Atoms;
                // The drag runs from 15 units above and left of the lowest atom coordinates to 15
                // units below and right of the highest, enclosing every atom.
                ChemEditTests.Drag(editor, Device(editor, atoms.Min(a => a.Position.X) - 15, atoms.Min(a => a.Position.Y) - 15),
                    Device(editor, atoms.Max(a => a.Position.X) + 15, atoms.Max(a => a.Position.Y) + 15));
                Assert.IsType<SRUBracketData>(Assert.Single(editor.GetMainDataObjectContainerCopy().Brackets));

                // the selected bracket is made a mixture bracket, undoably
                Field<ToolStripButton>(form, "toolBtnSelectTool").PerformClick();
                editor.SelectAll();
                // With everything selected, the brackets filter button is pressed before the
                // bracket's BracketType row is set.
                Field<ToolStripButton>(form, "toolBtnFilterBrackets").PerformClick();
                Application.DoEvents();
                Assert.True(Entered(grid, "BracketType", BracketTypes.Mixture));
                Assert.Equal(BracketTypes.Mixture, Assert.Single(editor.GetMainDataObjectContainerCopy().Brackets).BracketType);
                // One undo brings back the SRU bracket.
                editor.Undo();
                Assert.IsType<SRUBracketData>(Assert.Single(editor.GetMainDataObjectContainerCopy().Brackets));

                Close(form, editor, panelShown);
            });
        }

        private static GridItem Root(GridItem item)
        {
            // Climbs from the selected row to the top of the grid's tree.
            while (item != null && item.Parent != null)
                item = item.Parent;
            return item;
        }

        private static System.Collections.Generic.IEnumerable<GridItem> Items(GridItem item)
        {
            if (item == null)
                return Enumerable.Empty<GridItem>();
            // Pre-order walk: each row comes first, followed by all rows beneath it; a null start
            // gives an empty sequence.
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Items));
        }
    }
}
