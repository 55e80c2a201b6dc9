/*
 * Holds the application's Action objects in a Hashtable keyed by any object, together with the
 * identifier constants used to name them. Callers create actions through the AddAction overloads
 * and fetch them later by the same key with GetAction. Translate passes a language refresh on to
 * every stored action. The image list is stored in a static field, so Action can find default
 * images by identifier without a reference to this registry. Enumerating the registry yields the
 * Action values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace bradeto.app.chem.editor
{
    internal class Actions: IEnumerable
    {
        #region Instance

        /// <summary>
        /// Static and shared by all instances. Each new Actions replaces it, and every Action's
        /// default image lookup then uses the newest list.
        /// </summary>
        private static ImageList imageList;


        /// <summary>
        /// Keys are the objects passed to AddAction, and values are Action instances.
        /// </summary>
        private Hashtable actionList;

        #endregion

        #region Constant

        /// <summary>
        /// Each value is an identifier. It forms the resource keys "Action.&lt;value&gt;.Text" and
        /// "Action.&lt;value&gt;.ToolTipText" and names the image list entry. Some values differ
        /// from their constant names, such as ViewModeLayout, which is "Layout".
        /// </summary>
        public const string Abort = "Abort";
        public const string AboutDrataTix = "AboutDrataTix";
        public const string AboutAccordDraw = "AboutAccordDraw";
        public const string AddToTemplates = "AddToTemplates";
        public const string AtomC = "AtomC";
        public const string AtomH = "AtomH";
        public const string AtomF = "AtomF";
        public const string AtomCl = "AtomCl";
        public const string AtomBr = "AtomBr";
        public const string AtomO = "AtomO";
        public const string AtomN = "AtomN";
        public const string AtomS = "AtomS";
        public const string AtomP = "AtomP";
        public const string AtomA = "AtomA";
        public const string AtomQ = "AtomQ";
        public const string AtomX = "AtomX";
        public const string AtomM = "AtomM";
        public const string AtomList = "AtomList";
        public const string AtomPSE = "AtomPSE";
        public const string Align = "Align";
        public const string BondSingle = "BondSingle";
        public const string BondDouble = "BondDouble";
        public const string BondTriple = "BondTriple";
        public const string BondQuadruple = "BondQuadruple";
        public const string BondDative = "BondDative";
        public const string BondStereoUp = "BondStereoUp";
        public const string BondStereoUpHollow = "BondStereoUpHollow";
        public const string BondStereoDown = "BondStereoDown";
        public const string BondStereoDownFromBoth = "BondStereoDownFromBoth";
        public const string BondStereoDownFromBothDashed = "BondStereoDownFromBothDashed";
        public const string BondStereoEither = "BondStereoEither";
        public const string BondStereoEitherFromBoth = "BondStereoEitherFromBoth";
        public const string BondStereoUpFromBoth = "BondStereoUpFromBoth";
        public const string BondDoubleEither = "BondDoubleEither";
        public const string BondDoublePureUnknown = "BondDoublePureUnknown";
        public const string BondAny = "BondAny";
        public const string BondAromatic = "BondAromatic";
        public const string BondSingleDouble = "BondSingleDouble";
        public const string BondDoubleTriple = "BondDoubleTriple";
        public const string BondDoubleAromatic = "BondDoubleAromatic";
        public const string BondSingleAromatic = "BondSingleAromatic";
        public const string BondBondAromatic = "BondBondAromatic";
        public const string Copy = "Copy";
        public const string Cut = "Cut";
        public const string Delete = "Delete";
        public const string ExitDrataTix = "ExitDrataTix";
        public const string ExitAccordDraw = "ExitAccordDraw";
        public const string FlipHorizontal = "FlipHorizontal";
        public const string FlipVertical = "FlipVertical";
        public const string HotspotTool = "HotspotTool";
        public const string New = "New";
        public const string OleBack = "OleBack";
        public const string Open = "Open";
        public const string PageSetup = "PageSetup";
        public const string Paste = "Paste";
        public const string Print = "Print";
        public const string PropertyPanel = "PropertyPanel";
        public const string Redo = "Redo";
        public const string Save = "Save";
        public const string SaveAs = "SaveAs";
        public const string SelectAll = "SelectAll";
        public const string Settings = "Settings";
        public const string ShowHelpDrataTix = "ShowHelpDrataTix";
        public const string ShowHelpAccordDraw = "ShowHelpAccordDraw";
        public const string Templates = "Templates";
        public const string Undo = "Undo";
        public const string ViewModeLayout = "Layout";
        public const string ViewModeNormal = "Normal";
        public const string ViewHydrogensOff = "HydrogensOff";
        public const string ViewHydrogensHetero = "HydrogensHetero";
        public const string ViewHydrogensTerminal = "HydrogensTerminal";
        public const string ViewHydrogensHeteroTerminal = "HydrogensHeteroTerminal";
        public const string ViewHydrogensAll = "HydrogensAll";
        public const string IncAtomCharge = "ChargeIncreaseTool";
        public const string DecAtomCharge = "ChargeDecreaseTool";
        public const string SetBondTopologyRing = "SetBondTopologyRing";
        public const string SetBondTopologyChain = "SetBondTopologyChain";
        public const string ChemistryClean = "ChemistryClean";
        public const string ChemistryClearMapping = "ClearMapping";
        public const string ChemistryCheckMapping = "CheckMapping";
        public const string ChemistryAddChiralFlag = "AddChiralFlag";
        public const string InformationPanelBradeto = "InformationPanelBradeto";
        public const string InformationPanelAccord = "InformationPanelAccord";
        #endregion

        #region Constructor

        /// <summary>
        /// Calling this again replaces the static image list that all existing actions share.
        /// </summary>
        public Actions(ImageList images)
        {
            imageList = images;
            actionList = new Hashtable();
        }
        #endregion

        #region Methods

        /// <summary>
        /// The identifier doubles as the lookup key, and the action is translatable.
        /// </summary>
        public Action AddAction(string key, EventHandler handler)
        {
            Action item = new Action(key,handler,true);
            // Hashtable.Add throws ArgumentException on a duplicate key, so each key can be
            // registered only once.
            actionList.Add(key, item);
            return item;
        }

        public Action AddAction(string key, EventHandler handler, bool isTranslatable)
        {
            Action item = new Action(key, handler, isTranslatable);
            actionList.Add(key, item);
            return item;
        }

        /// <summary>
        /// Separates the lookup key from the identifier, so several actions can share one
        /// identifier, with its strings and image, under different keys.
        /// </summary>
        public Action AddAction(object key, string identifier, EventHandler handler)
        {
            Action item = new Action(identifier, handler, true);
            actionList.Add(key, item);
            return item;
 
        }

        public Action AddAction(object key, string identifier, EventHandler handler, bool isTranslatable)
        {
            Action item = new Action(identifier, handler, isTranslatable);
            actionList.Add(key, item);
            return item;
        }

        /// <summary>
        /// Calls Translate on each action; actions created as not translatable ignore the call and
        /// keep their text.
        /// </summary>
        public void Translate()
        {
        
             foreach (Action Act in actionList.Values)
             {
                 Act.Translate();
             }
        
         }

        /// <summary>
        /// Returns null for an unknown key, since the Hashtable indexer returns null when a key is
        /// missing.
        /// </summary>
        public Action GetAction(object key)
        {
            return (Action) actionList[key];
        }

        #endregion

        #region Properties
        internal static ImageList ImageList
        {
            get
            {
                return imageList;
            }
        }
        #endregion

        #region IEnumerable Members

 

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {

           // Actions come out in Hashtable order, which need not match the order in which they
           // were added.
           return  actionList.Values.GetEnumerator();
        }

    #endregion
}
}
