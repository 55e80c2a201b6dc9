/*
 * Base for visual objects that group other visual objects. Members are stored as the keys of a
 * Hashtable with null values, so each object appears at most once and their order is not defined.
 * Hit-testing chooses, among the members whose inflated above-shape contains the point, the one
 * whose data center is nearest. Calculate caches the union of the members' bounding rectangles,
 * and BoundingShape hands that out as a clone.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Containers
{
	internal abstract class AbstractVisualObjectContainer : AbstractVisualObject
	{
		private IEdgeShaped boundingShape = null;
		/// <summary>
		/// Used as a set: the keys are the members and every value is null.
		/// </summary>
		private Hashtable visualObjects = new Hashtable();
		
		protected AbstractVisualObjectContainer(Sketch sketch, ObjectDataContainer dataContainer) :
			base(sketch, dataContainer)
		{}
		
		public ICollection ContainedVisualObjects
		{ 
			get 
			{ 
					return visualObjects.Keys; 
			}
		}
		
		/// <summary>
		/// Hashtable.Add throws if obj is null or already a member.
		/// </summary>
		public void Add(AbstractVisualObject obj)
		{
			visualObjects.Add(obj, null);
		}
		
		/// <summary>
		/// Removing an object that is not a member does nothing.
		/// </summary>
		public void Remove(AbstractVisualObject obj)
		{
			visualObjects.Remove(obj);
		}

        /// <summary>
        /// Returns null when no member's shape contains p. For example, if two members are hit with
        /// centers 3 and 5 away from p, the one at 3 wins. On equal distances, the member met first
        /// in the table's order is kept.
        /// </summary>
        public virtual AbstractVisualObject GetAboveVisualObject(PointF p, float inflating)
        {	
            AbstractVisualObject result = null;
            float minDist = float.MaxValue;

			foreach (AbstractVisualObject obj in visualObjects.Keys)
			{
                IEdgeShaped shape = obj.AboveShape;

                if (shape == null)
                {
                    continue;
                }


                // Growing the shape by the tolerance lets points just outside its edge still count
                // as hits.
                shape.Inflate(inflating);

                if (shape.Contains(p))
                {
                    float dist = obj.ObjectData.CenterDistance(p);

                    if (dist < minDist)
                    {
                        minDist = dist;
                        result = obj;
                    }
                }
			}

            return result;
        }

        /// <summary>
        /// The same nearest-center search, limited to members whose main object type equals type.
        /// </summary>
        public virtual AbstractVisualObject GetAboveVisualObject(PointF p, float inflating,
            ObjectData.MainObjectTypes type)
        {
            AbstractVisualObject result = null;
            float minDist = float.MaxValue;

            foreach (AbstractVisualObject obj in visualObjects.Keys)
            {
                if (obj.ObjectData.MainObjectType != type)
                    continue;

                IEdgeShaped shape = obj.AboveShape;

                if (shape == null)
                    continue;

                shape.Inflate(inflating);

                if (shape.Contains(p))
                {
                    float dist = obj.ObjectData.CenterDistance(p);

                    if (dist < minDist)
                    {
                        minDist = dist;
                        result = obj;
                    }
                }
            }

            return result;
        }

		public override void Calculate()
		{
			base.Calculate ();
			SetBoundingShape();
		}

        /// <summary>
        /// Before the first Calculate this returns an EmptyShape; afterward it returns a clone of
        /// the cached shape rather than the cached object itself.
        /// </summary>
        public override IEdgeShaped BoundingShape
        {
            get
            {
				if (boundingShape == null)
					return new EmptyShape();
				else
                return (IEdgeShaped) (boundingShape.Clone());
            }
        }

		/// <summary>
		/// Starts from a default Rectangle and unions in each member's bounding rectangle, so with
		/// no members the default rectangle is what gets cached.
		/// </summary>
		internal void SetBoundingShape()
		{
            bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle rectangle = new bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle();

			foreach (AbstractVisualObject obj in visualObjects.Keys)
				rectangle = rectangle.Union(obj.BoundingRectangle);

            boundingShape = rectangle;
        }

		/// <summary>
		/// Swaps a replaced member for its new reference, and references that are not members are
		/// ignored. If newReference is already a member, Add throws.
		/// </summary>
		internal override void VisualObjectReferenceChanged(AbstractVisualObject oldReference, AbstractVisualObject newReference)
		{
			base.VisualObjectReferenceChanged(oldReference, newReference);

			if (visualObjects.ContainsKey(oldReference))
			{
				visualObjects.Remove(oldReference);
				visualObjects.Add(newReference, null);
			}
		}
	}
}
