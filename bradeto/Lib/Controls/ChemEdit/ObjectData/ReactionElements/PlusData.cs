/*
 * Holds the plus sign of a reaction as a single point. Every write to that point, from Transform,
 * Read or a handle drag, goes through the Position setter, which clamps the value and then raises
 * the change event. Bounds, hit distance, containment and the one handle all come from that point.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements
	{
	/// <summary>
	/// The plus sign between the reactants or the products of a reaction.
	/// </summary>
	[DefaultProperty("Position")]
	public class PlusData : AbstractObjectData
		{
		/// <summary>
		/// Holds PointF.Null until a position is assigned.
		/// </summary>
		private PointF position=PointF.Null;

		public PlusData() : base()
			{
			}

		public override MainObjectTypes MainObjectType
			{
			get
				{
				return MainObjectTypes.Plus;
				}
			}

		[FilterCondition("!NoPositions")]
		[Category("Position")]
		[Description("The position of the plus")]
		[DefaultValue(typeof(PointF),"0, 0")]
		public PointF Position
			{
			get
				{
				return position;
				}
			set
				{
				position=ClampPoint(value);
				// Listeners hear of every change, including those made during Read and Transform.
				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
				}
			}

		#region Overrides
		internal override bool ProvidesPositions
			{
			get
				{
				return true;
				}
			}

		/// <summary>
		/// Both corners are the same point, so a plus has no extent and only widens a container's
		/// bounds by its position.
		/// </summary>
		internal override PointF TopLeftPosition
			{
			get
				{
				return Position;
				}
			}

		internal override PointF BottomRightPosition
			{
			get
				{
				return Position;
				}
			}

		internal override void Transform(TransformationF tm)
			{
			base.Transform (tm);

			Position=tm.Transform(Position);
			}

		internal override void Write(ObjectDataWriter output)
			{
			base.Write (output);

			output.WritePointF2D(Position);
			}

		internal override void Read(ObjectDataReader input)
			{
			base.Read (input);

			// Must mirror Write: the base data first, then the point.
			Position=input.ReadPointF2D();
			}

		internal override float CenterDistance(PointF p)
			{
			return (p-Position).Length;
			}

		internal override bool IsContainedIn(IEdgeShaped shape)
			{
			return shape.Contains(Position);
			}

		// handles
		internal override int HandleCount
			{
			get
				{
				return 1;
				}
			}
		internal override PointF GetHandlePosition(int index)
			{
			// Only handle 0 exists; any other index gives PointF.Null.
			return index==0 ? Position : PointF.Null;
			}

		internal override void SetHandlePosition(int index, PointF p)
			{
			// Other indices are ignored.
			if(index==0)
				Position=p;
			}
		internal override bool ContentEquals(AbstractObjectData obj)
			{
			if(!base.ContentEquals (obj))
				return false;

			// Beyond the base checks, two pluses are equal exactly when their positions are.
			return Position.Equals(((PlusData)obj).Position);
			}

		#endregion

		}
	}
