using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using bradeto.app.chem.editor;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Tools;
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
                bool panelShown = panel.Checked;
                if (!panelShown)
                    panel.PerformClick();

                // a click on the first atom with the select tool selects it
                Field<ToolStripButton>(form, "toolBtnSelectTool").PerformClick();
                Assert.Equal(Tools.SelectTool, editor.ActiveTool);
                var atom = editor.GetMainDataObjectContainerCopy().Atoms[0].Position;
                var origin = editor.UnTransform(0, 0);
                var unit = editor.UnTransform(100, 100);
                System.Drawing.Point p = new System.Drawing.Point(
                    (int)Math.Round((atom.X - origin.X) * 100 / (unit.X - origin.X)),
                    (int)Math.Round((atom.Y - origin.Y) * 100 / (unit.Y - origin.Y)));
                ChemEditTests.Mouse(editor, "OnMouseMove", MouseButtons.None, p);
                ChemEditTests.Mouse(editor, "OnMouseDown", MouseButtons.Left, p);
                ChemEditTests.Mouse(editor, "OnMouseUp", MouseButtons.Left, p);
                Application.DoEvents();

                PropertyGrid grid = Field<PropertyGrid>(form, "propertyGrid");
                Assert.True(grid.Visible);
                // shown after the select tool's "No Items", the grid starts below the panel's toolbar
                Assert.Equal(Field<ToolStrip>(form, "toolStripPropertyGrid").Bottom, grid.Top);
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
                Assert.Equal(0, Charge(editor, 1));
                // the grid shows the changed atom anew, through copies of its own
                PropertyBag shown = (PropertyBag)Assert.Single(grid.SelectedObjects);
                Assert.NotSame(bag, shown);
                Assert.Equal(2, TypeDescriptor.GetProperties(shown)["Charge"].GetValue(shown));
                editor.Undo();
                Assert.Equal(0, Charge(editor, 0));

                if (!panelShown)
                    panel.PerformClick();
                editor.ResetModifiedFlag();
                form.Close();
            });
        }

        private static GridItem Root(GridItem item)
        {
            while (item != null && item.Parent != null)
                item = item.Parent;
            return item;
        }

        private static System.Collections.Generic.IEnumerable<GridItem> Items(GridItem item)
        {
            if (item == null)
                return Enumerable.Empty<GridItem>();
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Items));
        }
    }
}
