/*
 * Main window of a chemical structure editor that wraps the chemEdit control and runs either on
 * its own or embedded for an OLE host. The constructor registers a key message filter, watches the
 * clipboard and, in the Accord edition, sets up the Accord interface; the Load handler then sizes
 * the property panel splitter and builds the toolbars. The public data methods pass structure
 * data, metafiles and clipboard formats through chemEdit, or through the Accord interface for some
 * formats. SetHostNames turns on embedded mode; after that, edits are pushed to the host through
 * OnUpdateContainer, and each push clears the modified state via ResetEmbeddedModified.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor
{
  public partial class MainForm : System.Windows.Forms.Form
  {
    private const int msgPropertyBagRefresh = 0x412;
    private const int msgDropDownScaleClosed = 0x411;

    private Actions actions;
    private bool WasShown = false;
    /// <summary>
    /// Set to true only by SetHostNames. It gates UpdateContainer, ResetEmbeddedModified,
    /// action_OleBack and the OLE branch of SetupOleMenus, so none of them does anything until a
    /// host has given its names.
    /// </summary>
    private bool RunEmbedded = false;
    /// <summary>
    /// Host names as given to SetHostNames; null or empty values are shown as the "Message.Unknown"
    /// text through OleClientApplicationName and OleClientObjectName.
    /// </summary>
    private string OleClientApplication, OleClientObject;
    private string EditionName = string.Empty;
    private FileFormatInfo FCurrentFile = null;
    private String[] propFilterOptions = null;
    private Hashtable propTypeEditors = null;
    private Hashtable propTypeConverters = null;
    /// <summary>
    /// Static, so one splash screen reference is shared by every MainForm instance in the process.
    /// </summary>
    private static SplashScreen SplashScreen = null;
    private FileSystemWatcher privateTemplateWatcher;
    private FileSystemWatcher standardTemplateWatcher;
    private FileSystemWatcher standardLngTemplateWatcher;
    private BackgroundWorker formulaBackgroundWorker;
    private bool ignoreAtomToolChangedEvent = false;
    /// <summary>
    /// Assigned only when the Accord edition is active, because the constructor calls
    /// SetupAccordInterface just then; GetAccordXmlData checks IsAccordDraw before using it.
    /// </summary>
    private IAccordInterface FAccord = null;
    /// <summary>
    /// A second dirty signal next to chemEdit.Modified: UpdateContainer sends data when either is
    /// set, and only ResetEmbeddedModified clears it.
    /// </summary>
    private bool FEmbeddedDirtyFlag = false;
    private CachedResourceManager FCachedResourceManager = new CachedResourceManager();
    private string FAccordError = string.Empty;

    private ToolStripContainer toolStripContainer;
    private StatusStrip statusStrip;
    private ToolStrip toolStripStandard;
    private ToolStripButton toolBtnNew;
    private ToolStripButton toolBtnOpen;
    private ToolStripButton toolBtnSave;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolBtnCut;
    private ToolStripButton toolBtnPaste;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton toolBtnUndo;
    private ToolStripButton toolBtnRedo;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton toolBtnProperty;
    private SplitContainer splitContainer;
    private MenuStrip menuStrip;
    private ToolStripMenuItem fileToolStripMenuItem;
    private ToolStripMenuItem menuClose;
    private ToolStripMenuItem editToolStripMenuItem;
    private ToolStripMenuItem viewToolStripMenuItem;
    private ToolStrip toolStripStandardTools;
    private ToolStripButton toolBtnAtomTool;
    private ToolStripButton toolBtnBondTool;
    private ToolStripButton toolBtnBracketTool;
    private ToolStripButton toolBtnChainTool;
    private ToolStripButton toolBtnTextTool;
    private ToolStripButton toolBtnPlusTool;
    private ToolStripButton toolBtnArrowTool;
    private ToolStripButton toolBtnMappingTool;
    private ToolStripButton toolBtnSelectTool;
    private ToolStripButton toolBtnTemplateTool;
    private ToolStripStatusLabel toolStripStatusLabel;
    private ToolbarHelper toolbarHelper;
    private IContainer components;
    private bradeto.Lib.Controls.ChemEdit.ChemEdit chemEdit;
    private FormulaPanel formulaPanel;
    private ClosePanel propertyPanelClose;
    private PSEToolStripButton toolBtnAtomPSE;
    private PropertyGrid propertyGrid;
    private ToolStrip toolStripAtomTools;
    private ToolStripButton toolBtnAtomC;
    private ToolStripButton toolBtnAtomN;
    private ToolStrip toolStripBondTools;
    private ToolStripButton toolBtnBondSingle;
    private ToolStripButton toolBtnBondDouble;
    private ToolStripMenuItem modeToolStripMenuItem;
    private ToolStripMenuItem menuViewModeNormal;
    private ToolStripMenuItem menuViewModeLayout;
    private ToolStripButton toolBtnPrint;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripComboBox toolStripComboScale;
    private ToolStripMenuItem menuUndo;
    private ToolStripMenuItem menuRedo;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripMenuItem menuCut;
    private ToolStripMenuItem menuPaste;
    private ToolStripMenuItem menuDelete;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem menuSelectAll;
    private ToolStripMenuItem menuNew;
    private ToolStripMenuItem menuOpen;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripMenuItem menuSave;
    private ToolStripMenuItem menuSaveAs;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem menuPrint;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripMenuItem recentFilesToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripMenuItem helpToolStripMenuItem;
    private ToolStripMenuItem menuAbout;
    private bradeto.Lib.Controls.ChemEdit.Grids.TemplateGrid templateGrid;
    private PrintDocument printDocument;
    private ContextMenuStrip contextMenuToolbars;
    private ToolStripMenuItem toolbarsToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem menuPageSetup;
    private PageSetupDialog pageSetupDialog;
    private ToolStripButton toolBtnHotspot;
    private ToolStripMenuItem optionsToolStripMenuItem;
    private ToolStripMenuItem menuSettings;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripMenuItem menuPropertyPanel;
    private ToolStripButton toolBtnAtomO;
    private ToolStripButton toolBtnAtomS;
    private ToolStripButton toolBtnAtomF;
    private ToolStripButton toolBtnAtomCl;
    private ToolStripButton toolBtnAtomBr;
    private ToolStripButton toolBtnAtomP;
    private ToolStrip toolStripAtomQuery;
    private ToolStripButton toolBtnAtomList;
    private ToolStripButton toolBtnAtomA;
    private ToolStripButton toolBtnAtomQ;
    private ToolStripButton toolBtnAtomX;
    private ToolStripButton toolBtnAtomM;
    private ToolStripButton toolBtnBondTriple;
    private ToolStripButton toolBtnBondStereoUp;
    private ToolStripButton toolBtnBondStereoDown;
    private ToolStripButton toolBtnBondStereoEither;
    private ToolStripButton toolBtnBondDoubleEither;
    private ToolStrip toolStripBondQuery;
    private ToolStripButton toolBtnBondAny;
    private ToolStripButton toolBtnBondAromatic;
    private ToolStripButton toolBtnBondSingleDouble;
    private ToolStripButton toolBtnBondSingleAromatic;
    private ToolStripButton toolBtnBondDoubleAromatic;
    private ToolStripMenuItem menuShowHelp;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripMenuItem invisibleToolStripMenuItem;
    private ToolStripMenuItem propertiesToolStripMenuItem;
    private ToolStripMenuItem importToolStripMenuItem;
    private ContextMenuStrip contextMenuTemplates;
    private ToolStripMenuItem editTemplateToolStripMenuItem;
    private ToolStripMenuItem deleteTemplateToolStripMenuItem;
    private ToolStripMenuItem menuTemplates;
    private ToolStripSeparator toolStripSeparator14;
    private PrintDialog printDialog;
    private ToolStripMenuItem menuAbort;
    /// <summary>
    /// Holds the window that SetClipboardViewer returns, which a member of the clipboard viewer
    /// chain must keep to pass messages on; on other platforms it stays IntPtr.Zero.
    /// </summary>
    private IntPtr nextClipboardViewer;
    private ArrayList templateToolbars;
    private ImageList imageListButtons;
    private PictureBox pictureBoxLogoDrataTix;
    private ToolStripButton toolBtnOleBack;
    private ToolStripSeparator toolStripSeparatorOleBack;
    private ToolStripStatusLabel toolStripStatusLabelModified;
    private ToolStripMenuItem menuAddToTemplates;
    private ToolStripSeparator toolStripSeparator15;
    private ToolStripButton toolBtnAddToTemplates;
    private ToolStripSeparator toolStripSeparator16;
    private ToolStripMenuItem toolsToolStripMenuItem;
    private ToolStripMenuItem arrangementToolStripMenuItem;
    private ToolStripMenuItem menuAlign;
    private ToolStripMenuItem menuCopy;
    private ToolStripMenuItem menuSelectTool;
    private ToolStripMenuItem menuAtomTool;
    private ToolStripMenuItem menuBondTool;
    private ToolStripMenuItem menuBracketTool;
    private ToolStripMenuItem menuChainTool;
    private ToolStripMenuItem menuTextTool;
    private ToolStripMenuItem menuPlusTool;
    private ToolStripMenuItem menuArrowTool;
    private ToolStripMenuItem menuMappingTool;
    private ToolStripMenuItem menuTemplateTool;
    private ToolStripMenuItem hotspotToolStripMenuItem;
    private ToolStripButton toolBtnCopy;
    private ToolStripMenuItem menuFormula;
    private ToolStripMenuItem menuAtomC;
    private ToolStripMenuItem menuAtomN;
    private ToolStripMenuItem menuAtomO;
    private ToolStripMenuItem menuAtomS;
    private ToolStripMenuItem menuAtomF;
    private ToolStripMenuItem menuAtomCl;
    private ToolStripMenuItem menuAtomBr;
    private ToolStripMenuItem menuAtomP;
    private ToolStripSeparator toolStripSeparator17;
    private ToolStripMenuItem menuAtomList;
    private ToolStripMenuItem menuAtomQ;
    private ToolStripMenuItem menuAtomA;
    private ToolStripMenuItem menuBondSingle;
    private ToolStripMenuItem menuBondDouble;
    private ToolStripMenuItem menuBondTriple;
    private ToolStripMenuItem menuBondStereoUp;
    private ToolStripMenuItem menuBondStereoDown;
    private ToolStripMenuItem menuBondStereoEither;
    private ToolStripMenuItem menuBondDoubleEither;
    private ToolStripSeparator toolStripSeparatorBondsStereoExt;
    private ToolStripMenuItem menuBondAny;
    private ToolStripMenuItem menuBondAromatic;
    private ToolStripMenuItem menuBondSingleDouble;
    private ToolStripMenuItem menuBondSingleAromatic;
    private ToolStripMenuItem menuBondDoubleAromatic;
    private ToolStripButton toolBtnSelectMoleculeTool;
    private ToolStripMenuItem menuSelectMoleculeTool;
    private ToolStripMenuItem menuAtomPSE;
    private ToolStripMenuItem menuFlipHorizontal;
    private ToolStripMenuItem menuFlipVertical;
    private ToolStrip toolStripArrangement;
    private ToolStripButton toolBtnAlign;
    private ToolStripButton toolBtnFlipHorizontal;
    private ToolStripButton toolBtnFlipVertical;
    private ToolStripButton toolBtnRubberTool;
    private ToolStripMenuItem menuRubberTool;
    private ImageList ActionImages;
    private ToolStripMenuItem contextMenuAddTemplate;
    private ToolStrip toolStripAtomProperties;
    private ToolStripButton toolBtnIncCharge;
    private ToolStripButton toolBtnDecCharge;
    private ToolStripMenuItem menuAtomProperties;
    private ToolStripMenuItem menuAtomPropIncCharge;
    private ToolStripMenuItem menuAtomPropDecCharge;
    private Panel splitPanelProps;
    private TableLayoutPanel panelProperties;
    private Label labelNoItems;
    private ToolStrip toolStripPropertyGrid;
    private ToolStripButton toolBtnFilterAtoms;
    private ToolStripButton toolBtnFilterBonds;
    private ToolStripButton toolBtnFilterBrackets;
    private ToolStripButton toolbtnFilterText;
    private ToolStripButton toolBtnFilterCommon;
    private ToolStripComboBox toolComboTemplateDir;
    private Panel splitPanelEdit;
    private ToolStripMenuItem chemistryToolStripMenuItem;
    private ToolStripMenuItem menuChemistryClean;
    private ToolStripButton toolBtnChemistryClean;
    private ToolStripSeparator toolStripSeparatorChemistry;
    private ToolStripMenuItem menuAtomX;
    private ToolStripMenuItem menuAtomM;
    private ToolStripSeparator toolStripSeparatorChemistryClean;
    private ToolStripMenuItem menuChemistryCheckMapping;
    private ToolStripMenuItem menuChemistryClearMapping;
    private PictureBox pictureBoxAccordAtomTool;
    private ToolStripButton toolBtnInfoPane;
    private ToolStripButton toolBtnViewModeNormal;
    private ToolStripButton toolBtnViewModeLayout;
    private ToolStripSeparator toolStripSeparatorLayout;
    private ToolStripMenuItem menuBondQuadruple;
    private ToolStripSeparator toolStripSeparatorBondDative;
    private ToolStripSeparator toolStripSeparatorBondsDative;
    private ToolStripMenuItem menuBondDoublePureUnknown;
    private ToolStripButton toolBtnBondDative;
    private ToolStripMenuItem menuBondDative;
    private ToolStripSeparator toolStripSeparatorStereo;
    private ToolStripSeparator toolStripSeparatorBondsStereo;
    private ToolStripMenuItem menuBondStereoUpFromBoth;
    private ToolStripMenuItem menuBondStereoUpHollow;
    private ToolStripMenuItem menuBondStereoDownFromBoth;
    private ToolStripMenuItem menuBondStereoEitherFromBoth;
    private ToolStripButton toolBtnFilterFragments;
    private ToolStripSeparator toolStripSeparatorChemistryChiral;
    private ToolStripMenuItem menuChemistryAddChiralFlag;
    private ToolStripButton toolBtnAtomH;
    private ToolStripMenuItem menuAtomH;
    private ToolStripButton toolBtnMetalBondTool;
    private ToolStripMenuItem menuMetalBondTool;
    private ToolStripButton toolBtnFilterMetalBonds;
    private ToolStripDropDownButton toolBtnViewHydrogens;
    private ToolStripMenuItem toolStripMnuHydrogensOff;
    private ToolStripMenuItem toolStripMnuHydrogensHetero;
    private ToolStripMenuItem toolStripMnuHydrogensTerminal;
    private ToolStripMenuItem toolStripMnuHydrogensHeteroTerminal;
    private ToolStripMenuItem toolStripMnuHydrogensAll;
    private ToolStripMenuItem showHydrogensToolStripMenuItem;
    private ToolStripMenuItem menuViewHydrogensOff;
    private ToolStripMenuItem menuViewHydrogensHetero;
    private ToolStripMenuItem menuViewHydrogensTerminal;
    private ToolStripMenuItem menuViewHydrogensHeteroTerminal;
    private ToolStripMenuItem menuViewHydrogensAll;
    private ToolStripSeparator toolStripSeparatorHydrogens;
    private ToolStrip toolStripBondProperties;
    private ToolStripButton toolBtnSetBondInRing;
    private ToolStripButton toolBtnSetBondInChain;
    private ToolStripMenuItem menuBondProperties;
    private ToolStripMenuItem menuBondPropTopRing;
    private ToolStripMenuItem menuBondPropTopChain;
    private ToolStrip toolStripExtBondTools;
    private ToolStripButton toolBtnExtBondQuadruple;
    private ToolStripButton toolBtnExtBondDative;
    private ToolStripButton toolBtnExtBondStereoUpHollow;
    private ToolStripButton toolBtnExtBondStereoUpFromBoth;
    private ToolStripButton toolBtnExtBondStereoDownFromBoth;
    private ToolStripButton toolBtnExtBondStereoDownFromBothDashed;
    private ToolStripButton toolBtnExtBondStereoEitherFromBoth;
    private ToolStripButton toolBtnExtBondDoublePureUnknown;
    private ToolStripSeparator toolStripSeparatorBondsSimple;
    private ToolStripMenuItem menuBondDoubleTriple;
    private PictureBox pictureBoxAccordBondSingleDoubleTool;
    private ToolStripButton toolBtnBondDoubleTriple;
    private ToolStripSeparator toolStripSeparatorTopology;
    private ToolStripButton toolBtnExtBondInChain;
    private ToolStripButton toolBtnExtBondInRing;
    private ToolStripMenuItem menuBondStereoDownFromBothDashed;

    private Control focusedControl;
    private bradeto.Lib.Controls.ChemEdit.Selections.Selection selection;
    private CopyToClipboardEvent copyToClipboardHandler;
    private ToolStripItem buttonClickOnActivate;
    private bool _IsMenuActive;

    /// <summary>
    /// Raised by UpdateContainer with this form and the editor's internal data string; if there are
    /// no subscribers, nothing is sent and the modified state is kept.
    /// </summary>
    public event UpdateContainerEvent OnUpdateContainer = null;
    public event BevoreCloseEvent OnBeforeClose = null;
    public event ActivatedEvent OnWindowActivated = null;


    /// <summary>
    /// Constructor
    /// </summary>
    public MainForm()
    {
      // Labels the UI thread with the application name, which shows up in debuggers and thread
      // dumps.
      Thread.CurrentThread.Name = GlobalStrings.ApplicationName;

      // Ableitung von Basisklasse ist nicht möglich,
      // da der Designer keine Ableitung zulässt
      EditorKeyMessageFilter keyFilter = new EditorKeyMessageFilter(this);
      // The filter is added to the message loop of the calling thread, so it sees keyboard
      // messages before any control of this form does, chemEdit included.
      System.Windows.Forms.Application.AddMessageFilter(keyFilter);

      // Initialize dynamic components of the form
      ResetComponents();

      // apply printer settings stored at registry
      ApplyPrinterSettings();

      // Set the Icon of the Editor
      if (AppSettings.Instance.IsAccordDraw)
      {
        // EditorStyle.Current is a shared static setting, so this changes the style for every
        // editor control that reads it, not only the one on this form.
        bradeto.Lib.Controls.ChemEdit.Configurations.EditorStyle.Current.Style =
          bradeto.Lib.Controls.ChemEdit.Configurations.EditorStyles.AccordDraw;
        this.Icon = Properties.Resources.AccordDraw;
      }
      else this.Icon = Properties.Resources.drataTix;

      // some initialization of the GUI
      this.menuAbort.Visible = false;
      // The OLE back button and its separator start hidden; SetupOleMenus shows them once
      // SetHostNames switches to embedded mode.
      this.toolBtnOleBack.Visible = false;
      this.toolStripSeparatorOleBack.Visible = false;

      // intercept application events
      System.Windows.Forms.Application.Idle += new EventHandler(OnIdle);
      // Reading this.Handle here forces the window handle to be created during construction, which
      // the clipboard viewer registration needs.
      if (Environment.OSVersion.Platform == PlatformID.Win32NT) // user32's clipboard viewer chain: Windows only
      nextClipboardViewer =
        new IntPtr(bradeto.Lib.Classes.Windows.WinAPI.SetClipboardViewer((int)this.Handle));
      else // elsewhere the clipboard is looked at once a second instead
      {
        // A Windows Forms timer raises Tick on the UI thread, so pasteAvailableChanged can update
        // toolbar and menu items directly.
        System.Windows.Forms.Timer clipboardTimer = new System.Windows.Forms.Timer();
        clipboardTimer.Interval = 1000;
        clipboardTimer.Tick += new EventHandler(pasteAvailableChanged);
        clipboardTimer.Start();
      }

      // create Accord Manager
      if (AppSettings.Instance.IsAccordDraw)
        SetupAccordInterface();

      // The starting size of 760 by 540 pixels is applied last, after all other constructor setup.
      this.Width = 760;
      this.Height = 540;
    }


    private void MainForm_Load(object sender, EventArgs e)
    {
      // The stored width is read before InitWindow and SetupPropertyPanelDock run, and then used
      // for the splitter below.
      int pPanelWidth = AppSettings.Instance.PropertyPanelWidth;

      // prepare main form startup
      InitWindow();

      // property panel position from settings (after property panel position and style is fixed)
      SetupPropertyPanelDock(AppSettings.Instance.PropertyPanelDock);
      // When docked left, SplitterDistance is simply the width of the left panel. When docked
      // right, it is measured from the far side: with a client width of 1000, a stored width of
      // 250 and a splitter of 4, the distance is 1000 - (250 + 4 + 1) = 745, which leaves 1000 -
      // 745 - 4 = 251 pixels for the right panel.
      if (AppSettings.Instance.PropertyPanelDock == LeftRight.Left)
        splitContainer.SplitterDistance = pPanelWidth;
      else
        splitContainer.SplitterDistance = splitContainer.ClientSize.Width -
          (pPanelWidth + splitContainer.SplitterWidth + 1);

      // setup brand
      SetupBrand();

      // setup toolbars and toolbar-menus
      SetupToolbars();
    }

    /// <summary>
    /// Set the OLE names. If not null or empty the editor is switched to OLE server mode.
    /// </summary>
    /// <param name="OleClientApp"></param>
    /// <param name="OleClientObj"></param>
    public void SetHostNames(String OleClientApp, String OleClientObj)
    {
      // The names are stored as given and RunEmbedded becomes true whatever they hold; empty names
      // are shown as the unknown text by the two name properties.
      OleClientApplication = OleClientApp;
      OleClientObject = OleClientObj;
      RunEmbedded = true;
      // Has to come after RunEmbedded is set, because SetupOleMenus picks its branch from that
      // flag.
      SetupOleMenus();

      // Puts the editor control itself into embedded mode, after the menus and the title bar have
      // been updated.
      chemEdit.SetEmbedded(true);
    }

    private string OleClientObjectName
    {
      get
      {
        // Falls back to the localized "Message.Unknown" text for both null and empty names, so
        // format strings that take this value never get null.
        if (OleClientObject == null || OleClientObject.Length == 0)
          return StringResources.Get("Message.Unknown");
        else
          return OleClientObject;
      }
    }

    private string OleClientApplicationName
    {
      get
      {
        if (OleClientApplication == null || OleClientApplication.Length == 0)
          return StringResources.Get("Message.Unknown");
        else
          return OleClientApplication;
      }
    }

    /// <summary>
    /// Creates an Enhanced Metafile.
    /// </summary>
    /// <param name="Data">chem data as string with format [Indigo] CDX</param>
    /// <param name="Size"></param>
    /// <returns></returns>
    public IntPtr CreateEnhancedMetafile(string Data, out Size Size)
    {
      // Without an editor control there is nothing to render, so the out parameter must still be
      // set on this path; it becomes an empty size and the handle IntPtr.Zero.
      if (this.chemEdit != null)
        return this.chemEdit.CreateEnhancedMetafile(Data, out Size);

      Size = new Size(0, 0);
      return IntPtr.Zero;
    }

    /// <summary>
    /// Creates a Metafile.
    /// </summary>
    /// <param name="Data">chem data as string with format [Indigo] CDX</param>
    /// <returns></returns>
    public System.Drawing.Imaging.Metafile CreateMetafile(string Data)
    {
      // Returns null when the editor control is absent instead of throwing.
      if (this.chemEdit == null)
        return null;

      return this.chemEdit.CreateMetafile(Data);
    }

    public string GetCopyData()
    {
      // Passes the call straight to chemEdit with no null check, unlike the two metafile methods
      // above.
      return chemEdit.GetCopyData();
    }

    /// <summary>
    /// Returns data at different formats.
    /// </summary>
    /// <param name="Data">
    /// An internal used string describing a structure... if you don't know, call GetInternalData() before
    /// calling this function!
    /// </param>
    /// <param name="Format"></param>
    /// <returns></returns>
    public IntPtr GetClipboardData(String Data, String Format)
    {
      // Any exception on either path is swallowed and returned as IntPtr.Zero, so callers can only
      // tell failure by a zero handle.
      try
      {
        // Only in the Accord edition, and only for these seven exact, case-sensitive format names,
        // does the request go to the Accord path; "smiles" in lower case, for example, falls
        // through to chemEdit. A null Format throws here when the Accord edition is on and ends up
        // as IntPtr.Zero.
        if (AppSettings.Instance.IsAccordDraw)
          if (
            Format.Equals("Accord XML Chemistry") ||
              Format.Equals("MDLSK") ||
              Format.Equals("ChemDraw Interchange Format") ||
              Format.Equals("MDLCT") ||
              Format.Equals("SMILES") ||
              Format.Equals("CXF") ||
              Format.Equals("CF_TEXT")
            )
            return GetClipboardDataAccord(Data, Format, true);

        return chemEdit.GetClipboardData(Data, Format);
      }
      catch
      { return IntPtr.Zero; }
    }

    public bool SetClipboardData(IntPtr Data, String Format)
    {
      // Routes six of the names that GetClipboardData sends to Accord; CF_TEXT is not among them,
      // so CF_TEXT data is always set through chemEdit. This method has no try block, so
      // exceptions reach the caller.
      if (AppSettings.Instance.IsAccordDraw &&
        (
          Format.Equals("Accord XML Chemistry") ||
            Format.Equals("MDLSK") ||
            Format.Equals("ChemDraw Interchange Format") ||
            Format.Equals("MDLCT") ||
            Format.Equals("SMILES") ||
            Format.Equals("CXF")
          ))
      {
        // A failed set returns false right away, so UpdateContainer is not called and the host
        // gets nothing.
        if (!SetClipboardDataAccord(Data, Format, true))
          return false;
      }
      else if (!chemEdit.SetClipboardData(Data, Format))
        return false;
      // Pushes the newly set data to the host only if the form is embedded and something is marked
      // as modified.
      UpdateContainer();

      return true;
    }

    /// <summary>
    /// Converting drataTixs internal CXF data Format into other ChemFormats
    /// Use for SMILES & Molfiles
    /// </summary>
    /// <param name="Data">String containing the bradetoCE CxF structures</param>
    /// <returns></returns>
    public string GetMolOrRxnFileData(String Data)
    {
      // Any conversion error comes back as an empty string rather than an exception.
      try
      {
        return chemEdit.GetMolOrRxnFileData(Data);
      }
      catch
      {
        return String.Empty;
      }
    }

    /// <summary>
    /// Converting drataTixs CXF to Accords CML 2.1.
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public string GetAccordXmlData(String Data)
    {
      // Outside the Accord edition FAccord is never created, so this check comes first and keeps
      // the call below from running on a null reference.
      if (!AppSettings.Instance.IsAccordDraw)
        return String.Empty;

      try
      {
        // The value returned is ErrorMsg as filled by RefreshAccordXml, so the caller gets that
        // text, or String.Empty if it stays empty or anything throws.
        String ErrorMsg = String.Empty;
        FAccord.RefreshAccordXml(chemEdit.GetensoAccordXmlFileData(Data), out ErrorMsg);
        return ErrorMsg;
      }
      catch
      { return String.Empty; }
    }

    /// <summary>
    /// Returning structures at an internally used drataTix format
    /// </summary>
    /// <returns></returns>
    public string GetInternalData()
    {
      // Passes straight to chemEdit with no null check or error handling.
      string gidRes = chemEdit.GetInternalData();
      return gidRes;
    }

    /// <summary>
    /// Writes Data into the editor... after reading a file
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public bool SetInternalData(String Data)
    {
      try
      {
        // Null or empty data counts as success but leaves the editor unchanged, and the modified
        // state is not reset on this path.
        if (Data == null || Data.Length == 0)
          return true;

        // If chemEdit rejects the data, false is returned before the reset, so the previous
        // modified state stays.
        if (!chemEdit.SetInternalData(Data))
          return false;
        // Clears the modified state after a successful load, so the host is not told that the
        // loaded content is a new edit.
        ResetEmbeddedModified();

        return true;
      }
      catch (Exception e)
      {
        // Shows an error dialog using the "Error.SetData" resource key together with the
        // exception, then reports failure.
        Messages.ShowError("Error.SetData", e);
        return false;
      }
    }


    //***********************************
    // MainForm specific methods e. g. for
    // EditOnContainer Applications:

    /// <summary>
    /// Update remote machine (OLE) with data in the editor
    /// </summary>
    private void UpdateContainer()
    {
      // The guards run in order: embedded mode, an editor control, at least one dirty signal, and
      // a subscriber. For example, when embedded with chemEdit.Modified false but
      // FEmbeddedDirtyFlag true, the data is still sent.
      if (!RunEmbedded)
        return;
      if (this.chemEdit == null)
        return;
      if (!chemEdit.Modified && !FEmbeddedDirtyFlag)
        return;

      if (OnUpdateContainer == null)
        return;

      // The data is taken and sent first, and the flags are cleared afterwards, so a second call
      // without new edits stops at the dirty check.
      string GidData = GetInternalData();
      this.OnUpdateContainer(this, GidData);
      ResetEmbeddedModified();
    }

    /// <summary>
    /// ResetEmbeddedModified resetes the member FEmbeddedDirtyFlag to false and disables
    /// the Modified-event for a short time of sending a message to all parents.
    /// </summary>
    private void ResetEmbeddedModified()
    {
      // Outside embedded mode nothing is reset, and chemEdit.Modified keeps its value.
      if (!RunEmbedded)
        return;
      chemEdit.SetEmbedded(false);
      chemEdit.ResetModifiedFlag();
      this.FEmbeddedDirtyFlag = false;
      // Turns embedded mode back on, which RunEmbedded says is active whenever this line runs.
      chemEdit.SetEmbedded(true);
    }

    /// <summary>
    /// Open a file and display it in the editor window
    /// </summary>
    /// <param name="FileName"></param>
    public void OpenFile(String FileName)
    {
      // A null or empty name starts a new sketch instead of opening a file; in both cases the
      // modified state is cleared afterwards.
      if (FileName == null || FileName.Length == 0)
        NewSketch();
      else
        OpenFileInternal(FileName);

      ResetEmbeddedModified();
    }

    public void PrintFile(string FileName)
    {
      // An empty name does nothing at all: nothing is loaded and nothing is printed.
      if (FileName == null || FileName.Length == 0)
        return;

      OpenFileInternal(FileName);
      ResetEmbeddedModified();

      // prepare printing and start
      PreparePrinting();
      // Printing starts right away with the settings from PreparePrinting; printDialog is not
      // opened here.
      printDocument.Print();
    }

    public String PasteFromClipboard()
    {
      // After pasting, the host is updated if embedded and modified. Because UpdateContainer
      // clears the flags only after it has sent the data, the string returned here matches what
      // the host received.
      chemEdit.Paste();
      UpdateContainer();

      return chemEdit.GetInternalData();
    }

    //***********************************
    // End: MainForm specific methods
    //***********************************






    // **********************************
    // Run OLE server mode using this application
    // **********************************

    #region Actions

    private void action_OleBack(object sender, EventArgs e)
    {
      // Outside embedded mode this action does nothing. Inside it, the host is updated before
      // Close, so the latest edits reach the container before the window goes away.
      if (RunEmbedded)
      {
        UpdateContainer();
        this.Close();
      }
    }

    #endregion

    #region MainForm overrides

    protected override void OnActivated(EventArgs e)
    {
      // base.OnActivated raises the standard Activated event first; OnWindowActivated is raised
      // only after that.
      base.OnActivated(e);

      AppActivated();
    }

    #endregion

    #region Private methods

    private void AppActivated()
    {
      // Raised only when there is a subscriber; it passes this form and EventArgs.Empty.
      if (OnWindowActivated != null)
        this.OnWindowActivated(this, EventArgs.Empty);
    }

    private void SetupOleMenus()
    {
      // The captions come from resource format strings: "Menu.TextUpdateExit" and both cancel
      // strings take the application name as {0}, while "Menu.HintUpdateExit" takes the object
      // name as {0} and the application name as {1}.
      if (RunEmbedded)
      {
        string objName = OleClientObjectName;
        string appName = OleClientApplicationName;
        string cap = StringResources.Get("Menu.TextUpdateExit");
        cap = string.Format(cap, appName);
        this.menuClose.Text = cap;
        // On the OLE back button, the tooltip gets the short caption and the Text gets the longer
        // hint, which is the reverse of menuClose.
        this.toolBtnOleBack.ToolTipText = cap;
        cap = StringResources.Get("Menu.HintUpdateExit");
        cap = string.Format(cap, objName, appName);
        this.menuClose.ToolTipText = cap;
        this.toolBtnOleBack.Text = cap;
        cap = StringResources.Get("Menu.TextCancelExit");
        cap = string.Format(cap, appName);
        this.menuAbort.Text = cap;
        cap = StringResources.Get("Menu.HintCancelExit");
        cap = string.Format(cap, appName);
        this.menuAbort.ToolTipText = cap;

        this.toolBtnOleBack.Visible = true;
        this.toolStripSeparatorOleBack.Visible = true;
        this.menuAbort.Visible = true;
        // menuClose takes the same image as the OLE back button, so the menu entry and the toolbar
        // button look alike.
        this.menuClose.Image = this.toolBtnOleBack.Image;
      }
      else
      {
        // Outside embedded mode the OLE-only items are hidden again and menuClose loses its image.
        this.menuClose.Image = null;
        this.toolBtnOleBack.Visible = false;
        this.toolStripSeparatorOleBack.Visible = false;
        this.menuAbort.Visible = false;
      }
      // The title bar is refreshed in both branches, after the captions have been set.
      ResetTitleBar();
    }

    #endregion

    /// <summary>
    /// Plain get and set of EditionName, which starts as an empty string.
    /// </summary>
    public string Edition
    {
      get { return EditionName; }
      set { EditionName = value; }
    }
  }
}
