using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Storing;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	/// <summary>
	/// The document: holds the object data of a sketch (atoms, bonds, brackets, texts, arrows,
	/// pluses, chiral flags, metal bonds and the fragments, i.e. the connected atoms and bonds),
	/// answers for their geometry, reactions, hot spots and formula, and tells its listeners
	/// when object data is added, removed or replaced. It is object data itself, so that it is
	/// written and read (internal clipboard format, copies) and shown as the object data of the
	/// sketch's visual object container.
	/// </summary>
	public class ObjectDataContainer : AbstractObjectData, IEnumerable<AbstractObjectData>, ICloneable
	{
		#region Fields

		/// <summary>
		/// Add keeps this list free of nulls and duplicates. Read and Replace fill it without that
		/// check.
		/// </summary>
		private List<AbstractObjectData> objects = new List<AbstractObjectData>();

		#endregion

		#region Events

		internal event ObjectDataAddedEventHandler ObjectDataAdded;
		internal event ObjectDataRemovedEventHandler ObjectDataRemoved;
		internal event ObjectDataReplacedEventHandler ObjectDataReplaced;

		#endregion

		#region Adding, removing, replacing

		/// <summary>Adds the object data, unless it is already contained.</summary>
		public void Add(AbstractObjectData objectData)
		{
			if (objectData == null || objects.Contains(objectData))
				return;

			objects.Add(objectData);
			// The event is raised only when the object was actually added.
			if (ObjectDataAdded != null)
				ObjectDataAdded(this, new ObjectDataEventArgs(objectData));
		}

		/// <summary>Adds all object data of another container.</summary>
		public void AddContainerContents(ObjectDataContainer container)
		{
			if (container == null)
				return;

			// Uses a snapshot, so AddContainerContents(this) does not change the list being
			// enumerated. Each object is already contained and is ignored.
			foreach (AbstractObjectData objectData in container.objects.ToArray())
				Add(objectData);
		}

		/// <summary>Removes the object data, if it is contained.</summary>
		public void Remove(AbstractObjectData objectData)
		{
			// List.Remove returns false when the object is absent, and no event is raised then.
			if (objectData == null || !objects.Remove(objectData))
				return;

			if (ObjectDataRemoved != null)
				ObjectDataRemoved(this, new ObjectDataEventArgs(objectData));
		}

		/// <summary>Puts the new object data in the place of the old one.</summary>
		public void Replace(AbstractObjectData oldObjectData, AbstractObjectData newObjectData)
		{
			int index = objects.IndexOf(oldObjectData);
			// Nothing happens if the old object is absent or the new one is null. The new object
			// is not checked for already being contained.
			if (index < 0 || newObjectData == null)
				return;

			objects[index] = newObjectData;
			if (ObjectDataReplaced != null)
				ObjectDataReplaced(this, new ObjectDataReplacedEventArgs(oldObjectData, newObjectData));
		}

		public bool Contains(AbstractObjectData objectData)
		{
			return objects.Contains(objectData);
		}

		/// <summary>Removes all object data.</summary>
		public void Clear()
		{
			// Removes one object at a time through Remove, so that each removal raises
			// ObjectDataRemoved. The snapshot avoids changing the list while enumerating it.
			foreach (AbstractObjectData objectData in objects.ToArray())
				Remove(objectData);
		}

		public bool IsEmpty
		{
			get { return objects.Count == 0; }
		}

		#endregion

		#region Object data by kind

		/// <summary>
		/// The type test includes subclasses. A new list is built on every call, in the order of
		/// objects.
		/// </summary>
		private List<T> GetAll<T>() where T : AbstractObjectData
		{
			List<T> result = new List<T>();
			foreach (AbstractObjectData objectData in objects)
			{
				if (objectData is T)
					result.Add((T)objectData);
			}
			return result;
		}

		public List<AbstractAtomBaseData> Atoms
		{
			get { return GetAll<AbstractAtomBaseData>(); }
		}

		public List<BondData> Bonds
		{
			get { return GetAll<BondData>(); }
		}

		public int BondCount
		{
			get { return Bonds.Count; }
		}

		public AbstractBracketData[] Brackets
		{
			get { return GetAll<AbstractBracketData>().ToArray(); }
		}

		public ArrowData[] Arrows
		{
			get { return GetAll<ArrowData>().ToArray(); }
		}

		public PlusData[] Plusses
		{
			get { return GetAll<PlusData>().ToArray(); }
		}

		public List<MultiTextData> Texts
		{
			get { return GetAll<MultiTextData>(); }
		}

		internal List<ChiralFlagData> ChiralFlags
		{
			get { return GetAll<ChiralFlagData>(); }
		}

		internal List<MetalBondData> MetalBonds
		{
			get { return GetAll<MetalBondData>(); }
		}

		internal List<FragmentData> Fragments
		{
			get { return GetAll<FragmentData>(); }
		}

		/// <summary>The arrows and pluses.</summary>
		public List<AbstractObjectData> ReactionElements
		{
			get
			{
				List<AbstractObjectData> result = new List<AbstractObjectData>();
				foreach (AbstractObjectData objectData in objects)
				{
					if (objectData is ArrowData || objectData is PlusData)
						result.Add(objectData);
				}
				return result;
			}
		}

		#endregion

		#region Fragments

		/// <summary>
		/// Splits the atoms and bonds into fragments (connected components): keeps a fragment that still
		/// holds a part of its atoms, adds one for each new part and removes those that lost all atoms.
		/// </summary>
		public void InitializeFragments()
		{
			// The fragments are captured before any change. Example: after the bond B–C is removed
			// from A–B–C, {A,B} keeps the old fragment, and {C} gets a new one with its
			// classifications copied from C's old fragment.
			List<FragmentData> oldFragments = Fragments;
			List<FragmentData> newFragments = new List<FragmentData>();
			Dictionary<AbstractAtomBaseData, bool> visited = new Dictionary<AbstractAtomBaseData, bool>();

			foreach (AbstractAtomBaseData start in Atoms)
			{
				if (visited.ContainsKey(start))
					continue;

				// collect the atoms connected to start by bonds of this container
				List<AbstractAtomBaseData> component = new List<AbstractAtomBaseData>();
				Queue<AbstractAtomBaseData> queue = new Queue<AbstractAtomBaseData>();
				queue.Enqueue(start);
				// Atoms are marked when enqueued, so each is enqueued once.
				visited[start] = true;
				while (queue.Count > 0)
				{
					AbstractAtomBaseData atom = queue.Dequeue();
					component.Add(atom);
					for (int i = 0; i < atom.ConnectedBondCount; i++)
					{
						BondData bond = atom.GetConnectedBond(i);
						// Only bonds and partner atoms in this container are followed, so atoms
						// joined only through other objects form separate components.
						if (!objects.Contains(bond))
							continue;
						AbstractAtomBaseData partner = bond.GetPartner(atom);
						if (partner != null && objects.Contains(partner) && !visited.ContainsKey(partner))
						{
							visited[partner] = true;
							queue.Enqueue(partner);
						}
					}
				}

				// keep the fragment of the first atom that still has one, else make a new one
				FragmentData fragment = null;
				foreach (AbstractAtomBaseData atom in component)
				{
					// Checking newFragments keeps one old fragment from being shared by two
					// components.
					if (atom.Fragment != null && oldFragments.Contains(atom.Fragment) && !newFragments.Contains(atom.Fragment))
					{
						fragment = atom.Fragment;
						break;
					}
				}
				if (fragment == null)
				{
					fragment = new FragmentData();
					if (start.Fragment != null)
						fragment.Assign(start.Fragment);
				}
				newFragments.Add(fragment);

				foreach (AbstractAtomBaseData atom in component)
				{
					if (atom.Fragment != fragment)
						atom.Fragment = fragment;
				}
			}

			foreach (FragmentData fragment in newFragments)
			{
				// This drops atoms that are not in this container. Add ignores fragments that are
				// already contained.
				fragment.RemoveInvalidAtoms(this);
				Add(fragment);
			}
			// Unused old fragments are removed after the new ones are added, so the
			// ObjectDataAdded events come before the ObjectDataRemoved events.
			foreach (FragmentData fragment in oldFragments)
			{
				if (!newFragments.Contains(fragment))
					Remove(fragment);
			}
		}

		/// <summary>Returns the fragment an atom, a bond or a fragment belongs to, or null.</summary>
		internal FragmentData GetFragmentForObject(AbstractObjectData objectData)
		{
			if (objectData is FragmentData)
				return (FragmentData)objectData;
			if (objectData is AbstractAtomBaseData)
				return ((AbstractAtomBaseData)objectData).Fragment;
			// A bond's fragment is taken from its first atom, and is null when there is none.
			if (objectData is BondData && ((BondData)objectData).FirstAtom != null)
				return ((BondData)objectData).FirstAtom.Fragment;
			return null;
		}

		// a container of each fragment with its atoms and bonds
		private ObjectDataContainer[] GetFragmentContainers()
		{
			List<ObjectDataContainer> result = new List<ObjectDataContainer>();
			foreach (FragmentData fragment in Fragments)
			{
				// Each container holds the same objects, not copies. Adding to it raises no events
				// on this container.
				ObjectDataContainer container = new ObjectDataContainer();
				container.Add(fragment);
				foreach (AbstractAtomBaseData atom in fragment.FragmentAtoms)
					container.Add(atom);
				foreach (BondData bond in fragment.FragmentBonds)
					container.Add(bond);
				result.Add(container);
			}
			return result.ToArray();
		}

		/// <summary>Each fragment with its atoms and bonds, as a container.</summary>
		public ObjectDataContainer[] FragmentObjects
		{
			get { return GetFragmentContainers(); }
		}

		/// <summary>
		/// The parts a reaction is made of, as containers: each fragment with its atoms and bonds,
		/// the brackets and metal bonds on its atoms.
		/// </summary>
		public ObjectDataContainer[] ReactionFragments
		{
			get
			{
				// Fragments are built on first use.
				if (Fragments.Count == 0)
					InitializeFragments();

				ObjectDataContainer[] result = GetFragmentContainers();
				foreach (ObjectDataContainer container in result)
				{
					foreach (AbstractBracketData bracket in Brackets)
					{
						foreach (BondData bond in GetCrossingBonds(bracket))
						{
							// A bracket is added once per container even when several of its
							// crossing bonds are there. A bracket that spans two fragments goes
							// into both.
							if (container.Contains(bond))
								container.Add(bracket);
						}
					}
					foreach (MetalBondData metalBond in MetalBonds)
					{
						// A metal bond goes with the fragment of its link atom.
						if (container.Contains(metalBond.LinkAtom))
							container.Add(metalBond);
					}
				}
				return result;
			}
		}

		#endregion

		#region Geometry

		/// <summary>Whether any object data has a position.</summary>
		internal override bool ProvidesPositions
		{
			get
			{
				foreach (AbstractObjectData objectData in objects)
				{
					if (objectData.ProvidesPositions)
						return true;
				}
				return false;
			}
		}

		/// <summary>The top left corner of the object data that has positions.</summary>
		internal override PointF TopLeftPosition
		{
			get
			{
				float x = float.MaxValue, y = float.MaxValue;
				foreach (AbstractObjectData objectData in objects)
				{
					if (!objectData.ProvidesPositions)
						continue;
					x = Math.Min(x, objectData.TopLeftPosition.X);
					y = Math.Min(y, objectData.TopLeftPosition.Y);
				}
				// x still at MaxValue means no object had a position, and PointF.Null is returned.
				return x == float.MaxValue ? PointF.Null : new PointF(x, y);
			}
		}

		/// <summary>The bottom right corner of the object data that has positions.</summary>
		internal override PointF BottomRightPosition
		{
			get
			{
				float x = float.MinValue, y = float.MinValue;
				foreach (AbstractObjectData objectData in objects)
				{
					if (!objectData.ProvidesPositions)
						continue;
					x = Math.Max(x, objectData.BottomRightPosition.X);
					y = Math.Max(y, objectData.BottomRightPosition.Y);
				}
				return x == float.MinValue ? PointF.Null : new PointF(x, y);
			}
		}

		/// <summary>The rectangle around the object data that has positions; empty if there is none.</summary>
		public System.Drawing.RectangleF BoundingRectangle
		{
			get
			{
				if (!ProvidesPositions)
					return System.Drawing.RectangleF.Empty;
				PointF topLeft = TopLeftPosition;
				PointF bottomRight = BottomRightPosition;
				// Because the corners are the minimum and maximum, the width and height are never
				// negative.
				return System.Drawing.RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
			}
		}

		/// <summary>The centre of the bounding rectangle.</summary>
		public PointF Centroid
		{
			get
			{
				PointF topLeft = TopLeftPosition;
				PointF bottomRight = BottomRightPosition;
				// Example: corners (0,0) and (4,2) give (2,1).
				return new PointF((topLeft.X + bottomRight.X) / 2, (topLeft.Y + bottomRight.Y) / 2);
			}
		}

		/// <summary>The mean position of the atoms.</summary>
		public PointF AtomicCentroid
		{
			get
			{
				List<AbstractAtomBaseData> atoms = Atoms;
				// This guard avoids dividing by zero.
				if (atoms.Count == 0)
					return PointF.Null;

				float x = 0, y = 0;
				foreach (AbstractAtomBaseData atom in atoms)
				{
					x += atom.Position.X;
					y += atom.Position.Y;
				}
				return new PointF(x / atoms.Count, y / atoms.Count);
			}
		}

		/// <summary>The atom nearest to the top left corner.</summary>
		internal AbstractAtomBaseData TopLeftAtom
		{
			get
			{
				PointF topLeft = TopLeftPosition;
				AbstractAtomBaseData result = null;
				float distance = float.MaxValue;
				foreach (AbstractAtomBaseData atom in Atoms)
				{
					// On a tie the first atom is kept. Null is returned without atoms.
					float d = (atom.Position - topLeft).Length;
					if (d < distance)
					{
						distance = d;
						result = atom;
					}
				}
				return result;
			}
		}

		/// <summary>The mean length of the bonds; 0 without bonds.</summary>
		public float AverageBondLength
		{
			get
			{
				List<BondData> bonds = Bonds;
				if (bonds.Count == 0)
					return 0;

				float length = 0;
				foreach (BondData bond in bonds)
					length += bond.BondLine.Length;
				return length / bonds.Count;
			}
		}

		/// <summary>Transforms all object data.</summary>
		internal override void Transform(TransformationF tm)
		{
			foreach (AbstractObjectData objectData in objects)
				objectData.Transform(tm);
		}

		/// <summary>The object data that lies inside the shape.</summary>
		internal ICollection<AbstractObjectData> GetObjectsInShape(IEdgeShaped shape)
		{
			List<AbstractObjectData> result = new List<AbstractObjectData>();
			foreach (AbstractObjectData objectData in objects)
			{
				if (objectData.IsContainedIn(shape))
					result.Add(objectData);
			}
			return result;
		}

		/// <summary>The bonds that cross the left or right line of the bracket.</summary>
		internal BondData[] GetCrossingBonds(AbstractBracketData bracket)
		{
			LineF left = new LineF(bracket.BottomLeft, bracket.TopLeft);
			LineF right = new LineF(bracket.BottomRight, bracket.TopRight);
			List<BondData> result = new List<BondData>();
			foreach (BondData bond in Bonds)
			{
				LineF line = bond.BondLine;
				if (left.Intersects(line) || right.Intersects(line))
					result.Add(bond);
			}
			return result.ToArray();
		}

		/// <summary>The brackets whose left or right line the bond crosses.</summary>
		internal AbstractBracketData[] GetCrossingBrackets(BondData bond)
		{
			List<AbstractBracketData> result = new List<AbstractBracketData>();
			foreach (AbstractBracketData bracket in Brackets)
			{
				// The crossing bonds are computed again for each bracket, so the cost is brackets
				// times bonds.
				if (Array.IndexOf(GetCrossingBonds(bracket), bond) >= 0)
					result.Add(bracket);
			}
			return result.ToArray();
		}

		#endregion

		#region Reactions, metal bonds, hot spots

		/// <summary>Whether the container holds a reaction arrow.</summary>
		public bool IsReaction
		{
			get { return Arrows.Length > 0; }
		}

		/// <summary>Whether both atoms of the bond belong to the atoms of a metal bond.</summary>
		internal bool IsBondPartOfMetalBond(BondData bond)
		{
			foreach (MetalBondData metalBond in MetalBonds)
			{
				// Both atoms must be in the list of one metal bond. A bond whose atoms lie in two
				// different metal bonds does not count.
				if (metalBond.AtomList.Contains(bond.FirstAtom) && metalBond.AtomList.Contains(bond.SecondAtom))
					return true;
			}
			return false;
		}

		public AbstractAtomBaseData[] HotSpotAtoms
		{
			get { return Atoms.FindAll(delegate(AbstractAtomBaseData atom) { return atom.IsHotSpot; }).ToArray(); }
		}

		public BondData[] HotSpotBonds
		{
			get { return Bonds.FindAll(delegate(BondData bond) { return bond.IsHotSpot; }).ToArray(); }
		}

		public void GetHotSpotCounts(out int atoms, out int bonds)
		{
			atoms = HotSpotAtoms.Length;
			bonds = HotSpotBonds.Length;
		}

		public void RemoveHotSpots()
		{
			foreach (AbstractAtomBaseData atom in HotSpotAtoms)
				atom.IsHotSpot = false;
			foreach (BondData bond in HotSpotBonds)
				bond.IsHotSpot = false;
		}

		#endregion

		#region Formula and texts

		/// <summary>
		/// The molecular formula: that of the reaction, or of the structure with its fragments
		/// (see <see cref="Structure.GetFormula"/>).
		/// </summary>
		public string GetFormula()
		{
			// Neither a Reaction nor a Structure is built for an empty container. A single arrow
			// is enough to make it a reaction.
			if (IsEmpty)
				return string.Empty;
			if (IsReaction)
				return new Reaction(this).GetFormula();
			return new Structure(this).GetFormula();
		}

		/// <summary>The text of the first text object, or null.</summary>
		public string GetFirstText()
		{
			List<MultiTextData> texts = Texts;
			return texts.Count > 0 ? texts[0].Text : null;
		}

		/// <summary>Removes the first text object and returns its text, or null.</summary>
		public string ExtractFirstText()
		{
			List<MultiTextData> texts = Texts;
			if (texts.Count == 0)
				return null;
			// texts is a separate list, so texts[0] still refers to the removed object and its
			// text is returned.
			Remove(texts[0]);
			return texts[0].Text;
		}

		/// <summary>Sets the text of the first text object, adding one if there is none.</summary>
		public void SetFirstText(string text)
		{
			List<MultiTextData> texts = Texts;
			if (texts.Count > 0)
			{
				texts[0].Text = text;
				return;
			}
			MultiTextData data = new MultiTextData();
			data.Text = text;
			Add(data);
		}

		#endregion

		#region IEnumerable, ICloneable

		public IEnumerator<AbstractObjectData> GetEnumerator()
		{
			// Enumerates a snapshot, so callers can Add or Remove while iterating.
			return ((IEnumerable<AbstractObjectData>)objects.ToArray()).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>A deep copy: the copied object data refer to each other as the originals do.</summary>
		public new object Clone()
		{
			// Writing and reading back rebuilds the references between the copied objects. Because
			// this method is declared with new, a call through an AbstractObjectData reference
			// runs the base Clone instead.
			StringWriter stringWriter = new StringWriter();
			new ObjectDataWriter(stringWriter).WriteObject(this);
			return new ObjectDataReader(new StringReader(stringWriter.ToString())).ReadObject();
		}

		#endregion

		#region AbstractObjectData

		/// <summary>A container counts as the group of object data a fragment is.</summary>
		public override MainObjectTypes MainObjectType
		{
			// Code that selects by MainObjectTypes.Fragment also matches containers.
			get { return MainObjectTypes.Fragment; }
		}

		internal override void Write(ObjectDataWriter output)
		{
			base.Write(output);
			// Writes the count and then the objects, and Read reads them in the same order.
			output.WriteInt(objects.Count);
			foreach (AbstractObjectData objectData in objects)
				output.WriteObject(objectData);
		}

		internal override void Read(ObjectDataReader input)
		{
			base.Read(input);
			int count = input.ReadInt();
			// Appends without using Add: no events are raised, duplicates are not checked, and any
			// existing contents stay.
			for (int i = 0; i < count; i++)
				objects.Add(input.ReadObject());
		}

		internal override int HandleCount
		{
			get { return 0; }
		}

		internal override PointF GetHandlePosition(int index)
		{
			return PointF.Null;
		}

		internal override void SetHandlePosition(int index, PointF p)
		{
		}

		internal override float CenterDistance(PointF p)
		{
			// float.MaxValue is the farthest possible distance.
			return float.MaxValue;
		}

		internal override bool IsContainedIn(IEdgeShaped shape)
		{
			// True only if every object is contained, so an empty container counts as contained in
			// any shape.
			foreach (AbstractObjectData objectData in objects)
			{
				if (!objectData.IsContainedIn(shape))
					return false;
			}
			return true;
		}

		#endregion
	}
}
