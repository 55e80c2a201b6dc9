using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool;
using bradeto.app.chem.editor.Files;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// The parts of the main window that join the others: the actions of the menus and
    /// toolbars, opening files, and the layout of the side and edit panels.
    /// </summary>
    public partial class MainForm
    {
        #region Actions

        // menu items and buttons whose names differ from the name of their action
        private static readonly Dictionary<string, string> itemActions = new Dictionary<string, string>
        {
            { "AtomPropDecCharge", "DecAtomCharge" }, { "DecCharge", "DecAtomCharge" },
            { "AtomPropIncCharge", "IncAtomCharge" }, { "IncCharge", "IncAtomCharge" },
            { "BondPropTopChain", "BondTopologyChain" }, { "SetBondInChain", "BondTopologyChain" }, { "ExtBondInChain", "BondTopologyChain" },
            { "BondPropTopRing", "BondTopologyRing" }, { "SetBondInRing", "BondTopologyRing" }, { "ExtBondInRing", "BondTopologyRing" },
            { "Formula", "FormulaPanel" }, { "InfoPane", "FormulaPanel" }, { "Hotspot", "HotspotTool" },
            { "Property", "PropertyPanel" }, { "Close", "Exit" },
            { "hotspotToolStripMenuItem", "HotspotTool" }, { "contextMenuAddTemplate", "Templates" }
        };

        // actions whose handler is named apart from the name Actions declares for the drataTix edition
        private static readonly Dictionary<string, string> handlerActions = new Dictionary<string, string>
        {
            { "About", Actions.AboutDrataTix }, { "ShowHelp", Actions.ShowHelpDrataTix },
            { "FormulaPanel", Actions.InformationPanelBradeto }, { "Exit", Actions.ExitDrataTix }
        };

        // the bond type each bond action draws (the key the bond buttons are checked by)
        private static readonly Dictionary<string, BondTypes> bondActions = new Dictionary<string, BondTypes>
        {
            { "BondSingle", BondTypes.Single }, { "BondDouble", BondTypes.Double }, { "BondTriple", BondTypes.Triple },
            { "BondQuadruple", BondTypes.Quadruple }, { "BondDative", BondTypes.Dative }, { "BondAny", BondTypes.Any },
            { "BondAromatic", BondTypes.Aromatic }, { "BondStereoUp", BondTypes.SingleUp },
            { "BondStereoUpHollow", BondTypes.SingleUpHollow }, { "BondStereoUpFromBoth", BondTypes.SingleUpFromBoth },
            { "BondStereoDown", BondTypes.SingleDown }, { "BondStereoDownFromBoth", BondTypes.SingleDownFromBoth },
            { "BondStereoDownFromBothDashed", BondTypes.SingleDownFromBothDashed }, { "BondStereoEither", BondTypes.SingleEither },
            { "BondStereoEitherFromBoth", BondTypes.SingleEitherFromBoth }, { "BondDoubleEither", BondTypes.DoubleEither },
            { "BondDoublePureUnknown", BondTypes.DoublePureUnknown }, { "BondSingleDouble", BondTypes.SingleOrDouble },
            { "BondDoubleTriple", BondTypes.DoubleOrTriple }, { "BondSingleAromatic", BondTypes.SingleOrAromatic },
            { "BondDoubleAromatic", BondTypes.DoubleOrAromatic }
        };

        /// <summary>
        /// Creates the actions and joins each menu item and toolbar button to the action_*
        /// handler of its name (the hydrogen button's items and the items named otherwise to
        /// the handler of their twin). Tool actions are keyed by their tool, bond actions by their bond
        /// type and topology, the others by the name Actions declares.
        /// </summary>
        private void AssociateActions()
        {
            this.actions = new Actions(this.ActionImages);
            Dictionary<string, Action> byHandler = new Dictionary<string, Action>();

            // Only non-public instance methods are searched, so a public action_ method is never
            // joined.
            foreach (MethodInfo handler in this.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!handler.Name.StartsWith("action_") || handler.GetParameters().Length != 2)
                    continue;
                string name = handler.Name.Substring("action_".Length);
                // The periodic table's action is skipped here so that it is not joined twice.
                if (name == Actions.AtomPSE)
                    continue; // InitControls joins the periodic table's button and menu item

                string identifier = name;
                // A public static string field of Actions named like the handler supplies the
                // identifier. handlerActions is consulted only when no such field exists, and
                // otherwise the handler name is used as it stands.
                FieldInfo constant = typeof(Actions).GetField(name, BindingFlags.Public | BindingFlags.Static);
                if (constant != null)
                    identifier = (string)constant.GetValue(null);
                else if (handlerActions.ContainsKey(name))
                    identifier = handlerActions[name];

                object key = identifier;
                // The key is chosen in a fixed order: a Tools member named exactly by the
                // identifier, then the bond type looked up by the handler name, then the two
                // topologies. Anything else is keyed by its identifier string.
                if (Enum.IsDefined(typeof(Tools), identifier))
                    key = Enum.Parse(typeof(Tools), identifier);
                else if (bondActions.ContainsKey(name))
                    key = bondActions[name];
                else if (name == "BondTopologyRing")
                    key = BondTopologies.Ring;
                else if (name == "BondTopologyChain")
                    key = BondTopologies.Chain;

                // The handler must match EventHandler's signature, or CreateDelegate throws here;
                // the two-parameter test above does not check the types.
                EventHandler click = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this, handler);
                byHandler[handler.Name] = this.actions.AddAction(key, identifier, click);
            }

            foreach (FieldInfo field in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                ToolStripItem item = field.GetValue(this) as ToolStripItem;
                // The field name gives the action's name: "menuX" and "toolBtnX" become "X", and
                // "toolStripMnuX" becomes "ViewX". For example, toolBtnBondSingle gives
                // "BondSingle". The "menu" prefix is tested first, so any field starting with
                // "menu" never reaches the later cases.
                string name = field.Name.StartsWith("menu") ? field.Name.Substring(4)
                    : field.Name.StartsWith("toolBtn") ? field.Name.Substring(7)
                    : field.Name.StartsWith("toolStripMnu") ? "View" + field.Name.Substring(12) : field.Name;
                if (item == null)
                    continue;
                // Mapped names are applied after the prefix is stripped. The "ExtBond" rule drops
                // "Ext", so ExtBondSingle joins BondSingle, and ExtBondInChain is caught first by
                // itemActions.
                if (itemActions.ContainsKey(name))
                    name = itemActions[name];
                else if (name.StartsWith("ExtBond"))
                    name = name.Substring(3);

                Action action;
                // Items whose name matches no handler keep whatever InitializeComponent gave them.
                if (!byHandler.TryGetValue("action_" + name, out action))
                    continue;
                // InitializeComponent joins some tool buttons itself: the action takes them over
                item.Click -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this, "action_" + name);
                action.AddItem(item);
            }
        }

        private void action_Open(object sender, EventArgs e)
        {
            if (this.EnsureModifiedSaved())
                return;
            FileFormatInfo file = FileDialogs.OpenChemistry();
            if (file != null)
                this.OpenFileInternal(file.FileName);
        }

        #endregion

        #region Open and import

        /// <summary>
        /// Opens a chemistry file into the editor, in place of the current sketch (the callers ask
        /// to save it first). A file that cannot be read leaves the sketch as it was.
        /// </summary>
        internal void OpenFileInternal(string FileName)
        {
            string data;
            ImportableFormats format;
            if (!this.ReadChemistryFile(FileName, out data, out format))
                return;
            try
            {
                this.chemEdit.ImportString(data, format, false);
            }
            catch (Exception e)
            {
                // The inner exception, when there is one, is reported in place of the exception
                // that wraps it.
                Messages.ShowError("Error.CouldNotOpen", e.InnerException ?? e, FileName);
                // On failure the current file, title bar and recent files are left as they were;
                // they are updated only after an import that succeeds.
                return;
            }

            this.FCurrentFile = FileFormats.GetOpenChemistryFile(FileName, 0);
            this.ResetTitleBar();
            AppSettings.Instance.AddRecentFile(FileName);
        }

        /// <summary>Adds the chemistry of a file chosen by the user at a point of the canvas.</summary>
        private void ImportFile(Point Location)
        {
            FileFormatInfo file = FileDialogs.OpenChemistry();
            string data;
            ImportableFormats format;
            if (file == null || !this.ReadChemistryFile(file.FileName, out data, out format))
                return;
            try
            {
                // Unlike opening a file, this passes true and a canvas point mapped by
                // UnTransform, so the chemistry is placed at that point.
                this.chemEdit.ImportString(data, format, true, this.chemEdit.UnTransform(Location.X, Location.Y));
            }
            catch (Exception e)
            {
                Messages.ShowError("Error.CouldNotOpen", e.InnerException ?? e, file.FileName);
            }
        }

        private bool ReadChemistryFile(string FileName, out string Data, out ImportableFormats Format)
        {
            Data = null;
            Format = FileFormats.GetStandardImportFormat(FileName);
            // An unknown format and a missing file give the same error with no exception. The file
            // can still vanish or be locked before reading, which the catch below handles.
            if (Format == ImportableFormats.None || !File.Exists(FileName))
            {
                Messages.ShowError("Error.CouldNotOpen", FileName);
                return false;
            }
            try
            {
                Data = File.ReadAllText(FileName);
                return true;
            }
            catch (Exception e)
            {
                Messages.ShowError("Error.CouldNotOpen", e, FileName);
                return false;
            }
        }

        #endregion

        #region Toolbars

        private ToolStrip[] GetAvailableToolbars()
        {
            return this.GetAvailableToolbars(false);
        }

        /// <summary>Shows the toolbars as the settings keep them.</summary>
        private void SetupToolbars()
        {
            // The query toolbars are shown or hidden together, following the single QueryFeatures
            // setting.
            foreach (ToolStrip toolStrip in this.GetQueryToolbars(true))
                toolStrip.Visible = AppSettings.Instance.QueryFeatures;
        }

        /// <summary>
        /// Reads the template folders anew into the template toolbars and the side panel's folder
        /// list, keeping the chosen folder; with select, the first folder is chosen when none is.
        /// </summary>
        private void SetupTemplateToolbar(bool select)
        {
            // The chosen item is kept before Clear, since clearing the items drops the selection.
            object chosen = this.toolComboTemplateDir.SelectedItem;
            this.templateToolbars = null;
            this.toolComboTemplateDir.Items.Clear();
            foreach (ToolStrip toolStrip in this.GetAvailableToolbars())
            {
                TemplateToolStrip templates = toolStrip as TemplateToolStrip;
                if (templates != null)
                    this.toolComboTemplateDir.Items.Add(new TemplateComboboxItem(templates.FullName, templates.TemplateType == TemplateTypes.Private));
            }
            // A kept choice is restored only when Contains finds an equal item among the new ones.
            // Without one and without select, nothing stays chosen.
            if (chosen != null && this.toolComboTemplateDir.Items.Contains(chosen))
                this.toolComboTemplateDir.SelectedItem = chosen;
            else if (select && this.toolComboTemplateDir.Items.Count > 0)
                this.toolComboTemplateDir.SelectedIndex = 0;
        }

        #endregion

        #region Panels

        /// <summary>
        /// Shows the side panel, as the settings keep it: the selected objects' properties while the
        /// select tool has a selection, else the active tool's.
        /// </summary>
        private void SetupPanel()
        {
            this.SetupPanel(PanelShowAction.DontCare);
        }

        private void SetupPanel(PanelShowAction Action)
        {
            // Only Show and Hide are saved to the settings. ShowNotSave shows the panel without
            // changing the setting, and DontCare follows the setting.
            if (Action == PanelShowAction.Show || Action == PanelShowAction.Hide)
                AppSettings.Instance.PropertyPanelVisible = Action == PanelShowAction.Show;
            bool visible = Action == PanelShowAction.ShowNotSave || AppSettings.Instance.PropertyPanelVisible;

            if (AppSettings.Instance.PropertyPanelDock == LeftRight.Left)
                this.splitContainer.Panel1Collapsed = !visible;
            else
                this.splitContainer.Panel2Collapsed = !visible;
            // The action's checked state follows what is actually shown, including a ShowNotSave
            // that was not saved.
            this.actions.GetAction(Actions.PropertyPanel).Checked = visible;
            if (!visible)
                return;

            if (this.chemEdit.ActiveTool == Tools.TemplateTool)
            {
                // The folder list is filled when the template panel is first shown, choosing the
                // first folder.
                if (this.toolComboTemplateDir.Items.Count == 0)
                    this.SetupTemplateToolbar(true);
                // The template grid is shown last, after the panel toolbar is made visible,
                // because its bounds depend on the toolbar's visibility and height.
                this.AddPropertyGrid(false);
                this.AddPanelProperties(false);
                this.SetupPanelToolbar(false);
                this.AddTemplateGrid(true);
            }
            else if (this.SelectionShown)
                this.ShowSelectionProperties();
            else
                this.ShowToolProperties();
        }

        // the kinds of objects each filter button of the panel's toolbar shows
        private Dictionary<ToolStripItem, MainObjectTypes[]> FilterKinds
        {
            get
            {
                Dictionary<ToolStripItem, MainObjectTypes[]> kinds = new Dictionary<ToolStripItem, MainObjectTypes[]>();
                kinds[this.toolBtnFilterAtoms] = new MainObjectTypes[] { MainObjectTypes.Atom };
                kinds[this.toolBtnFilterBonds] = new MainObjectTypes[] { MainObjectTypes.Bond };
                kinds[this.toolBtnFilterBrackets] = new MainObjectTypes[] { MainObjectTypes.Bracket };
                kinds[this.toolbtnFilterText] = new MainObjectTypes[] { MainObjectTypes.Text };
                kinds[this.toolBtnFilterMetalBonds] = new MainObjectTypes[] { MainObjectTypes.MetalBond };
                kinds[this.toolBtnFilterFragments] = new MainObjectTypes[] { MainObjectTypes.Fragment };
                kinds[this.toolBtnFilterCommon] = new MainObjectTypes[] { MainObjectTypes.Arrow, MainObjectTypes.Plus, MainObjectTypes.ChiralFlag };
                return kinds;
            }
        }

        /// <summary>Whether the select tool has a selection whose properties the panel shows.</summary>
        private bool SelectionShown
        {
            get
            {
                // MoveNext tells whether the selection holds at least one object without counting
                // it.
                return (this.chemEdit.ActiveTool == Tools.SelectTool || this.chemEdit.ActiveTool == Tools.SelectMoleculeTool)
                    && this.selection != null && this.selection.GetEnumerator().MoveNext();
            }
        }

        /// <summary>
        /// The selected objects the panel shows: those of the kinds whose filter buttons are
        /// checked or, when none is, all but the fragments (which come with each selected atom).
        /// </summary>
        private List<ObjectDataItem> FilteredSelection()
        {
            List<MainObjectTypes> shown = new List<MainObjectTypes>();
            foreach (KeyValuePair<ToolStripItem, MainObjectTypes[]> filter in this.FilterKinds)
            {
                // Every key of FilterKinds must be a ToolStripButton, or this cast throws.
                if (((ToolStripButton)filter.Key).Checked)
                    shown.AddRange(filter.Value);
            }
            List<ObjectDataItem> items = new List<ObjectDataItem>();
            foreach (ObjectDataItem item in this.selection)
            {
                MainObjectTypes kind = item.ObjectData.MainObjectType;
                // With no filter checked, every kind but Fragment passes. Once any filter is
                // checked, only the checked kinds pass, so fragments appear only while their own
                // button is checked.
                if (shown.Count == 0 ? kind != MainObjectTypes.Fragment : shown.Contains(kind))
                    items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Shows the properties of the selected objects, one bag each: the grid shows those they
        /// have in common, and a value changed there goes to each of them.
        /// </summary>
        private void ShowSelectionProperties()
        {
            AddTemplateGrid(false);
            List<PropertyBag> bags = new List<PropertyBag>();
            foreach (ObjectDataItem item in this.FilteredSelection())
            {
                PropertyBag mBag = new PropertyBag(propTypeConverters, propTypeEditors, propFilterOptions);
                mBag.addObject(item.ObjectData);
                // Objects without any property get no bag, so they do not shrink the set of common
                // properties shown.
                if (mBag.Properties.Count == 0)
                    continue;
                mBag.PropertyRefreshHandler += new PropertyRefreshEventHandler(propertyBag_Refresh);
                mBag.PropertyTranslateHandler += new PropertyTranslateEventHandler(propertyBag_Translate);
                bags.Add(mBag);
            }
            if (bags.Count == 0)
            {
                ShowNoPropertiesAvailable();
                // the filter buttons stay, so that other kinds can be chosen
                SetupPanelToolbar(true);
                return;
            }
            // With several objects, the grid shows only the properties they all have.
            propertyGrid.SelectedObjects = bags.ToArray();

            propertyGrid.ExpandAllGridItems();
            AddPanelProperties(false);
            SetupPanelToolbar(true);
            AddPropertyGrid(true);
        }

        /// <summary>The part of the side panel under its title and toolbar.</summary>
        private Rectangle PanelContentBounds
        {
            get
            {
                // The content starts below the close button and the toolbar (while it is visible).
                // For example, 20 + 25 puts the top at 45, and a panel 30 high gives a height of 0
                // rather than a negative one.
                int top = this.propertyPanelClose.Height + (this.toolStripPropertyGrid.Visible ? this.toolStripPropertyGrid.Height : 0);
                return new Rectangle(0, top, this.splitPanelProps.ClientSize.Width, Math.Max(0, this.splitPanelProps.ClientSize.Height - top));
            }
        }

        private void AddTemplateGrid(bool show)
        {
            this.templateGrid.Visible = show;
            if (show)
                this.templateGrid.Bounds = this.PanelContentBounds;
        }

        private void AddPropertyGrid(bool show)
        {
            this.propertyGrid.Visible = show;
            if (show)
                this.propertyGrid.Bounds = this.PanelContentBounds;
        }

        private void AddPanelProperties(bool show)
        {
            this.panelProperties.Visible = show;
            if (show)
                this.panelProperties.Bounds = this.PanelContentBounds;
        }

        /// <summary>Shows the panel's toolbar: the object filters for properties, else the template folders.</summary>
        private void SetupPanelToolbar(bool properties)
        {
            foreach (ToolStripItem item in this.toolStripPropertyGrid.Items)
                item.Visible = (item == this.toolComboTemplateDir) != properties;
            this.toolStripPropertyGrid.Visible = true;
            this.toolStripPropertyGrid.Location = new Point(0, this.propertyPanelClose.Height);
        }

        private void splitPanelProps_Resize(object sender, EventArgs e)
        {
            // Resize can come before the controls exist. Hidden controls get their bounds when
            // they are next shown.
            foreach (Control control in new Control[] { this.templateGrid, this.propertyGrid, this.panelProperties })
            {
                if (control != null && control.Visible)
                    control.Bounds = this.PanelContentBounds;
            }
        }

        /// <summary>The canvas fills the edit panel above the formula panel, when that is shown.</summary>
        private void LayoutEditPanel()
        {
            Size size = this.splitPanelEdit.ClientSize;
            // The formula panel takes at most half the height. For example, a client 300 high with
            // a 200-high formula panel gives 150 to each, and a hidden formula panel leaves the
            // whole height to the canvas.
            int formulaHeight = this.formulaPanel.Visible ? Math.Min(this.formulaPanel.Height, size.Height / 2) : 0;
            this.formulaPanel.Bounds = new Rectangle(0, size.Height - formulaHeight, size.Width, formulaHeight);
            this.chemEdit.Bounds = new Rectangle(0, 0, size.Width, size.Height - formulaHeight);
        }

        private void splitPanelEdit_Resize(object sender, EventArgs e)
        {
            // Both controls are checked because Resize can fire before either is created.
            if (this.chemEdit != null && this.formulaPanel != null)
                this.LayoutEditPanel();
        }

        // the splitter follows the mouse; its new width is kept in splitContainer_SplitterMoved
        private void splitContainer_MouseDown(object sender, MouseEventArgs e)
        {
            // Capture keeps the mouse events coming to the splitter while the pointer leaves it
            // during a drag.
            this.splitContainer.Capture = true;
        }

        private void splitContainer_MouseUp(object sender, MouseEventArgs e)
        {
            this.splitContainer.Capture = false;
            this.chemEdit.Focus();
        }

        private void propertyGridToolBar_ButtonClicked(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            // The checked state is flipped here, once per click, and then the panel is rebuilt
            // with the new filters.
            button.Checked = !button.Checked;
            this.SetupPanel();
        }

        private void propertyBag_Refresh(object sender, PropertyRefreshEventArgs e)
        {
            // an object made anew (a bracket of another type) takes the place of the selected one
            if (e.Reason == PropertyRefreshReason.EntireObjectRecreate && this.selection != null)
            {
                foreach (ObjectDataItem item in this.selection)
                {
                    // The replacement is found by reference, so only the object whose bag raised
                    // the event is swapped.
                    if (item.ObjectData == ((PropertyBag)sender).BaseObject)
                        item.ObjectData = (AbstractObjectData)e.BaseObject;
                }
            }
            // A recreated object changes the bags themselves, so the panel is rebuilt after the
            // current event returns rather than from within the grid's own callback. Other changes
            // only repaint the grid.
            if (e.Reason == PropertyRefreshReason.EntireObjectRecreate)
                this.BeginInvoke(new MethodInvoker(this.SetupPanel));
            else
                this.propertyGrid.Refresh();
        }

        private void propertyBag_Translate(object sender, PropertyTranslateEventArgs e)
        {
            string text = this.FCachedResourceManager.GetString(e.ObjectType, e.Key);
            // A missing or empty translation leaves the text as it was.
            if (!string.IsNullOrEmpty(text))
                e.Text = text;
        }

        /// <summary>
        /// A property changed in the grid: a tool draws with it from now on; the selected objects
        /// it changed are changed in the sketch (undoably).
        /// </summary>
        private void propertyGrid_ValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // applying the changes, as one step, tells of a new selection, which is shown anew
            if (this.SelectionShown)
                this.chemEdit.ApplyChanges(this.selection);
            this.chemEdit.Focus();
        }

        private void templatePath_SelectionChanged(object sender, EventArgs e)
        {
            TemplateComboboxItem item = this.toolComboTemplateDir.SelectedItem as TemplateComboboxItem;
            // Anything other than a TemplateComboboxItem, including no selection, leaves the
            // template path as it was.
            if (item != null)
                this.templateGrid.TemplatePath = item.FullPath;
        }

        #endregion
    }
}
