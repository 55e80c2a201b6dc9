/*
 * Base class for sketch items that are laid out first and drawn later. Calculate only sets the
 * Calculated flag, and Recalculate clears it and calls Calculate again, so subclass overrides redo
 * their layout. Layout measures with the sketch's CalcGraphics, while Draw paints with its
 * DrawGraphics. Hit testing chains three shapes: AboveShape defaults to HighlightShape, which
 * defaults to the abstract BoundingShape, so a subclass that supplies only BoundingShape gets all
 * three. By default an object has no dependencies to listen to and no dependent objects.
 */
using System.Collections.Generic;
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Visualization
{
    internal abstract class AbstractVisualObject
    {
        private Sketch sketch;
        private AbstractObjectData abstractObjectData;
        private bool calculated;

        protected AbstractVisualObject(Sketch sketch, AbstractObjectData obj)
        {
            this.sketch = sketch;
            this.abstractObjectData = obj;
        }

        public Sketch Sketch
        {
            get
            {
                return this.sketch;
            }
        }

        public Graphics CalcGraphics
        {
            get
            {
                return this.Sketch.CalcGraphics;
            }
        }

        public Graphics DrawGraphics
        {
            get
            {
                return this.Sketch.DrawGraphics;
            }
        }

        public AbstractObjectData ObjectData
        {
            get
            {
                return this.abstractObjectData;
            }
        }

        public virtual int CalculationOrder
        {
            get
            {
                return 0;
            }
        }

        public bool Calculated
        {
            get
            {
                return this.calculated;
            }
        }

        /// <summary>
        /// Overrides that call base set Calculated to true; an override that skips base leaves
        /// Calculated false.
        /// </summary>
        public virtual void Calculate()
        {
            this.calculated = true;
        }

        /// <summary>
        /// Clearing the flag first means Calculated stays false if a Calculate override throws
        /// before it reaches base.
        /// </summary>
        public virtual void Recalculate()
        {
            this.calculated = false;
            this.Calculate();
        }

        public virtual void Draw()
        {
        }

        public virtual int DrawingPriority
        {
            get
            {
                return 0;
            }
        }

        public virtual void DrawSelectionAdditions()
        {
        }

        public abstract IEdgeShaped BoundingShape { get; }

        public virtual IEdgeShaped HighlightShape
        {
            get
            {
                return this.BoundingShape;
            }
        }

        public virtual IEdgeShaped AboveShape
        {
            get
            {
                return this.HighlightShape;
            }
        }

        /// <summary>
        /// Gives null when there is no bounding shape, so callers must check before using the
        /// result.
        /// </summary>
        public virtual Rectangle BoundingRectangle
        {
            get
            {
                if (this.BoundingShape == null)
                {
                    return null;
                }
                return this.BoundingShape.BoundingRectangle;
            }
        }

        /// <summary>
        /// Adds a margin of 10 to the bounding rectangle by calling Inflate on it, so a repaint
        /// also covers the edges around the shape. A null bounding rectangle passes through as
        /// null.
        /// </summary>
        public virtual Rectangle InvalidationRectangle
        {
            get
            {
                Rectangle result = this.BoundingRectangle;
                if (result == null)
                {
                    return null;
                }
                result.Inflate(10f);
                return result;
            }
        }

        /// <summary>
        /// Requires AboveShape to be non-null; with the default chain this means BoundingShape must
        /// not be null.
        /// </summary>
        public bool IsAbove(PointF p)
        {
            return this.AboveShape.Contains(p);
        }

        /// <summary>
        /// Null here means the object depends on no other visual objects.
        /// </summary>
        internal virtual List<AbstractVisualObject> ListenForChangesOf
        {
            get
            {
                return null;
            }
        }

        internal virtual void VisualObjectReferenceChanged(AbstractVisualObject oldReference, AbstractVisualObject newReference)
        {
        }

        internal virtual bool ForceRecreateOnChange
        {
            get
            {
                return false;
            }
        }

        public virtual IEnumerable<AbstractObjectData> VisualDependentObjects
        {
            get
            {
                return null;
            }
        }
    }
}
