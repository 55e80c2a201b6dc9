/*
 * Handles the main editor window's menu and toolbar actions: each handler either forwards a
 * command to the chemEdit control, switches its active tool, or toggles a panel or display
 * setting. Handlers that configure a tool share an order: set chemEdit.ActiveTool first, then cast
 * ActiveToolData to that tool's data type and fill it, then call SetupPanel and mark the matching
 * toolbar action checked. Menu drop-down handlers rebuild or enable their items when the menu
 * opens, and the template context-menu items act on the template grid's current selection. WndProc
 * joins the Win32 clipboard viewer chain to keep paste availability current, replays a pending
 * toolbar click when the application is reactivated, and passes left clicks on child windows to
 * ProcessDirectClick.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes;

using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.AtomTool;
using bradeto.Lib.Controls.ChemEdit.Tools.BondTool;
using bradeto.Lib.Controls.ChemEdit.Tools.BondTopologyTool;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Grids;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm
        : System.Windows.Forms.Form
    {
        // Action

        #region action410_Paste

        private void action_Paste(object sender, EventArgs e)
        {
			// An ExternalException raised during either paste path is turned into a
			// clipboard-access error message instead of escaping the event handler.
			try
			{	
                // The Accord edition uses its own availability check and paste routine. Otherwise
                // the editor control's own availability flag and Paste are used. If nothing
                // pasteable is available on either path, the handler does nothing.
                if (AppSettings.Instance.IsAccordDraw)
				{
					if (PasteAvailableAccord())
                        PasteFromClipboardAccord();
				}
				else if (this.chemEdit.PasteAvailable)
					this.chemEdit.Paste();
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				// The message text is looked up here through StringResources before being shown.
				bradeto.app.chem.editor.Messages.ShowError(StringResources.Get("Error.CannotAccessClipboard"));
			}
        }

        #endregion

        #region action420_Copy

        /// <summary>
        /// When this event has subscribers, action_Copy hands them the string built by GetCopyData
        /// instead of letting the editor control copy to the clipboard itself.
        /// </summary>
        public event CopyToClipboardEvent OnCopy;

        private void action_Copy(object sender, EventArgs e)
        {
			try
			{
				// With no subscribers the editor control copies on its own. With subscribers, the
				// subscribers receive the data and chemEdit.Copy is not called.
				if (this.OnCopy == null)
					this.chemEdit.Copy();
				else
				{
					// The copy data is built first and then passed with this form as the sender,
					// so subscribers do not need to query the form again.
					string sMolData = this.GetCopyData();
					this.OnCopy(this, sMolData);
				}
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				bradeto.app.chem.editor.Messages.ShowError(StringResources.Get("Error.CannotAccessClipboard"));
			}
        }

        #endregion

        #region action430_Delete

        /// <summary>
        /// The editor control removes what is currently selected in the sketch.
        /// </summary>
        private void action_Delete(object sender, EventArgs e)
        {
            this.chemEdit.Delete();
        }

        #endregion

        #region action440_AddToTemplates

        /// <summary>
        /// The work is delegated to DoAddToTemplates. The edit menu disables this action while the
        /// sketch is empty.
        /// </summary>
        private void action_AddToTemplates(object sender, EventArgs e)
        {
            this.DoAddToTemplates();
        }

        #endregion

        #region action210_HotspotTool

        /// <summary>
        /// Each plain tool action replaces chemEdit's active tool and then calls SetupPanel, so the
        /// panel reflects the newly active tool.
        /// </summary>
        private void action_HotspotTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.HotSpotTool;
            this.SetupPanel();
        }

        #endregion

        #region action215_AtomTool

        private void action_AtomTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.AtomTool;
            this.SetupPanel();
        }

        #endregion

        #region action216_BondTool

        private void action_BondTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.BondTool;
            this.SetupPanel();
        }

        #endregion

        #region action217_BracketTool

        private void action_BracketTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.BracketTool;
            this.SetupPanel();
        }

        #endregion

        #region action218_ChainTool

        private void action_ChainTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.ChainTool;
            this.SetupPanel();
        }

        #endregion

        #region action219_TextTool

        private void action_TextTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.TextTool;
            this.SetupPanel();
        }

        #endregion

        #region action220_PlusTool

        private void action_PlusTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.PlusTool;
            this.SetupPanel();
        }

        #endregion

        #region action221_ArrowTool

        private void action_ArrowTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.ArrowTool;
            this.SetupPanel();
        }

        #endregion

        #region action222_MetalBondTool

        private void action_MetalBondTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.MetalBondTool;
            this.SetupPanel();
        }

        #endregion

        #region action223_MappingTool

        private void action_MappingTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.MappingTool;
            this.SetupPanel();
        }

        #endregion

        #region action224_RubberTool

        private void action_RubberTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.RubberTool;
            this.SetupPanel();
        }

        #endregion

        #region action225_SelectMoleculeTool

        private void action_SelectMoleculeTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.SelectMoleculeTool;
            this.SetupPanel();
        }

        #endregion

        #region action226_SelectTool

        private void action_SelectTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.SelectTool;
            this.SetupPanel();
        }

        #endregion

        #region action227_TemplateTool

        private void action_TemplateTool(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.TemplateTool;
            // Unlike the other tool switches, this one asks SetupPanel to show the panel
            // explicitly instead of using the parameterless call.
            this.SetupPanel(PanelShowAction.Show);
        }

        #endregion
        
        #region action228_AtomPSE

        private void action_AtomPSE(object sender, EventArgs e)
        {
            // the button has shown the periodic table before its click; the menu item shows it here
            if (sender != this.toolBtnAtomPSE && !this.toolBtnAtomPSE.ChooseAtom())
                return;
            // This line is reached either after the button's own choice or after a successful
            // ChooseAtom from the menu. In both cases the button's SelectedAtom supplies the atom,
            // and the PSE button is marked as the checked atom button.
            this.ActivatePSEAtom(this.toolBtnAtomPSE.SelectedAtom);
            this.CheckAtomToolbarButton(this.toolBtnAtomPSE);
        }

        #endregion

        #region action231_AtomC

        /// <summary>
        /// Each element button passes a fixed index to ActivatePSEAtom and then checks its own
        /// toolbar button through CheckAtomToolbarButton.
        /// </summary>
        private void action_AtomC(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(6);
            this.CheckAtomToolbarButton(this.toolBtnAtomC);
        }

        #endregion

        #region action232_AtomH

        private void action_AtomH(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(1);
            this.CheckAtomToolbarButton(this.toolBtnAtomH);
        }

        #endregion

        #region action233_AtomN

        private void action_AtomN(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(7);
            this.CheckAtomToolbarButton(this.toolBtnAtomN);
        }

        #endregion

        #region action234_AtomO

        private void action_AtomO(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(8);
            this.CheckAtomToolbarButton(this.toolBtnAtomO);
        }

        #endregion

        #region action235_AtomS

        private void action_AtomS(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(16);
            this.CheckAtomToolbarButton(this.toolBtnAtomS);
        }

        #endregion

        #region action236_AtomF

        private void action_AtomF(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(9);
            this.CheckAtomToolbarButton(this.toolBtnAtomF);
        }

        #endregion

        #region action237_AtomCl

        private void action_AtomCl(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(17);
            this.CheckAtomToolbarButton(this.toolBtnAtomCl);
        }

        #endregion

        #region action238_AtomBr

        private void action_AtomBr(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(35);
            this.CheckAtomToolbarButton(this.toolBtnAtomBr);
        }

        #endregion

        #region action239_AtomP

        private void action_AtomP(object sender, EventArgs e)
        {
            this.ActivatePSEAtom(15);
            this.CheckAtomToolbarButton(this.toolBtnAtomP);
        }

        #endregion

        #region action240_AtomList

        /// <summary>
        /// A new AtomListData is created on every click, so the atom tool always starts from a
        /// fresh list rather than one left over from an earlier click.
        /// </summary>
        private void action_AtomList(object sender, EventArgs e)
        {
            AtomListData atomlistdata = new AtomListData();

            // The tool switch must come first. The following cast treats ActiveToolData as
            // AtomToolData, which relies on the atom tool already being active.
            this.chemEdit.ActiveTool = Tools.AtomTool;
            ((AtomToolData)this.chemEdit.ActiveToolData).StandardAtomData = atomlistdata;
            this.SetupPanel();
            this.CheckAtomToolbarButton(this.toolBtnAtomList);
        }

        #endregion

        #region action241_AtomA

        /// <summary>
        /// Query atom buttons go through ActivateQueryAtom, which installs a QueryAtomData of the
        /// given type on the atom tool instead of a periodic-table atom.
        /// </summary>
        private void action_AtomA(object sender, EventArgs e)
        {
            this.ActivateQueryAtom(QueryAtomTypes.AnyButH);
            this.CheckAtomToolbarButton(this.toolBtnAtomA);
        }

        #endregion

        #region action242_AtomQ

        private void action_AtomQ(object sender, EventArgs e)
        {
            this.ActivateQueryAtom(QueryAtomTypes.AnyButHC);
            this.CheckAtomToolbarButton(this.toolBtnAtomQ);
        }

        #endregion

        #region action243_AtomX

        private void action_AtomX(object sender, EventArgs e)
        {
            this.ActivateQueryAtom(QueryAtomTypes.Halogens);
            this.CheckAtomToolbarButton(this.toolBtnAtomX);
        }

        #endregion

        #region action244_AtomM

        private void action_AtomM(object sender, EventArgs e)
        {
            this.ActivateQueryAtom(QueryAtomTypes.Metals);
            this.CheckAtomToolbarButton(this.toolBtnAtomM);
        }

        #endregion

        #region action245_BondSingle

        /// <summary>
        /// Each bond action pairs ActivateBond, which switches to the bond tool and sets its bond
        /// type, with CheckBondToolbarButton, which leaves only that bond type's action checked.
        /// </summary>
        private void action_BondSingle(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Single);
            this.CheckBondToolbarButton(BondTypes.Single);
        }

        #endregion

        #region action246_BondDouble

        private void action_BondDouble(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Double);
            this.CheckBondToolbarButton(BondTypes.Double);
        }

        #endregion

        #region action247_BondTriple

        private void action_BondTriple(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Triple);
            this.CheckBondToolbarButton(BondTypes.Triple);
        }

        #endregion

        #region action248_BondQuadruple

        private void action_BondQuadruple(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Quadruple);
            this.CheckBondToolbarButton(BondTypes.Quadruple);
        }

        #endregion

        #region action249_BondDative

        private void action_BondDative(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Dative);
            this.CheckBondToolbarButton(BondTypes.Dative);
        }

        #endregion

        #region action251_BondStereoUp

        private void action_BondStereoUp(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleUp);
            this.CheckBondToolbarButton(BondTypes.SingleUp);
        }

        #endregion

        #region action252_BondStereoUpHollow

        private void action_BondStereoUpHollow(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleUpHollow);
            this.CheckBondToolbarButton(BondTypes.SingleUpHollow);
        }

        #endregion

        #region action253_BondStereoUpFromBoth

        private void action_BondStereoUpFromBoth(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleUpFromBoth);
            this.CheckBondToolbarButton(BondTypes.SingleUpFromBoth);
        }

        #endregion
        
        #region action254_BondStereoDown

        private void action_BondStereoDown(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleDown);
            this.CheckBondToolbarButton(BondTypes.SingleDown);
        }

        #endregion

        #region action255_BondStereoDownFromBoth

        private void action_BondStereoDownFromBoth(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleDownFromBoth);
            this.CheckBondToolbarButton(BondTypes.SingleDownFromBoth);
        }

        #endregion

        #region action256_BondStereoDownFromBothDashed

        private void action_BondStereoDownFromBothDashed(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleDownFromBothDashed);
            this.CheckBondToolbarButton(BondTypes.SingleDownFromBothDashed);
        }

        #endregion

        #region action257_BondStereoEither

        private void action_BondStereoEither(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleEither);
            this.CheckBondToolbarButton(BondTypes.SingleEither);
        }

        #endregion

        #region action258_BondStereoEitherFromBoth

        private void action_BondStereoEitherFromBoth(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleEitherFromBoth);
            this.CheckBondToolbarButton(BondTypes.SingleEitherFromBoth);
        }

        #endregion

        #region action259_BondDoubleEither

        private void action_BondDoubleEither(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.DoubleEither);
            this.CheckBondToolbarButton(BondTypes.DoubleEither);
        }

        #endregion

        #region action250_BondDoublePureUnknown

        private void action_BondDoublePureUnknown(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.DoublePureUnknown);
            this.CheckBondToolbarButton(BondTypes.DoublePureUnknown);
        }

        #endregion
        
        #region action261_BondAny

        private void action_BondAny(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Any);
            this.CheckBondToolbarButton(BondTypes.Any);
        }

        #endregion

        #region action262_BondAromatic

        private void action_BondAromatic(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.Aromatic);
            this.CheckBondToolbarButton(BondTypes.Aromatic);
        }

        #endregion

        #region action263_BondSingleDouble

        private void action_BondSingleDouble(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleOrDouble);
            this.CheckBondToolbarButton(BondTypes.SingleOrDouble);
        }

        #endregion

        #region action264_BondDoubleTriple

        private void action_BondDoubleTriple(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.DoubleOrTriple);
            this.CheckBondToolbarButton(BondTypes.DoubleOrTriple);
        }

        #endregion

        #region action265_BondSingleAromatic

        private void action_BondSingleAromatic(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.SingleOrAromatic);
            this.CheckBondToolbarButton(BondTypes.SingleOrAromatic);
        }

        #endregion

        #region action266_BondDoubleAromatic

        private void action_BondDoubleAromatic(object sender, EventArgs e)
        {
            this.ActivateBond(BondTypes.DoubleOrAromatic);
			this.CheckBondToolbarButton(BondTypes.DoubleOrAromatic);
        }

        #endregion

        #region action271_IncAtomCharge

        /// <summary>
        /// The charge increase and decrease actions only swap the active tool. Charges change
        /// later, when the tool is applied in the editor.
        /// </summary>
        private void action_IncAtomCharge(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.ChargeIncreaseTool;
            this.SetupPanel();
        }

        #endregion

        #region action272_DecAtomCharge

        private void action_DecAtomCharge(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.ChargeDecreaseTool;
            this.SetupPanel();
        }

        #endregion

        #region action273_BondTopologyRing

        /// <summary>
        /// The topology is written into the tool data after the tool switch, because the cast
        /// depends on the bond topology tool being active. The button check then reads that same
        /// topology.
        /// </summary>
        private void action_BondTopologyRing(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.BondTopologyTool;
            ((BondTopologyToolData)this.chemEdit.ActiveToolData).TargetTopology = BondTopologies.Ring;
            this.CheckActiveBondTopologyButton();
            this.SetupPanel();
        }

        #endregion

        #region action274_BondTopologyChain

        private void action_BondTopologyChain(object sender, EventArgs e)
        {
            this.chemEdit.ActiveTool = Tools.BondTopologyTool;
            ((BondTopologyToolData)this.chemEdit.ActiveToolData).TargetTopology = BondTopologies.Chain;
            this.CheckActiveBondTopologyButton();
            this.SetupPanel();
        }

        /// <summary>
        /// Checks the toolbar action that matches the bond topology tool's current target topology.
        /// It is called after the topology has been set.
        /// </summary>
        private void CheckActiveBondTopologyButton()
        {
            // When another tool is active, the cast below would not apply, so nothing is checked.
            if (this.chemEdit.ActiveTool != Tools.BondTopologyTool)
                return;

            BondTopologyToolData ttd = (BondTopologyToolData)this.chemEdit.ActiveToolData;
            Action action = null;
            // Only Chain selects the chain action; any other topology value falls through to the
            // ring action.
            if (ttd.TargetTopology == BondTopologies.Chain)
                action = (Action)this.actions.GetAction(BondTopologies.Chain);
            else
                action = (Action)this.actions.GetAction(BondTopologies.Ring);

            // If no action is registered for the topology, the current checks are left as they are
            // instead of being cleared.
            if (action == null)
                return;

            // All tool actions are unchecked first, so the topology action ends up the only
            // checked one.
            this.UncheckToolActions();
            action.Checked = true;
        }

        #endregion


        #region action291_Align

        private void action_Align(object sender, EventArgs e)
        {
            this.chemEdit.Align();
        }

        #endregion

        #region action292_FlipHorizontal

        /// <summary>
        /// Both flip actions call the same Flip method and differ only in the FlipAction value they
        /// pass.
        /// </summary>
        private void action_FlipHorizontal(object sender, EventArgs e)
        {
            this.chemEdit.Flip(ChemEdit.FlipAction.FlipHorizontal);
        }

        #endregion

        #region action293_FlipVertical

        private void action_FlipVertical(object sender, EventArgs e)
        {
            this.chemEdit.Flip(ChemEdit.FlipAction.FlipVertical);
        }

        #endregion

        #region action294_ChemistryClean

        /// <summary>
        /// Cleaning runs through AccordCleanChemistry rather than a call on chemEdit.
        /// </summary>
        private void action_ChemistryClean(object sender, EventArgs e)
        {
            this.AccordCleanChemistry();
        }

        #endregion

        #region action295_ChemistryClearMapping

        private void action_ChemistryClearMapping(object sender, EventArgs e)
        {
            this.chemEdit.ClearMapping();
        }

        #endregion

        #region action296_ChemistryAddChiralFlag

        private void action_ChemistryAddChiralFlag(object sender, EventArgs e)
        {
            this.chemEdit.AddChiralFlag();
        }

        #endregion

        #region action297_ChemistryCheckMapping

        private void action_ChemistryCheckMapping(object sender, EventArgs e)
        {
            this.chemEdit.ShowCurrentMapping();
        }

        #endregion


        #region action400_Templates

        /// <summary>
        /// The template dialog is modal. Everything after ShowDialog runs once it closes, whatever
        /// result it returns.
        /// </summary>
        private void action_Templates(object sender, EventArgs e)
        {
            AddTemplateDlg atdlg = new AddTemplateDlg();
            // Files the dialog cannot import itself are handed to ImportAccord through this
            // callback.
            atdlg.OnImportUnknownFile = new ImportUnknownFileEvent(this.ImportAccord);
            atdlg.ShowDialog();
			// The cached template toolbars are dropped before the grid and toolbar are rebuilt, so
			// SetupTemplateToolbar(true) starts from scratch and GetAvailableToolbars then sees
			// the rebuilt set.
			this.templateToolbars = null;
            this.templateGrid.RefreshTemplates();
            this.SetupTemplateToolbar(true);
			this.GetAvailableToolbars();
        }

        #endregion
        
        #region action500_ViewModeNormal

        /// <summary>
        /// The view mode is a property on the editor control; switching it here does not touch any
        /// toolbar state.
        /// </summary>
        private void action_ViewModeNormal(object sender, EventArgs e)
        {
			this.chemEdit.ViewMode = ChemEdit.ViewModes.Normal;
        }

        #endregion

        #region action501_ViewModeLayout

        private void action_ViewModeLayout(object sender, EventArgs e)
        {
			this.chemEdit.ViewMode = ChemEdit.ViewModes.Layout;
        }

        #endregion


        #region action510_ViewHydrogensOff

        /// <summary>
        /// Each hydrogen view action uses the one-argument overload, which updates both the toolbar
        /// image and the editor's configuration.
        /// </summary>
        private void action_ViewHydrogensOff(object sender, EventArgs e)
        {
			this.SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes.ShowNone);
        }

        #endregion

        #region action511_ViewHydrogensHetero

        private void action_ViewHydrogensHetero(object sender, EventArgs e)
        {
			this.SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes.ShowHetero);
        }

        #endregion

        #region action512_ViewHydrogensTerminal

        private void action_ViewHydrogensTerminal(object sender, EventArgs e)
        {
			this.SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes.ShowTerminal);
        }

        #endregion

        #region action513_ViewHydrogensHeteroTerminal

        private void action_ViewHydrogensHeteroTerminal(object sender, EventArgs e)
        {
			this.SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes.ShowHeteroTerminal);
        }

        #endregion

        #region action514_ViewHydrogensAll

        private void action_ViewHydrogensAll(object sender, EventArgs e)
        {
			this.SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes.ShowAll);
        }

        #endregion

		/// <summary>
		/// Convenience overload that always propagates the mode to the editor configuration.
		/// </summary>
		private void SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes HydrogenDisplay)
		{
			this.SetToolBtnHydrogenDisplayImage(HydrogenDisplay, true);
		}

		/// <summary>
		/// Shows the chosen hydrogen display mode on the toolbar button. When
		/// PropagateConfiguration is true, it also applies the mode to the sketch and the template
		/// grid; with false, only the button image changes.
		/// </summary>
		private void SetToolBtnHydrogenDisplayImage(HydrogenDisplayModes HydrogenDisplay, bool PropagateConfiguration)
		{
			switch (HydrogenDisplay)
			{
				// The button borrows the image of the matching menu item, so the button and menu
				// stay visually consistent. A mode not listed here leaves the image unchanged.
				case HydrogenDisplayModes.ShowNone:
					this.toolBtnViewHydrogens.Image = this.toolStripMnuHydrogensOff.Image;
					break;
				case HydrogenDisplayModes.ShowHetero:
					this.toolBtnViewHydrogens.Image = this.toolStripMnuHydrogensHetero.Image;
					break;
				case HydrogenDisplayModes.ShowTerminal:
					this.toolBtnViewHydrogens.Image = this.toolStripMnuHydrogensTerminal.Image;
					break;
				case HydrogenDisplayModes.ShowHeteroTerminal:
					this.toolBtnViewHydrogens.Image = this.toolStripMnuHydrogensHeteroTerminal.Image;
					break;
				case HydrogenDisplayModes.ShowAll:
					this.toolBtnViewHydrogens.Image = this.toolStripMnuHydrogensAll.Image;
					break;
			}
			if (PropagateConfiguration == true)
			{
				this.chemEdit.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode = HydrogenDisplay;
                // When running embedded in the Accord edition, changing the display mode marks the
                // embedded document as dirty, and the flag is only raised, never cleared, here.
                if (RunEmbedded && AppSettings.Instance.IsAccordDraw && FEmbeddedDirtyFlag == false)
					FEmbeddedDirtyFlag = true;
				// Recalculate runs before Refresh, so the repaint uses layouts that already
				// account for the new hydrogen mode.
				this.chemEdit.Recalculate();
				this.chemEdit.Refresh();
				// The template grid is given the editor's SketchConfiguration, so templates use
				// the same hydrogen display as the sketch.
				this.templateGrid.DefaultSketchConfiguration = this.chemEdit.SketchConfiguration;
			}
		}


        #region action700_PropertyPanel

        /// <summary>
        /// The action's checked state is read before anything changes and treated as the current
        /// visibility. A checked action hides the panel and an unchecked one shows it, which makes
        /// this a toggle.
        /// </summary>
        private void action_PropertyPanel(object sender, EventArgs e)
        {
            bool visible = this.actions.GetAction("PropertyPanel").Checked;

            PanelShowAction action = visible ? PanelShowAction.Hide : PanelShowAction.Show;
            this.SetupPanel(action);
        }

        #endregion

        #region action701_FormulaAtomsPanel

        /// <summary>
        /// The setting is flipped first. The menu check, the panel visibility and the layout then
        /// all read the new value, so they cannot drift apart.
        /// </summary>
        private void action_FormulaPanel(object sender, EventArgs e)
        {
			AppSettings.Instance.FormulaPanelVisible = !AppSettings.Instance.FormulaPanelVisible;

            // Only the action that belongs to the current edition is kept in sync with the
            // setting.
            if (AppSettings.Instance.IsAccordDraw)
                this.actions.GetAction("InformationPanelAccord").Checked = AppSettings.Instance.FormulaPanelVisible;
            else
                this.actions.GetAction("InformationPanelBradeto").Checked = AppSettings.Instance.FormulaPanelVisible;

            this.formulaPanel.Visible = AppSettings.Instance.FormulaPanelVisible;
            // The edit panel is laid out again after the visibility change, so the space the
            // formula panel takes is given or released.
            this.LayoutEditPanel();
        }

        #endregion


        #region action900_ShowHelp

        private void action_ShowHelp(object sender, EventArgs e)
        {
            try
            {
                // A missing help file is reported before Help.ShowHelp is tried. Any exception
                // from the call itself is reported with the same message key.
                if (!System.IO.File.Exists(AppSettings.Instance.HelpNamespace))
                {
                    Messages.ShowError("Error.HelpNotFound");
                    return;
                }
                Help.ShowHelp(this, AppSettings.Instance.HelpNamespace, HelpNavigator.TableOfContents);
            }
            catch (Exception ex)
            {
                Messages.ShowError("Error.HelpNotFound", ex);
            }
        }

        #endregion

        #region action910_About

        /// <summary>
        /// The edition name is set before the modal dialog opens, so the dialog can show it.
        /// </summary>
        private void action_About(object sender, EventArgs e)
        {
            AboutDlg dlg = new AboutDlg();
            dlg.Edition = this.EditionName;
            dlg.ShowDialog();
        }

        #endregion

        #region action930_Abort

        /// <summary>
        /// Closes the form, first asking for confirmation when the editor holds unsaved changes.
        /// With no editor, or no changes, it closes directly.
        /// </summary>
        private void action_Abort(object sender, System.EventArgs e)
        {
            if (chemEdit != null && chemEdit.Modified == true)
            {
                // A No answer keeps the form open with its changes intact.
                if (Messages.Ask("Message.CancelChanges", MessageBoxButtons.YesNo, this.OleClientApplicationName) == DialogResult.No)
                    return;
				// The embedded modified state is reset after confirmation, so the discarded
				// changes are not treated as pending when the form closes.
				this.ResetEmbeddedModified();
            }
            this.Close();
        }

        #endregion
        #region action920_SelectAll

        private void action_SelectAll(object sender, EventArgs e)
        {
            this.chemEdit.SelectAll();
        }

        #endregion

		/// <summary>
		/// The recent files submenu is rebuilt on every opening. Clearing it first stops entries
		/// from piling up across openings.
		/// </summary>
		private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			this.recentFilesToolStripMenuItem.DropDownItems.Clear();

			foreach (string sFile in AppSettings.Instance.RecentFiles)
			{
				// The item text is the full path, which recentFile_Click later passes to
				// OpenFileInternal.
				ToolStripMenuItem menu = new ToolStripMenuItem(sFile);
				menu.ToolTipText = sFile;
				menu.Click += new EventHandler(this.recentFile_Click);
				this.recentFilesToolStripMenuItem.DropDownItems.Add(menu);
				// Each new item is registered for a status hint, the same as the statically
				// created items.
				this.toolbarHelper.AddStatusHint(menu);
			}
		}

        /// <summary>
        /// These actions are enabled from the sketch's emptiness at the moment the menu opens, not
        /// kept in sync continuously.
        /// </summary>
        private void editToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.actions.GetAction("AddToTemplates").Enabled = (this.chemEdit.IsEmpty == false);
            this.actions.GetAction("SelectAll").Enabled = (this.chemEdit.IsEmpty == false);
        }

        /// <summary>
        /// Cleaning and the two mapping actions are disabled for an empty sketch, checked each time
        /// the menu opens.
        /// </summary>
        private void chemistryToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.actions.GetAction("ChemistryClean").Enabled = (this.chemEdit.IsEmpty == false);
            this.actions.GetAction("ClearMapping").Enabled = (this.chemEdit.IsEmpty == false);
            this.actions.GetAction("CheckMapping").Enabled = (this.chemEdit.IsEmpty == false);
        }

		/// <summary>
		/// Opens the recent file named by the clicked item's text. Senders that are not menu items
		/// are ignored.
		/// </summary>
		private void recentFile_Click(object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem menu = (ToolStripMenuItem)sender;
				// A true result from EnsureModifiedSaved stops the open, the same way as in
				// editTemplateToolStripMenuItem_Click.
				if (this.EnsureModifiedSaved())
					return;
				this.OpenFileInternal(menu.Text);
			}
		}

		#region Toolbar activation

		/// <summary>
		/// Both the atom toolbar and the query toolbar are passed, so checking a button on one can
		/// uncheck buttons on the other.
		/// </summary>
		private void CheckAtomToolbarButton(object o)
		{
			ToolStrip[] btns = new ToolStrip[]{toolStripAtomTools, toolStripAtomQuery};
			ToolbarHelper.CheckButton(btns, o, this.actions);
		}

		/// <summary>
		/// Switches to the atom tool with a new periodic-table atom at the given index and
		/// refreshes the panel.
		/// </summary>
		private void ActivatePSEAtom(int number)
		{
			PSEAtomData atomdata = new PSEAtomData();
			atomdata.Atom.PSEIndex = number;

			// The flag is raised only for the duration of the tool switch. It is already cleared
			// when the atom data is assigned on the following lines.
			this.ignoreAtomToolChangedEvent = true;
			this.chemEdit.ActiveTool = Tools.AtomTool;
			this.ignoreAtomToolChangedEvent = false;
			((AtomToolData)this.chemEdit.ActiveToolData).StandardAtomData = atomdata;

			this.SetupPanel();
		}

		/// <summary>
		/// Installs a new query atom of the given type on the atom tool. The tool is switched
		/// before the cast, as in ActivatePSEAtom.
		/// </summary>
		private void ActivateQueryAtom(QueryAtomTypes type)
		{
			QueryAtomData qad = new QueryAtomData();
			qad.QueryAtomType = type;

			this.chemEdit.ActiveTool = Tools.AtomTool;
			((AtomToolData)this.chemEdit.ActiveToolData).StandardAtomData = qad;
			this.SetupPanel();
		}

		/// <summary>
		/// Visits every BondTypes value and sets each registered action's check to whether it
		/// equals bondType. For example, with Double, the Double action is checked and Single,
		/// Triple and the others are unchecked.
		/// </summary>
		private void CheckBondToolbarButton(BondTypes bondType)
		{
			foreach (BondTypes bt in Enum.GetValues(typeof(BondTypes)))
			{
				// Bond types without a registered action come back as null and are skipped.
				Action action = (Action)this.actions.GetAction(bt);
				if (action != null)
					action.Checked = (bt == bondType);
			}
		}

		/// <summary>
		/// The bond type is set on the bond tool's StandardBondData, which requires the bond tool
		/// to be active when the cast runs.
		/// </summary>
		private void ActivateBond(BondTypes bondtype)
		{
			this.chemEdit.ActiveTool = Tools.BondTool;
			((BondToolData)this.chemEdit.ActiveToolData).StandardBondData.BondType = bondtype;
			this.SetupPanel();
		}

		#endregion


		/// <summary>
		/// Canceling the opening when no template is selected means the edit and delete items below
		/// only run from this menu with a selection present.
		/// </summary>
		private void contextMenuTemplates_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.templateGrid.SelectedTemplate == null)
				e.Cancel = true;
		}

		private void editTemplateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.EnsureModifiedSaved())
				return;
			// The file is looked up from the grid's selected cell index after unsaved changes have
			// been handled, then opened as the current document.
			string sFile = this.templateGrid.GetFileName(this.templateGrid.SelectedCellIndex);
			this.OpenFileInternal(sFile);
		}

		/// <summary>
		/// Asks before moving the selected template's file to the recycle bin, then refreshes the
		/// grid and the template toolbar.
		/// </summary>
		private void deleteTemplateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string sFile = this.templateGrid.GetFileName(this.templateGrid.SelectedCellIndex);
			string sTitle = System.IO.Path.GetFileName(sFile);
			// The prompt shows the file name with its template prefix removed.
			sTitle = TemplateFileInfo.RemovePrefix(sTitle);

			string sKey = "Question.DeleteFile";
			System.IO.FileInfo fi = new System.IO.FileInfo(sFile);
			// A read-only file gets its own question text, but the answer is handled the same way.
			if (fi.IsReadOnly)
				sKey = "Question.DeleteReadonlyFile";
			if (Messages.Ask(sKey, MessageBoxButtons.YesNo, sTitle) != DialogResult.Yes)
				return;

			try
			{
				// A false result and an exception both produce the same error message. The grid is
				// only refreshed after a successful move.
				bool bSuccess = EditorUtils.SendFileToRecyleBin(sFile);
				if (bSuccess == false)
				{
					Messages.ShowError("Error.CouldNotDeleteFile");
					return;
				}

				// The grid is refreshed before the toolbar is rebuilt with false, so both reflect
				// the deleted file.
				this.templateGrid.RefreshTemplates();
				this.SetupTemplateToolbar(false);
			}
			catch
			{
                Messages.ShowError("Error.CouldNotDeleteFile");
			}
		}

        /// <summary>
        /// Handles clipboard chain messages, application activation and child-window clicks. Every
        /// other message goes to the base form.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x308: // Windows Message WM_DRAWCLIPBOARD, This message is sent to the first window in the clipboard viewer chain when the content of the clipboard changes
                    // The form is told that paste availability may have changed before the message
                    // moves down the chain.
                    this.pasteAvailableChanged(this, EventArgs.Empty);
			        
                    // Forwarding passes the notification to the rest of the clipboard viewer
                    // chain; without it, later viewers would stop receiving clipboard changes.
                    WinAPI.SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    break;
                case 0x30d: // Windows Message WM_CHANGECBCHAIN, This message is sent to the first window in the clipboard viewer chain when a window is being removed from the chain.

	
                    if (m.WParam == nextClipboardViewer)
                    {
                        // When a clipboard viewer window receives the WM_CHANGECBCHAIN message, it should call the SendMessage function to pass the message to the next window in the chain, unless the next window is the window being removed. 
                        // In this case, the clipboard viewer should save the handle specified by the lParam parameter as the next window in the chain.
                        // Get the new next clipboard viewer
                        nextClipboardViewer = m.LParam;
                    }
                    else
                    {
                        WinAPI.SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    }
                    break;
				case 0x1C:// Windows Message WM_ACTIVATEAPP, This message is sent when a window belonging to a different application than the active window is about to be activated. The message is sent to the application whose window is being activated and to the application whose window is being deactivated.
                    // The base form handles activation first. The extra work below runs after it.
                    base.WndProc(ref m);
				    // A WParam of 1 means this application is being activated. Any other value is
				    // handled as deactivation.
				    if((int)m.WParam == 1)
					{
						this.AppActivated();
                        // A button stored for replay is triggered once after reactivation. Menu
                        // items open their drop-down, and other items are clicked.
                        if (this.buttonClickOnActivate != null)
						{
                            if (this.buttonClickOnActivate is ToolStripMenuItem)
                                ((ToolStripMenuItem)this.buttonClickOnActivate).ShowDropDown();
                            else
                                this.buttonClickOnActivate.PerformClick();
							// The stored button is cleared, so it fires only on the first
							// activation after it was set.
							this.buttonClickOnActivate = null;
						}
					}
    				else
	    			{
						// On deactivation the editor control is notified instead, and no stored
						// button is replayed.
						this.chemEdit.NotifyApplicationDeactivated();
					}
    		        break;
				case 0x210:
					// WM_PARENTNOTIFY
					int lmask = 0;

					// Calculate the mask of the low-order word
					for (int i = 0; i < 16; i++)
						lmask += (int)Math.Pow(2, i);

					// The mask built above sums 2^0 through 2^15, which is 65535 or 0xFFFF, so
					// only the low word of WParam is kept. For example, 0x00070201 becomes 0x0201.
					int lvalue = (int)m.WParam & lmask;  // Extract the event message

					// For a left button event, LParam holds the cursor position packed as x in the
					// low word and y in the high word, and it is passed on unchanged.
					if (lvalue == (int)WinAPI.WindowsMessage.WM_LBUTTONDOWN)
					{
						this.ProcessDirectClick((int)m.LParam);
					}
					// The base form still receives every parent notification, whether or not a
					// direct click was processed.
					base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }


    }
}
