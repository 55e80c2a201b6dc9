/*
 * Holds the data for a chiral flag, a marker defined only by one position. The position is clamped
 * and raises a change event whenever it is set, including when it is read from storage,
 * transformed or dragged by its single handle. The flag is drawn black, reports that it cannot be
 * rotated or scaled, and is equal in content to another flag when the base data and positions
 * match.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Storing;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements
{
    class ChiralFlagData : AbstractObjectData
    {
        private PointF _Position = PointF.Null;
        public ChiralFlagData()
            : base()
        {
        }

        private ColorData GetChiralFlagColor()
        {
            return new ColorData(System.Drawing.Color.Black);
        }

        [Browsable(false)]
        public override bradeto.Lib.Controls.ChemEdit.ObjectData.MainObjectTypes MainObjectType
        {
            get
            {
                return MainObjectTypes.ChiralFlag;
            }
        }


        #region Properties

        /// <summary>
        /// Gets or sets the position of the chiral flag.
        /// </summary>
        [Category("Position"), DefaultValue(typeof(PointF), "0, 0")
            , FilterCondition("!NoPositions")
            , Description("The position of the chiral flag")]
        public PointF Position
        {
            get { return _Position; }
            // Setting goes through ClampPoint before storing and then notifies listeners, so every
            // assignment path, including Read, Transform and SetHandlePosition, applies the clamp.
            set { _Position = ClampPoint(value); OnObjectDataChanged(new ObjectDataChangedEventArgs(this)); }
        }
        #endregion

        #region Draw
        [Browsable(false)]
        public ColorData DataColor
        {
            get { return GetChiralFlagColor(); }
        }
        #endregion Draw

        #region Pick

        /// <summary>
        /// Picking checks only whether the flag's position lies inside the shape; a null shape
        /// never contains it.
        /// </summary>
        internal override bool IsContainedIn(IEdgeShaped shape)
        {
            if (shape == null)
                return false;

            return shape.Contains(this._Position);
        }
        #endregion Pick

        #region Storing
        /// <summary>
        /// The point is written after the base data, and Read consumes it in the same order, so the
        /// two must stay in step.
        /// </summary>
        internal override void Write(ObjectDataWriter output)
        {
            base.Write(output);

            if (output == null)
                return;

            output.WritePointF2D(Position);
        }

        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);

            if (input == null)
                return;

            // Assigning through Position rather than the field clamps the loaded value and raises
            // the change event.
            Position = input.ReadPointF2D();
        }
        #endregion

        #region Transform
        internal override bool CanBeRotated
        {
            get
            {
                return false;
            }
        }

        internal override bool CanBeScaled
        {
            get
            {
                return false;
            }
        }

        internal override void Transform(TransformationF tm)
        {
            base.Transform(tm);
            // The full transformation is applied to the position point itself; CanBeRotated and
            // CanBeScaled report false for callers that check them.
            Position = tm.Transform(Position);
            OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
        }
        #endregion

        #region Handle
        internal override int HandleCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The index is ignored because HandleCount is 1; the only handle is the position.
        /// </summary>
        internal override PointF GetHandlePosition(int index)
        {
            return Position;
        }

        internal override void SetHandlePosition(int index, PointF p)
        {
            Position = p;
        }

        internal override float CenterDistance(PointF p)
        {
            return (p - Position).Length;
        }
        #endregion

        #region Content relation

        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;

            // The cast is reached only after base.ContentEquals has accepted obj.
            var other = (ChiralFlagData)obj;

            return _Position.Equals(other._Position);
        }

        #endregion
    }
}
