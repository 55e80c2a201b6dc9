using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Transforms one object in place. Undo and redo alternate between T and its inverse.
	/// </summary>
	internal class TransformObjectDataAction : AbstractAction
	{
		/// The <see cref="AbstractObjectData"/> instance that has to be 
		/// transformed by the action.
		AbstractObjectData objectData;
		/// The transformation to use.
		TransformationF T;

		/// Creates a new action object.
		/// <param name="target"><see cref="Sketch"/> instance in which the action is performed.</param>
		/// <param name="objectData">An instance of a class derived from <see cref="AbstractObjectData"/> that has to be
		/// transformed by the action.</param>
		/// <param name="transformation">The transformation applied to <paramref name="objectData"/>.</param>
		public TransformObjectDataAction (Sketch target, AbstractObjectData objectData, TransformationF transformation)
			:base(target)
		{
			this.objectData = objectData;
			this.T = transformation;
		}
		
		/// Executes the transformation.
		public override IEnumerable<IAction> Do()
		{
			this.objectData.Transform(T);
			// The undo reuses the same object instance with T.Inverse, so it restores the old
			// state only as far as the inverse exactly reverses T.
			return new IAction[]{new TransformObjectDataAction(this.Target, objectData, T.Inverse)};
		}
	}
}
