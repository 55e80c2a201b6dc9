using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Grids;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using Xunit;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace drataTix.Tests
{
    // 009's TemplateGrid: the sketches of a template folder, one per cell, selected by a click.
    public class TemplateGridTests : IDisposable
    {
        // a grid that takes a mouse click as the control gets it from the window system
        class ClickableGrid : TemplateGrid
        {
            internal void Click(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
        }

        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly Form form = new Form();
        readonly ClickableGrid grid = new ClickableGrid();

        public TemplateGridTests()
        {
            Directory.CreateDirectory(folder);
            form.ClientSize = new Size(400, 300);
            grid.Dock = DockStyle.Fill;
            form.Controls.Add(grid);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        // a template file as the template editor saves it: the title is the first text
        string Template(string name, int carbons)
        {
            string file = Path.Combine(folder, name + ".ecsk");
            Sketch sketch = SketchTests.Open(SketchTests.Chain(carbons));
            sketch.SetFirstText(name);
            sketch.Save(file, ExportableFormats.jalviMexSketch);
            return file;
        }

        [Fact]
        public void ListsTheFolderAndAClickSelectsATemplate()
        {
            string ethanol = Template("ethanol", 2), butanol = Template("butanol", 4);
            int changes = 0;
            grid.TemplateChanged += delegate { changes++; };
            grid.TemplatePath = folder;

            Assert.Equal(2, grid.CellCount);
            Assert.Equal(new[] { butanol, ethanol }, new[] { grid.GetFileName(0), grid.GetFileName(1) });     // by name
            Assert.Null(grid.GetFileName(2));
            Assert.Equal(-1, grid.SelectedCellIndex);
            Assert.Null(grid.SelectedTemplate);
            Assert.Equal(0, changes);
            grid.Refresh();     // paints both cells

            // the user clicks into the middle of butanol's cell
            int index = grid.GetFileName(0) == butanol ? 0 : 1;
            Rectangle cell = grid.GetCellRectangle(index);
            grid.Click(new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));

            Assert.Equal(1, changes);
            Assert.Equal(index, grid.SelectedCellIndex);
            Assert.True(grid.IsCellHighlighted(index));
            ObjectDataContainer template = grid.SelectedTemplate;
            Assert.Equal("C4H10O", Sketch.GetFormula(template));
            Assert.Empty(template.Texts);       // the title is not part of the template

            // the grid's IEditor maps the selected template into its cell and back
            TemplateGridIEditorImplementation editor = new TemplateGridIEditorImplementation(grid);
            PointF atom = template.Atoms[0].Position;
            PointF device = editor.Transform(atom);
            Assert.True(cell.Contains((int)device.X, (int)device.Y));
            Assert.Equal(atom.X, editor.UnTransform(device).X, 2);
            Assert.Equal(atom.Y, editor.UnTransform(device).Y, 2);
            Assert.True(editor.Scale > 0 && editor.Scale <= 1);

            // a click beside the cells clears the selection
            grid.Click(new Point(grid.CellsPerRow * grid.CellWidth + 5, 5));
            Assert.Equal(2, changes);
            Assert.Null(grid.SelectedTemplate);
        }
    }
}
