/*
 * Turns a drawing container holding one reaction arrow, plus signs and fragments into reactant and
 * product structures, plus an atom mapping between them. The container constructor validates its
 * input, then SplitReaction takes the single arrow and tries a split by two perpendicular dividers
 * first and a split by Y second. Either split hands its plus signs and fragments to AddStructures,
 * which groups the fragments between successive plus signs into Structure objects. The mappings
 * are built only after the split, because they read Reactants and Products. GetFormula, Contains
 * and FindRole then work on the filled lists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Math;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class Reaction
  {
    /// <summary>
    /// Which side of line
    /// </summary>
    private enum Sides
    {
      /// <summary>
      /// Left
      /// </summary>
      Left,
      /// <summary>
      /// Right
      /// </summary>
      Right
    }

    #region Construction

    internal Reaction ()
    {
    }

    internal Reaction (ObjectDataContainer Container)
    {
      Add (Container);
      _Mappings.Add (this);
    }

    #endregion

    #region Splitting

    /// <summary>
    /// The angle from the line's direction to the vector running from the line's start to the point
    /// decides the side: up to and including pi counts as Right, and above pi counts as Left.
    /// </summary>
    private Sides GetSide (LineF Line, PointF Point)
    {
      float Angle = Line.V.AngleTo (new VectorF (Line.P1, Point));
      if (Angle <= (float)System.Math.PI)
      {
        return Sides.Right;
      }
      return Sides.Left;
    }

    private ArrowData GetArrow (ObjectDataContainer Container)
    {
      ArrowData[] Arrows = Container.Arrows;
      // A container without an arrow yields null rather than an error.
      if (Arrows.Length < 1)
      {
        return null;
      }
      // Several arrows are rejected outright because both split methods work against a single
      // arrow.
      if (Arrows.Length > 1)
      {
        throw new InvalidReactionException ("MORETHANONERXN", "More than one reaction in chemistry");
      }
      return Arrows[0];
    }

    /// <summary>
    /// Scans linearly for the plus closest to Point, and the first one in the list wins on equal
    /// distances. The winner is removed so the next call moves on to the following plus.
    /// </summary>
    private PlusData ExtractAndRemoveNearestPlus (PointF Point, ArrayList Plusses)
    {
      PlusData FoundPlus = null;
      float Dist = float.MaxValue;
      float s;
      foreach (PlusData pd in Plusses)
      {
        s = new LineF (pd.Position, Point).Length;
        if (s < Dist)
        {
          Dist = s;
          FoundPlus = pd;
        }
      }
      Plusses.Remove (FoundPlus);
      return FoundPlus;
    }

    /// <summary>
    /// Fragments are assigned by their centroid only, so a fragment that straddles the divider goes
    /// wholly to one side; all matched fragments are merged into one new container.
    /// </summary>
    private ObjectDataContainer ExtractAndRemoveAllFragmentsOnSide (LineF Divider, Sides Side, ArrayList Fragments)
    {
      // Find items on side
      ArrayList FoundOnSide = new ArrayList ();
      PointF Centroid;
      foreach (ObjectDataContainer odc in Fragments)
      {
        Centroid = odc.Centroid;
        if (GetSide (Divider, Centroid) == Side)
        {
          FoundOnSide.Add (odc);
        }
      }
      // Move them
      ObjectDataContainer Out = new ObjectDataContainer ();
      // Collecting first and removing afterwards avoids changing the ArrayList while it is being
      // enumerated, which would throw.
      foreach (ObjectDataContainer odc in FoundOnSide)
      {
        Fragments.Remove (odc);
        Out.AddContainerContents (odc);
      }
      return Out;
    }

    /// <summary>
    /// Uses two dividers perpendicular to the arrow, one through its end position and one through
    /// its head position. A plus or fragment on the Left of the first divider is a reactant, and
    /// one on the Right of the second is a product. Anything in the band between them returns false
    /// before any structure is added, so a failed attempt leaves the reaction untouched.
    /// </summary>
    private bool SplitReaction_Method_1 (ObjectDataContainer Container, ArrowData Arrow)
    {
      ArrayList ReactantPlusses = new ArrayList ();
      ArrayList ProductPlusses = new ArrayList ();
      ArrayList ReactantFragments = new ArrayList ();
      ArrayList ProductFragments = new ArrayList ();

      LineF MainLine = new LineF (Arrow.EndPosition, Arrow.HeadPosition);
      LineF HeadDivider = new LineF (MainLine.P1, MainLine.V.AngleVector (MathRoutines.Deg2Rad (270.0f)));
      LineF EndDivider = new LineF (MainLine.P2, MainLine.V.AngleVector (MathRoutines.Deg2Rad (270.0f)));

      Sides HeadSide;
      Sides EndSide;

      foreach (PlusData pd in Container.Plusses)
      {
        HeadSide = GetSide (HeadDivider, pd.Position);
        EndSide = GetSide (EndDivider, pd.Position);
        if (HeadSide == Sides.Left)
        {
          ReactantPlusses.Add (pd);
        }
        else if (EndSide == Sides.Right)
        {
          ProductPlusses.Add (pd);
        }
        else
        {
          return false;
        }
      }

      foreach (ObjectDataContainer ODC in Container.ReactionFragments)
      {
        PointF P = ODC.Centroid;

        HeadSide = GetSide (HeadDivider, P);
        EndSide = GetSide (EndDivider, P);
        if (HeadSide == Sides.Left)
        {
          ReactantFragments.Add (ODC);
        }
        else if (EndSide == Sides.Right)
        {
          ProductFragments.Add (ODC);
        }
        else
        {
          return false;
        }
      }

      AddReactants (Arrow, ReactantPlusses, ReactantFragments);
      AddProducts (Arrow, ProductPlusses, ProductFragments);
      return true;
    }

    private bool SplitReaction_Method_2 (ObjectDataContainer Container, ArrowData Arrow)
    {
      ArrayList LeftPlusses = new ArrayList ();
      ArrayList RightPlusses = new ArrayList ();
      ArrayList LeftFragments = new ArrayList ();
      ArrayList RightFragments = new ArrayList ();

      LineF MainLine = new LineF (Arrow.EndPosition, Arrow.HeadPosition);

      // Rejects arrows whose angle to E0 lies within 10 degrees of 0, 180 or 360, since a split by
      // Y needs an arrow that runs mostly up or down. Example: 95 degrees passes, 175 fails.
      float Tolerance = 10.0f;
      float d = MathRoutines.Rad2Deg (MainLine.V.AngleToE0);
      if ((d > (360.0f - Tolerance))
      || (d < Tolerance)
      || ((d > (180.0f - Tolerance)) && (d < (180.0f + Tolerance))))
      {
        return false;
      }

      float CentroidY = MainLine.Center.Y;
      ArrayList LeftList;
      ArrayList LeftFragmentList;
      ArrayList RightList;
      ArrayList RightFragmentList;
      // The side holding the arrow's end position becomes the reactant side. Example: an arrow
      // from (0,0) to (0,100) has midpoint Y 50, so a fragment centred at Y 20 becomes a reactant
      // and one at Y 80 becomes a product.
      if (MainLine.P1.Y < CentroidY)
      {
        LeftList = LeftPlusses;
        LeftFragmentList = LeftFragments;
        RightList = RightPlusses;
        RightFragmentList = RightFragments;
      }
      else
      {
        LeftList = RightPlusses;
        LeftFragmentList = RightFragments;
        RightList = LeftPlusses;
        RightFragmentList = LeftFragments;
      }
      foreach (PlusData pd in Container.Plusses)
      {
        // A plus exactly at the midpoint Y joins the smaller-Y group, while a fragment at that Y
        // joins the larger-Y group below.
        if (pd.Position.Y <= CentroidY)
        {
          LeftList.Add (pd);
        }
        else
        {
          RightList.Add (pd);
        }
      }

      foreach (ObjectDataContainer ODC in Container.ReactionFragments)
      {
        PointF P = ODC.Centroid;

        if (P.Y < CentroidY)
        {
          LeftFragmentList.Add (ODC);
        }
        else
        {
          RightFragmentList.Add (ODC);
        }
      }

      AddReactants (Arrow, LeftPlusses, LeftFragments);
      AddProducts (Arrow, RightPlusses, RightFragments);
      return true;
    }

    private void AddReactants (ArrowData Arrow, ArrayList Plusses, ArrayList Fragments)
    {
      AddStructures (_Reactants, Arrow, Sides.Left, Plusses, Fragments);
    }

    private void AddProducts (ArrowData Arrow, ArrayList Plusses, ArrayList Fragments)
    {
      AddStructures (_Products, Arrow, Sides.Right, Plusses, Fragments);
    }

    /// <summary>
    /// Starts from the arrow's end position, repeatedly takes the nearest remaining plus and draws
    /// a divider through it perpendicular to the line back to the previous reference point. Every
    /// fragment on the Right of that divider goes into one structure. Reactant structures are
    /// inserted at the front, paired with the previously taken plus (null the first time). Product
    /// structures are appended with the plus just taken.
    /// </summary>
    private void AddStructures (Structures TargetList, ArrowData Arrow, Sides Side, ArrayList Plusses, ArrayList Fragments)
    {
      int FragmentSets = 0;
      PointF RefPoint = Arrow.EndPosition;
      LineF NearestPlusLine;
      LineF DividerLine;
      ObjectDataContainer SideContainer;
      PlusData LastPlus = null;

      while (Plusses.Count > 0)
      {
        PlusData Plus = ExtractAndRemoveNearestPlus (RefPoint, Plusses);
        NearestPlusLine = new LineF (Plus.Position, RefPoint);
        DividerLine = new LineF (Plus.Position, NearestPlusLine.V.AngleVector (MathRoutines.Deg2Rad (270.0f)));
        SideContainer = ExtractAndRemoveAllFragmentsOnSide (DividerLine, Sides.Right, Fragments);
        if (Side == Sides.Left)
        {
          TargetList.Insert (SideContainer, LastPlus);
        }
        else
        {
          TargetList.Add (SideContainer, Plus);
        }
        FragmentSets++;
        RefPoint = Plus.Position;
        LastPlus = Plus;
      }

      // Leftover fragments form a last structure. Once at least one plus has been taken, this step
      // runs even when no fragment is left, which can produce an empty container.
      if ((Fragments.Count > 0) || (FragmentSets > 0))
      {
        ObjectDataContainer Out = new ObjectDataContainer ();
        foreach (ObjectDataContainer odc in Fragments)
        {
          Out.AddContainerContents (odc);
        }
        if (Side == Sides.Left)
        {
          TargetList.Insert (Out, LastPlus);
        }
        else
        {
          TargetList.Add (Out, null);
        }
      }
    }

    /// <summary>
    /// Returns false only when there is no arrow. More than one arrow, or a layout that neither
    /// method can split, throws InvalidReactionException. The arrow is kept on success and cleared
    /// before the failure throw.
    /// </summary>
    internal bool SplitReaction (ObjectDataContainer Container)
    {
      _ReactionArrow = GetArrow (Container);

      if (_ReactionArrow == null)
      {
        return false;
      }

      if (SplitReaction_Method_1 (Container, _ReactionArrow))
      {
        return true;
      }
      else if (SplitReaction_Method_2 (Container, _ReactionArrow))
      {
        return true;
      }

      _ReactionArrow = null;

      throw new InvalidReactionException ("COULDNOTDETCOMPS", "Could not detect reaction components");
    }

    #endregion

    #region Adding & Removing

    /// <summary>
    /// The result of SplitReaction is ignored here, so a container without an arrow leaves the
    /// reaction empty without raising an error.
    /// </summary>
    internal void Add (ObjectDataContainer Container)
    {
      if (Container == null)
      {
        throw new ArgumentNullException ("Container may not be null");
      }

      if (!Container.IsReaction)
      {
        throw new InvalidReactionException ("INVRXN", "Chemistry is not a valid reaction");
      }

      SplitReaction (Container);
    }

    #endregion

    #region Defered logic

    public bool Contains (AbstractObjectData Item)
    {
      if (Reactants.Contains (Item))
      {
        return true;
      }
      if (Products.Contains (Item))
      {
        return true;
      }
      return false;
    }

    #endregion

    #region Defered logic - Object roles

    /// <summary>
    /// Reactants are checked before products, so an item found in both is reported as a reactant.
    /// </summary>
    public Reactions.Roles FindRole (AbstractObjectData Item)
    {
      if (Reactants.Contains (Item))
      {
        return Reactions.Roles.Reactant;
      }
      if (Products.Contains (Item))
      {
        return Reactions.Roles.Product;
      }
      return Reactions.Roles.Unknown;
    }

    #endregion

    #region Defered - reactants, products & mappings

    public Structures Reactants
    {
      get
      {
        return _Reactants;
      }
    }

    public Structures Products
    {
      get
      {
        return _Products;
      }
    }

    public ArrowData Arrow
    {
      get
      {
        return _ReactionArrow;
      }
    }

    public Mappings Mappings
    {
      get
      {
        return _Mappings;
      }
    }

    #endregion

    #region Formula

    /// <summary>
    /// Joins each structure's formula with + on both sides and separates the sides with --&gt;.
    /// Example: reactants A and B with product C give A+B--&gt;C, while a reaction with no formulas
    /// at all gives an empty string.
    /// </summary>
    public string GetFormula ()
    {
      string Reactants = string.Empty;
      foreach (Structure S in this.Reactants)
      {
        if (!string.IsNullOrEmpty (Reactants))
        {
          Reactants += "+";
        }
        Reactants += S.GetFormula ();
      }

      string Products = string.Empty;
      foreach (Structure S in this.Products)
      {
        if (!string.IsNullOrEmpty (Products))
        {
          Products += "+";
        }
        Products += S.GetFormula ();
      }

      if (string.IsNullOrEmpty (Reactants) && string.IsNullOrEmpty (Products))
      {
        return string.Empty;
      }
      return Reactants + "-->" + Products;
    }

    #endregion

    #region Fields

    private ArrowData _ReactionArrow = null;
    private Structures _Reactants = new Structures ();
    private Structures _Products = new Structures ();
    /// <summary>
    /// Filled by the container constructor only after splitting, since building the mappings walks
    /// Reactants and Products.
    /// </summary>
    private Mappings _Mappings = new Mappings ();

    #endregion

  }
}
