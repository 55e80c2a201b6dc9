/*
 * Connects the ChemEdit drawing control to the main form: it creates and configures the control,
 * answers its events and builds its right-click menus. InitChemEdit must run first, since it
 * attaches every handler below to the new control. Most handlers read the control's state
 * (selection, undo and redo, modified flag, active tool) and copy it into the form's toolbar
 * actions, status bar and side panel. Context menus are rebuilt on each request from template menu
 * items, and every entry routes back through one click handler that runs the chosen action against
 * the control.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using bradeto.app.chem.editor.Resources;
using bradeto.Lib.Controls.ChemEdit.ContextMenu;
using bradeto.Lib.Controls.ChemEdit.Selections;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.BondTool;
using bradeto.Lib.Controls.ChemEdit.Tools.SelectTool;
using bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit;


namespace bradeto.app.chem.editor
{
  /// <summary>
  /// Zusammenfassung für MainForm.
  /// </summary>
  public partial class MainForm : System.Windows.Forms.Form
  {
    #region ContextMenu

    /// <summary>
    /// Single click handler for every context menu entry; the entry's Tag carries the action, the
    /// original request and the position where the menu was opened. Entries whose Tag is not a
    /// ContextMenuActionInfo are ignored.
    /// </summary>
    private void contextmenuItem_Click(object sender, System.EventArgs e)
    {
      if (sender is System.Windows.Forms.ToolStripMenuItem)
      {
        ToolStripMenuItem menu = (ToolStripMenuItem)sender;
        if (menu.Tag is ContextMenuActionInfo)
        {
          ContextMenuActionInfo info = (ContextMenuActionInfo)menu.Tag;
          switch (info.Action)
          {
            case ContextMenuActions.Undo:
              this.chemEdit.Undo();
              break;

            case ContextMenuActions.Redo:
              this.chemEdit.Redo();
              break;

            case ContextMenuActions.Cut:
              // A list request acts on the current selection through the control, while a
              // single-object request acts only on the item that was right-clicked.
              if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectDataList)
              {
                this.chemEdit.Cut();
              }
              else if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectData)
              {
                ObjectDataItem item = ((ObjectDataContextMenuRequest)info.Request).ObjectDataItem;
                this.chemEdit.CutObjectDataItem(item);
              }
              break;

            case ContextMenuActions.Copy:
              if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectDataList)
              {
                // When a subscriber to OnCopy exists, it receives the string from GetCopyData and
                // the control's own Copy is not called; single-item copies always go to the
                // control.
                if (this.OnCopy != null)
                {
                  string data = this.GetCopyData();
                  this.OnCopy(this, data);
                }
                else
                {
                  this.chemEdit.Copy();
                }
              }
              else if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectData)
              {
                ObjectDataItem item = ((ObjectDataContextMenuRequest)info.Request).ObjectDataItem;
                this.chemEdit.CopyObjectDataItem(item);
              }
              break;

            case ContextMenuActions.Paste:
              // Accord mode uses its own clipboard availability check and paste routine; both
              // branches convert the menu position from control coordinates into drawing
              // coordinates with UnTransform, so the pasted content lands where the menu was
              // opened.
              if (AppSettings.Instance.IsAccordDraw)
              {
                if (this.PasteAvailableAccord())
                  this.PasteFromClipboardAccord(chemEdit.UnTransform(info.Location.X, info.Location.Y));
              }
              else
              {
                if (this.chemEdit.PasteAvailable)
                  this.chemEdit.Paste(chemEdit.UnTransform(info.Location.X, info.Location.Y));
              }
              break;

            case ContextMenuActions.Delete:
              if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectDataList)
              {
                this.chemEdit.Delete();
              }
              else if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectData)
              {
                ObjectDataItem item = ((ObjectDataContextMenuRequest)info.Request).ObjectDataItem;
                this.chemEdit.DeleteObjectDataItem(item);
              }
              break;

            case ContextMenuActions.Settings:
              // Settings is only acted on for a request made on the empty canvas.
              if (info.Request.Type == AbstractContextMenuRequest.Types.Control)
              {
                this.action_Settings(sender, e);
              }
              break;

            case ContextMenuActions.Properties:
              if (info.Request.Type == AbstractContextMenuRequest.Types.ObjectData)
              {
                ObjectDataContextMenuRequest req = (ObjectDataContextMenuRequest)info.Request;
                ObjectDataItem item = req.ObjectDataItem;

                // The dialog edits the item's ObjectData; the result is written back and passed to
                // ApplyChanges only when the user confirms with OK, so Cancel leaves the item
                // untouched.
                SimplePropertyDlg dlg = new SimplePropertyDlg(this.propTypeConverters, this.propTypeEditors, this.propFilterOptions);
                dlg.Value = item.ObjectData;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                  item.ObjectData = (AbstractObjectData)dlg.Value;
                  this.chemEdit.ApplyChanges(item);
                }
              }
              else
              {
                // Any request other than a single object shows the side panel instead of a dialog.
                this.SetupPanel(PanelShowAction.Show);
              }
              break;

            case ContextMenuActions.AddToTemplates:
              this.DoAddToTemplates();
              break;

            case ContextMenuActions.Import:
              this.ImportFile(info.Location);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Appends a separator (the null entry) and the AddToTemplates entry to a menu list under
    /// construction. The action is enabled only while the drawing is not empty, and this runs
    /// before the build loop copies each template item's Enabled flag into the new menu.
    /// </summary>
    private void ContextMenuAddToTemplates(ArrayList list, ContextMenuRequestEventArgs e)
    {
      list.Add(null);
      list.Add(new ContextMenuActionInfo(menuAddToTemplates, ContextMenuActions.AddToTemplates, e.Request, e.ContextMenuPosition));
      Action action = this.actions.GetAction("AddToTemplates");
      action.Enabled = !this.chemEdit.IsEmpty;
    }

    /// <summary>
    /// Builds a new ContextMenuStrip on each request. The canvas gets Import, Paste, Undo, Redo,
    /// AddToTemplates and Settings; one object or a selection gets Cut, Copy, Delete and
    /// AddToTemplates, with Properties added only for a single object. Null entries in the list
    /// stand for separators.
    /// </summary>
    private void chemEdit_ContextMenuRequest(object sender, ContextMenuRequestEventArgs e)
    {
      ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
      // The Closed handler decides whether the control should keep treating a context menu as
      // showing after this one goes away.
      contextMenuStrip.Closed += this.chemEditContextMenu_Closed;

      ArrayList items = new ArrayList();
      switch (e.Request.Type)
      {
        case AbstractContextMenuRequest.Types.Control:
          items.Add(new ContextMenuActionInfo(importToolStripMenuItem, ContextMenuActions.Import, e.Request, e.ContextMenuPosition));

          items.Add(new ContextMenuActionInfo(menuPaste, ContextMenuActions.Paste, e.Request, e.ContextMenuPosition));
          items.Add(null);
          items.Add(new ContextMenuActionInfo(menuUndo, ContextMenuActions.Undo, e.Request, e.ContextMenuPosition));
          items.Add(new ContextMenuActionInfo(menuRedo, ContextMenuActions.Redo, e.Request, e.ContextMenuPosition));
          this.ContextMenuAddToTemplates(items, e);
          items.Add(null);
          items.Add(new ContextMenuActionInfo(menuSettings, ContextMenuActions.Settings, e.Request, e.ContextMenuPosition));
          break;

        case AbstractContextMenuRequest.Types.ObjectData:
        case AbstractContextMenuRequest.Types.ObjectDataList:
          items.Add(new ContextMenuActionInfo(menuCut, ContextMenuActions.Cut, e.Request, e.ContextMenuPosition));
          items.Add(new ContextMenuActionInfo(menuCopy, ContextMenuActions.Copy, e.Request, e.ContextMenuPosition));
          items.Add(null);
          items.Add(new ContextMenuActionInfo(menuDelete, ContextMenuActions.Delete, e.Request, e.ContextMenuPosition));
          this.ContextMenuAddToTemplates(items, e);
          if (e.Request.Type == AbstractContextMenuRequest.Types.ObjectData)
          {
            items.Add(null);
            items.Add(new ContextMenuActionInfo(propertiesToolStripMenuItem, ContextMenuActions.Properties, e.Request, e.ContextMenuPosition));
          }
          break;

      }

      foreach (ContextMenuActionInfo info in items)
      {
        if (info == null)
        {
          System.Windows.Forms.ToolStripSeparator separator = new System.Windows.Forms.ToolStripSeparator();
          contextMenuStrip.Items.Add(separator);
        }
        else
        {
          // A new item is made rather than reusing the template menu item, copying only its image,
          // text, tooltip and enabled state, so a ToolStripMenuItem is not moved out of its
          // existing menu.
          ToolStripMenuItem oldmenu = info.Menu;
          ToolStripMenuItem menu = new ToolStripMenuItem();
          menu.Image = oldmenu.Image;
          menu.Text = oldmenu.Text;
          menu.ToolTipText = oldmenu.ToolTipText;
          menu.Enabled = oldmenu.Enabled;
          menu.Click += new System.EventHandler(this.contextmenuItem_Click);
          menu.Tag = info;

          contextMenuStrip.Items.Add(menu);
        }
      }

      // Tooltips are turned off on the strip and its items; the status hint helper is attached
      // before that.
      this.toolbarHelper.AddStatusHint(contextMenuStrip);
      contextMenuStrip.ShowItemToolTips = false;
      this.DontShowItemToolTips(contextMenuStrip.Items);

      contextMenuStrip.Show(e.Control, e.ContextMenuPosition);
      // Set after Show so the control knows a menu is open.
      this.chemEdit.ShowingContextMenu = true;
    }

    private void chemEditContextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      // The flag stays true only when the menu closed because the user clicked elsewhere in the
      // application and the cursor is inside the control's client area; for example, a click
      // outside the control or closing by Escape clears it.
      chemEdit.ShowingContextMenu = e.CloseReason == ToolStripDropDownCloseReason.AppClicked;

      Point contextMenuPoint = chemEdit.PointToClient(Cursor.Position);
      if (!chemEdit.ClientRectangle.Contains(contextMenuPoint))
        chemEdit.ShowingContextMenu = false;
    }
    #endregion ContextMenu

    #region ChemEdit Initialization

    /// <summary>
    /// Creates the ChemEdit control with the select tool active, hooks up all its events, applies
    /// any stored sketch and edit configuration and places it in the edit split panel.
    /// </summary>
    private void InitChemEdit()
    {
      // ChemEdit
      bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.SelectToolData selectToolData = new bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.SelectToolData();

      this.chemEdit = new bradeto.Lib.Controls.ChemEdit.ChemEdit();
      this.chemEdit.ActiveToolData = selectToolData;
      this.chemEdit.BackColor = System.Drawing.SystemColors.Window;
      this.chemEdit.Name = "chemEdit";
      // Dock is None, so the control's size and position are not set by docking.
      this.chemEdit.Dock = System.Windows.Forms.DockStyle.None;
      this.chemEdit.AllowDrop = true;
      this.chemEdit.ContextMenuRequest += chemEdit_ContextMenuRequest;
      this.chemEdit.SelectionChanged += chemEdit_SelectionChanged;
      this.chemEdit.ModifiedChanged += chemEdit_ModifiedChanged;
      this.chemEdit.UndoAvailableChanged += chemEdit_UndoAvailableChanged;
      this.chemEdit.RedoAvailableChanged += chemEdit_RedoAvailableChanged;
      this.chemEdit.ActiveToolChanged += chemEdit_ActiveToolChanged;
      this.chemEdit.UserActionPerformed += chemEdit_UserActionPerformed;
      this.chemEdit.ToolEvent += chemEdit_ToolEvent;
      this.chemEdit.ScalePercentChanged += chemEdit_ScalePercentChanged;
      this.chemEdit.OnViewModeChanged += chemEdit_ViewModeChanged;
      this.chemEdit.DragEnter += new DragEventHandler(chemedit_DragEnter);
      this.chemEdit.DragDrop += new DragEventHandler(chemedit_DragDrop);
      this.chemEdit.HelpRequested += chemedit_HelpRequested;
      this.chemEdit.ActionHintChanged += chemEdit_ToolActionHintChanged;
      this.chemEdit.ShowMessage += chemEdit_ShowMessage;

      // Each stored configuration is applied only when present; otherwise the control keeps its
      // own defaults.
      if (AppSettings.Instance.SketchConfig != null)
        this.chemEdit.SketchConfiguration = AppSettings.Instance.SketchConfig;
      if (AppSettings.Instance.EditConfig != null)
        this.chemEdit.EditConfiguration = AppSettings.Instance.EditConfig;

      this.splitPanelEdit.Controls.Add(this.chemEdit);

      // Set after the handlers are attached, so a ScalePercentChanged raised by this assignment
      // reaches chemEdit_ScalePercentChanged.
      this.chemEdit.ScalePercent = AppSettings.Instance.LastScaleFactor;
    }
    #endregion ChemEdit Initialization

    #region Event Handler  
    /// <summary>
    /// Rejects scale values of 0.5 or less and above 999 by clearing Accept, and restores the
    /// display of the current scale. For example 0.5 and 1000 are refused, while 999 is accepted
    /// and shown.
    /// </summary>
    private void chemEdit_ScalePercentChanged(object sender, ScalePercentChangedEventArgs e)
    {
      if (e.ScalePercent <= 0.5f || e.ScalePercent > 999)
      {
        e.Accept = false;
        this.ShowCurrentScaling();
        return;
      }
      this.ShowCurrentScaling(e.ScalePercent);
    }


    /// <summary>
    /// Shows the status text for the mapping tool hints; a null argument clears the status label.
    /// </summary>
    private void chemEdit_ToolActionHintChanged(object sender, ToolActionHintEventArgs e)
    {
      if (e == null)
      {
        this.toolStripStatusLabel.Text = "";
        return;
      }

      string key = string.Empty;
      switch (e.ToolActionHint)
      {
        case ToolActionHints.MapSelectFirstAtom:
          key = "Status.MapSelectFirstAtom";
          break;
        case ToolActionHints.MapSelectReactant:
          key = "Status.MapSelectReactant";
          break;
        case ToolActionHints.MapSelectProduct:
          key = "Status.MapSelectProduct";
          break;
      }
      string message = StringResources.Get(key);
      // The label is only written when the text differs, to avoid needless updates.
      if (!message.Equals(this.toolStripStatusLabel.Text))
        this.toolStripStatusLabel.Text = message;
    }

    private void chemEdit_ShowMessage(object Sender, string Message)
    {
      // The control supplies only a key suffix; the displayed text comes from the "Error."
      // resource of that name.
      string message = StringResources.Get("Error." + Message);
      Messages.ShowError(message);
    }

    /// <summary>
    /// Responds to tool notifications: it can switch back to the select tool after a template is
    /// placed or after a mouse-up with the bond or atom tool, depending on settings, opens the atom
    /// typing tool on double-click and opens the periodic table on request. Event types not listed
    /// are reported as not handled.
    /// </summary>
    private void chemEdit_ToolEvent(object sender, ToolEventEventArgs e)
    {
      switch (e.EventType)
      {
        case ToolEventTypes.TemplateAdded:
          {
            if (AppSettings.Instance.SwitchFromTemplateToSelect)
            {
              this.chemEdit.ActiveTool = Tools.SelectTool;
            }
            e.Handled = true;
          }
          break;

        case ToolEventTypes.MouseUp:
          {
            if (e.SendingTool == Tools.BondTool
              && AppSettings.Instance.SwitchFromBondToSelect)
            {
              this.chemEdit.ActiveTool = Tools.SelectTool;
            }
            if (e.SendingTool == Tools.AtomTool
              && AppSettings.Instance.SwitchFromAtomToSelect)
            {
              this.chemEdit.ActiveTool = Tools.SelectTool;
            }
            e.Handled = true;
          }
          break;

        case ToolEventTypes.DoubleClick:
          {
            this.HandleDoubleClick(e.Hint);
            e.Handled = true;
          }
          break;

        case ToolEventTypes.PSESelector:
          {
            // Handled reports whether the periodic table dialog was confirmed with OK.
            e.Handled = this.HandleExecutePSESelector(e.Hint);
          }
          break;


        default:
          e.Handled = false; // not handled
          break;
      }
    }

    /// <summary>
    /// Starts atom typing only when the double-clicked selection holds exactly one item and that
    /// item is an atom. For example, an atom plus a bond gives count 2 and nothing happens; a
    /// single bond leaves item null.
    /// </summary>
    private void HandleDoubleClick(object hint)
    {
      if (hint is Selection)
      {
        Selection selection = (Selection)hint;
        ObjectDataItem item = null;
        int count = 0;
        foreach (ObjectDataItem i in selection)
        {
          if (i.ObjectData.MainObjectType == MainObjectTypes.Atom)
          {
            item = i;
          }
          count++;
        }
        if (count == 1 && item != null)
        {
          this.chemEdit.ActiveTool = Tools.AtomTypingTool;
          this.chemEdit.PerformToolAction(item);
        }
      }
    }

    /// <summary>
    /// Opens the periodic table for the atom passed as the hint and writes the user's choice back
    /// into that same object. A single element or an atom list is preselected; any other hint type
    /// returns false without a dialog.
    /// </summary>
    private bool HandleExecutePSESelector(object Hint)
    {
      if (!(Hint is AbstractAtomBaseData))
        return false;
      AbstractAtomBaseData atom = (AbstractAtomBaseData)Hint;
      FormPeriodicTable dlg = new FormPeriodicTable();
      PSEAtomData.PSEAtom pseAtom = null;
      PSEAtomData pseAtomData = null;
      AtomListData atomListData = null;
      AtomListData.AtomListMembers atomListMember = null;

      if (atom is PSEAtomData)
      {
        pseAtomData = (PSEAtomData)atom;
        dlg.SelectedAtoms = new string[] { pseAtomData.Atom.AtomSymbol };
        dlg.IsAtomList = false;
      }
      else if (atom is AtomListData)
      {
        atomListData = (AtomListData)atom;
        ArrayList symbols = new ArrayList();
        // Atom list members are stored as PSE indices and are turned into symbols so the dialog
        // can show them as selected.
        foreach (int psei in atomListData.Members.Members)
        {
          symbols.Add(PSE.GetAtomSymbol(psei));
        }
        dlg.IsAtomList = true;
        dlg.SelectedAtoms = (string[])symbols.ToArray(typeof(string));
      }
      else
      {
        return false;
      }

      // Returns true only when the dialog ends with OK, even if nothing was changed.
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        if (!dlg.IsAtomList)
        {
          // In single mode only the first selected symbol is used, converted back to a PSE index.
          int psei = PSE.GetPSEIndex(dlg.SelectedAtoms[0]);
          if (pseAtomData != null)
          {
            pseAtomData.Atom.PSEIndex = psei;
          }
          else if (pseAtom != null)
          {
            pseAtom = new PSEAtomData.PSEAtom();
            pseAtom.PSEIndex = psei;
          }
        }
        else
        {
          if (atomListData != null)
          {
            ArrayList indices = new ArrayList();
            foreach (string symbol in dlg.SelectedAtoms)
            {
              indices.Add(PSE.GetPSEIndex(symbol));
            }
            // In list mode the whole member set is replaced by the indices of all selected
            // symbols, in dialog order.
            atomListData.Members = new AtomListData.AtomListMembers((int[])indices.ToArray(typeof(int)));
          }
          else if (atomListMember != null)
          {
            ArrayList indices = new ArrayList();
            foreach (string symbol in dlg.SelectedAtoms)
            {
              indices.Add(PSE.GetPSEIndex(symbol));
            }
            atomListMember = new AtomListData.AtomListMembers((int[])indices.ToArray(typeof(int)));
          }
        }
        return true;
      }
      else
        return false;

    }

    /// <summary>
    /// Shows the help table of contents only when the configured help file exists; otherwise it
    /// shows an error and leaves the request unhandled.
    /// </summary>
    private void chemedit_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
    {
      if (!File.Exists(AppSettings.Instance.HelpNamespace))
      {
        Messages.ShowError("Error.HelpNotFound");
        return;
      }
      e.Handled = true;
      Help.ShowHelp(this.chemEdit, AppSettings.Instance.HelpNamespace, HelpNavigator.TableOfContents);
    }

    private void chemedit_DragEnter(object sender, DragEventArgs e)
    {
      //e.Data contains a list of objects, said to be
      //'being dragged' over our control.

      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        // Dropped files are always accepted as a copy.
        e.Effect = DragDropEffects.Copy;
      }
      else if (e.Data.GetDataPresent(DataFormats.Text))
      {
        string dataString = (string)e.Data.GetData(DataFormats.Text);
        // Text is accepted only when it equals the template grid's ToString value, which marks a
        // drag started from the template grid; for other text Effect is not set here.
        if (dataString == templateGrid.ToString())
          e.Effect = DragDropEffects.Copy;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// A file drop opens only the first file, after asking about unsaved changes; a drop from the
    /// template grid pastes the selected template at the drop point.
    /// </summary>
    private void chemedit_DragDrop(object sender, DragEventArgs e)
    {
      //e.Data contains a list of objects, said to be
      //'being dragged' over our control.
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);

        try
        {
          // When EnsureModifiedSaved returns true the drop is abandoned and the current drawing
          // stays open.
          if (this.EnsureModifiedSaved())
            return;
          this.OpenFileInternal(fileNames[0]);
        }
        catch
        {
        }
      }
      else if (e.Data.GetDataPresent(DataFormats.Text))
      {
        string dataString = (string)e.Data.GetData(DataFormats.Text);
        if (dataString == templateGrid.ToString())
        {
          //Drop object(s) on canvas
          Point p = new Point(e.X, e.Y);
          // Drop coordinates are in screen space; they are converted to client coordinates here
          // and to drawing coordinates by UnTransform below.
          p = chemEdit.PointToClient(p);
          ObjectDataContainer objectDataContainer = templateGrid.SelectedTemplate;
          // Hot spots are removed from the template container before it is pasted.
          objectDataContainer.RemoveHotSpots();
          chemEdit.PasteContainer(objectDataContainer, chemEdit.UnTransform(p.X, p.Y));
        }
      }
    }


    /// <summary>
    /// Keeps the latest selection and updates the actions that depend on it. Copy, Cut and Delete
    /// follow the control's own availability flags, while the flip actions only require a selection
    /// that is not empty.
    /// </summary>
    private void chemEdit_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.selection = e.Selection;

      bool bSelectionNotEmpty = this.selection != null
        && !this.selection.SelectionClone.IsEmpty;

      // toolbar buttons "copy, cut, delete" are dependent on the selection
      Action action = this.actions.GetAction("Copy");
      action.Enabled = this.chemEdit.CopyAvailable;
      action = this.actions.GetAction("Cut");
      action.Enabled = this.chemEdit.CutAvailable;
      action = this.actions.GetAction("Delete");
      action.Enabled = this.chemEdit.DeleteAvailable;


      action = this.actions.GetAction("FlipVertical");
      action.Enabled = bSelectionNotEmpty;
      action = this.actions.GetAction("FlipHorizontal");
      action.Enabled = bSelectionNotEmpty;

      // ChemistryClean off when everything is removed
      action = this.actions.GetAction("ChemistryClean");
      action.Enabled = !this.chemEdit.IsEmpty;

      //
      // we need to react on selection changes,
      // to update some contents ...
      //
      this.SetupPanel();
    }


    /// <summary>
    /// Runs after every user edit: it refreshes ChemistryClean, restarts the formula calculation
    /// when the formula panel is visible and updates the mapping and chiral flag actions.
    /// </summary>
    private void chemEdit_UserActionPerformed(object sender, System.EventArgs e)
    {
      Action action = this.actions.GetAction("ChemistryClean");
      action.Enabled = !this.chemEdit.IsEmpty;

      // update formula panel
      if (this.formulaPanel.Visible)
      {
        // A BackgroundWorker cannot start again while busy, so a running calculation is cancelled,
        // its handlers detached and the worker replaced by InitBackgroundWorkers before the new
        // run.
        if (this.formulaBackgroundWorker.IsBusy)
        {
          this.formulaBackgroundWorker.CancelAsync();
          this.formulaBackgroundWorker.RunWorkerCompleted -= formulaBackgroundWorker_RunWorkerCompleted;
          this.formulaBackgroundWorker.DoWork -= formulaBackgroundWorker_DoWork;
          this.formulaBackgroundWorker.Dispose();
          this.InitBackgroundWorkers();
        }
        // The worker receives the container returned by GetMainDataObjectContainerCopy as its
        // argument.
        ObjectDataContainer container = this.chemEdit.GetMainDataObjectContainerCopy();
        this.formulaBackgroundWorker.RunWorkerAsync(container);
      }

      // enable reaction arrows action
      action = this.actions.GetAction(Tools.MappingTool);
      // Both actions are looked up with null checks and skipped when they are not registered.
      if (action != null)
      {
        action.Enabled = this.chemEdit.IsReaction();
      }

      action = this.actions.GetAction("AddChiralFlag");
      if (action != null)
      {
        action.Enabled = this.chemEdit.AddChiralFlagAvailable;
      }
    }


    /// <summary>
    /// Clears every tool, bond type and topology check plus the atom and template toolbar checks,
    /// then checks the action of the new tool. If the new tool has no action the method stops after
    /// clearing.
    /// </summary>
    private void chemEdit_ActiveToolChanged(object sender, System.EventArgs e)
    {

      this.UncheckToolActions();
      this.CheckAtomToolbarButton(null);
      this.CheckTemplateToolbars(null);

      Action action = this.actions.GetAction(chemEdit.ActiveTool);
      if (action == null)
        return;

      action.Checked = true;

      switch (this.chemEdit.ActiveTool)
      {
        case Tools.SelectTool:
        case Tools.SelectMoleculeTool:
          this.SetupPanel();
          break;
        case Tools.AtomTool:
          // The atom button is not re-checked while ignoreAtomToolChangedEvent is set.
          if (this.ignoreAtomToolChangedEvent == false)
          {
            this.CheckActiveAtomButton();
          }
          break;
        case Tools.BondTool:
          this.CheckActiveBondButton();
          break;
        case Tools.TemplateTool:
          {
            int templateIndex = this.templateGrid.SelectedCellIndex;
            // A template toolbar is only checked when the grid has a selected cell; index -1
            // leaves all template toolbars unchecked.
            if (templateIndex >= 0)
            {
              string fileName = this.templateGrid.GetFileName(templateIndex);
              this.CheckTemplateToolbars(fileName);
            }
          }
          break;
      }
    }


    private void UncheckToolActions()
    {
      this.UncheckActions(typeof(Tools));
      this.UncheckActions(typeof(BondTypes));
      this.UncheckActions(typeof(BondTopologies));

    }


    /// <summary>
    /// Unchecks the action registered for each value of the given enum type; values without an
    /// action are skipped and a null type does nothing.
    /// </summary>
    private void UncheckActions(System.Type AType)
    {
      if (AType == null)
        return;
      Array array = Enum.GetValues(AType);
      Action action;
      foreach (object o in array)
      {
        action = this.actions.GetAction(o);
        if (action != null)
          action.Checked = false;
      }
    }
    /// <summary>
    /// Finds the toolbar button that matches the atom tool's standard atom and checks it. It casts
    /// ActiveToolData to AtomToolData, so the atom tool must be active when it runs.
    /// </summary>
    private void CheckActiveAtomButton()
    {
      object btn = null;
      AbstractAtomBaseData atomBase = ((bradeto.Lib.Controls.ChemEdit.Tools.AtomTool.AtomToolData)this.chemEdit.ActiveToolData).StandardAtomData;
      if (atomBase is PSEAtomData)
      {
        int selAtom = ((PSEAtomData)atomBase).Atom.PSEIndex;
        // Each case pairs a PSE index with the button for that element; other indices leave no
        // fixed button.
        switch (selAtom)
        {
          case 1: btn = this.toolBtnAtomH; break;
          case 6: btn = this.toolBtnAtomC; break;
          case 7: btn = this.toolBtnAtomN; break;
          case 8: btn = this.toolBtnAtomO; break;
          case 16: btn = this.toolBtnAtomS; break;
          case 9: btn = this.toolBtnAtomF; break;
          case 17: btn = this.toolBtnAtomCl; break;
          case 35: btn = this.toolBtnAtomBr; break;
          case 15: btn = this.toolBtnAtomP; break;
        }
        // When the periodic table button currently shows the same element, it is checked too; if a
        // fixed button also matched, both are passed together as an object array. For example,
        // index 6 with the periodic table button on 6 checks both the C button and the periodic
        // table button.
        if (selAtom == this.toolBtnAtomPSE.SelectedAtom)
        {
          if (btn == null)
            btn = this.toolBtnAtomPSE;
          else
            btn = new object[] { btn, this.toolBtnAtomPSE };
        }
      }
      if (atomBase is QueryAtomData)
      {
        switch (((QueryAtomData)atomBase).QueryAtomType)
        {
          case QueryAtomTypes.AnyButH: btn = this.toolBtnAtomA; break;
          case QueryAtomTypes.AnyButHC: btn = this.toolBtnAtomQ; break;
          case QueryAtomTypes.Halogens: btn = this.toolBtnAtomX; break;
          case QueryAtomTypes.Metals: btn = this.toolBtnAtomM; break;
        }
      }
      if (atomBase is AtomListData)
      {
        btn = this.toolBtnAtomList;
      }

      // A null btn clears the atom toolbar checks.
      this.CheckAtomToolbarButton(btn);
    }


    /// <summary>
    /// Checks the bond toolbar button for the bond tool's standard bond type; like the atom variant
    /// it casts ActiveToolData and so needs the bond tool to be active.
    /// </summary>
    private void CheckActiveBondButton()
    {
      BondData bondData = ((bradeto.Lib.Controls.ChemEdit.Tools.BondTool.BondToolData)this.chemEdit.ActiveToolData).StandardBondData;
      this.CheckBondToolbarButton(bondData.BondType);
    }


    private void chemEdit_UndoAvailableChanged(object sender, System.EventArgs e)
    {
      Action action = this.actions.GetAction("Undo");
      action.Enabled = this.chemEdit.UndoAvailable;
    }


    private void chemEdit_RedoAvailableChanged(object sender, System.EventArgs e)
    {
      Action action = this.actions.GetAction("Redo");
      action.Enabled = this.chemEdit.RedoAvailable;
    }


    private void chemEdit_ModifiedChanged(object sender, System.EventArgs e)
    {
      Action action = this.actions.GetAction("Save");
      // Save is enabled only while the drawing has unsaved changes.
      action.Enabled = this.chemEdit.Modified;
      if (this.chemEdit.Modified)
      {
        // The modified indicator is shown as a bordered image with a tooltip, and hidden again
        // with an empty tooltip once the drawing is no longer modified.
        this.toolStripStatusLabelModified.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.toolStripStatusLabelModified.BorderSides = ToolStripStatusLabelBorderSides.All;
        this.toolStripStatusLabelModified.BackColor = Color.WhiteSmoke;
        this.toolStripStatusLabelModified.ToolTipText = StringResources.Get("ToolTip.Modified");
      }
      else
      {
        this.toolStripStatusLabelModified.DisplayStyle = ToolStripItemDisplayStyle.None;
        this.toolStripStatusLabelModified.BorderSides = ToolStripStatusLabelBorderSides.None;
        this.toolStripStatusLabelModified.BackColor = Color.Empty;
        this.toolStripStatusLabelModified.ToolTipText = "";
      }
    }

    #endregion Event Handler
  }
}
