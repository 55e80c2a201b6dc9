using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Shapes
  {
  // A shape defined by edge
  // (LineF objects)

  internal interface IEdgeShaped : IShaped
    {
    // distinguish between shapes where the edges are 
    // boundaries or objects itself
    bool EdgesAreBorders	{get;}

    /// <summary>
    /// Number of edges available through GetEdge.
    /// </summary>
    int EdgeCount			{get;}
    LineF GetEdge(int index);
    }
  }
