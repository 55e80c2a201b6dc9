/*
 * Lays out a set of sketch objects in one horizontal row and returns the undo actions for
 * everything it changed. Atoms, bonds, brackets, plus signs and arrows are taken from the given
 * container into a pool, and each arrow is reshaped on the way. The pool is then split into
 * connected groups. Groups enclosed by another group's outermost bracket are merged into that
 * group, and the groups are sorted by horizontal centre. Each group is then translated so the
 * groups run left to right from x = 50, centred vertically on the tallest group. One undo stack is
 * shared by every step.
 */
using System;
using System.Collections.Generic;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	internal class AlignAction : AbstractAction
	{
		/// <summary>
		/// Source of the objects to align; it is only enumerated, while the pool and groups are
		/// separate containers.
		/// </summary>
		private ObjectDataContainer container;

		public AlignAction(Sketch target, ObjectDataContainer container)
			: base( target )
		{
			this.container = container;
		}

		public override IEnumerable<IAction> Do()
		{
			// Collects the undo results of both the arrow reshaping in CreatePool and the group
			// moves below, so one returned sequence covers every change.
			Stack<IEnumerable<IAction>> UndoStack = new Stack<IEnumerable<IAction>>();

			float XPos = 50;
			float YPos = 50;

			ObjectDataContainer[] AlignGroups = this.CreateGroupsToAlign( UndoStack );

			float MaxGroupHeight = this.GetMaxGroupHeight( AlignGroups );

			foreach (ObjectDataContainer Group in AlignGroups)
			{
                PointF SourceTopLeft = Group.TopLeftPosition;
                PointF SourceBottomRight = Group.BottomRightPosition;

                float SourceLength = SourceBottomRight.X - SourceTopLeft.X;
                float SourceHeight = SourceBottomRight.Y - SourceTopLeft.Y;

                // Centres each group in the band of the tallest group: with MaxGroupHeight 40 and
                // SourceHeight 10 the top edge goes to 50 + 0.5 * 30 = 65.
                PointF TargetLocation = new PointF( XPos, YPos + 0.5f * (MaxGroupHeight - SourceHeight) );

                VectorF SourceToTargetVector = TargetLocation - SourceTopLeft;

				TransformationF Transformation = new TransformationF();
                Transformation.Translate( SourceToTargetVector );

				IAction MoveAction = new TransformObjectDataEnumerationAction( this.Target, Group, Transformation );

				// The move is performed immediately; only its returned undo actions are kept.
				UndoStack.Push( MoveAction.Do() );

                // The next group starts after this group's width plus the configured gap: width
                // 100 and ComponentDistance 20 move XPos from 50 to 170.
                XPos += SourceLength + this.Target.Configuration.ReactionConfiguration.ComponentDistance;
			}

			return FlatUndoStack( UndoStack );
		}

		private ObjectDataContainer[] CreateGroupsToAlign(Stack<IEnumerable<IAction>> undoStack)
		{
			// Create the pool of objects, which are to Align.
			ObjectDataContainer Pool = CreatePool( undoStack );

			// Create groups of objects by collecting all connected Atoms and Bonds.
			List<ObjectDataContainer> GroupsList = CreateGroups( Pool );

			// Check for groups which are inside others (e.g. a group in brackets) and put these into the other group
			MergeGroups( GroupsList );

			// Sort the groups by its horizontal position.
			GroupsList.Sort( new Comparer() );

			// Create array to return headless list.
			ObjectDataContainer[] Groups = new ObjectDataContainer[GroupsList.Count];

			GroupsList.CopyTo( Groups );

			return Groups;
		}

        internal class Comparer : IComparer<ObjectDataContainer>
        {
            public int Compare(ObjectDataContainer x, ObjectDataContainer y)
            {
                if (Object.ReferenceEquals( x, y ) == true)
                {
                    return 0;
                }

                // Groups without positions compare as equal, so they keep no defined place in the
                // sort.
                if (!x.ProvidesPositions || !y.ProvidesPositions)
                {
                    return 0;
                }

                // Orders by the horizontal midpoint of each group's bounding box, not by its left
                // edge.
                float x1 = 0.5f * (x.TopLeftPosition.X + x.BottomRightPosition.X);
                float x2 = 0.5f * (y.TopLeftPosition.X + y.BottomRightPosition.X);

                if (x1 < x2)
                {
                    return -1;
                }

                if (x2 < x1)
                {
                    return 1;
                }

                return 0;
            }
        }

		private ObjectDataContainer CreatePool(Stack<IEnumerable<IAction>> undoStack)
		{
			ObjectDataContainer Pool = new ObjectDataContainer();

			// Create Pool of objects which are to Align.
			foreach (AbstractObjectData ObjData in this.container)
			{
				// Other object types are left out of the pool and are neither grouped nor moved.
				switch (ObjData.MainObjectType)
				{
					case MainObjectTypes.Atom:
					case MainObjectTypes.Bond:
					case MainObjectTypes.Bracket:
					case MainObjectTypes.Plus:
						Pool.Add( ObjData );
						break;
					case MainObjectTypes.Arrow:
						ArrowData ArObjData = (ArrowData)ObjData;

						float XPos = ArObjData.HeadPosition.X;
						float YPos = ArObjData.HeadPosition.Y;
						float ArrowLength = this.Target.Configuration.ReactionConfiguration.ArrowLength;

						// Keeps the arrow's left or right direction: head at x 200 and end at x
						// 100 with ArrowLength 60 gives a new point at x 140.
						if (XPos > ArObjData.EndPosition.X)
						{
							ArrowLength = -ArrowLength;
						}

						PointF EndPosition = new PointF( XPos + ArrowLength, YPos );

						// Handle 1 is moved to a point at the configured length from the head on
						// the head's horizontal line, so the arrow becomes horizontal before it is
						// grouped.
						undoStack.Push( new MoveObjectDataHandleAction( this.Target, ArObjData, 1, EndPosition ).Do() );
						Pool.Add( ObjData );

						break;
					default:
						break;
				}
			}

			return Pool;
		}

		private List<ObjectDataContainer> CreateGroups(ObjectDataContainer pool)
		{
			// Create groups of interconnected objects by iterating over Pool.
			List<ObjectDataContainer> GroupsList = new List<ObjectDataContainer>();

			// Each pass seeds a group with the first object still in the pool; the seed is always
			// removed in CreateGroupRecursive, so the loop ends.
			while (pool.IsEmpty == false)
			{
				IEnumerator<AbstractObjectData> Enumerator = pool.GetEnumerator();
				Enumerator.MoveNext();

				ObjectDataContainer Group = new ObjectDataContainer();

				this.CreateGroupRecursive( Enumerator.Current, Group, pool );

				GroupsList.Add( Group );
			}

			return GroupsList;
		}

		/// <summary>
		/// Depth-first walk that adds od and everything reachable from it to group. Atoms reached
		/// through bonds are added even if they were never in the pool.
		/// </summary>
		private void CreateGroupRecursive(AbstractObjectData od, ObjectDataContainer group, ObjectDataContainer pool)
		{
			if (pool.Contains( od ) == true)
				pool.Remove( od );

			// Stops the walk at objects already visited, which keeps rings from recursing forever.
			if (group.Contains( od ) == true)
				return;

			group.Add( od );

			if (od.MainObjectType == MainObjectTypes.Atom)
			{
				AbstractAtomBaseData Atom = (AbstractAtomBaseData)od;

				for (int i = 0; i < Atom.ConnectedBondCount; i++)
				{
					this.CreateGroupRecursive( Atom.GetConnectedBond( i ), group, pool );
				}
			}
			else if (od.MainObjectType == MainObjectTypes.Bond)
			{
				BondData Bond = (BondData)od;

				this.CreateGroupRecursive( Bond.FirstAtom, group, pool );
				this.CreateGroupRecursive( Bond.SecondAtom, group, pool );

				// Crossing brackets are looked up in the pool, so only brackets not yet taken by
				// any group are reached.
				AbstractBracketData[] CrossingBrackets = pool.GetCrossingBrackets( Bond );

				foreach (AbstractBracketData Bracket in CrossingBrackets)
				{
					this.CreateGroupRecursive( Bracket, group, pool );
				}
			}
			else if (od.MainObjectType == MainObjectTypes.Bracket)
			{
				AbstractBracketData Bracket = (AbstractBracketData)od;

				// Likewise only bonds still left in the pool pull a bracket's crossing bonds into
				// this group.
				BondData[] CrossingBonds = pool.GetCrossingBonds( Bracket );

				foreach (BondData Bond in CrossingBonds)
				{
					this.CreateGroupRecursive( Bond, group, pool );
				}
			}
		}

		/// <summary>
		/// Returns the bracket in group that no bond of the group crosses and whose outline holds
		/// the previous candidate's four corners, or null if the group has no uncrossed bracket.
		/// </summary>
		private AbstractBracketData getOutestOuterBracket(ObjectDataContainer group)
		{
			AbstractBracketData OutestOuterBracket = null;

			foreach (AbstractObjectData ObjectData in group)
			{
				if (ObjectData.MainObjectType == MainObjectTypes.Bracket)
				{
					AbstractBracketData Bracket = (AbstractBracketData)ObjectData;

					if (group.GetCrossingBonds( Bracket ).Length <= 0)
					{
						if (OutestOuterBracket == null)
						{
							OutestOuterBracket = Bracket;
						}
						else
						{
							Shapes.Polygon BracketOutline = new Shapes.Polygon();

							BracketOutline.AddPoint( Bracket.TopLeft );
							BracketOutline.AddPoint( Bracket.TopRight );
							BracketOutline.AddPoint( Bracket.BottomRight );
							BracketOutline.AddPoint( Bracket.BottomLeft );

							// A bracket replaces the current candidate only if all four corners of
							// the candidate lie inside its quadrilateral.
							Boolean Contains = BracketOutline.Contains( OutestOuterBracket.TopLeft )
								&& BracketOutline.Contains( OutestOuterBracket.BottomLeft )
								&& BracketOutline.Contains( OutestOuterBracket.TopRight )
								&& BracketOutline.Contains( OutestOuterBracket.BottomRight );

							if (Contains == true)
							{
								OutestOuterBracket = Bracket;
							}
						}
					}
				} // if( Object.MainObjectType == MainObjectTypes.Bracket )
			} // foreach( AbstractObjectData ObjectData in group )

			return OutestOuterBracket;
		}

		private void MergeGroups(List<ObjectDataContainer> groups)
		{
			// Compares every pair once and merges an enclosed group into its encloser, changing
			// the list while iterating.
			for (int i = 0; i < groups.Count - 1; i++)
			{
				ObjectDataContainer container1 = groups[i];

				for (int j = i + 1; j < groups.Count; j++)
				{
					ObjectDataContainer container2 = groups[j];

					if (this.Contains( container1, container2 ) == true)
					{
						container1.AddContainerContents( container2 );
						groups.Remove( container2 );
						// The removal shifts later groups left, so j is stepped back to test the
						// group that moved into slot j.
						--j;
					}
					else if (this.Contains( container2, container1 ) == true)
					{
						container2.AddContainerContents( container1 );
						groups.Remove( container1 );
						// container1 itself is gone; stepping i back and breaking makes the outer
						// loop re-examine the group now at index i.
						--i;

						break;
					}
				}
			}
		}

		/// <summary>
		/// True only when group2's top-left and bottom-right corners both lie inside the outline of
		/// group1's outermost uncrossed bracket.
		/// </summary>
		private bool Contains(ObjectDataContainer group1, ObjectDataContainer group2)
		{
			AbstractBracketData OutestOuterBracket = getOutestOuterBracket( group1 );

			if (OutestOuterBracket == null)
			{
				return false;
			}

			Shapes.Polygon BracketOutline = new Shapes.Polygon();

			BracketOutline.AddPoint( OutestOuterBracket.TopLeft );
			BracketOutline.AddPoint( OutestOuterBracket.TopRight );
			BracketOutline.AddPoint( OutestOuterBracket.BottomRight );
			BracketOutline.AddPoint( OutestOuterBracket.BottomLeft );

            return BracketOutline.Contains(group2.TopLeftPosition)
                && BracketOutline.Contains(group2.BottomRightPosition);
		}

        private float GetMaxGroupHeight(ObjectDataContainer[] groups)
        {
            // Starts at zero, so an empty array or only inverted boxes yield height 0.
            float Height = 0.0f;

            foreach (ObjectDataContainer Group in groups)
            {
                float GroupHeight = GetGroupHeight(Group);

                if (GroupHeight > Height)
                {
                    Height = GroupHeight;
                }
            }

            return Height;
        }

        private float GetGroupHeight(ObjectDataContainer group)
        {
            PointF BottomRightPosition = group.BottomRightPosition;

            // Height is the vertical extent of the group's bounding box, bottom-right Y minus
            // top-left Y.
            return BottomRightPosition.Y - group.TopLeftPosition.Y;
        }
	}
}
