using System;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

using bradeto.Lib.Controls.ChemEdit.Utils;

using bradeto.Lib.Classes.Math.Math2D;


namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
{
	/// <summary>
	/// Attaches the template at an existing atom. A drag sets the rotation, while a plain click
	/// attaches it through a bridge bond.
	/// </summary>
	internal class AddAtomConnectedTemplateToolState : AbstractTemplateToolState
	{
		private AbstractAtomBaseData connectionAtom;
		private PointF start;
		private GlobalAtomMergingPreviewer atomMergingPreviewer;
		
		internal AddAtomConnectedTemplateToolState (TemplateTool templateTool) : base (templateTool){}

		#region Tool state behaviour
		public override void MouseDown(MouseEventArgs e,PointF lp)
		{
			base.MouseDown(e,lp);
			// TemplateTool creates this state only when the highlight is an atom, so the cast
			// holds.
			connectionAtom = (AbstractAtomBaseData) TemplateTool.Highlight;
			atomMergingPreviewer = new GlobalAtomMergingPreviewer (TemplateTool.Editor,
																		   TemplateTool.Sketch.MainDataObjectContainer,
																		   2.0F);
			start = lp;
		}

		public override void MouseDrag(MouseEventArgs e,PointF lp)
		{
			base.MouseDrag(e,lp);
			if (OperationCanceled )
				return;

			// Each drag step first removes the previous preview, so only one placed copy exists.
			// lastUndoable tells the next UndoLast that there is something to remove.
			UndoLast();
			if (MovedFarEnough (new System.Drawing.Point (e.X, e.Y)))
			{
				float angle = GetRotation (connectionAtom.Position, lp);
				IEnumerable<IAction> undoStack = AddAtAtom (connectionAtom, angle);
				TemplateTool.Editor.AddUndoActions (undoStack);
				atomMergingPreviewer.SetMergePairs();
				lastUndoable = true;
			}
			TemplateTool.CalculateAndUpdate();
		}

		public override void MouseUp(MouseEventArgs e,PointF lp)
		{
			base.MouseUp (e, lp);
			if (OperationCanceled)
			{
				ResetCanceledFlag();
				return;
			}

			// The last preview is removed before the final placement, so the final actions start
			// from the unchanged sketch.
			UndoLast();

			Stack <IEnumerable <IAction>> undoStack = new Stack <IEnumerable <IAction>>();
			if (MovedFarEnough (new System.Drawing.Point (e.X, e.Y)))
			{				
				float angle = GetRotation (connectionAtom.Position, lp);
				undoStack.Push (AddAtAtom (connectionAtom, angle));
			}
			else
				undoStack.Push (AddAtAtomBridge (connectionAtom));

			// Merge pairs are taken from the sketch after the final placement. The merge runs only
			// when pairs were found.
			atomMergingPreviewer.SetMergePairs();
			List <AtomMergePair> mergePairs = atomMergingPreviewer.AtomMergePairs;
			if (mergePairs.Count > 0)
			{
				IAction mergeAction = new MergeAtomsAction (TemplateTool.Sketch,
					mergePairs);
				undoStack.Push (mergeAction.Do());
				atomMergingPreviewer.Clear ();
			}
			// Placement and merge go to the editor in one AddUndoActions call.
			TemplateTool.Editor.AddUndoActions (TemplateTool.FlatUndoStack (undoStack));
			TemplateTool.Editor.FireUserActionPerformedEvent ();
			TemplateTool.CalculateAndUpdate ();
			TemplateTool.FireToolEvent (ToolEventTypes.TemplateAdded, null);
		}
		#endregion

		//fügt die einen atom / bridge an den sketch an
		internal IEnumerable <IAction> AddAtAtomBridge (AbstractAtomBaseData atomData)
		{
			// Works on a clone so the stored template stays untouched for later drops.
			ObjectDataContainer dc = (ObjectDataContainer) TemplateTool.TemplateToolData.Template.Clone();
			// TemplateTool highlights atoms only when the template has a hotspot atom, so index 0
			// exists here.
			AbstractAtomBaseData connection = dc.HotSpotAtoms [0];

			VectorF bondVector = atomData.LargestBisector;
			// The new end point lies BridgeBondLength from the sketch atom along its largest
			// bisector.
			bondVector = bondVector.LengthVector (TemplateTool.TemplateToolData.BridgeBondLength);
			PointF newPoint = atomData.Position + bondVector;			

			VectorF connectionBisector = connection.LargestBisector;

			// The template's hotspot bisector is turned to point back at the sketch atom. For
			// example, a bond vector at 0 and a hotspot bisector at π/2 give angle π and toRotate
			// π/2.
			float angle = bondVector.AngleToE0 + (float)Math.PI;
			float toRotate = angle - connectionBisector.AngleToE0;

			AbstractAtomBaseData radical = null;
			//beim hotspot RGroup wird die anliegende Bindung mitgezogen, damit man
			//damit drehen kann.
			if (connection.AtomType == AtomTypes.RGroup)
				if (connection.ConnectedBondCount == 1)
				{
					radical = connection;
					BondData hs = connection.GetConnectedBond (0);
					if (hs.FirstAtom == connection)
						connection = hs.SecondAtom;
					else
						connection = hs.FirstAtom;
				}

			TransformationF tm = new TransformationF();
			// Maps the connection atom onto newPoint, rotated by toRotate.
			tm.Translate (PointF.Null - connection.Position);
			tm.Rotate (toRotate);
			tm.Translate (newPoint - PointF.Null);

			dc.Transform (tm);
			if (radical != null)
				radical.Position = atomData.Position;
			dc.RemoveHotSpots();
			
			Stack <IEnumerable <IAction>> undoStack = new Stack <IEnumerable <IAction>>();

			//Aus sketch object datacontainer (dc) - DataObjects erzeugen
			IAction doec = new AddObjectDataEnumerationAction (TemplateTool.Sketch, 
				dc);
			undoStack.Push (doec.Do());

			//neue bindung dranhängen - plus fragment setzen!
			BondData bridgeBondData = (BondData) TemplateTool.TemplateToolData.BridgeBondData.Clone();
			// The bridge bond joins the sketch atom to the placed connection atom. It can only be
			// added after the template objects are in the sketch.
			IAction bridgeCreation = new AddBondDataAction (TemplateTool.Sketch, 
				bridgeBondData, 
				atomData, 
				connection);
			undoStack.Push (bridgeCreation.Do());

			return (TemplateTool.FlatUndoStack (undoStack));
		}
		//fügt die einen atom / group / banner an den sketch an
		internal IEnumerable <IAction> AddAtAtom (AbstractAtomBaseData atomData, float angle)
		{
			ObjectDataContainer dc = (ObjectDataContainer) TemplateTool.TemplateToolData.Template.Clone();
			//	Dabei ist zu bedenken, also z.B bei AddGroup, ein Doppelklick
			//	im Schnelstart, der 3 Linien zeichnet, es sich so praktisch um 3 Mouse- 
			//	and Clicks handelt. D.h. dass, falls rückgängig gemacht wird und
			//	sich der zwischenzustand von drag & drop im DO-Stack befindet,
			//  automatisch der 3.Klick bzw. der Rest gelöscht wird, da dieser durch
			//	UnDo verschwunden ist.

			if (dc.HotSpotAtoms.Length == 0)
				return null;

			AbstractAtomBaseData hs = dc.HotSpotAtoms [0];
			TransformationF transFormMat = new TransformationF();

			//drehungswinkel wird entsprechend kompensiert, falls das atom spitz reinläuft
			angle += AdditionalCentroidRotation(dc, hs);
			// Puts the hotspot exactly on the sketch atom, which then takes the hotspot's place.
			transFormMat.Translate (PointF.Null - hs.Position);
			transFormMat.Rotate (angle);
			transFormMat.Translate (atomData.Position - PointF.Null);
			dc.Transform (transFormMat);
			dc.RemoveHotSpots();
			
			Stack <IEnumerable <IAction>> undoStack = new Stack <IEnumerable <IAction>>();
			//Aus sketch object datacontainer (dc) - DataObjects erzeugen

			IAction doec = new AddObjectDataEnumerationAction (TemplateTool.Sketch, 
				dc);
			undoStack.Push (doec.Do());
			
			/*  da nichts geahndert wird und das bild automatisch durch die events der DataObjects
			*  im DataObjectContainer neu aufgebaut wird, brauchen wir nur noch die bindungen
			*  des hotspot-Atoms zu ändern(jetzt den dummys) - das kopierte atom bleibt stehen wo es
			*  ist - das neue drangehängte verschwindet - FERTIG :-)
			*/
			foreach (AbstractAtomBaseData i in hs.Fragment.FragmentAtoms)
			{
				IAction setFragment = new AlterAtomFragmentAction (TemplateTool.Sketch, 
					i, 
					atomData.Fragment);
				undoStack.Push (setFragment.Do());
			}

		    // Snapshot of hs's bonds, because reconnecting changes hs's bond list during the loop.
		    List<BondData> hscon = new List<BondData>();
			{
				int i;
				for (i=0; i<hs.ConnectedBondCount; i++)
					hscon.Add (hs.GetConnectedBond (i));
			}
			
			foreach (BondData i in hscon)
			{
				AbstractAtomBaseData fir = i.FirstAtom;
				AbstractAtomBaseData sec = i.SecondAtom;
				if (fir == hs)
					fir = atomData;
				if (sec == hs)
					sec = atomData;		
				IAction reconnect = new ReconnectBondAction (TemplateTool.Sketch, 
					i, 
					fir, 
					sec);
				undoStack.Push (reconnect.Do());
			}
            
			// hs is deleted only after all its bonds have moved to atomData.
			IAction deleteHS = new DeleteObjectDataAction (TemplateTool.Sketch, 
				hs);
			undoStack.Push (deleteHS.Do());

			//Jetzt den tollen atomsymbol hetero flag soll recht mögliche
			//gesetzt werden
			bool setHetero = false;
			// Only when the sketch atom is not hetero but the template's hotspot is, the sketch
			// atom is altered from hs.
			if (atomData.AtomType == AtomTypes.PSEAtom 
					&& hs.AtomType == AtomTypes.PSEAtom)
			{
				PSEAtomData hsPSE = (PSEAtomData) atomData;
				PSEAtomData tmPSE = (PSEAtomData) hs;
				if (!hsPSE.IsHetero && tmPSE.IsHetero)
				 	setHetero = true;
			}
			// das hetero im hotspotAtom muss flachgeklopft werden.
            if (setHetero)
			{
				IAction setHeteroOfAtom = new AlterObjectDataAction (TemplateTool.Sketch, 
					atomData, 
					hs);
				undoStack.Push (setHeteroOfAtom.Do());
			}
			return (TemplateTool.FlatUndoStack (undoStack));
		}
		
		#region Draw Operations
		public override void PostSketchDraw(System.Drawing.Graphics g, Shapes.Rectangle clipRectangle)
		{
			base.PostSketchDraw(g, clipRectangle);
			atomMergingPreviewer.DrawMergeSplines (g);
		}
		#endregion			
		#region Cancel Operation

		public override bool CancelAvailable 
		{
			// Cancel stays available until the operation has been canceled once.
			get { return !OperationCanceled; }
		}

		public override void CancelOperation()
		{
			base.CancelOperation();
			// Removes the preview placed by the last drag step and the merge markers.
			UndoLast();
			atomMergingPreviewer.Clear ();
			TemplateTool.CalculateAndUpdate();
		}

		#endregion
	}	
}
