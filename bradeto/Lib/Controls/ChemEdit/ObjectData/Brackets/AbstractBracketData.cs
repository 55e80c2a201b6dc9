using System;
using System.ComponentModel;
using System.Security.Permissions;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Classes.Properties;

using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
#if DUPLICATE_BRACKETTYPES // a repeat: the full BracketTypes stands in BracketType.cs
    /// <summary>
    /// declares the bracket types
    /// </summary>
    public enum BracketTypes
    {
        /// <summary>
        /// this bracket is a multiple bracket
        /// </summary>
        Multiple,
        
        /// <summary>
        /// bracket not declared
        /// </summary>
       NoBracket
    }
#endif
		
    /// <summary>
    /// declares the super-class of all bracket types
    /// </summary>
    [DefaultProperty("BracketType")]
    public abstract class AbstractBracketData : AbstractObjectData
    {
        #region declaration
        #region positions
        private PointF topLeft = PointF.Null;
        private PointF bottomLeft = PointF.Null;
        private PointF topRight = PointF.Null;
        private PointF bottomRight = PointF.Null;
        #endregion
        #endregion
        #region construction
        /// <summary>
        /// protected constructor to create an instance of an AbstractBracketData object
        /// </summary>
        protected AbstractBracketData() : base()
        {
        }
        #endregion
        #region properties
        #region MainObjectType
        /// <summary>
        /// see AbstractObjectData.<see cref="ObjectData.AbstractObjectData.MainObjectType"/>
        /// </summary>
        public override MainObjectTypes MainObjectType
        {
            get
            {
                return MainObjectTypes.Bracket;
            }
        }
        #endregion
        #region bracket type
        /// <summary>
        /// returns the bracket type
        /// </summary>
        [Category("Bracket"), Description("The bracket type")]
        public abstract BracketTypes BracketType
        {
            get;
        }
        #endregion
        #region TopLeft
        /// <summary>
        /// gets the top position of the left bracket
        /// </summary>
        [DefaultValue(typeof(PointF), "0, 0"), Category("Position"), Description("The top position of the left bracket"), FilterCondition("!NoPositions")]
        public PointF TopLeft
        {
            get
            {
                return topLeft;
            }
        }
        #endregion
        #region BottomLeft
        /// <summary>
        /// gets the bottom position of the left bracket
        /// </summary>
        [DefaultValue(typeof(PointF), "0, 0"), Category("Position"), Description("The bottom position of the left bracket"), FilterCondition("!NoPositions")]
        public PointF BottomLeft
        {
            get
            {
                return bottomLeft;
            }
        }
        #endregion
        #region TopRight
        /// <summary>
        /// gets the top position of the right bracket
        /// </summary>
        [DefaultValue(typeof(PointF), "0, 0"), Category("Position"), Description("The top position of the right bracket"), FilterCondition("!NoPositions")]
        public PointF TopRight
        {
            get
            {
                return topRight;
            }
        }
        #endregion
        #region BottomRight
        /// <summary>
        /// gets the bottom position of the right bracket
        /// </summary>
        [DefaultValue(typeof(PointF), "0, 0"), Category("Position"), Description("The bottom position of the right bracket"), FilterCondition("!NoPositions")]
        public PointF BottomRight
        {
            get
            {
                return bottomRight;
            }
        }
        #endregion
        #endregion
        #region methods
        #region public
        #region SetBracketPositions
        /// <summary>
        /// sets the bracket positions
        /// </summary>
        /// <param name="topLeft">top left position</param>
        /// <param name="bottomLeft">bottom left position</param>
        /// <param name="topRight">top right position</param>
        /// <param name="bottomRight">bottom right position</param>
        public void SetBracketPositions(PointF topLeft, PointF bottomLeft, PointF topRight, PointF bottomRight)
        {
            this.topLeft = ClampPoint(topLeft);
            this.bottomLeft = ClampPoint(bottomLeft);
            this.topRight = ClampPoint(topRight);
            this.bottomRight = ClampPoint(bottomRight);
            CorrectPositions();
            OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
        }
        #endregion
        #endregion
        #region internal
        #region ProvidesPositions
        internal override bool ProvidesPositions
        {
            get
            {
                return true;
            }
        }
        #endregion
        #region TopLeftPosition
        internal override PointF TopLeftPosition
        {
            get
            {
                return new PointF(Math.Min(TopLeft.X, Math.Min(BottomLeft.X, Math.Min(TopRight.X, BottomRight.X))), Math.Min(TopLeft.Y, Math.Min(BottomLeft.Y, Math.Min(TopRight.Y, BottomRight.Y))));
            }
        }
        #endregion
        #region BottomRightPosition
        internal override PointF BottomRightPosition
        {
            get
            {
                return new PointF(Math.Max(TopLeft.X, Math.Max(BottomLeft.X, Math.Max(TopRight.X, BottomRight.X))), Math.Max(TopLeft.Y, Math.Max(BottomLeft.Y, Math.Max(TopRight.Y, BottomRight.Y))));
            }
        }
        #endregion
        #region Transform
        internal override void Transform(TransformationF tm)
        {
            base.Transform(tm);
            this.topLeft = tm.Transform(topLeft);
            this.bottomLeft = tm.Transform(bottomLeft);
            this.topRight = tm.Transform(topRight);
            this.bottomRight = tm.Transform(bottomRight);
            CorrectPositions();
            OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
        }
        #endregion
        #region CorrectPositions
        private void CorrectPositions()
        {
            PointF center1 = new LineF(topLeft, bottomLeft).Center;
            PointF center2 = new LineF(topRight, bottomRight).Center;

            PointF h;
            if (center1.X > center2.X)
            {
                h = topLeft;
                topLeft = topRight;
                topRight = h;
                h = bottomLeft;
                bottomLeft = bottomRight;
                bottomRight = h;
                
                h = center1;
                center1 = center2;
                center2 = h;
            }
            VectorF first = new VectorF(center1, center2);
            VectorF second = new VectorF(bottomLeft, topLeft);
            if (first.Length != 0 && second.Length != 0)
            {
                if (second.AngleTo(first) > (float)Math.PI)
                {
                    h = topLeft;
                    topLeft = bottomLeft;
                    bottomLeft = h;
                }
            }
            first = new VectorF(center2, center1);
            second = new VectorF(bottomRight, topRight);
            if (first.Length != 0 && second.Length != 0)
            {
                if (second.AngleTo(first) < (float)Math.PI)
                {
                    h = topRight;
                    topRight = bottomRight;
                    bottomRight = h;
                }
            }
        }
        #endregion
        #region Write
        internal override void Write(ObjectDataWriter output)
        {
            base.Write(output);
            output.WritePointF2D(TopLeft);
            output.WritePointF2D(BottomLeft);
            output.WritePointF2D(TopRight);
            output.WritePointF2D(BottomRight);
        }
        #endregion
        #region Read
        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);
            this.topLeft = input.ReadPointF2D();
            this.bottomLeft = input.ReadPointF2D();
            this.topRight = input.ReadPointF2D();
            this.bottomRight = input.ReadPointF2D();
            CorrectPositions();
            OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
        }
        #endregion
        #region CenterDistance
        internal override float CenterDistance(PointF p)
        {
            PointF leftCenter = new LineF(TopLeft, BottomLeft).Center;
            PointF rightCenter = new LineF(TopRight, BottomRight).Center;
            return Math.Min((p - leftCenter).Length, (p - rightCenter).Length);
        }
        #endregion
        #region IsContainedIn
        internal override bool IsContainedIn(IEdgeShaped shape)
        {
            return shape.Contains(new LineF(TopLeft, BottomLeft).Center) || shape.Contains(new LineF(TopRight, BottomRight).Center);
        }
        #endregion
        #region HandleCount
        internal override int HandleCount
        {
            get
            {
                return 6;
            }
        }
        #endregion
        #region GetHandlePosition
        internal override PointF GetHandlePosition(int index)
        {
            switch (index)
            {
                case 0: return TopLeft;
                case 1: return BottomLeft;
                case 2: return new LineF(TopLeft, BottomLeft).Center;
                case 3: return TopRight;
                case 4: return BottomRight;
                case 5: return new LineF(TopRight, BottomRight).Center;
            }
            return PointF.Null;
        }
        #endregion
        #region SetHandlePosition
        internal override void SetHandlePosition(int index, PointF p)
        {
            VectorF dp = VectorF.Null;
            switch (index)
            {
                case 0: topLeft = p;
                    break;
                case 1: bottomLeft = p;
                    break;
                case 2: dp = p - GetHandlePosition(2);
                    topLeft += dp;
                    bottomLeft += dp;
                    break;
                case 3: topRight = p;
                    break;
                case 4: bottomRight = p;
                    break;
                case 5: dp = p - GetHandlePosition(5);
                    topRight += dp;
                    bottomRight += dp;
                    break;
            }
            OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
        }
        #endregion
        #region ContentEquals
        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;
            AbstractBracketData test = (AbstractBracketData)obj;
            if (!BottomLeft.Equals((object)test.BottomLeft))
                return false;
            if (!BottomRight.Equals((object)test.BottomRight))
                return false;
            if (!TopLeft.Equals((object)test.TopLeft))
                return false;
            if (!TopRight.Equals((object)test.TopRight))
                return false;
            return true;
        }
        #endregion
        #endregion
        #endregion
    }
}
