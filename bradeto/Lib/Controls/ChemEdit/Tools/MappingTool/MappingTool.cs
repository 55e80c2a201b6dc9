/*
 * Lets the user pair atoms across a reaction by giving both atoms one shared atom-atom mapping
 * number, and lets the user step a bond through its reacting-center statuses. Mouse moves update
 * highlighting and raise action hints. Highlight is the hovered target, and Highlight2 is that
 * atom's current partner. A release either picks a first atom, completes a pair with an atom of
 * the opposite role in the same reaction, or advances a clicked bond's status. The shared state is
 * firstMappedAtom and reactions: reactions is built when the first atom is picked, and CanMap and
 * GetRole read it. ShowMappingInfo colours atoms by mapping state until the next mouse press.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Tools.MappingTool
{
	/// <summary>
	/// The MappingTool tool.
	/// </summary>
	internal class MappingTool : AbstractHighlightingTool, IActionHintProvidingTool
	{
		/// <summary>
		/// Set by ShowMappingInfo and cleared on the next MouseDown; while it is true,
		/// DrawPermanentHighlights colours highlights from mappingInfo.
		/// </summary>
		private bool infoShowing;
		/// <summary>
		/// First atom of a pair in progress; null means no pair is pending. It also makes
		/// CancelAvailable true.
		/// </summary>
		private AbstractPropAtomBaseData firstMappedAtom;
		private ToolActionHintEventHandler actionHint;
		/// <summary>
		/// Built from the main data container when the first atom is picked; GetRole and CanMap
		/// return Unknown or false while it is null.
		/// </summary>
		private Reactions reactions;


		/// <summary>
		/// Creates a new tool for the given Editor.
		/// </summary>
		/// <param name="editor">Editor owning the tool.</param>
		public MappingTool(IEditor editor)
			: base(editor)
		{
			ToolData = new MappingToolData();
		}

		/// <summary>
		/// Looks up Key in the resources tied to the MappingTool type and falls back to returning
		/// Key itself when the lookup finds nothing or throws.
		/// </summary>
		private string GetString(string Key)
		{
			string Result=null;
			try
			{
				ResourceManager rm= new ResourceManager(typeof(MappingTool));
				Result = rm.GetString(Key);
				if (Result != null)
					return Result;
			}
			catch (Exception)
			{}
			return Key;
		}

		public override Tools ToolType
		{
			get { return Tools.MappingTool; }
		}

		public event ToolActionHintEventHandler OnActionHint
		{
			add
			{
				this.actionHint += value;
			}
			remove
			{
				this.actionHint -= value;
			}
		}

		private void DoActionHint(ToolActionHints Action, Object Object)
		{
			if (this.actionHint == null)
				return;
			this.actionHint(this, new ToolActionHintEventArgs(Action, Object)); 
		}

		/// <summary>
		/// Chooses the hint from the pending atom's role: no pending atom asks for a first atom, a
		/// reactant asks for a product, and a product asks for a reactant. Any other role raises no
		/// hint, and a sketch that is not a reaction gets None.
		/// </summary>
		private void CheckActionHint()
		{
			if (!this.Sketch.IsReaction())
			{
				DoActionHint(ToolActionHints.None, null);
				return;
			}

			Reactions.Roles r = this.GetRole();
			switch (r)
			{
				case Reactions.Roles.Unknown:
					DoActionHint(ToolActionHints.MapSelectFirstAtom, null);
					break;
				case Reactions.Roles.Reactant:
					DoActionHint(ToolActionHints.MapSelectProduct, firstMappedAtom);
					break;
				case Reactions.Roles.Product:
					DoActionHint(ToolActionHints.MapSelectReactant, firstMappedAtom);
					break;
			}

		}

		public override void MouseMove(System.Windows.Forms.MouseEventArgs e, PointF lp)
		{
			base.MouseMove(e, lp);
			SetHighlighting(lp);
			CalculateAndUpdate();
			CheckActionHint();
		}

		/// <summary>
		/// Once the operation is cancelled, the rest of the drag no longer updates highlighting.
		/// </summary>
		public override void MouseDrag(System.Windows.Forms.MouseEventArgs e, PointF lp)
		{
			base.MouseDrag(e, lp);
			if (OperationCanceled)
				return;
			SetHighlighting(lp);
			CalculateAndUpdate();
		}

		public override void MouseDown(System.Windows.Forms.MouseEventArgs e, PointF lp)
		{
			base.MouseDown(e, lp);
			// Any press dismisses the mapping-info overlay before the tool does anything else.
			if (infoShowing)
			{
				RemoveAllPermanentHighlights();
				infoShowing = false;
			}
		}

		public override void MouseUp(System.Windows.Forms.MouseEventArgs e, PointF lp)
		{
			base.MouseUp(e, lp);
			// A cancelled gesture only clears the flag, so the release is not treated as a click.
			if (OperationCanceled)
			{
				ResetCanceledFlag();
				CheckActionHint();
				return;
			}

			AbstractObjectData clicked = Highlight;
			// A click on empty space abandons the pending pair.
			if (clicked == null)
			{
				if (firstMappedAtom != null)
				{
					RemovePermanentHighlight(firstMappedAtom);
					firstMappedAtom = null;
					CalculateAndUpdate();
				}
				CheckActionHint();
				return;
			}
			if ((clicked is AbstractPropAtomBaseData) && Sketch.IsReaction())
			{
				if (firstMappedAtom ==null)
				{
					firstMappedAtom = clicked as AbstractPropAtomBaseData;
					AddPermanentHighlight(firstMappedAtom);
					// The Reactions constructor may reject the sketch; in that case the pick is
					// undone and the user sees why.
					try
					{
						reactions = new Reactions(Sketch.MainDataObjectContainer);
					}
					catch (Exception exc)
					{
						string ErrorStr;

						// An InvalidReactionException carries a resource key that is translated
						// here, while other exceptions show their raw message; both are prefixed
						// with the CANNOTMAP text.
						if (exc is InvalidReactionException)
						{
							InvalidReactionException ire = (InvalidReactionException)exc;
							ErrorStr = GetString(ire.MessageKey);
						}	
						else
						{
							ErrorStr = exc.Message;
						}
						ErrorStr=GetString("CANNOTMAP")+"\n"+ErrorStr;
						MessageBox.Show(ErrorStr,Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						ResetCanceledFlag();
						CheckActionHint();
						if (firstMappedAtom != null)
						{
							RemovePermanentHighlight(firstMappedAtom);
							firstMappedAtom = null;
							CalculateAndUpdate();
						}

						return;
					}
				}
				else
				{
					AbstractPropAtomBaseData atom = clicked as AbstractPropAtomBaseData;
					// If the atom is in another reaction or has the same role, the click is
					// ignored and the first atom stays pending.
					if (CanMap(atom))
					{
						RemovePermanentHighlight(firstMappedAtom);
						ApplyAtomMapping(firstMappedAtom, atom);
						firstMappedAtom = null;
					}
				}
			}
			else if (clicked is BondData)
			{
				// This branch is reached only with no pair pending, because SetHighlighting
				// highlights bonds only when firstMappedAtom is null.
				ChangeReactingCenterStatus(clicked as BondData);
			}
			CalculateAndUpdate();
			CheckActionHint();
		}

		/// <summary>
		/// Sets the number of Atom's partner (another atom with the same nonzero number) to 0 and
		/// returns the undo actions. It returns null when Atom is unmapped or has no partner, and
		/// Atom itself is left unchanged.
		/// </summary>
		private IEnumerable<IAction> ZeroMappedAtom(AbstractPropAtomBaseData Atom)
		{
			if (Atom.AtomAtomMappingNumber == 0)
				return null;	
			AbstractPropAtomBaseData aa = this.GetMatchingAtom(Atom);
			if (aa==null)
				return null;
			IAction a = new AlterMappingNumberAction(this.Sketch, aa, 0);
			return a.Do();
		}

		/// <summary>
		/// Breaks the old pairings of two atoms before they share a new number, so no third atom
		/// keeps a number pointing at them. Equal numbers (both 0, or already paired with each
		/// other) need nothing. If one number is 0, only the other atom's partner is cleared. If
		/// both are nonzero and different, both partners are cleared. Example: A=3 paired with C=3,
		/// B=0 gives C set to 0.
		/// </summary>
		private IEnumerable<IAction> PropagateMapping(AbstractPropAtomBaseData Atom1, AbstractPropAtomBaseData Atom2, int MappingNumber)
		{
			if (Atom1.AtomAtomMappingNumber==Atom2.AtomAtomMappingNumber)
				return null;
			if (Atom1.AtomAtomMappingNumber == 0)
			{
				if (Atom2.AtomAtomMappingNumber == 0)
					return null;
				return ZeroMappedAtom(Atom2);
			}
			if (Atom2.AtomAtomMappingNumber == 0)
				return ZeroMappedAtom(Atom1);

			Stack<IEnumerable<IAction>> Stack=new Stack<IEnumerable<IAction>>();

			IEnumerable<IAction> tempUndo =ZeroMappedAtom(Atom1);
			if (tempUndo!=null)
				Stack.Push(tempUndo);

			tempUndo =ZeroMappedAtom(Atom2);
			if (tempUndo!=null)
				Stack.Push(tempUndo);
			if (Stack.Count==0)
				return null;
			return FlatUndoStack(Stack);
		}

		/// <summary>
		/// The new number is chosen, and the partners are found, while the old numbers still stand.
		/// The pairing itself then uses AlterMappingNumberAction. All resulting undo actions reach
		/// the editor in a single AddUndoActions call, with the propagation actions pushed last.
		/// </summary>
		private void ApplyAtomMapping(AbstractPropAtomBaseData atom1, AbstractPropAtomBaseData atom2)
		{
			int theMappingNumber = NextMappingNumber;
			IEnumerable<IAction> propUndoActions = PropagateMapping(atom1, atom2, theMappingNumber);
			IAction m1 = new AlterMappingNumberAction(Sketch, atom1, theMappingNumber);
			IAction m2 = new AlterMappingNumberAction(Sketch, atom2, theMappingNumber);
			Stack<IEnumerable<IAction>> undoStack=new Stack<IEnumerable<IAction>>();
			undoStack.Push(m1.Do());
			undoStack.Push(m2.Do());
			if (propUndoActions != null)
				undoStack.Push(propUndoActions);
			Editor.AddUndoActions(FlatUndoStack(undoStack));
		}

		/// <summary>
		/// Smallest positive number not used by any atom; 0 means unmapped and is skipped.
		/// Examples: {} gives 1, {2,5} gives 1, {1,2,4} gives 3, {1,2,3} gives 4.
		/// </summary>
		private int NextMappingNumber
		{
			get
			{
				SortedList mappingNumberSortedList = new SortedList();
				foreach (AbstractObjectData aodCurrent in Sketch.MainDataObjectContainer)
				{
					if (aodCurrent is AbstractPropAtomBaseData)
					{
						AbstractPropAtomBaseData curAtom=(AbstractPropAtomBaseData)aodCurrent;
						int curNumber=curAtom.AtomAtomMappingNumber;
						if ((curNumber!=0)&&(!mappingNumberSortedList.ContainsKey(curNumber)))
							mappingNumberSortedList.Add(curNumber,null);
					}
				}
				if (mappingNumberSortedList.Count==0)
					return 1;

				int firstKey = (int)mappingNumberSortedList.GetKey(0);
				if (firstKey > 1)
					return 1;

				int lastKey = firstKey;
				for (int i = 1; i < mappingNumberSortedList.Count; i++)
				{
					int key = (int)mappingNumberSortedList.GetKey(i);
					if (key > lastKey + 1)
						return lastKey + 1;
					lastKey = key;
				}
				return lastKey + 1;
			}	
		}

		/// <summary>
		/// Default click cycle for bond statuses; after Unmarked it wraps back to BondMadeBroken.
		/// </summary>
		ReactingCenterStati[] changeOrder = 
			new ReactingCenterStati[] { ReactingCenterStati.BondMadeBroken, ReactingCenterStati.BondOrderChanges,
			ReactingCenterStati.BondMadeBrokenAndOrderChanges, ReactingCenterStati.NotCenter,
			ReactingCenterStati.Center, ReactingCenterStati.Unmarked };
		/// <summary>
		/// Cycle used under the AccordDraw style, which leaves out BondMadeBrokenAndOrderChanges.
		/// </summary>
		ReactingCenterStati[] changeOrderAccordDraw = 
			new ReactingCenterStati[] { ReactingCenterStati.NotCenter,
			ReactingCenterStati.Center, ReactingCenterStati.BondMadeBroken, ReactingCenterStati.BondOrderChanges,
			ReactingCenterStati.Unmarked };
		/// <summary>
		/// Maps each atom to 0 if it has a partner, 1 if it has a number but no partner, and 2 if
		/// it is unmapped; filled by ShowMappingInfo.
		/// </summary>
		private Hashtable mappingInfo = new Hashtable();

		private ReactingCenterStati NextReactingCenterStatus(ReactingCenterStati rcs)
		{
			ReactingCenterStati[] co = this.changeOrder;
			if (EditorStyle.Current.Style == EditorStyles.AccordDraw)
				co = this.changeOrderAccordDraw;

			// A status missing from the active cycle keeps index -1, so (-1+1) % length picks the
			// first entry. Example: BondMadeBrokenAndOrderChanges under AccordDraw gives
			// NotCenter.
			int rcsIndex = -1;
			for (int n = 0; n < co.Length; n++)
			{
				if (co[n] == rcs)
				{
					rcsIndex = n;
					break;
				}
			}
			return co[(rcsIndex + 1) % co.Length];
		}

		private void ChangeReactingCenterStatus(BondData bond)
		{
			ReactingCenterStati rcs = bond.ReactingCenterStatus;
			ReactingCenterStati newRcs = NextReactingCenterStatus(rcs);
			IAction a = new AlterReactingCenterStatusAction(this.Sketch, bond, newRcs);
			// Goes through PerformUndoableAction so each status step can be undone.
			PerformUndoableAction(a);
		}

		/// <summary>
		/// Returns the matching atom to me
		/// </summary>
		/// <param name="ExcludeAtom">The atom which should be excluded.</param>
		/// <returns>The atom</returns>
		private AbstractPropAtomBaseData GetMatchingAtom(AbstractPropAtomBaseData ExcludeAtom, int AtomMappingNumber)
		{
			if (this.Sketch == null)
				return null;
			// 0 means unmapped, so it never matches any atom.
			if (AtomMappingNumber == 0)
				return null;
			foreach (AbstractAtomBaseData a in this.Sketch.MainDataObjectContainer.Atoms)
			{
				if ((a != ExcludeAtom) && (a is AbstractPropAtomBaseData))
				{
					AbstractPropAtomBaseData paa = (AbstractPropAtomBaseData)a;
					if (paa.AtomAtomMappingNumber == AtomMappingNumber)
						return paa;
				}
			}
			return null;
		}

		private AbstractPropAtomBaseData GetMatchingAtom(AbstractPropAtomBaseData ExcludeAtom)
		{
			return this.GetMatchingAtom(ExcludeAtom, ExcludeAtom.AtomAtomMappingNumber);
		}

		/// <summary>
		/// Gets the mapped atom to Atom.
		/// </summary>
		/// <param name="Atom">The atom to find the mapped atom to.</param>
		/// <returns>The mapped atom to Atom or null if Atom is not mapped.</returns>
		private AbstractPropAtomBaseData GetMappedAtom(AbstractPropAtomBaseData Atom)
		{
			if (Atom == null)
				return null;
			if (Atom.AtomAtomMappingNumber == 0)
				return null;
			foreach (AbstractAtomBaseData a in this.Sketch.MainDataObjectContainer.Atoms)
			{
				if ((a is AbstractPropAtomBaseData) && (a != Atom))
				{
					AbstractPropAtomBaseData paa = (AbstractPropAtomBaseData)a;
					if (paa.AtomAtomMappingNumber == Atom.AtomAtomMappingNumber)
						return paa;
				}
			}
			return null;
		}
		private Reactions.Roles GetRole()
		{
			if (!this.Sketch.IsReaction())
				return Reactions.Roles.Unknown;
			if (this.firstMappedAtom == null)
				return Reactions.Roles.Unknown;
			if (reactions == null)
				return Reactions.Roles.Unknown;
			return reactions.FindRole(firstMappedAtom);
		}

		/// <summary>
		/// Only atoms in the same reaction as the first atom and with a different role can complete
		/// a pair.
		/// </summary>
		private bool CanMap(AbstractPropAtomBaseData Atom)
		{
			if (!this.Sketch.IsReaction())
				return false;
			if (this.firstMappedAtom == null)
				return false;
			if (reactions == null)
				return false;
			if (!reactions.IsInSameReaction(firstMappedAtom, Atom))
				return false;
			Reactions.Roles r1 = reactions.FindRole(firstMappedAtom);
			Reactions.Roles r2 = reactions.FindRole(Atom);

			return r1 != r2;
		}

		private void SetHighlighting(PointF lp)
		{
			AbstractVisualObject gnbvo = Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, Editor.EditConfiguration.HighlightGap);
			if (gnbvo == null)
			{
				Highlight = null;
				Highlight2 = null;
				return;
			}
			AbstractObjectData clicked = gnbvo.ObjectData;
			// With no pair pending, bonds can be targeted, and so can atoms of a reaction, whose
			// existing partner is shown through Highlight2.
			if (firstMappedAtom == null)
			{
				if (clicked is BondData)
				{
					Highlight = clicked;
					Highlight2 = null;
					return;
				}
				else if ((clicked is AbstractPropAtomBaseData) && Sketch.IsReaction())
				{
					Highlight = clicked;
					AbstractPropAtomBaseData cliPt = clicked as AbstractPropAtomBaseData;
					AbstractPropAtomBaseData matchingPa = GetMappedAtom(cliPt);
					Highlight2 = matchingPa;
					return;
				}
				Highlight = null;
				Highlight2 = null;
				return;
			}
			else
			{
				// While a pair is pending, only atoms that CanMap would accept are highlighted.
				if ((clicked is AbstractPropAtomBaseData) && (clicked != firstMappedAtom) &&
					(CanMap(clicked as AbstractPropAtomBaseData)))
				{
					Highlight = clicked;
					return;
				}
			}
			Highlight = null;
			return;
		}

		public void ShowMappingInfo()
		{
			this.infoShowing = true;
			this.mappingInfo.Clear();
			// Drops all permanent highlights, including the pending first atom's, and replaces
			// them with highlights for atoms that lack a partner.
			RemoveAllPermanentHighlights();
			foreach (AbstractAtomBaseData a in this.Sketch.MainDataObjectContainer.Atoms)
			{
				if (a is AbstractPropAtomBaseData)
				{
					AbstractPropAtomBaseData paa = (AbstractPropAtomBaseData)a;
					if (paa.AtomAtomMappingNumber == 0)
					{
						AddPermanentHighlight(paa);
						this.mappingInfo.Add(paa, 2);
					}
					else
					{
						AbstractPropAtomBaseData ma = GetMappedAtom(paa);
						if (ma == null)
						{
							AddPermanentHighlight(paa);
							this.mappingInfo.Add(paa, 1);
						}
						else
						{
							this.mappingInfo.Add(paa, 0);
						}
					}
				}
			}
			CalculateAndUpdate();
		}

		/// <summary>
		/// While info is showing, standard highlights are drawn orange for a number without a
		/// partner and red for unmapped atoms. Highlights without object data use their default
		/// drawing. The pens are disposed after the loop.
		/// </summary>
		protected override void DrawPermanentHighlights(Graphics g)
		{
			if (!infoShowing)
			{
				base.DrawPermanentHighlights(g);
				return;
			}
			Pen pGreen = new Pen(Color.Green, 2f);
			Pen pOrange = new Pen(Color.Orange, 2f);
			Pen pRed = new Pen(Color.Red, 2f);

			foreach (Highlights.AbstractHighlight phga in this.PermanentHighlights)
			{
				AbstractObjectData od = null;
				if (phga is Highlights.StandardHighlight)
				{
					od = ((Highlights.StandardHighlight)phga).ObjectData;
				}
				if (od == null)
				{
					phga.Draw(g);
					continue;
				}
				// The unboxing cast needs an entry in mappingInfo for every highlighted object.
				switch ((int)this.mappingInfo[od])
				{
					case 0: phga.Draw(g, pGreen); break;
					case 1: phga.Draw(g, pOrange); break;
					case 2: phga.Draw(g, pRed); break;
				}
			}
			pGreen.Dispose();
			pOrange.Dispose();
			pRed.Dispose();
		}

		public override bool CancelAvailable
		{
			get
			{
				return ((firstMappedAtom != null) || (Dragging));
			}
		}

		public override void CancelOperation()
		{
			if (!CancelAvailable)
				return;

			base.CancelOperation();
			if (firstMappedAtom != null)
			{
				RemovePermanentHighlight(firstMappedAtom);
				firstMappedAtom = null;
			}
			// During a drag, the canceled flag stays set so the rest of the gesture is ignored;
			// MouseUp clears it. Outside a drag it is cleared at once.
			if (Dragging)
				Highlight = null;
			if (!Dragging)
				ResetCanceledFlag();
			CalculateAndUpdate();
			DoActionHint(ToolActionHints.None, null);
		}

		public override void Activate()
		{
			base.Activate();
			DoActionHint(ToolActionHints.MapSelectFirstAtom, null);
		}

		/// <summary>
		/// Switching tools drops the pending atom and its highlight before the base deactivation.
		/// </summary>
		public override void Deactivate()
		{
			if (firstMappedAtom != null)
			{
				RemovePermanentHighlight(firstMappedAtom);
				firstMappedAtom = null;
			}
			CalculateAndUpdate();
			base.Deactivate();
			DoActionHint(ToolActionHints.None, null);
		}
	}
}
