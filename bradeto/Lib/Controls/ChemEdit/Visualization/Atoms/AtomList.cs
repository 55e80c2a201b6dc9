using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of an atom list: draws its members as "[C,N,O]", a not-list as "NOT[C,N,O]".
	/// </summary>
	internal class AtomList : AbstractAtom {
		//
		private AbstractAtomPart symbolPart = null;
		//
		public AtomList(Sketch owner, AtomListData atomData)
			: base(owner, atomData) { }
		//
		private AtomListData AtomData { get { return (AtomListData)ObjectData; } }
		private string Symbol {
			get {
				// For example, members 6, 7 and 8 give "[C,N,O]", or "NOT[C,N,O]" for a not-list.
				// No members give "[]".
				string members = "";
				foreach (int atomicNumber in AtomData.Members.Members) {
					if (members.Length > 0)
						members += ",";
					members += PSE.GetAtomSymbol(atomicNumber);
				}
				members = "[" + members + "]";
				if (AtomData.AtomListType == AtomListTypes.NotList)
					members = "NOT" + members;
				return members;
			}
		}
		//
		public override bool ConnectToCenter { get { return false; } }
		/// <summary>
		/// Returns a new copy of the symbol's bounding shape.
		/// </summary>
		public override IEdgeShaped BoundingShape { get { return symbolPart == null ? null : symbolPart.BoundingShape; } }
		//
		public override void Calculate() {
			base.Calculate();
			// A fresh symbol part is built on every Calculate, so list changes show up. Draw
			// relies on Calculate having run first to create it.
			symbolPart = new MainSymbol(this, Symbol);
			symbolPart.Calculate();
		}
		//
		public override void Draw() {
			base.Draw();
			symbolPart.Draw();
		}
	}
}
