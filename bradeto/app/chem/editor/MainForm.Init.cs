/*
 * Builds and wires up the editor window. ResetComponents runs the startup sequence: UI culture,
 * designer components, actions, chem editor, formula panel, extra controls, property panel,
 * template watchers, toolbar helper and background workers. MainForm_Shown finishes setup once the
 * window is visible: it attaches the toolbar menus, turns off tooltips and fills the scale combo,
 * then either reports a startup error or hides the splash screen. Template toolbars are built from
 * the subdirectories of three template roots, and FileSystemWatchers refresh single template
 * buttons when their files change. A BackgroundWorker computes the formula off the UI thread and
 * hands the result to the formula panel. AppSettings.Instance is the shared state read throughout;
 * its AccordDraw and QueryFeatures flags choose which toolbars, property filters and paste check
 * apply.
 */
namespace bradeto.app.chem.editor
{
    using bradeto.Lib.Classes;
    using bradeto.Lib.Classes.Properties;
    using bradeto.Lib.Classes.Windows;
    using bradeto.Lib.Controls.ChemEdit;
    using bradeto.Lib.Controls.ChemEdit.Configurations;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
    using static bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.PSEAtomData;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.Properties;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;
    using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
    using bradeto.Lib.Controls.ChemEdit.Tools;
    using bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool;
    using bradeto.Lib.Controls.PSEControl;

    using bradeto.app.chem.editor.Formula;

    using PropertiesInternal;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Windows.Forms;
    public partial class MainForm : Form, IAppPropertyHelpReferences, IStringResources, IImages
    {
        /// <summary>
        /// Runs when the window is first shown, after ResetComponents has created every control. It
        /// sets WasShown, then either reports the stored AccordDraw error or hides the splash
        /// screen and calls AppActivated.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // All four docking edges share one context menu, so right-clicking any toolbar area
            // offers the same toolbar list.
            this.toolStripContainer.LeftToolStripPanel.ContextMenuStrip = this.contextMenuToolbars;
            this.toolStripContainer.TopToolStripPanel.ContextMenuStrip = this.contextMenuToolbars;
            this.toolStripContainer.RightToolStripPanel.ContextMenuStrip = this.contextMenuToolbars;
            this.toolStripContainer.BottomToolStripPanel.ContextMenuStrip = this.contextMenuToolbars;

            // The View menu's toolbar entry reuses that same ContextMenuStrip as its drop-down, so
            // both places always show identical items.
            this.toolbarsToolStripMenuItem.DropDown = this.contextMenuToolbars;

            // SizeToolStripContainer also runs on every Resize and ResizeEnd; this call gives the
            // first layout at the shown size.
            this.SizeToolStripContainer();

            // Tooltips are turned off both on each strip and, through DontShowItemToolTips, on
            // that strip's items.
            this.menuStrip.ShowItemToolTips = false;
            this.DontShowItemToolTips(this.menuStrip.Items);
            this.contextMenuToolbars.ShowItemToolTips = false;
            this.DontShowItemToolTips(this.contextMenuToolbars.Items);
            this.contextMenuTemplates.ShowItemToolTips = false;
            this.DontShowItemToolTips(this.contextMenuTemplates.Items);

            // The scale choices depend on chemEdit.ViewMode, which is why chemEdit_ViewModeChanged
            // calls SetupScaling again.
            this.SetupScaling();

            this.chemEdit.Focus();
            this.WasShown = true;
            // In AccordDraw mode a non-empty FAccordError means startup recorded an error. The
            // splash is hidden and Application.DoEvents lets pending paint messages run before the
            // modal error box blocks.
            if (AppSettings.Instance.IsAccordDraw && this.FAccordError.Length > 0)
            {
                if (MainForm.SplashScreen != null)
                {
                    MainForm.SplashScreen.Hide();
                }
                Application.DoEvents();
                Messages.ShowError(this.FAccordError);
                // With no FAccord object after the error, the form closes itself; otherwise the
                // user keeps working after seeing the message.
                if (this.FAccord == null)
                {
                    this.Close();
                }
            }
            else
            {
                MainForm.HideSplashScreen();
                this.AppActivated();
            }

        }

    /// <summary>
    /// The order of steps matters. The culture comes first, then the designer controls and actions.
    /// InitChemEdit runs before InitControls, because InitControls reads chemEdit flags to set the
    /// initial action states. Any exception is turned into an error message and a rethrow.
    /// </summary>
    private void ResetComponents()
        {
            try
            {
                // The UI culture is set before InitializeComponent, so resources loaded during
                // designer initialization use the configured language. A language string that
                // CultureInfo cannot parse throws here and ends up in the catch block.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo((AppSettings.Instance.Language).ToString());
                this.InitializeComponent();
                this.AssociateActions();

                this.InitChemEdit();

                this.InitFormulaPanel();
                this.InitControls();

                // The saved PropertyPanelVisible setting decides whether SetupPanel starts with
                // the property panel shown or hidden.
                PanelShowAction act = PanelShowAction.Show;

                if (!AppSettings.Instance.PropertyPanelVisible)
                    act = PanelShowAction.Hide;

                this.SetupPanel(act);
                this.InitTemplateWatchers();

                // AddTemplateToolbar calls toolbarHelper.AddStatusHint, so the helper is created
                // before the available toolbars are gathered.
                this.toolbarHelper = new ToolbarHelper(this, this.toolStripStatusLabel);
                {
                    this.GetAvailableToolbars();
                }
                this.InitBackgroundWorkers();

                // Sets the hydrogen toolbar button's image to match the hydrogen display mode the
                // sketch configuration currently holds.
                this.SetToolBtnHydrogenDisplayImage(this.chemEdit.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode, false);
            }
            catch (Exception ex)
            {
                // The thrown exception carries only a fixed message. The original exception
                // reaches the user through Messages.ShowError before the rethrow.
                MainForm.HideSplashScreen();
                Messages.ShowError("Error.Initialize", ex);
                throw new Exception("Cannot continue uninitialized");
            }
        }

        /// <summary>
        /// The saved bounds are restored only when X, Y, Width and Height are all positive. For
        /// example, a window saved at X = 0, Y = 120 fails the X &gt; 0 test and falls back to
        /// WindowsDefaultLocation. Manual StartPosition makes the form honour the assigned
        /// Location.
        /// </summary>
        private void InitWindow()
        {
            this.splitPanelProps.Dock = DockStyle.Fill;
            this.splitPanelEdit.Dock = DockStyle.Fill;
            if ((AppSettings.Instance.Location.X > 0) && ((AppSettings.Instance.Location.Y > 0) && ((AppSettings.Instance.Width > 0) && (AppSettings.Instance.Height > 0))))
            {
                this.Location = AppSettings.Instance.Location;
                this.Width = AppSettings.Instance.Width;
                this.Height = AppSettings.Instance.Height;
                this.StartPosition = FormStartPosition.Manual;
                Rectangle restoreBounds = this.RestoreBounds;
                restoreBounds.Location = this.Location;
                restoreBounds.Width = this.Width;
                restoreBounds.Height = this.Height;
            }
            else
            {
                this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            }
            // WindowState is applied after the bounds in both branches, and the form is then made
            // visible.
            this.WindowState = AppSettings.Instance.WindowState;
            this.Visible = true;
        }

        /// <summary>
        /// Creates the controls that are added in code rather than in the designer. It also fills
        /// the type tables for property editors and converters, and sets the initial enabled state
        /// of the edit actions from chemEdit.
        /// </summary>
        private void InitControls()
        {
            PropertyUtils.HelpNamespace = AppSettings.Instance.HelpNamespace;
            // When the help file named by HelpNamespace is missing, PropertyUtils raises this
            // event, and the handler shows Error.HelpNotFound.
            PropertyUtils.HelpNamespaceNotExists += new EventHandler(this.propertyUtils_HelpNamespaceNotExists);

            // The close bar is docked at the top of splitPanelProps. Its Closed event goes to
            // panelCloseButton_Click, which hides the property panel.
            this.propertyPanelClose = new ClosePanel();
            this.propertyPanelClose.Dock = DockStyle.Top;
            this.propertyPanelClose.Closed += new EventHandler(this.panelCloseButton_Click);
            this.propertyPanelClose.Parent = this.splitPanelProps;

            // The periodic-table button is appended to the atom tools strip. One Action then binds
            // both this button and menuAtomPSE to action_AtomPSE, so enabling or running it
            // affects both items.
            this.toolBtnAtomPSE = new PSEToolStripButton();
            this.toolBtnAtomPSE.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolBtnAtomPSE.ImageAlign = ContentAlignment.MiddleCenter;
            this.toolStripAtomTools.Items.Add(this.toolBtnAtomPSE);

            Action actPSE = this.actions.AddAction((object)this.toolBtnAtomPSE, "AtomPSE", new EventHandler(this.action_AtomPSE), false);
            actPSE.AddItem(this.toolBtnAtomPSE);
            actPSE.AddItem(this.menuAtomPSE);

            this.toolBtnAtomPSE.Action = actPSE;

            // With DockStyle.None the grid does not fill splitPanelProps by itself, unlike the
            // close bar docked at the top.
            this.propertyGrid = new PropertyGrid();
            this.propertyGrid.Dock = DockStyle.None;
            this.propertyGrid.Font = this.Font;
            this.propertyGrid.ToolbarVisible = false;
            {
                this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_ValueChanged);
            }
            // F1 inside the grid goes to PropertyUtils.HelpRequested, which works from the
            // HelpNamespace assigned above.
            this.propertyGrid.HelpRequested += new HelpEventHandler(PropertyUtils.HelpRequested);
            this.splitPanelProps.Controls.Add(this.propertyGrid);


            PropertyUtils.ClearCache();
            // propFilterOptions holds at most one entry. AccordDraw wins over QueryFeatures, and
            // with neither set the array is empty.
            ArrayList ar = new ArrayList();
            if (AppSettings.Instance.IsAccordDraw)
            {
                ar.Add("AccordDraw");
            }
            else if (AppSettings.Instance.QueryFeatures)
            {
                ar.Add("QueryFeatures");
            }

            this.propFilterOptions = (string[])ar.ToArray(typeof(string));

            // Maps a property value type to the editor type used for it. The Hashtable is keyed by
            // Type, so assigning a key again would replace the entry. PeriodicTableEditor serves
            // both PSEAtom and AtomListMembers.
            this.propTypeEditors = new Hashtable();
            this.propTypeEditors[typeof(AtomTypes)] = typeof(AtomTypeEditor);
            this.propTypeEditors[typeof(BondTypes)] = typeof(BondTypeEditor);
            this.propTypeEditors[typeof(PSEAtom)] = typeof(PeriodicTableEditor);
            this.propTypeEditors[typeof(AtomListData.AtomListMembers)] = typeof(PeriodicTableEditor);
            this.propTypeEditors[typeof(MultiTextData.MultiTextDataText)] = typeof(bradeto.app.chem.editor.PropertiesInternal.MultiTextEditor);
            this.propTypeEditors[typeof(bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData.ColorData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.ColorDataEditor);
            this.propTypeEditors[typeof(RingBondCounts)] = typeof(RingBondCountEditor);
            this.propTypeEditors[typeof(SubstitutionCounts)] = typeof(SubstitutionCountEditor);

            // Maps value types to converter types in the same way. Some types, such as AtomTypes,
            // BondTypes and PSEAtom, appear in both tables.
            this.propTypeConverters = new Hashtable();
            this.propTypeConverters[typeof(AtomTypes)] = typeof(AtomTypeConverter);
            this.propTypeConverters[typeof(BondTypes)] = typeof(BondTypeConverter);
            this.propTypeConverters[typeof(AbstractBracketData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.BracketConverter);
            this.propTypeConverters[typeof(AbstractAtomBaseData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.AtomConverter);
            this.propTypeConverters[typeof(MultiTextData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.TextConverter);
            this.propTypeConverters[typeof(PSEAtom)] = typeof(bradeto.app.chem.editor.PropertiesInternal.PSEAtomConverter);
            this.propTypeConverters[typeof(AtomListData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.AtomListConverter);
            this.propTypeConverters[typeof(AtomListData.AtomListMembers)] = typeof(bradeto.app.chem.editor.PropertiesInternal.AtomListMemberConverter);
            this.propTypeConverters[typeof(bradeto.Lib.Classes.Math.Math2D.PointF)] = typeof(bradeto.app.chem.editor.PropertiesInternal.PointFConverter);
            this.propTypeConverters[typeof(bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData.ColorData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.ColorDataConverter);
            this.propTypeConverters[typeof(LocalHydrogenData)] = typeof(bradeto.app.chem.editor.PropertiesInternal.LocalHydrogenDataConverter);
            this.propTypeConverters[typeof(RingBondCounts)] = typeof(RingBondCountConverter);
            this.propTypeConverters[typeof(SubstitutionCounts)] = typeof(SubstitutionCountConverter);
            this.propTypeConverters[typeof(ReactingCenterStati)] = typeof(ReactingCenterTypeConverter);
            this.propTypeConverters[typeof(BracketTypes)] = typeof(BracketTypeConverter);
            this.propTypeConverters[typeof(ChiralClassifications)] = typeof(ChiralClassificationConverter);
            this.propTypeConverters[typeof(GeometricClassifications)] = typeof(GeometricClassificationConverter);


            this.InitTemplateGrid();

            this.ResetTitleBar();

            // These enabled states are read once from chemEdit here; Save follows the Modified
            // flag and Undo/Redo the undo stack.
            this.actions.GetAction("Save").Enabled = this.chemEdit.Modified;

            this.actions.GetAction("Undo").Enabled = this.chemEdit.UndoAvailable;
            this.actions.GetAction("Redo").Enabled = this.chemEdit.RedoAvailable;
            this.actions.GetAction("Copy").Enabled = this.chemEdit.CopyAvailable;
            this.actions.GetAction("Cut").Enabled = this.chemEdit.CutAvailable;
            // Paste availability is checked by PasteAvailableAccord in AccordDraw mode and by
            // chemEdit.PasteAvailable otherwise.
            if (AppSettings.Instance.IsAccordDraw)
            {
                this.actions.GetAction("Paste").Enabled = this.PasteAvailableAccord();
            }
            else
            {

                this.actions.GetAction("Paste").Enabled = this.chemEdit.PasteAvailable;
            }
            // Delete needs a current selection, and ChemistryClean needs a non-empty sketch.
            this.actions.GetAction("Delete").Enabled = this.selection != null;
            this.actions.GetAction("ChemistryClean").Enabled = !this.chemEdit.IsEmpty;
            this.actions.GetAction("AddChiralFlag").Enabled = this.chemEdit.AddChiralFlagAvailable;

            // The Modified status label starts with DisplayStyle None, so it shows nothing at
            // start-up.
            this.toolStripStatusLabelModified.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        /// <summary>
        /// This method is static, so it can run before any MainForm exists. It loads the settings,
        /// then overwrites the loaded IsAccordDraw with the argument, and sets the UI culture;
        /// ResetComponents later sets the culture again.
        /// </summary>
        public static void InitSettingsAndLanguage(bool IsAccordDraw)
        {
            AppSettings.Load();
            AppSettings.Instance.IsAccordDraw = IsAccordDraw;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(AppSettings.Instance.Language.ToString());
        }

        private void InitFormulaPanel()
        {
            // The formula panel is placed undocked in splitPanelEdit, and its visibility comes
            // from the settings. Its close button runs action_FormulaPanel.
            this.formulaPanel = new FormulaPanel();
            this.formulaPanel.Name = "formulaPanel";
            this.formulaPanel.Visible = AppSettings.Instance.FormulaPanelVisible;
            this.formulaPanel.Dock = DockStyle.None;
            this.formulaPanel.Parent = this.splitPanelEdit;
            this.formulaPanel.ClosePanel.Closed += new EventHandler(this.action_FormulaPanel);
            // VisibleChanged is hooked so the formula is refreshed whenever the panel becomes
            // visible.
            this.formulaPanel.VisibleChanged += new EventHandler(this.formulaPanel_VisibleChanged);
        }

        private void SetupScaling()
        {
            // The list is cleared first, because this method runs from MainForm_Shown and again on
            // every view-mode change. The list always holds seven fixed percentages plus two
            // localized fit options. Layout mode adds page width and full page, giving 11 entries
            // instead of 9.
            this.toolStripComboScale.Items.Clear();
            this.toolStripComboScale.Items.Add("25%");
            this.toolStripComboScale.Items.Add("50%");
            this.toolStripComboScale.Items.Add("100%");
            this.toolStripComboScale.Items.Add("150%");
            this.toolStripComboScale.Items.Add("200%");
            this.toolStripComboScale.Items.Add("300%");
            this.toolStripComboScale.Items.Add("400%");
            this.toolStripComboScale.Items.Add(StringResources.Get("Scaling.FitWidth"));
            this.toolStripComboScale.Items.Add(StringResources.Get("Scaling.FitContent"));

            if (this.chemEdit.ViewMode == ChemEdit.ViewModes.Layout)
            {
                this.toolStripComboScale.Items.Add(StringResources.Get("Scaling.PageWidth"));
                this.toolStripComboScale.Items.Add(StringResources.Get("Scaling.FullPage"));
            }

            // ShowCurrentScaling shows the chemEdit's current scale in the rebuilt list.
            this.ShowCurrentScaling();
        }

        /// <summary>
        /// Rebuilds the scale list for the new mode. It keeps the two view-mode buttons exclusive:
        /// any mode other than Layout checks the Normal button.
        /// </summary>
        private void chemEdit_ViewModeChanged(ChemEdit.ViewModes ViewMode)
        {
            this.SetupScaling();
            this.toolBtnViewModeLayout.Checked = ViewMode == ChemEdit.ViewModes.Layout;
            this.toolBtnViewModeNormal.Checked = ViewMode != ChemEdit.ViewModes.Layout;
        }

        private void InitBackgroundWorkers()
        {
            // formulaBackgroundWorker_DoWork runs on a pool thread. RunWorkerCompleted comes back
            // on the thread that started the worker, which is where formulaPanel is updated.
            this.formulaBackgroundWorker = new BackgroundWorker();
            this.formulaBackgroundWorker.WorkerSupportsCancellation = true;
            this.formulaBackgroundWorker.DoWork += new DoWorkEventHandler(this.formulaBackgroundWorker_DoWork);
            this.formulaBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.formulaBackgroundWorker_RunWorkerCompleted);
        }

        private void formulaBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run, or one that threw, leaves the previous formula in the panel. A
            // successful result replaces it, and the edit panel is laid out again.
            if (!e.Cancelled && (e.Error == null))
            {
                this.formulaPanel.Formula = (Formula.Formula)e.Result;
                this.LayoutEditPanel();
            }
        }

        private void formulaBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be an ObjectDataContainer. Any other value makes the cast throw,
            // which surfaces as e.Error and is dropped by the completion handler. This runs off
            // the UI thread and touches only the passed container.
            ObjectDataContainer odc = (ObjectDataContainer)e.Argument;
            e.Result = new Formula.Formula(Sketch.GetFormula(odc));
        }

        /// <summary>
        /// Each watcher is enabled only when its directory exists, because FileSystemWatcher
        /// rejects a Path to a missing directory. For a missing directory, events are switched off
        /// and the old Path is kept.
        /// </summary>
        private void SetTemplateWatcherPaths()
        {
            if (System.IO.Directory.Exists(AppSettings.Instance.PrivateTemplates))
            {
                this.privateTemplateWatcher.Path = AppSettings.Instance.PrivateTemplates;
                this.privateTemplateWatcher.EnableRaisingEvents = true;
            }
            else
            {
                this.privateTemplateWatcher.EnableRaisingEvents = false;
            }

            if (System.IO.Directory.Exists(AppSettings.Instance.StandardTemplates))
            {
                this.standardTemplateWatcher.Path = AppSettings.Instance.StandardTemplates;
                this.standardTemplateWatcher.EnableRaisingEvents = true;
            }
            else
            {
                this.standardTemplateWatcher.EnableRaisingEvents = false;
            }

            if (System.IO.Directory.Exists(AppSettings.Instance.StandardLngTemplates))
            {
                this.standardLngTemplateWatcher.Path = AppSettings.Instance.StandardLngTemplates;
                this.standardLngTemplateWatcher.EnableRaisingEvents = true;
            }
            else
            {
                this.standardLngTemplateWatcher.EnableRaisingEvents = false;
            }
        }

        private void InitTemplateWatchers()
        {
            // All three watchers share one setup. Each reports last-write changes to *.ecsk files
            // in the root and its subdirectories. SynchronizingObject = this raises their events
            // on the form's UI thread, so the handler can update toolbar buttons directly.
            this.privateTemplateWatcher = new System.IO.FileSystemWatcher();

            this.privateTemplateWatcher.NotifyFilter = System.IO.NotifyFilters.LastWrite;
            this.privateTemplateWatcher.Filter = "*.ecsk";

            this.privateTemplateWatcher.IncludeSubdirectories = true;
            this.privateTemplateWatcher.SynchronizingObject = this;

            this.privateTemplateWatcher.Changed += new FileSystemEventHandler(this.privateTemplateWatcher_Changed);


            this.standardTemplateWatcher = new FileSystemWatcher();
            this.standardTemplateWatcher.Filter = "*.ecsk";

            this.standardTemplateWatcher.NotifyFilter = NotifyFilters.LastWrite;
            this.standardTemplateWatcher.Filter = "*.ecsk";

            this.standardTemplateWatcher.IncludeSubdirectories = true;
            this.standardTemplateWatcher.SynchronizingObject = this;

            // The standard and language watchers also use privateTemplateWatcher_Changed, so all
            // three roots share one handler.
            this.standardTemplateWatcher.Changed += new FileSystemEventHandler(this.privateTemplateWatcher_Changed);


            this.standardLngTemplateWatcher = new FileSystemWatcher();
            this.standardLngTemplateWatcher.Filter = "*.ecsk";

            this.standardLngTemplateWatcher.NotifyFilter = NotifyFilters.LastWrite;
            this.standardLngTemplateWatcher.Filter = "*.ecsk";

            this.standardLngTemplateWatcher.IncludeSubdirectories = true;
            this.standardLngTemplateWatcher.SynchronizingObject = this;

            this.standardLngTemplateWatcher.Changed += new FileSystemEventHandler(this.privateTemplateWatcher_Changed);

            // The paths are assigned last, and SetTemplateWatcherPaths also decides whether each
            // watcher raises events.
            this.SetTemplateWatcherPaths();
        }

        /// <summary>
        /// Only the Changed event is subscribed, so new or deleted template files are not picked up
        /// here. The handler looks up the button by the file's full path, and a file with no button
        /// gives null and is ignored.
        /// </summary>
        private void privateTemplateWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                TemplateToolStripButton tsBtn = TemplateToolStripButton.GetTemplateToolStripButton(e.FullPath);
                if (tsBtn != null)
                {
                    tsBtn.DoUpdate();
                }
            }
        }

        /// <summary>
        /// Runs on Application.Idle, so these states follow the sketch after each batch of
        /// messages. Print, AddToTemplates and Align are enabled only while the sketch is not
        /// empty.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            bool templateAvailable = !this.chemEdit.IsEmpty;
            this.actions.GetAction("Print").Enabled = templateAvailable;
            this.actions.GetAction("AddToTemplates").Enabled = templateAvailable;

            this.actions.GetAction("Align").Enabled = templateAvailable;
        }

        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            this.SizeToolStripContainer();
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            this.SizeToolStripContainer();
        }

        private void templateToolBtn_Click(object sender, EventArgs e)
        {
            // The handler is attached to template buttons; any other sender is ignored.
            if (!(sender is TemplateToolStripButton))
            {
                return;
            }
            this.chemEdit.ActiveTool = Tools.TemplateTool;
            // The property panel is shown without saving that choice when silent template
            // selection is off, or when the panel is already visible.
            if ((AppSettings.Instance.SilentTemplateSelect == Common.Settings.SettingsBool.False) || this.PanelVisible)
            {
                this.SetupPanel(PanelShowAction.ShowNotSave);
            }
            // An empty directory combo is filled first, so the search below has items to match.
            if (this.toolComboTemplateDir.Items.Count == 0)
            {
                this.SetupTemplateToolbar(true);
            }
            TemplateToolStripButton cb = (TemplateToolStripButton)sender;

            int selIdx = -1;
            int cnt = 0;
            // Finds the first directory whose path, with a trailing backslash, prefixes the
            // button's file name, compared case-insensitively. Example: a directory "C:\T\Rings"
            // becomes "c:\t\rings\". It matches "c:\t\rings\a.ecsk" but not "c:\t\ringsx\a.ecsk",
            // which is why the backslash is added.
            foreach (TemplateComboboxItem tci in this.toolComboTemplateDir.Items)
            {
                string path = Strings.AddBackslash(tci.FullPath);
                if (cb.Filename.ToLower().StartsWith(path.ToLower()))
                {
                    selIdx = cnt;
                    break;
                }
                cnt++;
            }
            if (this.toolComboTemplateDir.Items.Count > 0)
            {
                // With no matching directory, the first combo entry is selected. The grid cell is
                // then set to the button's index.
                if (selIdx < 0)
                {
                    selIdx = 0;
                }
                this.toolComboTemplateDir.SelectedIndex = selIdx;
                this.templateGrid.SelectedCellIndex = cb.Index;
            }
            // CheckTemplateToolbars rescans all template toolbars and marks the clicked button as
            // the checked one.
            this.CheckTemplateToolbars(cb);
        }

        /// <summary>
        /// True when the property panel is visible. It sits in Panel1 when docked left and in
        /// Panel2 otherwise, and counts as visible while that panel is not collapsed.
        /// </summary>
        private bool PanelVisible
        {
            get
            {
                if (AppSettings.Instance.PropertyPanelDock == LeftRight.Left)
                {
                    return !this.splitContainer.Panel1Collapsed;
                }
                else
                {
                    return !this.splitContainer.Panel2Collapsed;
                }
            }
        }

        private void modeToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Check marks are set each time the menu opens, so the checked item follows the
            // chemEdit's current view mode.
            this.menuViewModeNormal.Checked = this.chemEdit.ViewMode == ChemEdit.ViewModes.Normal;
            this.menuViewModeLayout.Checked = this.chemEdit.ViewMode == ChemEdit.ViewModes.Layout;
        }

        private void showHydrogensToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Exactly the item matching the current hydrogen display mode is checked, each time
            // the menu opens.
            HydrogenDisplayModes hdm = this.chemEdit.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode;
            this.menuViewHydrogensOff.Checked = hdm == HydrogenDisplayModes.ShowNone;
            this.menuViewHydrogensHetero.Checked = hdm == HydrogenDisplayModes.ShowHetero;
            this.menuViewHydrogensTerminal.Checked = hdm == HydrogenDisplayModes.ShowTerminal;
            this.menuViewHydrogensHeteroTerminal.Checked = hdm == HydrogenDisplayModes.ShowHeteroTerminal;
            this.menuViewHydrogensAll.Checked = hdm == HydrogenDisplayModes.ShowAll;
        }

        private void toolBtnViewHydrogens_DropDownOpening(object sender, EventArgs e)
        {
            // The toolbar drop-down mirrors the View menu's hydrogen items, with the same
            // mode-to-item mapping.
            HydrogenDisplayModes hdm = this.chemEdit.SketchConfiguration.AtomConfiguration.HydrogenDisplayMode;
            this.toolStripMnuHydrogensOff.Checked = hdm == HydrogenDisplayModes.ShowNone;
            this.toolStripMnuHydrogensHetero.Checked = hdm == HydrogenDisplayModes.ShowHetero;
            this.toolStripMnuHydrogensTerminal.Checked = hdm == HydrogenDisplayModes.ShowTerminal;
            this.toolStripMnuHydrogensHeteroTerminal.Checked = hdm == HydrogenDisplayModes.ShowHeteroTerminal;
            this.toolStripMnuHydrogensAll.Checked = hdm == HydrogenDisplayModes.ShowAll;
        }

        private void panelCloseButton_Click(object sender, EventArgs e)
        {
            this.SetupPanel(PanelShowAction.Hide);
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Application.Idle is a static event. Removing the handler stops it from keeping the
            // closed form alive and calling OnIdle. A new delegate removes the old one because
            // delegates compare by target and method.
            Application.Idle -= new EventHandler(this.OnIdle);
        }

        private void toolStripStandard_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Only F1 on the focused scale combo is handled here. In every other case Handled
            // stays false, so default help processing continues.
            hlpevent.Handled = false;

            if (this.toolStripComboScale.Focused)
            {
                if (!File.Exists(AppSettings.Instance.HelpNamespace))
                {
                    Messages.ShowError("Error.HelpNotFound");
                    return;
                }

                // The help topic is named after the control, as the combo's Name plus ".htm".
                Help.ShowHelp(this, AppSettings.Instance.HelpNamespace, HelpNavigator.Topic, this.toolStripComboScale.Name + ".htm");
                hlpevent.Handled = true;
            }
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Saves the property panel's width. SplitterDistance is Panel1's width, but a
            // right-docked panel is Panel2. Example: client width 1000, distance 700, splitter
            // width 4 gives 1000 - 700 - 5 = 295.
            int x = this.splitContainer.SplitterDistance;
            if (AppSettings.Instance.PropertyPanelDock == LeftRight.Right)
            {
                x = (this.splitContainer.ClientSize.Width - x) - (this.splitContainer.SplitterWidth + 1);
            }
            AppSettings.Instance.PropertyPanelWidth = x;
        }

        private bool mainForm_KeyDown(Keys key)
        {
            return false;
        }

        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Each print page is drawn by chemEdit.Print from the page event arguments.
            this.chemEdit.Print(e);
        }

        private void toolStripContainer_Paint(object sender, PaintEventArgs e)
        {

        }

        private void menuStrip_Paint(object sender, PaintEventArgs e)
        {
            if (AppSettings.Instance.IsAccordDraw)
            {
                return;
            }
            Image img = null;
            if (img == null)
            {
                return;

            }
            int y = (this.menuStrip.ClientSize.Height - img.Height) / 2;
            if (y < 0)
            {
                y = 0;
            }



            SolidBrush brush = new SolidBrush(Color.White);
            Rectangle b = this.menuStrip.ClientRectangle;
            b.X = (b.Right - img.Width) - 12;
            e.Graphics.FillRectangle(brush, b);
            e.Graphics.DrawImage(img, b.X + 6, y);
            brush.Dispose();
        }

        protected void propertyUtils_HelpNamespaceNotExists(object sender, EventArgs e)
        {
            Messages.ShowError("Error.HelpNotFound");
        }

        private void toolStripStatusLabel_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.toolStripStatusLabel.Text))
            {
            }
        }

        private void formulaPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the panel runs chemEdit_UserActionPerformed as if the user had acted. This
            // brings the now-visible panel up to date with the current sketch.
            if (this.formulaPanel.Visible)
            {
                this.chemEdit_UserActionPerformed(this, e);
            }
        }

        // Templates support
        private void AddTemplateToolbar(DirectoryInfo Directory, ArrayList Toolbars, TemplateTypes TplType)
        {
            // A strip already registered for this directory is reused and rebuilt; otherwise a new
            // strip is created. The new strip records whether a folder.default file exists and
            // starts near the bottom of the container.
            TemplateToolStrip tbOrg = TemplateToolStrip.GetTemplateToolStrip(Directory.FullName);
            TemplateToolStrip tb;
            if (tbOrg == null)
            {
                string f = Strings.AddBackslash(Directory.FullName) + @"folder.default";
                bool defaultExists = File.Exists(f);
                tb = new TemplateToolStrip(Directory, TplType, defaultExists, new EventHandler(this.templateToolBtn_Click));
                tb.Location = new Point(3, (this.toolStripContainer.Height - 25));

            }
            else
            {
                tb = tbOrg;
                tb.Rebuild();
            }


            // Only strips with buttons are returned, docked in the top panel if they have no
            // parent yet, and given status hints. Empty strips are hidden but stay registered.
            if (tb.Items.Count > 0)
            {
                Toolbars.Add(tb);
                if (tb.Parent == null)
                {
                    this.toolStripContainer.TopToolStripPanel.Controls.Add(tb);
                }
                this.toolbarHelper.AddStatusHint(tb);
            }
            else
            {
                tb.Visible = false;

            }
        }

        private void GetTemplateToolbars(string SearchPath, ArrayList Toolbars, TemplateTypes TplType)
        {
            // An empty or missing search path returns at once, so strips of this template type are
            // neither pruned nor added.
            if (string.IsNullOrEmpty(SearchPath))
            {
                return;
            }
            if (!System.IO.Directory.Exists(SearchPath))
            {
                return;
            }
            DirectoryInfo dir = new DirectoryInfo(SearchPath);

            DirectoryInfo[] dirs = dir.GetDirectories();

            Hashtable templateTbs = TemplateToolStrip.TemplateToolStrips;
            ArrayList unusedTbs = new ArrayList();

            // Registered strips of this type are pruned when their key matches no current
            // subdirectory, by exact case-sensitive comparison. Strips of other types are kept.
            foreach (string key in templateTbs.Keys)
            {
                bool found = false;

                for (int i = 0; i < dirs.Length; i++)
                {
                    if (dirs[i].FullName == key)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    TemplateToolStrip cs = (TemplateToolStrip)templateTbs[key];
                    if (cs.TemplateType == TplType)
                    {
                        unusedTbs.Add(cs);
                    }
                }
            }

            // Strips are removed in a second loop, so Remove runs only after the registry's keys
            // have been fully enumerated.
            foreach (TemplateToolStrip tb in unusedTbs)
            {
                tb.Remove();
            }

            // Only direct subdirectories are scanned, and hidden ones are skipped.
            foreach (DirectoryInfo d in dirs)
            {
                if ((d.Attributes & FileAttributes.Hidden) == 0)
                {
                    AddTemplateToolbar(d, Toolbars, TplType);
                }
            }
        }


        private ArrayList GetTemplateToolbars()
        {
            // The returned list holds language templates first, then standard templates, then
            // private ones.
            ArrayList retVal = new ArrayList();

            this.GetTemplateToolbars(AppSettings.Instance.StandardLngTemplates, retVal, TemplateTypes.StandardLanguage);
            this.GetTemplateToolbars(AppSettings.Instance.StandardTemplates, retVal, TemplateTypes.Standard);
            this.GetTemplateToolbars(AppSettings.Instance.PrivateTemplates, retVal, TemplateTypes.Private);
            return retVal;
        }

        private void CheckTemplateToolbars(object o)
        {
            // Each call rescans all three template roots before ToolbarHelper.CheckButton marks
            // the given button.
            ArrayList am = this.GetTemplateToolbars();
            TemplateToolStrip[] b = (TemplateToolStrip[])am.ToArray(typeof(TemplateToolStrip));
            ToolbarHelper.CheckButton(b, o, this.actions);
        }

        // Settings - Toolbars
        public ToolStrip[] GetStandardToolbars()
        {
            // Both modes return seven strips. AccordDraw swaps toolStripBondProperties for
            // toolStripExtBondTools.
            if (AppSettings.Instance.IsAccordDraw)
            {
                return new ToolStrip[] {this.toolStripStandard,
									   this.toolStripStandardTools,
									   this.toolStripArrangement,
									   this.toolStripAtomTools,
									   this.toolStripAtomProperties,
									   this.toolStripBondTools,
									   this.toolStripExtBondTools
									   };
            }
            else
            {
                return new ToolStrip[] {this.toolStripStandard,
									   this.toolStripStandardTools,
									   this.toolStripArrangement,
									   this.toolStripAtomTools,
									   this.toolStripAtomProperties,
									   this.toolStripBondTools,
									   this.toolStripBondProperties
									   };
            }
        }

        public ToolStrip[] GetQueryToolbars(bool all)
        {
            // The atom and bond query strips are returned when query features are on or when all
            // is true; otherwise an empty array.
            if (AppSettings.Instance.QueryFeatures || all)
            {
                return new ToolStrip[] {
										   this.toolStripAtomQuery,
										   this.toolStripBondQuery
									   };
            }
            return new ToolStrip[0];
        }

        public ToolStrip[] GetAccordDrawToolbars()
        {
            // Returns an empty array in every case.
            return new ToolStrip[0];
        }

        public ToolStrip[] GetAvailableToolbars(bool all)
        {
            // Combines standard, query and template strips, in that order. The template list is
            // scanned only on the first call and cached in templateToolbars, unlike
            // CheckTemplateToolbars, which rescans each time.
            ArrayList ar = new ArrayList();

            ToolStrip[] stdt = this.GetStandardToolbars();
            ar.AddRange(stdt);

            ToolStrip[] qest = this.GetQueryToolbars(all);
            ar.AddRange(qest);

            if (this.templateToolbars == null)
            {
                this.templateToolbars = this.GetTemplateToolbars();
            }
            ar.AddRange(this.templateToolbars);

            return (ToolStrip[])ar.ToArray(typeof(ToolStrip));
        }
    }
}
