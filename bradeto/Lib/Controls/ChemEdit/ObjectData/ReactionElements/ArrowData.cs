/*
 * Holds the data of a reaction arrow, defined by a head point and an end point. Every assignment
 * to either point goes through ClampPoint and raises a change event. This includes assignments
 * from Transform, Read and handle drags. The bounds are the box spanned by the two points. Hit
 * tests and distance use the arrow's midpoint. There are three handles: the head, the end, and the
 * midpoint, and dragging the midpoint moves both points. Serialization writes the head first, then
 * the end.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements
	{
	[DefaultProperty("HeadPosition")]
	public class ArrowData : AbstractObjectData
		{
		private PointF headPosition=PointF.Null;
		private PointF endPosition=PointF.Null;

		public ArrowData() : base()
			{
			}

		public override MainObjectTypes MainObjectType
			{
			get
				{
				return MainObjectTypes.Arrow;
				}
			}

		[FilterCondition("!NoPositions")]
		[Category("Position")]
		[Description("The position of the arrow head")]
		[DefaultValue(typeof(PointF),"0, 0")]
		public PointF HeadPosition
			{
			get
				{
				return headPosition;
				}
			set
				{
				headPosition=ClampPoint(value);
				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
				}
			}

		[FilterCondition("!NoPositions")]
		[DefaultValue(typeof(PointF),"0, 0")]
		[Description("The position of the arrow end")]
		[Category("Position")]
		public PointF EndPosition
			{
			get
				{
				return endPosition;
				}
			set
				{
				endPosition=ClampPoint(value);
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
		/// The box is built from the componentwise minimum and maximum of the two points. For
		/// example, head (10,5) and end (2,8) give top-left (2,5) and bottom-right (10,8).
		/// </summary>
		internal override PointF TopLeftPosition
			{
			get
				{
				PointF ep=EndPosition;

				return new PointF(
					Math.Min(ep.X,HeadPosition.X),
					Math.Min(EndPosition.Y,HeadPosition.Y)
					);
				}
			}

		internal override PointF BottomRightPosition
			{
			get
				{
				PointF ep=EndPosition;

				return new PointF(
					Math.Max(ep.X,HeadPosition.X),
					Math.Max(EndPosition.Y,HeadPosition.Y)
					);
				}
			}

		internal override void Transform(TransformationF tm)
			{
			base.Transform (tm);

			// Each setter raises its own change event, so one transform fires two events.
			HeadPosition=tm.Transform(HeadPosition);
			EndPosition=tm.Transform(EndPosition);
			}

		internal override void Write(ObjectDataWriter output)
			{
			base.Write (output);

			output.WritePointF2D(HeadPosition);
			output.WritePointF2D(EndPosition);
			}

		internal override void Read(ObjectDataReader input)
			{
			base.Read (input);

			// The order must match Write: head first, then end.
			HeadPosition=input.ReadPointF2D();
			EndPosition=input.ReadPointF2D();
			}

		/// <summary>
		/// This measures the distance to the arrow's midpoint, not to the nearest point on the
		/// arrow line.
		/// </summary>
		internal override float CenterDistance(PointF p)
			{
			LineF l=new LineF(HeadPosition,EndPosition);

			PointF c=l.Center;

			return (p-c).Length;
			}

		/// <summary>
		/// The arrow counts as contained when its midpoint is inside the shape, even if one or both
		/// ends lie outside.
		/// </summary>
		internal override bool IsContainedIn(IEdgeShaped shape)
			{
			LineF l=new LineF(EndPosition,HeadPosition);

			return shape.Contains(l.Center);
			}

		// handles
		internal override int HandleCount
			{
			get
				{
				return 3;
				}
			}
		/// <summary>
		/// Any index other than 0, 1 or 2 yields PointF.Null.
		/// </summary>
		internal override PointF GetHandlePosition(int index)
			{
			switch(index)
				{
				case 0 : return HeadPosition;
				case 1 : return EndPosition;
				case 2 : return new LineF(HeadPosition,EndPosition).Center;
				default : return PointF.Null;
				}
			}

		internal override void SetHandlePosition(int index, PointF p)
			{
			VectorF mv=VectorF.Null;

			switch(index)
				{
				case 0 :
					HeadPosition=p;
					break;
				case 1 :
					EndPosition=p;
					break;
				case 2 :
					// The offset is taken from the midpoint before either point moves, and the
					// same offset is then added to both. For example, with head (0,0) and end
					// (4,0) the midpoint is (2,0). Dragging it to (3,1) gives an offset of (1,1),
					// so head becomes (1,1) and end becomes (5,1), before clamping.
					mv=p-GetHandlePosition(2);
					HeadPosition+=mv;
					EndPosition+=mv;
					break;
				default : break;
				}
			}
		internal override bool ContentEquals(AbstractObjectData obj)
			{
			if(!base.ContentEquals (obj))
				return false;

			ArrowData ad=(ArrowData)obj;

			// Both points must compare equal through Equals, with no tolerance.
			return EndPosition.Equals(ad.EndPosition) && HeadPosition.Equals(ad.HeadPosition);
			}

		#endregion

		}
	}
