/*
 * Puts a bitmap rendering of a container's drawing onto a clipboard data object. It does nothing
 * when the data object or container is null, or when the export yields no bitmap.
 */
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.Graphics.Export;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
{
  public sealed class Bitmap
  {
    /// <summary>
    /// Border value handed to BitmapExport.Export on every copy, so all clipboard bitmaps get the
    /// same margin around the drawing.
    /// </summary>
    private static readonly int BITMAPBORDER = 10;

    private Bitmap()
    {
    }

    public static void AddToDataObject(IDataObject dataObject, ObjectDataContainer container, SketchConfiguration sketchConfig)
    {
      if (dataObject == null)
      {
        return;
      }

      if (container == null)
      {
        return;
      }

      System.Drawing.Bitmap exportBitmap = BitmapExport.Export(container, sketchConfig, BITMAPBORDER);
      if (exportBitmap == null)
      {
        return;
      }

      dataObject.SetData(DataFormats.Bitmap, exportBitmap);
    }
  }
}
