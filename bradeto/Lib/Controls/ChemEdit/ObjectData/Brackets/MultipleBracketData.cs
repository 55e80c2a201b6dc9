/*
 * Adds a repeat count to bracket data whose four corner points are handled by the base class. The
 * count is written after those corners, read back from the same place, and included when comparing
 * content.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
	/// <summary>
	/// declares a multiple bracket
	/// </summary>
	public class MultipleBracketData : AbstractBracketData
	{
        #region declaration
        #region repeat count
        /// <summary>
        /// Starts at 1; the setter stores the value as given and raises a change notification.
        /// </summary>
        private int repeatCount = 1;
        #endregion
        #endregion
		#region construction
        /// <summary>
        /// creates an instance of an MultipleBracketData object
        /// </summary>
		public MultipleBracketData() : base()
		{
		}
        #endregion
        #region properties
        #region BracketType
        /// <summary>
        /// returns the type of bracket.
        /// </summary>
        public override BracketTypes BracketType
        {
            get
            {
                return BracketTypes.Multiple;
            }
        }
        #endregion
        #region RepeatCount
        /// <summary>
        /// returns the repeat count
        /// </summary>
        [DefaultValue(1), Category("Multiple"), Description("The repeat count")]
        public int RepeatCount
        {
            get
            {
                return repeatCount;
            }
            set
            {
                this.repeatCount = value;
                OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
            }
        }
        #endregion
        #endregion
        #region internal
        #region Write
        internal override void Write(ObjectDataWriter output)
        {
            base.Write(output);
            // Written after the base bracket data; Read must take it from the same place.
            output.WriteInt(this.repeatCount);
        }
        #endregion
        #region Read
        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);
            // Must stay after base.Read so the stream is consumed in the order Write produced it.
            this.repeatCount = input.ReadInt();
        }
        #endregion
        #region ContentEquals
        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;
            // The bracket positions have already matched in the base call, so only the repeat
            // count decides the result.
            MultipleBracketData test = (MultipleBracketData)obj;
            return RepeatCount.Equals(test.RepeatCount);
        }
        #endregion
        #endregion
	}

}
