/*
 * Draws extra text to the left of a decorated atom part. The text's right edge meets the part's
 * left edge and the text is centred vertically on the part's centre line, using the sketch's
 * additional font and brush. Both left-edge queries report the text box's left side.
 */
using System.Drawing;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Description of the LeftTextDecorator class, a LeftTextDecorator visual object.
	/// </summary>
	internal class LeftTextDecorator : AbstractAtomPartDecorator
	{
	  public LeftTextDecorator(AbstractAtomPart decorated, string text) : base(decorated)
	  {
      this.text = text;
    }

    private string text;
    private PrecalcedText ptText = new PrecalcedText();

    protected override void CalculateDecorator()
    {
      // Right alignment at Decorated.Left makes the text end where the decorated part begins.
      ptText.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont, 
              Decorated.Left, Decorated.CenterLine, text, XAlignments.Right, YAlignments.Center);
    }

    public override float TopLeft
    {
      get
      {
        // The text is a single box, so its left edge serves as both TopLeft and BaseLeft.
        return ptText.BoundingRectangleF.Left;
      }
    }

    public override float BaseLeft
    {
      get
      {
        return ptText.BoundingRectangleF.Left;
      }
    }

    protected override bradeto.Lib.Controls.ChemEdit.Shapes.MultiRectangle DecoratorBoundingShape
    {
      get
      {
        // Built anew on each access and holding only the text box, so the decorator's shape covers
        // just its own text.
        MultiRectangle rectangles = new MultiRectangle();
        rectangles.Add(ptText.BoundingRectangleF);
        return rectangles;
      }
    }

    protected override Brush GetSpecialBrush()
    {
      return Parent.Sketch.AtomConfiguration.AdditionalBrush;
    }

    protected override void DrawDecorator()
    {
      // Drawing reuses the layout from CalculateDecorator, so that must run first.
      ptText.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont, GetBrush());
    }
	}
}
