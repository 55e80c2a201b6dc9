namespace bradeto.app.chem.editor {
  #region Using directives

  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Printing;
  using System.Drawing.Text;
  using System.Windows.Forms;

  using System.Diagnostics.CodeAnalysis;
  using System.Resources;
  using System.Runtime.CompilerServices;
  #endregion

  /// <summary>
  /// The application's main form.
  /// </summary>
  public partial class MainForm : Form {
    void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.splitPanelProps = new System.Windows.Forms.Panel();
      this.toolStripPropertyGrid = new System.Windows.Forms.ToolStrip();
      this.toolBtnFilterAtoms = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFilterBonds = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFilterBrackets = new System.Windows.Forms.ToolStripButton();
      this.toolbtnFilterText = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFilterMetalBonds = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFilterCommon = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFilterFragments = new System.Windows.Forms.ToolStripButton();
      this.toolComboTemplateDir = new System.Windows.Forms.ToolStripComboBox();
      this.panelProperties = new System.Windows.Forms.TableLayoutPanel();
      this.labelNoItems = new System.Windows.Forms.Label();
      this.pictureBoxAccordBondSingleDoubleTool = new System.Windows.Forms.PictureBox();
      this.pictureBoxAccordAtomTool = new System.Windows.Forms.PictureBox();
      this.splitPanelEdit = new System.Windows.Forms.Panel();
      this.pictureBoxLogoDrataTix = new System.Windows.Forms.PictureBox();
      this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabelModified = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripBondTools = new System.Windows.Forms.ToolStrip();
      this.toolBtnBondSingle = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondDouble = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondTriple = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorStereo = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnBondStereoUp = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondStereoDown = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondStereoEither = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondDoubleEither = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorBondDative = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnBondDative = new System.Windows.Forms.ToolStripButton();
      this.toolStripAtomProperties = new System.Windows.Forms.ToolStrip();
      this.toolBtnIncCharge = new System.Windows.Forms.ToolStripButton();
      this.toolBtnDecCharge = new System.Windows.Forms.ToolStripButton();
      this.toolStripStandard = new System.Windows.Forms.ToolStrip();
      this.toolBtnOleBack = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorOleBack = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnNew = new System.Windows.Forms.ToolStripButton();
      this.toolBtnOpen = new System.Windows.Forms.ToolStripButton();
      this.toolBtnSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnPrint = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnAddToTemplates = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnCut = new System.Windows.Forms.ToolStripButton();
      this.toolBtnCopy = new System.Windows.Forms.ToolStripButton();
      this.toolBtnPaste = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnChemistryClean = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorChemistry = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnUndo = new System.Windows.Forms.ToolStripButton();
      this.toolBtnRedo = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripComboScale = new System.Windows.Forms.ToolStripComboBox();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnViewHydrogens = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripMnuHydrogensOff = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMnuHydrogensHetero = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMnuHydrogensTerminal = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMnuHydrogensHeteroTerminal = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMnuHydrogensAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorHydrogens = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnViewModeNormal = new System.Windows.Forms.ToolStripButton();
      this.toolBtnViewModeLayout = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorLayout = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnProperty = new System.Windows.Forms.ToolStripButton();
      this.toolBtnInfoPane = new System.Windows.Forms.ToolStripButton();
      this.toolStripAtomTools = new System.Windows.Forms.ToolStrip();
      this.toolBtnAtomC = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomH = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomN = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomO = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomS = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomF = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomCl = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomBr = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomP = new System.Windows.Forms.ToolStripButton();
      this.toolStripStandardTools = new System.Windows.Forms.ToolStrip();
      this.toolBtnSelectTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnSelectMoleculeTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnRubberTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBracketTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnChainTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnTextTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnPlusTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnArrowTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnMappingTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnMetalBondTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnTemplateTool = new System.Windows.Forms.ToolStripButton();
      this.toolBtnHotspot = new System.Windows.Forms.ToolStripButton();
      this.toolStripBondProperties = new System.Windows.Forms.ToolStrip();
      this.toolBtnSetBondInRing = new System.Windows.Forms.ToolStripButton();
      this.toolBtnSetBondInChain = new System.Windows.Forms.ToolStripButton();
      this.toolStripBondQuery = new System.Windows.Forms.ToolStrip();
      this.toolBtnBondAny = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondSingleDouble = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondDoubleTriple = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondAromatic = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondSingleAromatic = new System.Windows.Forms.ToolStripButton();
      this.toolBtnBondDoubleAromatic = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorTopology = new System.Windows.Forms.ToolStripSeparator();
      this.toolBtnExtBondInRing = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondInChain = new System.Windows.Forms.ToolStripButton();
      this.toolStripExtBondTools = new System.Windows.Forms.ToolStrip();
      this.toolBtnExtBondQuadruple = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondDative = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondStereoUpFromBoth = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondStereoDownFromBoth = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondStereoEitherFromBoth = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondStereoUpHollow = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondStereoDownFromBothDashed = new System.Windows.Forms.ToolStripButton();
      this.toolBtnExtBondDoublePureUnknown = new System.Windows.Forms.ToolStripButton();
      this.toolStripAtomQuery = new System.Windows.Forms.ToolStrip();
      this.toolBtnAtomList = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomQ = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomA = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomX = new System.Windows.Forms.ToolStripButton();
      this.toolBtnAtomM = new System.Windows.Forms.ToolStripButton();
      this.toolStripArrangement = new System.Windows.Forms.ToolStrip();
      this.toolBtnAlign = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFlipHorizontal = new System.Windows.Forms.ToolStripButton();
      this.toolBtnFlipVertical = new System.Windows.Forms.ToolStripButton();
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuNew = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
      this.menuPageSetup = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.recentFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.menuAbort = new System.Windows.Forms.ToolStripMenuItem();
      this.menuClose = new System.Windows.Forms.ToolStripMenuItem();
      this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
      this.menuRedo = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.menuCut = new System.Windows.Forms.ToolStripMenuItem();
      this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.menuPaste = new System.Windows.Forms.ToolStripMenuItem();
      this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.menuAddToTemplates = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
      this.menuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSelectTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSelectMoleculeTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuRubberTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomC = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomH = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomN = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomO = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomS = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomF = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomCl = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomBr = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomP = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomPSE = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
      this.menuAtomList = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomQ = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomA = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomX = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomM = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondSingle = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondDouble = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondTriple = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondQuadruple = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorBondsSimple = new System.Windows.Forms.ToolStripSeparator();
      this.menuBondDative = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorBondsDative = new System.Windows.Forms.ToolStripSeparator();
      this.menuBondStereoUp = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondStereoDown = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondStereoEither = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondDoubleEither = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorBondsStereo = new System.Windows.Forms.ToolStripSeparator();
      this.menuBondStereoUpFromBoth = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondStereoDownFromBoth = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondStereoEitherFromBoth = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondStereoDownFromBothDashed = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondStereoUpHollow = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondDoublePureUnknown = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorBondsStereoExt = new System.Windows.Forms.ToolStripSeparator();
      this.menuBondAny = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondAromatic = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondSingleDouble = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondDoubleTriple = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondSingleAromatic = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondDoubleAromatic = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBracketTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuChainTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuTextTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuPlusTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuArrowTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuMappingTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuMetalBondTool = new System.Windows.Forms.ToolStripMenuItem();
      this.menuTemplateTool = new System.Windows.Forms.ToolStripMenuItem();
      this.hotspotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomProperties = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomPropIncCharge = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAtomPropDecCharge = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondProperties = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondPropTopChain = new System.Windows.Forms.ToolStripMenuItem();
      this.menuBondPropTopRing = new System.Windows.Forms.ToolStripMenuItem();
      this.arrangementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuAlign = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFlipHorizontal = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFlipVertical = new System.Windows.Forms.ToolStripMenuItem();
      this.chemistryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuChemistryClean = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorChemistryClean = new System.Windows.Forms.ToolStripSeparator();
      this.menuChemistryCheckMapping = new System.Windows.Forms.ToolStripMenuItem();
      this.menuChemistryClearMapping = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorChemistryChiral = new System.Windows.Forms.ToolStripSeparator();
      this.menuChemistryAddChiralFlag = new System.Windows.Forms.ToolStripMenuItem();
      this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuTemplates = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
      this.menuSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.modeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewModeNormal = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewModeLayout = new System.Windows.Forms.ToolStripMenuItem();
      this.toolbarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showHydrogensToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewHydrogensOff = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewHydrogensHetero = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewHydrogensTerminal = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewHydrogensHeteroTerminal = new System.Windows.Forms.ToolStripMenuItem();
      this.menuViewHydrogensAll = new System.Windows.Forms.ToolStripMenuItem();
      this.menuPropertyPanel = new System.Windows.Forms.ToolStripMenuItem();
      this.menuFormula = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuShowHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.invisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuToolbars = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.printDocument = new System.Drawing.Printing.PrintDocument();
      this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
      this.contextMenuTemplates = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.editTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuAddTemplate = new System.Windows.Forms.ToolStripMenuItem();
      this.printDialog = new System.Windows.Forms.PrintDialog();
      this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
      this.ActionImages = new System.Windows.Forms.ImageList(this.components);
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.splitPanelProps.SuspendLayout();
      this.toolStripPropertyGrid.SuspendLayout();
      this.panelProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccordBondSingleDoubleTool)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccordAtomTool)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoDrataTix)).BeginInit();
      this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.toolStripBondTools.SuspendLayout();
      this.toolStripAtomProperties.SuspendLayout();
      this.toolStripStandard.SuspendLayout();
      this.toolStripAtomTools.SuspendLayout();
      this.toolStripStandardTools.SuspendLayout();
      this.toolStripBondProperties.SuspendLayout();
      this.toolStripBondQuery.SuspendLayout();
      this.toolStripExtBondTools.SuspendLayout();
      this.toolStripAtomQuery.SuspendLayout();
      this.toolStripArrangement.SuspendLayout();
      this.menuStrip.SuspendLayout();
      this.contextMenuToolbars.SuspendLayout();
      this.contextMenuTemplates.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      resources.ApplyResources(this.splitContainer, "splitContainer");
      this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.BackColor = System.Drawing.Color.Transparent;
      this.splitContainer.Panel1.Controls.Add(this.splitPanelProps);
      resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.pictureBoxAccordBondSingleDoubleTool);
      this.splitContainer.Panel2.Controls.Add(this.pictureBoxAccordAtomTool);
      this.splitContainer.Panel2.Controls.Add(this.splitPanelEdit);
      this.splitContainer.Panel2.Controls.Add(this.pictureBoxLogoDrataTix);
      this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
      this.splitContainer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitContainer_MouseDown);
      this.splitContainer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer_MouseUp);
      // 
      // splitPanelProps
      // 
      this.splitPanelProps.Controls.Add(this.toolStripPropertyGrid);
      this.splitPanelProps.Controls.Add(this.panelProperties);
      resources.ApplyResources(this.splitPanelProps, "splitPanelProps");
      this.splitPanelProps.Name = "splitPanelProps";
      this.splitPanelProps.Resize += new System.EventHandler(this.splitPanelProps_Resize);
      // 
      // toolStripPropertyGrid
      // 
      this.toolStripPropertyGrid.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnFilterAtoms,
            this.toolBtnFilterBonds,
            this.toolBtnFilterBrackets,
            this.toolbtnFilterText,
            this.toolBtnFilterMetalBonds,
            this.toolBtnFilterCommon,
            this.toolBtnFilterFragments,
            this.toolComboTemplateDir});
      this.toolStripPropertyGrid.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      resources.ApplyResources(this.toolStripPropertyGrid, "toolStripPropertyGrid");
      this.toolStripPropertyGrid.Name = "toolStripPropertyGrid";
      // 
      // toolBtnFilterAtoms
      // 
      this.toolBtnFilterAtoms.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFilterAtoms, "toolBtnFilterAtoms");
      this.toolBtnFilterAtoms.Name = "toolBtnFilterAtoms";
      this.toolBtnFilterAtoms.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolBtnFilterBonds
      // 
      this.toolBtnFilterBonds.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFilterBonds, "toolBtnFilterBonds");
      this.toolBtnFilterBonds.Name = "toolBtnFilterBonds";
      this.toolBtnFilterBonds.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolBtnFilterBrackets
      // 
      this.toolBtnFilterBrackets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFilterBrackets, "toolBtnFilterBrackets");
      this.toolBtnFilterBrackets.Name = "toolBtnFilterBrackets";
      this.toolBtnFilterBrackets.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolbtnFilterText
      // 
      this.toolbtnFilterText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolbtnFilterText, "toolbtnFilterText");
      this.toolbtnFilterText.Name = "toolbtnFilterText";
      this.toolbtnFilterText.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolbtnFilterText.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolBtnFilterMetalBonds
      // 
      this.toolBtnFilterMetalBonds.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFilterMetalBonds, "toolBtnFilterMetalBonds");
      this.toolBtnFilterMetalBonds.Name = "toolBtnFilterMetalBonds";
      this.toolBtnFilterMetalBonds.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolBtnFilterCommon
      // 
      this.toolBtnFilterCommon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFilterCommon, "toolBtnFilterCommon");
      this.toolBtnFilterCommon.Name = "toolBtnFilterCommon";
      this.toolBtnFilterCommon.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolBtnFilterFragments
      // 
      this.toolBtnFilterFragments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFilterFragments, "toolBtnFilterFragments");
      this.toolBtnFilterFragments.Name = "toolBtnFilterFragments";
      this.toolBtnFilterFragments.Click += new System.EventHandler(this.propertyGridToolBar_ButtonClicked);
      // 
      // toolComboTemplateDir
      // 
      this.toolComboTemplateDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolComboTemplateDir.DropDownWidth = 140;
      resources.ApplyResources(this.toolComboTemplateDir, "toolComboTemplateDir");
      this.toolComboTemplateDir.Name = "toolComboTemplateDir";
      this.toolComboTemplateDir.SelectedIndexChanged += new System.EventHandler(this.templatePath_SelectionChanged);
      // 
      // panelProperties
      // 
      this.panelProperties.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.panelProperties, "panelProperties");
      this.panelProperties.Controls.Add(this.labelNoItems, 1, 1);
      this.panelProperties.Name = "panelProperties";
      // 
      // labelNoItems
      // 
      resources.ApplyResources(this.labelNoItems, "labelNoItems");
      this.labelNoItems.Name = "labelNoItems";
      // 
      // pictureBoxAccordBondSingleDoubleTool
      // 
      resources.ApplyResources(this.pictureBoxAccordBondSingleDoubleTool, "pictureBoxAccordBondSingleDoubleTool");
      this.pictureBoxAccordBondSingleDoubleTool.Name = "pictureBoxAccordBondSingleDoubleTool";
      this.pictureBoxAccordBondSingleDoubleTool.TabStop = false;
      // 
      // pictureBoxAccordAtomTool
      // 
      resources.ApplyResources(this.pictureBoxAccordAtomTool, "pictureBoxAccordAtomTool");
      this.pictureBoxAccordAtomTool.Name = "pictureBoxAccordAtomTool";
      this.pictureBoxAccordAtomTool.TabStop = false;
      // 
      // splitPanelEdit
      // 
      resources.ApplyResources(this.splitPanelEdit, "splitPanelEdit");
      this.splitPanelEdit.Name = "splitPanelEdit";
      this.splitPanelEdit.Resize += new System.EventHandler(this.splitPanelEdit_Resize);
      // 
      // pictureBoxLogoDrataTix
      // 
      resources.ApplyResources(this.pictureBoxLogoDrataTix, "pictureBoxLogoDrataTix");
      this.pictureBoxLogoDrataTix.Name = "pictureBoxLogoDrataTix";
      this.pictureBoxLogoDrataTix.TabStop = false;
      // 
      // toolStripContainer.BottomToolStripPanel
      // 
      this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
      // 
      // toolStripContainer.ContentPanel
      // 
      this.toolStripContainer.ContentPanel.BackColor = System.Drawing.Color.Transparent;
      this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
      resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
      resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
      this.toolStripContainer.Name = "toolStripContainer";
      // 
      // toolStripContainer.TopToolStripPanel
      // 
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripBondQuery);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripBondTools);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripBondProperties);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripExtBondTools);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripStandardTools);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripAtomProperties);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripAtomTools);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripStandard);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripArrangement);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripAtomQuery);
      // 
      // statusStrip
      // 
      resources.ApplyResources(this.statusStrip, "statusStrip");
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelModified,
            this.toolStripStatusLabel});
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
      this.statusStrip.ShowItemToolTips = true;
      // 
      // toolStripStatusLabelModified
      // 
      resources.ApplyResources(this.toolStripStatusLabelModified, "toolStripStatusLabelModified");
      this.toolStripStatusLabelModified.AutoToolTip = true;
      this.toolStripStatusLabelModified.BackColor = System.Drawing.Color.Transparent;
      this.toolStripStatusLabelModified.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
      this.toolStripStatusLabelModified.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
      this.toolStripStatusLabelModified.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripStatusLabelModified.Margin = new System.Windows.Forms.Padding(0, 3, 4, 0);
      this.toolStripStatusLabelModified.Name = "toolStripStatusLabelModified";
      // 
      // toolStripStatusLabel
      // 
      this.toolStripStatusLabel.BackColor = System.Drawing.Color.Transparent;
      this.toolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
      this.toolStripStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
      this.toolStripStatusLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.toolStripStatusLabel.Name = "toolStripStatusLabel";
      resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
      this.toolStripStatusLabel.Spring = true;
      this.toolStripStatusLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStripStatusLabel_Paint);
      // 
      // toolStripBondTools
      // 
      resources.ApplyResources(this.toolStripBondTools, "toolStripBondTools");
      this.toolStripBondTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnBondSingle,
            this.toolBtnBondDouble,
            this.toolBtnBondTriple,
            this.toolStripSeparatorStereo,
            this.toolBtnBondStereoUp,
            this.toolBtnBondStereoDown,
            this.toolBtnBondStereoEither,
            this.toolBtnBondDoubleEither,
            this.toolStripSeparatorBondDative,
            this.toolBtnBondDative});
      this.toolStripBondTools.Name = "toolStripBondTools";
      // 
      // toolBtnBondSingle
      // 
      this.toolBtnBondSingle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondSingle, "toolBtnBondSingle");
      this.toolBtnBondSingle.Name = "toolBtnBondSingle";
      // 
      // toolBtnBondDouble
      // 
      this.toolBtnBondDouble.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondDouble, "toolBtnBondDouble");
      this.toolBtnBondDouble.Name = "toolBtnBondDouble";
      // 
      // toolBtnBondTriple
      // 
      this.toolBtnBondTriple.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondTriple, "toolBtnBondTriple");
      this.toolBtnBondTriple.Name = "toolBtnBondTriple";
      // 
      // toolStripSeparatorStereo
      // 
      this.toolStripSeparatorStereo.Name = "toolStripSeparatorStereo";
      resources.ApplyResources(this.toolStripSeparatorStereo, "toolStripSeparatorStereo");
      // 
      // toolBtnBondStereoUp
      // 
      this.toolBtnBondStereoUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondStereoUp, "toolBtnBondStereoUp");
      this.toolBtnBondStereoUp.Name = "toolBtnBondStereoUp";
      // 
      // toolBtnBondStereoDown
      // 
      this.toolBtnBondStereoDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondStereoDown, "toolBtnBondStereoDown");
      this.toolBtnBondStereoDown.Name = "toolBtnBondStereoDown";
      // 
      // toolBtnBondStereoEither
      // 
      this.toolBtnBondStereoEither.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondStereoEither, "toolBtnBondStereoEither");
      this.toolBtnBondStereoEither.Name = "toolBtnBondStereoEither";
      // 
      // toolBtnBondDoubleEither
      // 
      this.toolBtnBondDoubleEither.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondDoubleEither, "toolBtnBondDoubleEither");
      this.toolBtnBondDoubleEither.Name = "toolBtnBondDoubleEither";
      // 
      // toolStripSeparatorBondDative
      // 
      this.toolStripSeparatorBondDative.Name = "toolStripSeparatorBondDative";
      resources.ApplyResources(this.toolStripSeparatorBondDative, "toolStripSeparatorBondDative");
      // 
      // toolBtnBondDative
      // 
      this.toolBtnBondDative.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondDative, "toolBtnBondDative");
      this.toolBtnBondDative.Name = "toolBtnBondDative";
      // 
      // toolStripAtomProperties
      // 
      resources.ApplyResources(this.toolStripAtomProperties, "toolStripAtomProperties");
      this.toolStripAtomProperties.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnIncCharge,
            this.toolBtnDecCharge});
      this.toolStripAtomProperties.Name = "toolStripAtomProperties";
      // 
      // toolBtnIncCharge
      // 
      this.toolBtnIncCharge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnIncCharge, "toolBtnIncCharge");
      this.toolBtnIncCharge.Name = "toolBtnIncCharge";
      // 
      // toolBtnDecCharge
      // 
      this.toolBtnDecCharge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnDecCharge, "toolBtnDecCharge");
      this.toolBtnDecCharge.Name = "toolBtnDecCharge";
      // 
      // toolStripStandard
      // 
      resources.ApplyResources(this.toolStripStandard, "toolStripStandard");
      this.toolStripStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnOleBack,
            this.toolStripSeparatorOleBack,
            this.toolBtnNew,
            this.toolBtnOpen,
            this.toolBtnSave,
            this.toolStripSeparator4,
            this.toolBtnPrint,
            this.toolStripSeparator1,
            this.toolBtnAddToTemplates,
            this.toolStripSeparator16,
            this.toolBtnCut,
            this.toolBtnCopy,
            this.toolBtnPaste,
            this.toolStripSeparator2,
            this.toolBtnChemistryClean,
            this.toolStripSeparatorChemistry,
            this.toolBtnUndo,
            this.toolBtnRedo,
            this.toolStripSeparator3,
            this.toolStripComboScale,
            this.toolStripSeparator5,
            this.toolBtnViewHydrogens,
            this.toolStripSeparatorHydrogens,
            this.toolBtnViewModeNormal,
            this.toolBtnViewModeLayout,
            this.toolStripSeparatorLayout,
            this.toolBtnProperty,
            this.toolBtnInfoPane});
      this.toolStripStandard.Name = "toolStripStandard";
      this.toolStripStandard.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.toolStripStandard_HelpRequested);
      // 
      // toolBtnOleBack
      // 
      this.toolBtnOleBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnOleBack.Name = "toolBtnOleBack";
      resources.ApplyResources(this.toolBtnOleBack, "toolBtnOleBack");
      // 
      // toolStripSeparatorOleBack
      // 
      this.toolStripSeparatorOleBack.Name = "toolStripSeparatorOleBack";
      resources.ApplyResources(this.toolStripSeparatorOleBack, "toolStripSeparatorOleBack");
      // 
      // toolBtnNew
      // 
      this.toolBtnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnNew, "toolBtnNew");
      this.toolBtnNew.Name = "toolBtnNew";
      // 
      // toolBtnOpen
      // 
      this.toolBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnOpen, "toolBtnOpen");
      this.toolBtnOpen.Name = "toolBtnOpen";
      // 
      // toolBtnSave
      // 
      this.toolBtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnSave, "toolBtnSave");
      this.toolBtnSave.Name = "toolBtnSave";
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // toolBtnPrint
      // 
      this.toolBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnPrint.Name = "toolBtnPrint";
      resources.ApplyResources(this.toolBtnPrint, "toolBtnPrint");
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolBtnAddToTemplates
      // 
      this.toolBtnAddToTemplates.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnAddToTemplates.Name = "toolBtnAddToTemplates";
      resources.ApplyResources(this.toolBtnAddToTemplates, "toolBtnAddToTemplates");
      // 
      // toolStripSeparator16
      // 
      this.toolStripSeparator16.Name = "toolStripSeparator16";
      resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
      // 
      // toolBtnCut
      // 
      this.toolBtnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnCut, "toolBtnCut");
      this.toolBtnCut.Name = "toolBtnCut";
      // 
      // toolBtnCopy
      // 
      this.toolBtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnCopy, "toolBtnCopy");
      this.toolBtnCopy.Name = "toolBtnCopy";
      // 
      // toolBtnPaste
      // 
      this.toolBtnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnPaste, "toolBtnPaste");
      this.toolBtnPaste.Name = "toolBtnPaste";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolBtnChemistryClean
      // 
      this.toolBtnChemistryClean.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnChemistryClean, "toolBtnChemistryClean");
      this.toolBtnChemistryClean.Name = "toolBtnChemistryClean";
      // 
      // toolStripSeparatorChemistry
      // 
      this.toolStripSeparatorChemistry.Name = "toolStripSeparatorChemistry";
      resources.ApplyResources(this.toolStripSeparatorChemistry, "toolStripSeparatorChemistry");
      // 
      // toolBtnUndo
      // 
      this.toolBtnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnUndo, "toolBtnUndo");
      this.toolBtnUndo.Name = "toolBtnUndo";
      // 
      // toolBtnRedo
      // 
      this.toolBtnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnRedo, "toolBtnRedo");
      this.toolBtnRedo.Name = "toolBtnRedo";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripComboScale
      // 
      this.toolStripComboScale.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.toolStripComboScale.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.toolStripComboScale.DropDownHeight = 240;
      this.toolStripComboScale.DropDownWidth = 150;
      resources.ApplyResources(this.toolStripComboScale, "toolStripComboScale");
      this.toolStripComboScale.Name = "toolStripComboScale";
      this.toolStripComboScale.KeyUp += new System.Windows.Forms.KeyEventHandler(this.toolStripComboScale_KeyUp);
      this.toolStripComboScale.Leave += new System.EventHandler(this.toolStripComboScale_Leave);
      this.toolStripComboScale.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStripComboScale_MouseMove);
      this.toolStripComboScale.DropDownClosed += new System.EventHandler(this.toolStripComboScale_DropDownClosed);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // toolBtnViewHydrogens
      // 
      this.toolBtnViewHydrogens.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnViewHydrogens.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMnuHydrogensOff,
            this.toolStripMnuHydrogensHetero,
            this.toolStripMnuHydrogensTerminal,
            this.toolStripMnuHydrogensHeteroTerminal,
            this.toolStripMnuHydrogensAll});
      resources.ApplyResources(this.toolBtnViewHydrogens, "toolBtnViewHydrogens");
      this.toolBtnViewHydrogens.Name = "toolBtnViewHydrogens";
      this.toolBtnViewHydrogens.DropDownOpening += new System.EventHandler(this.toolBtnViewHydrogens_DropDownOpening);
      // 
      // toolStripMnuHydrogensOff
      // 
      this.toolStripMnuHydrogensOff.Name = "toolStripMnuHydrogensOff";
      resources.ApplyResources(this.toolStripMnuHydrogensOff, "toolStripMnuHydrogensOff");
      // 
      // toolStripMnuHydrogensHetero
      // 
      this.toolStripMnuHydrogensHetero.Name = "toolStripMnuHydrogensHetero";
      resources.ApplyResources(this.toolStripMnuHydrogensHetero, "toolStripMnuHydrogensHetero");
      // 
      // toolStripMnuHydrogensTerminal
      // 
      this.toolStripMnuHydrogensTerminal.Name = "toolStripMnuHydrogensTerminal";
      resources.ApplyResources(this.toolStripMnuHydrogensTerminal, "toolStripMnuHydrogensTerminal");
      // 
      // toolStripMnuHydrogensHeteroTerminal
      // 
      this.toolStripMnuHydrogensHeteroTerminal.Name = "toolStripMnuHydrogensHeteroTerminal";
      resources.ApplyResources(this.toolStripMnuHydrogensHeteroTerminal, "toolStripMnuHydrogensHeteroTerminal");
      // 
      // toolStripMnuHydrogensAll
      // 
      this.toolStripMnuHydrogensAll.Name = "toolStripMnuHydrogensAll";
      resources.ApplyResources(this.toolStripMnuHydrogensAll, "toolStripMnuHydrogensAll");
      // 
      // toolStripSeparatorHydrogens
      // 
      this.toolStripSeparatorHydrogens.Name = "toolStripSeparatorHydrogens";
      resources.ApplyResources(this.toolStripSeparatorHydrogens, "toolStripSeparatorHydrogens");
      // 
      // toolBtnViewModeNormal
      // 
      this.toolBtnViewModeNormal.CheckOnClick = true;
      this.toolBtnViewModeNormal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnViewModeNormal, "toolBtnViewModeNormal");
      this.toolBtnViewModeNormal.Name = "toolBtnViewModeNormal";
      // 
      // toolBtnViewModeLayout
      // 
      this.toolBtnViewModeLayout.CheckOnClick = true;
      this.toolBtnViewModeLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnViewModeLayout, "toolBtnViewModeLayout");
      this.toolBtnViewModeLayout.Name = "toolBtnViewModeLayout";
      // 
      // toolStripSeparatorLayout
      // 
      this.toolStripSeparatorLayout.Name = "toolStripSeparatorLayout";
      resources.ApplyResources(this.toolStripSeparatorLayout, "toolStripSeparatorLayout");
      // 
      // toolBtnProperty
      // 
      this.toolBtnProperty.CheckOnClick = true;
      this.toolBtnProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnProperty, "toolBtnProperty");
      this.toolBtnProperty.Name = "toolBtnProperty";
      // 
      // toolBtnInfoPane
      // 
      this.toolBtnInfoPane.CheckOnClick = true;
      this.toolBtnInfoPane.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnInfoPane, "toolBtnInfoPane");
      this.toolBtnInfoPane.Name = "toolBtnInfoPane";
      // 
      // toolStripAtomTools
      // 
      resources.ApplyResources(this.toolStripAtomTools, "toolStripAtomTools");
      this.toolStripAtomTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnAtomC,
            this.toolBtnAtomH,
            this.toolBtnAtomN,
            this.toolBtnAtomO,
            this.toolBtnAtomS,
            this.toolBtnAtomF,
            this.toolBtnAtomCl,
            this.toolBtnAtomBr,
            this.toolBtnAtomP});
      this.toolStripAtomTools.Name = "toolStripAtomTools";
      // 
      // toolBtnAtomC
      // 
      this.toolBtnAtomC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomC, "toolBtnAtomC");
      this.toolBtnAtomC.Name = "toolBtnAtomC";
      // 
      // toolBtnAtomH
      // 
      this.toolBtnAtomH.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomH, "toolBtnAtomH");
      this.toolBtnAtomH.Name = "toolBtnAtomH";
      // 
      // toolBtnAtomN
      // 
      this.toolBtnAtomN.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomN, "toolBtnAtomN");
      this.toolBtnAtomN.Name = "toolBtnAtomN";
      // 
      // toolBtnAtomO
      // 
      this.toolBtnAtomO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomO, "toolBtnAtomO");
      this.toolBtnAtomO.Name = "toolBtnAtomO";
      // 
      // toolBtnAtomS
      // 
      this.toolBtnAtomS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomS, "toolBtnAtomS");
      this.toolBtnAtomS.Name = "toolBtnAtomS";
      // 
      // toolBtnAtomF
      // 
      this.toolBtnAtomF.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomF, "toolBtnAtomF");
      this.toolBtnAtomF.Name = "toolBtnAtomF";
      // 
      // toolBtnAtomCl
      // 
      this.toolBtnAtomCl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomCl, "toolBtnAtomCl");
      this.toolBtnAtomCl.Name = "toolBtnAtomCl";
      // 
      // toolBtnAtomBr
      // 
      this.toolBtnAtomBr.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomBr, "toolBtnAtomBr");
      this.toolBtnAtomBr.Name = "toolBtnAtomBr";
      // 
      // toolBtnAtomP
      // 
      this.toolBtnAtomP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomP, "toolBtnAtomP");
      this.toolBtnAtomP.Name = "toolBtnAtomP";
      // 
      // toolStripStandardTools
      // 
      resources.ApplyResources(this.toolStripStandardTools, "toolStripStandardTools");
      this.toolStripStandardTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnSelectTool,
            this.toolBtnSelectMoleculeTool,
            this.toolBtnRubberTool,
            this.toolBtnAtomTool,
            this.toolBtnBondTool,
            this.toolBtnBracketTool,
            this.toolBtnChainTool,
            this.toolBtnTextTool,
            this.toolBtnPlusTool,
            this.toolBtnArrowTool,
            this.toolBtnMappingTool,
            this.toolBtnMetalBondTool,
            this.toolBtnTemplateTool,
            this.toolBtnHotspot});
      this.toolStripStandardTools.Name = "toolStripStandardTools";
      // 
      // toolBtnSelectTool
      // 
      this.toolBtnSelectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnSelectTool.Name = "toolBtnSelectTool";
      resources.ApplyResources(this.toolBtnSelectTool, "toolBtnSelectTool");
      // 
      // toolBtnSelectMoleculeTool
      // 
      this.toolBtnSelectMoleculeTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnSelectMoleculeTool, "toolBtnSelectMoleculeTool");
      this.toolBtnSelectMoleculeTool.Name = "toolBtnSelectMoleculeTool";
      // 
      // toolBtnRubberTool
      // 
      this.toolBtnRubberTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnRubberTool, "toolBtnRubberTool");
      this.toolBtnRubberTool.Name = "toolBtnRubberTool";
      // 
      // toolBtnAtomTool
      // 
      this.toolBtnAtomTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnAtomTool.Name = "toolBtnAtomTool";
      resources.ApplyResources(this.toolBtnAtomTool, "toolBtnAtomTool");
      this.toolBtnAtomTool.Click += new System.EventHandler(this.action_AtomTool);
      // 
      // toolBtnBondTool
      // 
      this.toolBtnBondTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnBondTool.Name = "toolBtnBondTool";
      resources.ApplyResources(this.toolBtnBondTool, "toolBtnBondTool");
      this.toolBtnBondTool.Click += new System.EventHandler(this.action_BondTool);
      // 
      // toolBtnBracketTool
      // 
      this.toolBtnBracketTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnBracketTool.Name = "toolBtnBracketTool";
      resources.ApplyResources(this.toolBtnBracketTool, "toolBtnBracketTool");
      this.toolBtnBracketTool.Click += new System.EventHandler(this.action_BracketTool);
      // 
      // toolBtnChainTool
      // 
      this.toolBtnChainTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnChainTool.Name = "toolBtnChainTool";
      resources.ApplyResources(this.toolBtnChainTool, "toolBtnChainTool");
      this.toolBtnChainTool.Click += new System.EventHandler(this.action_ChainTool);
      // 
      // toolBtnTextTool
      // 
      this.toolBtnTextTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnTextTool.Name = "toolBtnTextTool";
      resources.ApplyResources(this.toolBtnTextTool, "toolBtnTextTool");
      this.toolBtnTextTool.Click += new System.EventHandler(this.action_TextTool);
      // 
      // toolBtnPlusTool
      // 
      this.toolBtnPlusTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnPlusTool.Name = "toolBtnPlusTool";
      resources.ApplyResources(this.toolBtnPlusTool, "toolBtnPlusTool");
      this.toolBtnPlusTool.Click += new System.EventHandler(this.action_PlusTool);
      // 
      // toolBtnArrowTool
      // 
      this.toolBtnArrowTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnArrowTool.Name = "toolBtnArrowTool";
      resources.ApplyResources(this.toolBtnArrowTool, "toolBtnArrowTool");
      this.toolBtnArrowTool.Click += new System.EventHandler(this.action_ArrowTool);
      // 
      // toolBtnMappingTool
      // 
      this.toolBtnMappingTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnMappingTool.Name = "toolBtnMappingTool";
      resources.ApplyResources(this.toolBtnMappingTool, "toolBtnMappingTool");
      this.toolBtnMappingTool.Click += new System.EventHandler(this.action_MappingTool);
      // 
      // toolBtnMetalBondTool
      // 
      this.toolBtnMetalBondTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnMetalBondTool.Name = "toolBtnMetalBondTool";
      resources.ApplyResources(this.toolBtnMetalBondTool, "toolBtnMetalBondTool");
      // 
      // toolBtnTemplateTool
      // 
      this.toolBtnTemplateTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolBtnTemplateTool.Name = "toolBtnTemplateTool";
      resources.ApplyResources(this.toolBtnTemplateTool, "toolBtnTemplateTool");
      this.toolBtnTemplateTool.Click += new System.EventHandler(this.action_TemplateTool);
      // 
      // toolBtnHotspot
      // 
      this.toolBtnHotspot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnHotspot, "toolBtnHotspot");
      this.toolBtnHotspot.Name = "toolBtnHotspot";
      this.toolBtnHotspot.Click += new System.EventHandler(this.action_HotspotTool);
      // 
      // toolStripBondProperties
      // 
      resources.ApplyResources(this.toolStripBondProperties, "toolStripBondProperties");
      this.toolStripBondProperties.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnSetBondInRing,
            this.toolBtnSetBondInChain});
      this.toolStripBondProperties.Name = "toolStripBondProperties";
      // 
      // toolBtnSetBondInRing
      // 
      this.toolBtnSetBondInRing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnSetBondInRing, "toolBtnSetBondInRing");
      this.toolBtnSetBondInRing.Name = "toolBtnSetBondInRing";
      // 
      // toolBtnSetBondInChain
      // 
      this.toolBtnSetBondInChain.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnSetBondInChain, "toolBtnSetBondInChain");
      this.toolBtnSetBondInChain.Name = "toolBtnSetBondInChain";
      // 
      // toolStripBondQuery
      // 
      resources.ApplyResources(this.toolStripBondQuery, "toolStripBondQuery");
      this.toolStripBondQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnBondAny,
            this.toolBtnBondSingleDouble,
            this.toolBtnBondDoubleTriple,
            this.toolBtnBondAromatic,
            this.toolBtnBondSingleAromatic,
            this.toolBtnBondDoubleAromatic,
            this.toolStripSeparatorTopology,
            this.toolBtnExtBondInRing,
            this.toolBtnExtBondInChain});
      this.toolStripBondQuery.Name = "toolStripBondQuery";
      // 
      // toolBtnBondAny
      // 
      this.toolBtnBondAny.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondAny, "toolBtnBondAny");
      this.toolBtnBondAny.Name = "toolBtnBondAny";
      // 
      // toolBtnBondSingleDouble
      // 
      this.toolBtnBondSingleDouble.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondSingleDouble, "toolBtnBondSingleDouble");
      this.toolBtnBondSingleDouble.Name = "toolBtnBondSingleDouble";
      // 
      // toolBtnBondDoubleTriple
      // 
      this.toolBtnBondDoubleTriple.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondDoubleTriple, "toolBtnBondDoubleTriple");
      this.toolBtnBondDoubleTriple.Name = "toolBtnBondDoubleTriple";
      // 
      // toolBtnBondAromatic
      // 
      this.toolBtnBondAromatic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondAromatic, "toolBtnBondAromatic");
      this.toolBtnBondAromatic.Name = "toolBtnBondAromatic";
      // 
      // toolBtnBondSingleAromatic
      // 
      this.toolBtnBondSingleAromatic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondSingleAromatic, "toolBtnBondSingleAromatic");
      this.toolBtnBondSingleAromatic.Name = "toolBtnBondSingleAromatic";
      // 
      // toolBtnBondDoubleAromatic
      // 
      this.toolBtnBondDoubleAromatic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnBondDoubleAromatic, "toolBtnBondDoubleAromatic");
      this.toolBtnBondDoubleAromatic.Name = "toolBtnBondDoubleAromatic";
      // 
      // toolStripSeparatorTopology
      // 
      this.toolStripSeparatorTopology.Name = "toolStripSeparatorTopology";
      resources.ApplyResources(this.toolStripSeparatorTopology, "toolStripSeparatorTopology");
      // 
      // toolBtnExtBondInRing
      // 
      this.toolBtnExtBondInRing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondInRing, "toolBtnExtBondInRing");
      this.toolBtnExtBondInRing.Name = "toolBtnExtBondInRing";
      // 
      // toolBtnExtBondInChain
      // 
      this.toolBtnExtBondInChain.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondInChain, "toolBtnExtBondInChain");
      this.toolBtnExtBondInChain.Name = "toolBtnExtBondInChain";
      // 
      // toolStripExtBondTools
      // 
      resources.ApplyResources(this.toolStripExtBondTools, "toolStripExtBondTools");
      this.toolStripExtBondTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnExtBondQuadruple,
            this.toolBtnExtBondDative,
            this.toolBtnExtBondStereoUpFromBoth,
            this.toolBtnExtBondStereoDownFromBoth,
            this.toolBtnExtBondStereoEitherFromBoth,
            this.toolBtnExtBondStereoUpHollow,
            this.toolBtnExtBondStereoDownFromBothDashed,
            this.toolBtnExtBondDoublePureUnknown});
      this.toolStripExtBondTools.Name = "toolStripExtBondTools";
      // 
      // toolBtnExtBondQuadruple
      // 
      this.toolBtnExtBondQuadruple.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondQuadruple, "toolBtnExtBondQuadruple");
      this.toolBtnExtBondQuadruple.Name = "toolBtnExtBondQuadruple";
      // 
      // toolBtnExtBondDative
      // 
      this.toolBtnExtBondDative.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondDative, "toolBtnExtBondDative");
      this.toolBtnExtBondDative.Name = "toolBtnExtBondDative";
      // 
      // toolBtnExtBondStereoUpFromBoth
      // 
      this.toolBtnExtBondStereoUpFromBoth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondStereoUpFromBoth, "toolBtnExtBondStereoUpFromBoth");
      this.toolBtnExtBondStereoUpFromBoth.Name = "toolBtnExtBondStereoUpFromBoth";
      // 
      // toolBtnExtBondStereoDownFromBoth
      // 
      this.toolBtnExtBondStereoDownFromBoth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondStereoDownFromBoth, "toolBtnExtBondStereoDownFromBoth");
      this.toolBtnExtBondStereoDownFromBoth.Name = "toolBtnExtBondStereoDownFromBoth";
      // 
      // toolBtnExtBondStereoEitherFromBoth
      // 
      this.toolBtnExtBondStereoEitherFromBoth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondStereoEitherFromBoth, "toolBtnExtBondStereoEitherFromBoth");
      this.toolBtnExtBondStereoEitherFromBoth.Name = "toolBtnExtBondStereoEitherFromBoth";
      // 
      // toolBtnExtBondStereoUpHollow
      // 
      this.toolBtnExtBondStereoUpHollow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondStereoUpHollow, "toolBtnExtBondStereoUpHollow");
      this.toolBtnExtBondStereoUpHollow.Name = "toolBtnExtBondStereoUpHollow";
      // 
      // toolBtnExtBondStereoDownFromBothDashed
      // 
      this.toolBtnExtBondStereoDownFromBothDashed.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondStereoDownFromBothDashed, "toolBtnExtBondStereoDownFromBothDashed");
      this.toolBtnExtBondStereoDownFromBothDashed.Name = "toolBtnExtBondStereoDownFromBothDashed";
      // 
      // toolBtnExtBondDoublePureUnknown
      // 
      this.toolBtnExtBondDoublePureUnknown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnExtBondDoublePureUnknown, "toolBtnExtBondDoublePureUnknown");
      this.toolBtnExtBondDoublePureUnknown.Name = "toolBtnExtBondDoublePureUnknown";
      // 
      // toolStripAtomQuery
      // 
      resources.ApplyResources(this.toolStripAtomQuery, "toolStripAtomQuery");
      this.toolStripAtomQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnAtomList,
            this.toolBtnAtomQ,
            this.toolBtnAtomA,
            this.toolBtnAtomX,
            this.toolBtnAtomM});
      this.toolStripAtomQuery.Name = "toolStripAtomQuery";
      // 
      // toolBtnAtomList
      // 
      this.toolBtnAtomList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomList, "toolBtnAtomList");
      this.toolBtnAtomList.Name = "toolBtnAtomList";
      // 
      // toolBtnAtomQ
      // 
      this.toolBtnAtomQ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomQ, "toolBtnAtomQ");
      this.toolBtnAtomQ.Name = "toolBtnAtomQ";
      // 
      // toolBtnAtomA
      // 
      this.toolBtnAtomA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomA, "toolBtnAtomA");
      this.toolBtnAtomA.Name = "toolBtnAtomA";
      // 
      // toolBtnAtomX
      // 
      this.toolBtnAtomX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomX, "toolBtnAtomX");
      this.toolBtnAtomX.Name = "toolBtnAtomX";
      // 
      // toolBtnAtomM
      // 
      this.toolBtnAtomM.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAtomM, "toolBtnAtomM");
      this.toolBtnAtomM.Name = "toolBtnAtomM";
      // 
      // toolStripArrangement
      // 
      resources.ApplyResources(this.toolStripArrangement, "toolStripArrangement");
      this.toolStripArrangement.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnAlign,
            this.toolBtnFlipHorizontal,
            this.toolBtnFlipVertical});
      this.toolStripArrangement.Name = "toolStripArrangement";
      // 
      // toolBtnAlign
      // 
      this.toolBtnAlign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnAlign, "toolBtnAlign");
      this.toolBtnAlign.Name = "toolBtnAlign";
      // 
      // toolBtnFlipHorizontal
      // 
      this.toolBtnFlipHorizontal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFlipHorizontal, "toolBtnFlipHorizontal");
      this.toolBtnFlipHorizontal.Name = "toolBtnFlipHorizontal";
      // 
      // toolBtnFlipVertical
      // 
      this.toolBtnFlipVertical.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolBtnFlipVertical, "toolBtnFlipVertical");
      this.toolBtnFlipVertical.Name = "toolBtnFlipVertical";
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.arrangementToolStripMenuItem,
            this.chemistryToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.invisibleToolStripMenuItem});
      resources.ApplyResources(this.menuStrip, "menuStrip");
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.MenuDeactivate += new System.EventHandler(this.menuStrip_MenuDeactivate);
      this.menuStrip.MenuActivate += new System.EventHandler(this.menuStrip_MenuActivate);
      this.menuStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.menuStrip_Paint);
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNew,
            this.menuOpen,
            this.toolStripSeparator8,
            this.menuSave,
            this.menuSaveAs,
            this.toolStripSeparator13,
            this.menuPageSetup,
            this.toolStripSeparator11,
            this.menuPrint,
            this.toolStripSeparator10,
            this.recentFilesToolStripMenuItem,
            this.toolStripSeparator9,
            this.menuAbort,
            this.menuClose});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
      this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
      // 
      // menuNew
      // 
      this.menuNew.Name = "menuNew";
      resources.ApplyResources(this.menuNew, "menuNew");
      // 
      // menuOpen
      // 
      this.menuOpen.Name = "menuOpen";
      resources.ApplyResources(this.menuOpen, "menuOpen");
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // menuSave
      // 
      this.menuSave.Name = "menuSave";
      resources.ApplyResources(this.menuSave, "menuSave");
      // 
      // menuSaveAs
      // 
      this.menuSaveAs.Name = "menuSaveAs";
      resources.ApplyResources(this.menuSaveAs, "menuSaveAs");
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
      // 
      // menuPageSetup
      // 
      this.menuPageSetup.Name = "menuPageSetup";
      resources.ApplyResources(this.menuPageSetup, "menuPageSetup");
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
      // 
      // menuPrint
      // 
      this.menuPrint.Name = "menuPrint";
      resources.ApplyResources(this.menuPrint, "menuPrint");
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
      // 
      // recentFilesToolStripMenuItem
      // 
      this.recentFilesToolStripMenuItem.Name = "recentFilesToolStripMenuItem";
      resources.ApplyResources(this.recentFilesToolStripMenuItem, "recentFilesToolStripMenuItem");
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
      // 
      // menuAbort
      // 
      this.menuAbort.Name = "menuAbort";
      resources.ApplyResources(this.menuAbort, "menuAbort");
      // 
      // menuClose
      // 
      this.menuClose.Name = "menuClose";
      resources.ApplyResources(this.menuClose, "menuClose");
      // 
      // editToolStripMenuItem
      // 
      this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUndo,
            this.menuRedo,
            this.toolStripSeparator6,
            this.menuCut,
            this.menuCopy,
            this.menuPaste,
            this.menuDelete,
            this.toolStripSeparator7,
            this.menuAddToTemplates,
            this.toolStripSeparator15,
            this.menuSelectAll});
      this.editToolStripMenuItem.Name = "editToolStripMenuItem";
      resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
      this.editToolStripMenuItem.DropDownOpening += new System.EventHandler(this.editToolStripMenuItem_DropDownOpening);
      // 
      // menuUndo
      // 
      this.menuUndo.Name = "menuUndo";
      resources.ApplyResources(this.menuUndo, "menuUndo");
      // 
      // menuRedo
      // 
      this.menuRedo.Name = "menuRedo";
      resources.ApplyResources(this.menuRedo, "menuRedo");
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // menuCut
      // 
      this.menuCut.Name = "menuCut";
      resources.ApplyResources(this.menuCut, "menuCut");
      // 
      // menuCopy
      // 
      this.menuCopy.Name = "menuCopy";
      resources.ApplyResources(this.menuCopy, "menuCopy");
      // 
      // menuPaste
      // 
      this.menuPaste.Name = "menuPaste";
      resources.ApplyResources(this.menuPaste, "menuPaste");
      // 
      // menuDelete
      // 
      this.menuDelete.Name = "menuDelete";
      resources.ApplyResources(this.menuDelete, "menuDelete");
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // menuAddToTemplates
      // 
      this.menuAddToTemplates.Name = "menuAddToTemplates";
      resources.ApplyResources(this.menuAddToTemplates, "menuAddToTemplates");
      // 
      // toolStripSeparator15
      // 
      this.toolStripSeparator15.Name = "toolStripSeparator15";
      resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
      // 
      // menuSelectAll
      // 
      this.menuSelectAll.Name = "menuSelectAll";
      resources.ApplyResources(this.menuSelectAll, "menuSelectAll");
      // 
      // toolsToolStripMenuItem
      // 
      this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSelectTool,
            this.menuSelectMoleculeTool,
            this.menuRubberTool,
            this.menuAtomTool,
            this.menuBondTool,
            this.menuBracketTool,
            this.menuChainTool,
            this.menuTextTool,
            this.menuPlusTool,
            this.menuArrowTool,
            this.menuMappingTool,
            this.menuMetalBondTool,
            this.menuTemplateTool,
            this.hotspotToolStripMenuItem,
            this.menuAtomProperties,
            this.menuBondProperties});
      this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
      resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
      // 
      // menuSelectTool
      // 
      this.menuSelectTool.Name = "menuSelectTool";
      resources.ApplyResources(this.menuSelectTool, "menuSelectTool");
      // 
      // menuSelectMoleculeTool
      // 
      this.menuSelectMoleculeTool.Name = "menuSelectMoleculeTool";
      resources.ApplyResources(this.menuSelectMoleculeTool, "menuSelectMoleculeTool");
      // 
      // menuRubberTool
      // 
      this.menuRubberTool.Name = "menuRubberTool";
      resources.ApplyResources(this.menuRubberTool, "menuRubberTool");
      // 
      // menuAtomTool
      // 
      this.menuAtomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAtomC,
            this.menuAtomH,
            this.menuAtomN,
            this.menuAtomO,
            this.menuAtomS,
            this.menuAtomF,
            this.menuAtomCl,
            this.menuAtomBr,
            this.menuAtomP,
            this.menuAtomPSE,
            this.toolStripSeparator17,
            this.menuAtomList,
            this.menuAtomQ,
            this.menuAtomA,
            this.menuAtomX,
            this.menuAtomM});
      this.menuAtomTool.Name = "menuAtomTool";
      resources.ApplyResources(this.menuAtomTool, "menuAtomTool");
      // 
      // menuAtomC
      // 
      this.menuAtomC.Name = "menuAtomC";
      resources.ApplyResources(this.menuAtomC, "menuAtomC");
      // 
      // menuAtomH
      // 
      this.menuAtomH.Name = "menuAtomH";
      resources.ApplyResources(this.menuAtomH, "menuAtomH");
      // 
      // menuAtomN
      // 
      this.menuAtomN.Name = "menuAtomN";
      resources.ApplyResources(this.menuAtomN, "menuAtomN");
      // 
      // menuAtomO
      // 
      this.menuAtomO.Name = "menuAtomO";
      resources.ApplyResources(this.menuAtomO, "menuAtomO");
      // 
      // menuAtomS
      // 
      this.menuAtomS.Name = "menuAtomS";
      resources.ApplyResources(this.menuAtomS, "menuAtomS");
      // 
      // menuAtomF
      // 
      this.menuAtomF.Name = "menuAtomF";
      resources.ApplyResources(this.menuAtomF, "menuAtomF");
      // 
      // menuAtomCl
      // 
      this.menuAtomCl.Name = "menuAtomCl";
      resources.ApplyResources(this.menuAtomCl, "menuAtomCl");
      // 
      // menuAtomBr
      // 
      this.menuAtomBr.Name = "menuAtomBr";
      resources.ApplyResources(this.menuAtomBr, "menuAtomBr");
      // 
      // menuAtomP
      // 
      this.menuAtomP.Name = "menuAtomP";
      resources.ApplyResources(this.menuAtomP, "menuAtomP");
      // 
      // menuAtomPSE
      // 
      this.menuAtomPSE.Name = "menuAtomPSE";
      resources.ApplyResources(this.menuAtomPSE, "menuAtomPSE");
      // 
      // toolStripSeparator17
      // 
      this.toolStripSeparator17.Name = "toolStripSeparator17";
      resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
      // 
      // menuAtomList
      // 
      this.menuAtomList.Name = "menuAtomList";
      resources.ApplyResources(this.menuAtomList, "menuAtomList");
      // 
      // menuAtomQ
      // 
      this.menuAtomQ.Name = "menuAtomQ";
      resources.ApplyResources(this.menuAtomQ, "menuAtomQ");
      // 
      // menuAtomA
      // 
      this.menuAtomA.Name = "menuAtomA";
      resources.ApplyResources(this.menuAtomA, "menuAtomA");
      // 
      // menuAtomX
      // 
      this.menuAtomX.Name = "menuAtomX";
      resources.ApplyResources(this.menuAtomX, "menuAtomX");
      // 
      // menuAtomM
      // 
      this.menuAtomM.Name = "menuAtomM";
      resources.ApplyResources(this.menuAtomM, "menuAtomM");
      // 
      // menuBondTool
      // 
      this.menuBondTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBondSingle,
            this.menuBondDouble,
            this.menuBondTriple,
            this.menuBondQuadruple,
            this.toolStripSeparatorBondsSimple,
            this.menuBondDative,
            this.toolStripSeparatorBondsDative,
            this.menuBondStereoUp,
            this.menuBondStereoDown,
            this.menuBondStereoEither,
            this.menuBondDoubleEither,
            this.toolStripSeparatorBondsStereo,
            this.menuBondStereoUpFromBoth,
            this.menuBondStereoDownFromBoth,
            this.menuBondStereoEitherFromBoth,
            this.menuBondStereoDownFromBothDashed,
            this.menuBondStereoUpHollow,
            this.menuBondDoublePureUnknown,
            this.toolStripSeparatorBondsStereoExt,
            this.menuBondAny,
            this.menuBondAromatic,
            this.menuBondSingleDouble,
            this.menuBondDoubleTriple,
            this.menuBondSingleAromatic,
            this.menuBondDoubleAromatic});
      this.menuBondTool.Name = "menuBondTool";
      resources.ApplyResources(this.menuBondTool, "menuBondTool");
      // 
      // menuBondSingle
      // 
      this.menuBondSingle.Name = "menuBondSingle";
      resources.ApplyResources(this.menuBondSingle, "menuBondSingle");
      // 
      // menuBondDouble
      // 
      this.menuBondDouble.Name = "menuBondDouble";
      resources.ApplyResources(this.menuBondDouble, "menuBondDouble");
      // 
      // menuBondTriple
      // 
      this.menuBondTriple.Name = "menuBondTriple";
      resources.ApplyResources(this.menuBondTriple, "menuBondTriple");
      // 
      // menuBondQuadruple
      // 
      this.menuBondQuadruple.Name = "menuBondQuadruple";
      resources.ApplyResources(this.menuBondQuadruple, "menuBondQuadruple");
      // 
      // toolStripSeparatorBondsSimple
      // 
      this.toolStripSeparatorBondsSimple.Name = "toolStripSeparatorBondsSimple";
      resources.ApplyResources(this.toolStripSeparatorBondsSimple, "toolStripSeparatorBondsSimple");
      // 
      // menuBondDative
      // 
      this.menuBondDative.Name = "menuBondDative";
      resources.ApplyResources(this.menuBondDative, "menuBondDative");
      // 
      // toolStripSeparatorBondsDative
      // 
      this.toolStripSeparatorBondsDative.Name = "toolStripSeparatorBondsDative";
      resources.ApplyResources(this.toolStripSeparatorBondsDative, "toolStripSeparatorBondsDative");
      // 
      // menuBondStereoUp
      // 
      this.menuBondStereoUp.Name = "menuBondStereoUp";
      resources.ApplyResources(this.menuBondStereoUp, "menuBondStereoUp");
      // 
      // menuBondStereoDown
      // 
      this.menuBondStereoDown.Name = "menuBondStereoDown";
      resources.ApplyResources(this.menuBondStereoDown, "menuBondStereoDown");
      // 
      // menuBondStereoEither
      // 
      this.menuBondStereoEither.Name = "menuBondStereoEither";
      resources.ApplyResources(this.menuBondStereoEither, "menuBondStereoEither");
      // 
      // menuBondDoubleEither
      // 
      this.menuBondDoubleEither.Name = "menuBondDoubleEither";
      resources.ApplyResources(this.menuBondDoubleEither, "menuBondDoubleEither");
      // 
      // toolStripSeparatorBondsStereo
      // 
      this.toolStripSeparatorBondsStereo.Name = "toolStripSeparatorBondsStereo";
      resources.ApplyResources(this.toolStripSeparatorBondsStereo, "toolStripSeparatorBondsStereo");
      // 
      // menuBondStereoUpFromBoth
      // 
      this.menuBondStereoUpFromBoth.Name = "menuBondStereoUpFromBoth";
      resources.ApplyResources(this.menuBondStereoUpFromBoth, "menuBondStereoUpFromBoth");
      // 
      // menuBondStereoDownFromBoth
      // 
      this.menuBondStereoDownFromBoth.Name = "menuBondStereoDownFromBoth";
      resources.ApplyResources(this.menuBondStereoDownFromBoth, "menuBondStereoDownFromBoth");
      // 
      // menuBondStereoEitherFromBoth
      // 
      this.menuBondStereoEitherFromBoth.Name = "menuBondStereoEitherFromBoth";
      resources.ApplyResources(this.menuBondStereoEitherFromBoth, "menuBondStereoEitherFromBoth");
      // 
      // menuBondStereoDownFromBothDashed
      // 
      this.menuBondStereoDownFromBothDashed.Name = "menuBondStereoDownFromBothDashed";
      resources.ApplyResources(this.menuBondStereoDownFromBothDashed, "menuBondStereoDownFromBothDashed");
      // 
      // menuBondStereoUpHollow
      // 
      this.menuBondStereoUpHollow.Name = "menuBondStereoUpHollow";
      resources.ApplyResources(this.menuBondStereoUpHollow, "menuBondStereoUpHollow");
      // 
      // menuBondDoublePureUnknown
      // 
      this.menuBondDoublePureUnknown.Name = "menuBondDoublePureUnknown";
      resources.ApplyResources(this.menuBondDoublePureUnknown, "menuBondDoublePureUnknown");
      // 
      // toolStripSeparatorBondsStereoExt
      // 
      this.toolStripSeparatorBondsStereoExt.Name = "toolStripSeparatorBondsStereoExt";
      resources.ApplyResources(this.toolStripSeparatorBondsStereoExt, "toolStripSeparatorBondsStereoExt");
      // 
      // menuBondAny
      // 
      this.menuBondAny.Name = "menuBondAny";
      resources.ApplyResources(this.menuBondAny, "menuBondAny");
      // 
      // menuBondAromatic
      // 
      this.menuBondAromatic.Name = "menuBondAromatic";
      resources.ApplyResources(this.menuBondAromatic, "menuBondAromatic");
      // 
      // menuBondSingleDouble
      // 
      this.menuBondSingleDouble.Name = "menuBondSingleDouble";
      resources.ApplyResources(this.menuBondSingleDouble, "menuBondSingleDouble");
      // 
      // menuBondDoubleTriple
      // 
      this.menuBondDoubleTriple.Name = "menuBondDoubleTriple";
      resources.ApplyResources(this.menuBondDoubleTriple, "menuBondDoubleTriple");
      // 
      // menuBondSingleAromatic
      // 
      this.menuBondSingleAromatic.Name = "menuBondSingleAromatic";
      resources.ApplyResources(this.menuBondSingleAromatic, "menuBondSingleAromatic");
      // 
      // menuBondDoubleAromatic
      // 
      this.menuBondDoubleAromatic.Name = "menuBondDoubleAromatic";
      resources.ApplyResources(this.menuBondDoubleAromatic, "menuBondDoubleAromatic");
      // 
      // menuBracketTool
      // 
      this.menuBracketTool.Name = "menuBracketTool";
      resources.ApplyResources(this.menuBracketTool, "menuBracketTool");
      // 
      // menuChainTool
      // 
      this.menuChainTool.Name = "menuChainTool";
      resources.ApplyResources(this.menuChainTool, "menuChainTool");
      // 
      // menuTextTool
      // 
      this.menuTextTool.Name = "menuTextTool";
      resources.ApplyResources(this.menuTextTool, "menuTextTool");
      // 
      // menuPlusTool
      // 
      this.menuPlusTool.Name = "menuPlusTool";
      resources.ApplyResources(this.menuPlusTool, "menuPlusTool");
      // 
      // menuArrowTool
      // 
      this.menuArrowTool.Name = "menuArrowTool";
      resources.ApplyResources(this.menuArrowTool, "menuArrowTool");
      // 
      // menuMappingTool
      // 
      this.menuMappingTool.Name = "menuMappingTool";
      resources.ApplyResources(this.menuMappingTool, "menuMappingTool");
      // 
      // menuMetalBondTool
      // 
      this.menuMetalBondTool.Name = "menuMetalBondTool";
      resources.ApplyResources(this.menuMetalBondTool, "menuMetalBondTool");
      // 
      // menuTemplateTool
      // 
      this.menuTemplateTool.Name = "menuTemplateTool";
      resources.ApplyResources(this.menuTemplateTool, "menuTemplateTool");
      // 
      // hotspotToolStripMenuItem
      // 
      this.hotspotToolStripMenuItem.Name = "hotspotToolStripMenuItem";
      resources.ApplyResources(this.hotspotToolStripMenuItem, "hotspotToolStripMenuItem");
      // 
      // menuAtomProperties
      // 
      this.menuAtomProperties.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAtomPropIncCharge,
            this.menuAtomPropDecCharge});
      this.menuAtomProperties.Name = "menuAtomProperties";
      resources.ApplyResources(this.menuAtomProperties, "menuAtomProperties");
      // 
      // menuAtomPropIncCharge
      // 
      this.menuAtomPropIncCharge.Name = "menuAtomPropIncCharge";
      resources.ApplyResources(this.menuAtomPropIncCharge, "menuAtomPropIncCharge");
      // 
      // menuAtomPropDecCharge
      // 
      this.menuAtomPropDecCharge.Name = "menuAtomPropDecCharge";
      resources.ApplyResources(this.menuAtomPropDecCharge, "menuAtomPropDecCharge");
      // 
      // menuBondProperties
      // 
      this.menuBondProperties.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBondPropTopChain,
            this.menuBondPropTopRing});
      this.menuBondProperties.Name = "menuBondProperties";
      resources.ApplyResources(this.menuBondProperties, "menuBondProperties");
      // 
      // menuBondPropTopChain
      // 
      this.menuBondPropTopChain.Name = "menuBondPropTopChain";
      resources.ApplyResources(this.menuBondPropTopChain, "menuBondPropTopChain");
      // 
      // menuBondPropTopRing
      // 
      this.menuBondPropTopRing.Name = "menuBondPropTopRing";
      resources.ApplyResources(this.menuBondPropTopRing, "menuBondPropTopRing");
      // 
      // arrangementToolStripMenuItem
      // 
      this.arrangementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAlign,
            this.menuFlipHorizontal,
            this.menuFlipVertical});
      this.arrangementToolStripMenuItem.Name = "arrangementToolStripMenuItem";
      resources.ApplyResources(this.arrangementToolStripMenuItem, "arrangementToolStripMenuItem");
      // 
      // menuAlign
      // 
      this.menuAlign.Name = "menuAlign";
      resources.ApplyResources(this.menuAlign, "menuAlign");
      // 
      // menuFlipHorizontal
      // 
      this.menuFlipHorizontal.Name = "menuFlipHorizontal";
      resources.ApplyResources(this.menuFlipHorizontal, "menuFlipHorizontal");
      // 
      // menuFlipVertical
      // 
      this.menuFlipVertical.Name = "menuFlipVertical";
      resources.ApplyResources(this.menuFlipVertical, "menuFlipVertical");
      // 
      // chemistryToolStripMenuItem
      // 
      this.chemistryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuChemistryClean,
            this.toolStripSeparatorChemistryClean,
            this.menuChemistryCheckMapping,
            this.menuChemistryClearMapping,
            this.toolStripSeparatorChemistryChiral,
            this.menuChemistryAddChiralFlag});
      this.chemistryToolStripMenuItem.Name = "chemistryToolStripMenuItem";
      resources.ApplyResources(this.chemistryToolStripMenuItem, "chemistryToolStripMenuItem");
      this.chemistryToolStripMenuItem.DropDownOpening += new System.EventHandler(this.chemistryToolStripMenuItem_DropDownOpening);
      // 
      // menuChemistryClean
      // 
      this.menuChemistryClean.Name = "menuChemistryClean";
      resources.ApplyResources(this.menuChemistryClean, "menuChemistryClean");
      // 
      // toolStripSeparatorChemistryClean
      // 
      this.toolStripSeparatorChemistryClean.Name = "toolStripSeparatorChemistryClean";
      resources.ApplyResources(this.toolStripSeparatorChemistryClean, "toolStripSeparatorChemistryClean");
      // 
      // menuChemistryCheckMapping
      // 
      this.menuChemistryCheckMapping.Name = "menuChemistryCheckMapping";
      resources.ApplyResources(this.menuChemistryCheckMapping, "menuChemistryCheckMapping");
      // 
      // menuChemistryClearMapping
      // 
      this.menuChemistryClearMapping.Name = "menuChemistryClearMapping";
      resources.ApplyResources(this.menuChemistryClearMapping, "menuChemistryClearMapping");
      // 
      // toolStripSeparatorChemistryChiral
      // 
      this.toolStripSeparatorChemistryChiral.Name = "toolStripSeparatorChemistryChiral";
      resources.ApplyResources(this.toolStripSeparatorChemistryChiral, "toolStripSeparatorChemistryChiral");
      // 
      // menuChemistryAddChiralFlag
      // 
      this.menuChemistryAddChiralFlag.Name = "menuChemistryAddChiralFlag";
      resources.ApplyResources(this.menuChemistryAddChiralFlag, "menuChemistryAddChiralFlag");
      // 
      // optionsToolStripMenuItem
      // 
      this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTemplates,
            this.toolStripSeparator14,
            this.menuSettings});
      this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
      resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
      // 
      // menuTemplates
      // 
      this.menuTemplates.Name = "menuTemplates";
      resources.ApplyResources(this.menuTemplates, "menuTemplates");
      // 
      // toolStripSeparator14
      // 
      this.toolStripSeparator14.Name = "toolStripSeparator14";
      resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
      // 
      // menuSettings
      // 
      this.menuSettings.Name = "menuSettings";
      resources.ApplyResources(this.menuSettings, "menuSettings");
      // 
      // viewToolStripMenuItem
      // 
      this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modeToolStripMenuItem,
            this.toolbarsToolStripMenuItem,
            this.showHydrogensToolStripMenuItem,
            this.menuPropertyPanel,
            this.menuFormula});
      this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
      resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
      // 
      // modeToolStripMenuItem
      // 
      this.modeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewModeNormal,
            this.menuViewModeLayout});
      this.modeToolStripMenuItem.Name = "modeToolStripMenuItem";
      resources.ApplyResources(this.modeToolStripMenuItem, "modeToolStripMenuItem");
      this.modeToolStripMenuItem.DropDownOpening += new System.EventHandler(this.modeToolStripMenuItem_DropDownOpening);
      // 
      // menuViewModeNormal
      // 
      this.menuViewModeNormal.Name = "menuViewModeNormal";
      resources.ApplyResources(this.menuViewModeNormal, "menuViewModeNormal");
      // 
      // menuViewModeLayout
      // 
      this.menuViewModeLayout.Name = "menuViewModeLayout";
      resources.ApplyResources(this.menuViewModeLayout, "menuViewModeLayout");
      // 
      // toolbarsToolStripMenuItem
      // 
      this.toolbarsToolStripMenuItem.Name = "toolbarsToolStripMenuItem";
      resources.ApplyResources(this.toolbarsToolStripMenuItem, "toolbarsToolStripMenuItem");
      // 
      // showHydrogensToolStripMenuItem
      // 
      this.showHydrogensToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewHydrogensOff,
            this.menuViewHydrogensHetero,
            this.menuViewHydrogensTerminal,
            this.menuViewHydrogensHeteroTerminal,
            this.menuViewHydrogensAll});
      this.showHydrogensToolStripMenuItem.Name = "showHydrogensToolStripMenuItem";
      resources.ApplyResources(this.showHydrogensToolStripMenuItem, "showHydrogensToolStripMenuItem");
      this.showHydrogensToolStripMenuItem.DropDownOpening += new System.EventHandler(this.showHydrogensToolStripMenuItem_DropDownOpening);
      // 
      // menuViewHydrogensOff
      // 
      this.menuViewHydrogensOff.Name = "menuViewHydrogensOff";
      resources.ApplyResources(this.menuViewHydrogensOff, "menuViewHydrogensOff");
      // 
      // menuViewHydrogensHetero
      // 
      this.menuViewHydrogensHetero.Name = "menuViewHydrogensHetero";
      resources.ApplyResources(this.menuViewHydrogensHetero, "menuViewHydrogensHetero");
      // 
      // menuViewHydrogensTerminal
      // 
      this.menuViewHydrogensTerminal.Name = "menuViewHydrogensTerminal";
      resources.ApplyResources(this.menuViewHydrogensTerminal, "menuViewHydrogensTerminal");
      // 
      // menuViewHydrogensHeteroTerminal
      // 
      this.menuViewHydrogensHeteroTerminal.Name = "menuViewHydrogensHeteroTerminal";
      resources.ApplyResources(this.menuViewHydrogensHeteroTerminal, "menuViewHydrogensHeteroTerminal");
      // 
      // menuViewHydrogensAll
      // 
      this.menuViewHydrogensAll.Name = "menuViewHydrogensAll";
      resources.ApplyResources(this.menuViewHydrogensAll, "menuViewHydrogensAll");
      // 
      // menuPropertyPanel
      // 
      this.menuPropertyPanel.Name = "menuPropertyPanel";
      resources.ApplyResources(this.menuPropertyPanel, "menuPropertyPanel");
      // 
      // menuFormula
      // 
      this.menuFormula.Name = "menuFormula";
      resources.ApplyResources(this.menuFormula, "menuFormula");
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShowHelp,
            this.toolStripSeparator12,
            this.menuAbout});
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
      // 
      // menuShowHelp
      // 
      this.menuShowHelp.Name = "menuShowHelp";
      resources.ApplyResources(this.menuShowHelp, "menuShowHelp");
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
      // 
      // menuAbout
      // 
      this.menuAbout.Name = "menuAbout";
      resources.ApplyResources(this.menuAbout, "menuAbout");
      // 
      // invisibleToolStripMenuItem
      // 
      this.invisibleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem,
            this.importToolStripMenuItem});
      this.invisibleToolStripMenuItem.Name = "invisibleToolStripMenuItem";
      resources.ApplyResources(this.invisibleToolStripMenuItem, "invisibleToolStripMenuItem");
      // 
      // propertiesToolStripMenuItem
      // 
      resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
      this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
      // 
      // importToolStripMenuItem
      // 
      resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
      this.importToolStripMenuItem.Name = "importToolStripMenuItem";
      // 
      // contextMenuToolbars
      // 
      this.contextMenuToolbars.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
      this.contextMenuToolbars.Name = "contextMenuToolbars";
      this.contextMenuToolbars.ShowItemToolTips = false;
      resources.ApplyResources(this.contextMenuToolbars, "contextMenuToolbars");
      this.contextMenuToolbars.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuToolbars_Opening);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // printDocument
      // 
      this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
      // 
      // pageSetupDialog
      // 
      this.pageSetupDialog.Document = this.printDocument;
      // 
      // contextMenuTemplates
      // 
      this.contextMenuTemplates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTemplateToolStripMenuItem,
            this.deleteTemplateToolStripMenuItem,
            this.contextMenuAddTemplate});
      this.contextMenuTemplates.Name = "contextMenuTemplates";
      resources.ApplyResources(this.contextMenuTemplates, "contextMenuTemplates");
      this.contextMenuTemplates.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuTemplates_Opening);
      // 
      // editTemplateToolStripMenuItem
      // 
      this.editTemplateToolStripMenuItem.Name = "editTemplateToolStripMenuItem";
      resources.ApplyResources(this.editTemplateToolStripMenuItem, "editTemplateToolStripMenuItem");
      this.editTemplateToolStripMenuItem.Click += new System.EventHandler(this.editTemplateToolStripMenuItem_Click);
      // 
      // deleteTemplateToolStripMenuItem
      // 
      resources.ApplyResources(this.deleteTemplateToolStripMenuItem, "deleteTemplateToolStripMenuItem");
      this.deleteTemplateToolStripMenuItem.Name = "deleteTemplateToolStripMenuItem";
      this.deleteTemplateToolStripMenuItem.Click += new System.EventHandler(this.deleteTemplateToolStripMenuItem_Click);
      // 
      // contextMenuAddTemplate
      // 
      this.contextMenuAddTemplate.Name = "contextMenuAddTemplate";
      resources.ApplyResources(this.contextMenuAddTemplate, "contextMenuAddTemplate");
      // 
      // printDialog
      // 
      this.printDialog.Document = this.printDocument;
      this.printDialog.UseEXDialog = true;
      // 
      // imageListButtons
      // 
      this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
      this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListButtons.Images.SetKeyName(0, "toolBtnEmpty.Image");
      // 
      // ActionImages
      // 
      this.ActionImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ActionImages.ImageStream")));
      this.ActionImages.TransparentColor = System.Drawing.Color.Transparent;
      this.ActionImages.Images.SetKeyName(0, "Undo");
      this.ActionImages.Images.SetKeyName(1, "AddToTemplates");
      this.ActionImages.Images.SetKeyName(2, "ArrowTool");
      this.ActionImages.Images.SetKeyName(3, "AtomA");
      this.ActionImages.Images.SetKeyName(4, "AtomBr");
      this.ActionImages.Images.SetKeyName(5, "AtomC");
      this.ActionImages.Images.SetKeyName(6, "AtomCl");
      this.ActionImages.Images.SetKeyName(7, "AtomF");
      this.ActionImages.Images.SetKeyName(8, "AtomList");
      this.ActionImages.Images.SetKeyName(9, "AtomN");
      this.ActionImages.Images.SetKeyName(10, "AtomO");
      this.ActionImages.Images.SetKeyName(11, "AtomP");
      this.ActionImages.Images.SetKeyName(12, "AtomQ");
      this.ActionImages.Images.SetKeyName(13, "AtomS");
      this.ActionImages.Images.SetKeyName(14, "AtomTool");
      this.ActionImages.Images.SetKeyName(15, "BondAromatic");
      this.ActionImages.Images.SetKeyName(16, "BondAny");
      this.ActionImages.Images.SetKeyName(17, "BondDouble");
      this.ActionImages.Images.SetKeyName(18, "BondDoubleAromatic");
      this.ActionImages.Images.SetKeyName(19, "BondDoubleEither");
      this.ActionImages.Images.SetKeyName(20, "BondSingle");
      this.ActionImages.Images.SetKeyName(21, "BondSingleAromatic");
      this.ActionImages.Images.SetKeyName(22, "BondSingleDouble");
      this.ActionImages.Images.SetKeyName(23, "BondStereoDown");
      this.ActionImages.Images.SetKeyName(24, "BondStereoEither");
      this.ActionImages.Images.SetKeyName(25, "BondStereoUp");
      this.ActionImages.Images.SetKeyName(26, "BondTool");
      this.ActionImages.Images.SetKeyName(27, "BondTriple");
      this.ActionImages.Images.SetKeyName(28, "BracketTool");
      this.ActionImages.Images.SetKeyName(29, "ChainTool");
      this.ActionImages.Images.SetKeyName(30, "Copy");
      this.ActionImages.Images.SetKeyName(31, "Cut");
      this.ActionImages.Images.SetKeyName(32, "Delete");
      this.ActionImages.Images.SetKeyName(33, "FilterAll");
      this.ActionImages.Images.SetKeyName(34, "FilterAtoms");
      this.ActionImages.Images.SetKeyName(35, "FilterBonds");
      this.ActionImages.Images.SetKeyName(36, "FilterBrackets");
      this.ActionImages.Images.SetKeyName(37, "FilterText");
      this.ActionImages.Images.SetKeyName(38, "HotspotTool");
      this.ActionImages.Images.SetKeyName(39, "Import");
      this.ActionImages.Images.SetKeyName(40, "MappingTool");
      this.ActionImages.Images.SetKeyName(41, "Modified");
      this.ActionImages.Images.SetKeyName(42, "New");
      this.ActionImages.Images.SetKeyName(43, "OleBack");
      this.ActionImages.Images.SetKeyName(44, "Open");
      this.ActionImages.Images.SetKeyName(45, "PageSetup");
      this.ActionImages.Images.SetKeyName(46, "Paste");
      this.ActionImages.Images.SetKeyName(47, "PictureBoxLogo");
      this.ActionImages.Images.SetKeyName(48, "PlusTool");
      this.ActionImages.Images.SetKeyName(49, "Print");
      this.ActionImages.Images.SetKeyName(50, "Property");
      this.ActionImages.Images.SetKeyName(51, "PropertyPanel");
      this.ActionImages.Images.SetKeyName(52, "Redo");
      this.ActionImages.Images.SetKeyName(53, "Save");
      this.ActionImages.Images.SetKeyName(54, "SelectTool");
      this.ActionImages.Images.SetKeyName(55, "Settings");
      this.ActionImages.Images.SetKeyName(56, "ShowHelp");
      this.ActionImages.Images.SetKeyName(57, "Templates");
      this.ActionImages.Images.SetKeyName(58, "TemplateTool");
      this.ActionImages.Images.SetKeyName(59, "TextTool");
      this.ActionImages.Images.SetKeyName(60, "Abort");
      this.ActionImages.Images.SetKeyName(61, "SelectMoleculeTool");
      this.ActionImages.Images.SetKeyName(62, "FlipVertical");
      this.ActionImages.Images.SetKeyName(63, "FlipHorizontal");
      this.ActionImages.Images.SetKeyName(64, "Align");
      this.ActionImages.Images.SetKeyName(65, "RubberTool");
      this.ActionImages.Images.SetKeyName(66, "ChargeIncreaseTool");
      this.ActionImages.Images.SetKeyName(67, "ChargeDecreaseTool");
      this.ActionImages.Images.SetKeyName(68, "ChemistryClean");
      this.ActionImages.Images.SetKeyName(69, "Help");
      this.ActionImages.Images.SetKeyName(70, "About");
      this.ActionImages.Images.SetKeyName(71, "AtomM");
      this.ActionImages.Images.SetKeyName(72, "AtomX");
      this.ActionImages.Images.SetKeyName(73, "ClearMapping");
      this.ActionImages.Images.SetKeyName(74, "CheckMapping");
      this.ActionImages.Images.SetKeyName(75, "InformationPanelAccord");
      this.ActionImages.Images.SetKeyName(76, "InformationPanelBradeto");
      this.ActionImages.Images.SetKeyName(77, "Normal");
      this.ActionImages.Images.SetKeyName(78, "Layout");
      this.ActionImages.Images.SetKeyName(79, "BondQuadruple");
      this.ActionImages.Images.SetKeyName(80, "BondDoublePureUnknown");
      this.ActionImages.Images.SetKeyName(81, "BondDative");
      this.ActionImages.Images.SetKeyName(82, "BondStereoUpFromBoth");
      this.ActionImages.Images.SetKeyName(83, "BondStereoUpHollow");
      this.ActionImages.Images.SetKeyName(84, "BondStereoDownFromBoth");
      this.ActionImages.Images.SetKeyName(85, "BondStereoEitherFromBoth");
      this.ActionImages.Images.SetKeyName(86, "BondStereoDownFromBothDashed");
      this.ActionImages.Images.SetKeyName(87, "AtomH");
      this.ActionImages.Images.SetKeyName(88, "AddChiralFlag");
      this.ActionImages.Images.SetKeyName(89, "MetalBondTool");
      this.ActionImages.Images.SetKeyName(90, "HydrogensOff");
      this.ActionImages.Images.SetKeyName(91, "HydrogensHetero");
      this.ActionImages.Images.SetKeyName(92, "HydrogensTerminal");
      this.ActionImages.Images.SetKeyName(93, "HydrogensHeteroTerminal");
      this.ActionImages.Images.SetKeyName(94, "HydrogensAll");
      this.ActionImages.Images.SetKeyName(95, "BondDoubleTriple");
      this.ActionImages.Images.SetKeyName(96, "SetBondTopologyChain");
      this.ActionImages.Images.SetKeyName(97, "SetBondTopologyRing");
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.menuStrip);
      this.Controls.Add(this.toolStripContainer);
      this.MainMenuStrip = this.menuStrip;
      this.Name = "MainForm";
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.Shown += new System.EventHandler(this.MainForm_Shown);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Resize += new System.EventHandler(this.MainForm_Resize);
      this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.Panel2.PerformLayout();
      this.splitContainer.ResumeLayout(false);
      this.splitPanelProps.ResumeLayout(false);
      this.splitPanelProps.PerformLayout();
      this.toolStripPropertyGrid.ResumeLayout(false);
      this.toolStripPropertyGrid.PerformLayout();
      this.panelProperties.ResumeLayout(false);
      this.panelProperties.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccordBondSingleDoubleTool)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccordAtomTool)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoDrataTix)).EndInit();
      this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.BottomToolStripPanel.PerformLayout();
      this.toolStripContainer.ContentPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.PerformLayout();
      this.toolStripContainer.ResumeLayout(false);
      this.toolStripContainer.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.toolStripBondTools.ResumeLayout(false);
      this.toolStripBondTools.PerformLayout();
      this.toolStripAtomProperties.ResumeLayout(false);
      this.toolStripAtomProperties.PerformLayout();
      this.toolStripStandard.ResumeLayout(false);
      this.toolStripStandard.PerformLayout();
      this.toolStripAtomTools.ResumeLayout(false);
      this.toolStripAtomTools.PerformLayout();
      this.toolStripStandardTools.ResumeLayout(false);
      this.toolStripStandardTools.PerformLayout();
      this.toolStripBondProperties.ResumeLayout(false);
      this.toolStripBondProperties.PerformLayout();
      this.toolStripBondQuery.ResumeLayout(false);
      this.toolStripBondQuery.PerformLayout();
      this.toolStripExtBondTools.ResumeLayout(false);
      this.toolStripExtBondTools.PerformLayout();
      this.toolStripAtomQuery.ResumeLayout(false);
      this.toolStripAtomQuery.PerformLayout();
      this.toolStripArrangement.ResumeLayout(false);
      this.toolStripArrangement.PerformLayout();
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.contextMenuToolbars.ResumeLayout(false);
      this.contextMenuTemplates.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
