/*
 * Wires the editor window's commands and control events to the chemEdit control and to the shared
 * AppSettings instance. Save commands all go through SaveInternal, which picks a writer from the
 * file's format and, on success, makes that file current, refreshes the title bar and adds it to
 * the recent files. Page setup and printing store the chosen printer, paper and margins in
 * AppSettings and then push page size and margins, converted by Pt2MM, into chemEdit. The settings
 * dialog edits a clone of AppSettings, and settings_OnApply copies it back before rebuilding
 * template toolbars, language and editor configuration.
 */
#region Using directives

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics.CodeAnalysis;

using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Grids;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.PSEControl;
using bradeto.Lib.Classes;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Writers;
using bradeto.app.chem.editor.Files;

#endregion

namespace bradeto.app.chem.editor
{
    public partial class MainForm : Form
    {
        #region ChemEdit Events ...

        private void pasteAvailableChanged(
            object sender,
            System.EventArgs e)
        {
            // Any exception while updating the action state is swallowed, so a failure to query
            // paste availability leaves the Paste action's previous enabled state unchanged.
            try
            {
                // In Accord drawing mode availability comes from PasteAvailableAccord instead of
                // the control's own PasteAvailable flag.
                if (AppSettings.Instance.IsAccordDraw)
                    actions.GetAction("Paste").Enabled = PasteAvailableAccord();
                else
                  actions.GetAction("Paste").Enabled = chemEdit.PasteAvailable;
            }
            catch
            {
            }
        }

        private void chemEdit_AddChiralFlagAvailableChanged(object sender, System.EventArgs e)
        {
            actions.GetAction("AddChiralFlag").Enabled = chemEdit.AddChiralFlagAvailable;
        }

        #endregion

        #region Template stuff ...

        private void InitTemplateGrid()
        {
            // The grid is created in code and placed into splitPanelProps. Its change, drag and
            // help events are routed to the handlers below, and it takes its sketch look and
            // highlight colour from the current settings.
            this.templateGrid = new TemplateGrid();
            this.templateGrid.Dock = DockStyle.None;
            this.templateGrid.TemplateChanged += new TemplateChangedEventHandler(templateGrid_TemplateChanged);
            this.templateGrid.MouseMove += new MouseEventHandler(templateGrid_MouseMove);
            // These two settings are applied again in settings_OnApply, so a later settings change
            // also reaches the grid.
            this.templateGrid.DefaultSketchConfiguration = AppSettings.Instance.SketchConfig;
            this.templateGrid.ContextMenuStrip = this.contextMenuTemplates;
            this.templateGrid.HighlightColor = AppSettings.Instance.EditConfig.SelectionColor;
            this.templateGrid.HelpRequested += new HelpEventHandler(templateGrid_HelpRequested);
            splitPanelProps.Controls.Add(this.templateGrid);
        }

        private void templateGrid_HelpRequested(object sender, HelpEventArgs e)
        {
            // When the configured help file does not exist, the request is passed to
            // propertyUtils_HelpNamespaceNotExists and no help window is opened.
            if (!File.Exists(AppSettings.Instance.HelpNamespace))
            {
                propertyUtils_HelpNamespaceNotExists(sender, e);
                return;
            }

            // The help topic is the grid type's full name plus ".htm", so the help file must hold
            // a page under that name.
            Help.ShowHelp(templateGrid,
              AppSettings.Instance.HelpNamespace,
              HelpNavigator.Topic,
              typeof(TemplateGrid).ToString() + ".htm");
        }

        private void templateGrid_TemplateChanged(object sender, System.EventArgs e)
        {
            // The selected template is only handed on while the template tool is active. Otherwise
            // a selection in the grid does not change the tool data.
            if (this.chemEdit.ActiveTool == Tools.TemplateTool)
            {
                // The active tool data is cast straight to TemplateToolData, which relies on the
                // template tool always carrying that data type.
                bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool.TemplateToolData tdata = (bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool.TemplateToolData)this.chemEdit.ActiveToolData;
                tdata.Template = this.templateGrid.SelectedTemplate;
                int idx = this.templateGrid.SelectedCellIndex;
                // A negative index means no cell is selected, so no file name is looked up and the
                // template toolbars are not updated.
                if (idx >= 0)
                {
                    string filename = this.templateGrid.GetFileName(idx);
                    CheckTemplateToolbars(filename);
                }
            }
        }

        private void templateGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging is only started when a template is selected, so moving the mouse over an
            // empty selection does nothing.
            if (templateGrid.SelectedTemplate == null)
                return;

            // Holding the left button starts a drag whose payload is the grid's string form, and
            // the drop target may copy or link it.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                templateGrid.DoDragDrop(this.templateGrid.ToString(), DragDropEffects.Copy | DragDropEffects.Link);
        }

        #endregion

        #region Zoom stuff ...

        private void toolStripComboScale_DropDownClosed(object sender, EventArgs e)
        {
            // The work is not done here. A custom message is posted to this form's own queue, so
            // it runs only after the combo box has finished closing its drop-down and updated its
            // selection.
            WinAPI.PostMessage(Handle, msgDropDownScaleClosed, IntPtr.Zero, IntPtr.Zero);
        }

        private void OnToolStripComboScaleDropDownClosed()
        {
            // With no selected item the drop-down was closed without a choice, so the current
            // scaling and combo style are left as they are.
            if (toolStripComboScale == null)
              return;

            if (toolStripComboScale.SelectedItem == null)
            {
                return;
            }

            SetScaling();
            chemEdit.Focus();
            // Flat pairs with the Popup style set in toolStripComboScale_MouseMove, so the combo
            // only looks raised while the mouse is over it.
            toolStripComboScale.FlatStyle = FlatStyle.Flat;
        }

        private void toolStripComboScale_MouseMove(object sender, MouseEventArgs e)
        {
            if (toolStripComboScale.FlatStyle != FlatStyle.Popup)
                toolStripComboScale.FlatStyle = FlatStyle.Popup;
        }

        private void toolStripComboScale_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the Return key applies a typed value. Other keys leave the text as it is until
            // Return is pressed or focus leaves the combo.
            if (e.KeyCode != Keys.Return)
                return;
            SetScaling();
            chemEdit.Focus();
        }

        private void toolStripComboScale_Leave(object sender, EventArgs e)
        {
            // Leaving the combo applies whatever text is in it, so a typed value is not lost when
            // the user clicks elsewhere.
            SetScaling();
        }

        private void SetScaling()
        {
            string text = toolStripComboScale.Text;

            // The text is first compared with the localized names of the four fit modes, so these
            // entries only match in the language that was active when the combo's items were
            // loaded.
            if (text.Equals(StringResources.Get("Scaling.FitWidth")))
            {
                chemEdit.FitWidth();
            }
            else
            {
                if (text.Equals(StringResources.Get("Scaling.FitContent")))
                {
                    chemEdit.FitContent();
                }
                else
                {
                    if (text.Equals(StringResources.Get("Scaling.PageWidth")))
                    {
                        chemEdit.ViewPageWidth();
                    }
                    else
                    {
                        if (text.Equals(StringResources.Get("Scaling.FullPage")))
                        {
                            chemEdit.ViewWholePage();
                        }
                        else
                        {
                            // Any other text is read as a percentage: "150%" becomes "150" and
                            // then the float 150. The parse uses the current culture's number
                            // format.
                            text = text.Replace("%","");
                            float newScaling;
                            if (float.TryParse(text, out newScaling))
                            {
                                chemEdit.ScalePercent = newScaling;
                            }
                            else
                            {
                                // Text that is not a number is replaced with the current scale, so
                                // invalid input is simply undone.
                                ShowCurrentScaling();
                            }
                        }
                    }
                }
            }
        }

        private void ShowCurrentScaling(float Scaling)
        {
            // The value is also stored as the last scale factor in the settings, so every display
            // update also records it.
            AppSettings.Instance.LastScaleFactor = Scaling;
       
            // The combo shows the scale rounded to a whole percent, for example 87.6 is shown as
            // "88%".
            toolStripComboScale.Text = string.Format("{0}%", Math.Round(Scaling));
        }
        private void ShowCurrentScaling()
        {
            ShowCurrentScaling(chemEdit.ScalePercent);
        }

        #endregion

        private bool EnsureModifiedSaved()
        {
            // Returns true only when the caller should cancel. An embedded session never asks
            // here, and an unmodified sketch needs no question.
            if (RunEmbedded)
                return false;

            if (!chemEdit.Modified)
                return false;

            DialogResult result = Messages.Ask("Message.NewSketch", MessageBoxButtons.YesNoCancel);

            // Cancel aborts the caller's action. Yes aborts only if the save fails, since
            // SaveInternal returns false on failure. No lets the caller go on and discard the
            // changes.
            if (result == DialogResult.Cancel)
                return true;
            else
            {
                if (result == DialogResult.Yes)
                    return !SaveInternal();
            }

            return false;
        }

        #region Save stuff ...

        private bool SaveInternal()
        {
            // With no current file the user is asked for a name through Save As. Otherwise the
            // sketch is written again to the current file's name and format.
            if (FCurrentFile == null)
                return this.SaveAsInternal();
            else
                return this.SaveInternal(FCurrentFile);
        }

        private bool SaveInternal(string filename)
        {
            FileFormatInfo FileInfo = FileFormats.GetSaveChemistryFile(filename);

            // When no format info can be found for the name, this returns true, the same as a
            // successful save, and nothing is written.
            if (FileInfo == null)
                return true;

            return this.SaveInternal(FileInfo);
        }

        private bool SaveInternal(FileFormatInfo FileInfo)
        {
            try
            {
                // Returns true to mean the caller may go on and false when the save failed or was
                // refused. A missing target counts as true here.
                if ((FileInfo == null) || string.IsNullOrEmpty(FileInfo.FileName))
                    return true;

                if (FileInfo.Format == FileTypes.Unknown)
                    return false;

                // A format without a standard export format (None) can only be saved when it needs
                // Accord export. Every other such format is refused.
                ExportableFormats EF = FileFormats.GetStandardExportFormat(FileInfo.Format);

                if (EF == ExportableFormats.None)
                {
                    if (FileFormats.NeedsAccordForExport(FileInfo.Format))
                    {
                        // The Accord export writes the file first. After that chemEdit.Save is
                        // called with ExportableFormats.None and the same name, and only then does
                        // the file become current.
                        if (!this.ExportAccord(FileInfo.FileName, FileInfo.Format))
                            return false;

                        chemEdit.Save(FileInfo.FileName, ExportableFormats.None, true, AppSettings.Instance.PruneUndo);

                        this.FCurrentFile = FileInfo;
                        this.ResetTitleBar();
                        AppSettings.Instance.AddRecentFile(this.FCurrentFile.FileName);

                        return true;
                    }

                    return false;
                }

                // A reaction can still be saved as a mol file, but only after the user agrees.
                // After that the control checks whether the content can be exported at all.
                if (EF == ExportableFormats.MolFile)
                {
                    if (this.chemEdit.IsReaction())
                    {
                        if (Messages.Ask("Question.ExportRxnToMolFile", MessageBoxButtons.YesNo) != DialogResult.Yes)
                            return false;
                    }

                    ExportReasons reason = ExportReasons.NoError;
                    // CanExportToMolFile fills in the reason by reference, and that reason is
                    // localized into the error message.
                    if (!this.chemEdit.CanExportToMolFile(ref reason))
                    {
                        string reasonstr = EditorUtils.LocalizeEnum(reason);

                        Messages.ShowError("Error.CannotExportMolFile", reasonstr);
                        return false;
                    }
                }

                if (EF == ExportableFormats.RxnFile)
                {
                    ExportReasons reason = ExportReasons.NoError;
                    if (!this.chemEdit.CanExportToRxnFile(ref reason))
                    {
                        string reasonstr = EditorUtils.LocalizeEnum(reason);

                        Messages.ShowError("Error.CannotExportRxnFile", reasonstr);
                        return false;
                    }
                }

                // Mol, rxn and the native sketch format make the saved file the current document.
                // Every other export format only writes a copy, without undo pruning, and keeps
                // the current file and title bar unchanged.
                switch (EF)
                {
                    case ExportableFormats.MolFile:
                    case ExportableFormats.RxnFile:
                    {
                        this.chemEdit.Save(FileInfo.FileName, EF, true, AppSettings.Instance.PruneUndo);

                        this.FCurrentFile = FileInfo;
                        this.ResetTitleBar();
                        AppSettings.Instance.AddRecentFile(this.FCurrentFile.FileName);

                        break;
                    }
                    case ExportableFormats.jalviMexSketch:
                    {
                        this.chemEdit.Save(FileInfo.FileName, EF, true, AppSettings.Instance.PruneUndo);

                        this.FCurrentFile = FileInfo;
                        this.ResetTitleBar();
                        AppSettings.Instance.AddRecentFile(this.FCurrentFile.FileName);

                        // The path prefix check ignores case. Saving into the template folder
                        // reloads the template grid so the new or changed template shows up at
                        // once.
                        if (FileInfo.FileName.ToLower().StartsWith(templateGrid.TemplatePath.ToLower()))
                            templateGrid.RefreshTemplates();

                        break;
                    }

                    default:

                        this.chemEdit.Save(FileInfo.FileName, EF, false, false);

                        break;
                }
            }
            catch (WriterException e)
            {
                Messages.ShowError("Error.CouldNotWrite", e, FileInfo.FileName);
                return false;
            }
            catch (ExportException e)
            {
                // For a writer failure the inner exception's message is shown, and for other
                // reasons the localized reason text. Only the file name, not the full path,
                // appears in the message.
                Messages.ShowError("Error.CouldNotExport",
                                   System.IO.Path.GetFileName(FileInfo.FileName),
                                   e.Reason == ExportReasons.WriterException
                                     ? e.InnerException.Message
                                     : EditorUtils.LocalizeEnum(e.Reason));

                return false;
            }
            catch (Exception e)
            {
                Messages.ShowError("Error.CouldNotSave", e, FileInfo.FileName);
                return false;
            }

            return true;
        }

        private bool SaveAsInternal()
        {
            string filename;

            // The dialog starts from the current file's name when there is one, and from an empty
            // name otherwise.
            if (this.FCurrentFile != null)
              filename = this.FCurrentFile.FileName;
            else
              filename = string.Empty;

            FileFormatInfo FileInfo = FileDialogs.SaveChemistry(filename);

            // A cancelled dialog returns false here, unlike SaveInternal(FileFormatInfo), which
            // treats an empty file name as true.
            if ((FileInfo == null) || string.IsNullOrEmpty(FileInfo.FileName))
                return false;

            return this.SaveInternal(FileInfo);
        }

        #endregion

        #region ChemEdit Events ...

        private void action_Save(object sender, EventArgs e)
        {
            this.SaveInternal();
        }

        private void action_SaveAs(object sender, EventArgs e)
        {
            this.SaveAsInternal();
        }

        #endregion

        #region ContextMenu Toolbars stuff ...

        private void contextMenuToolbars_Opening(object sender, CancelEventArgs e)
        {
            // When the menu opens with its top-left corner inside the main menu strip's screen
            // area, the right-click came from the menu bar, so the toolbar menu is not shown
            // there.
            Point CMSPos = new Point(contextMenuToolbars.Left,
                contextMenuToolbars.Top);

            Rectangle rect = this.menuStrip.ClientRectangle;

            rect = this.menuStrip.RectangleToScreen(rect);

            if (rect.Contains(CMSPos))
            {
                e.Cancel = true;
                return;
            }

            // The menu is rebuilt each time it opens, so its check marks always match which
            // toolbars are currently visible.
            contextMenuToolbars.Items.Clear();

            ToolStrip[] toolstrips = GetAvailableToolbars();

            ArrayList TemplateStrips = new ArrayList();

            foreach (ToolStrip toolstrip in toolstrips)
            {
                // Template toolbars are gathered and listed in their own submenu below the
                // ordinary toolbars.
                if (toolstrip is TemplateToolStrip)
                {
                    TemplateStrips.Add(toolstrip);
                    continue;
                }

                ToolStripMenuItem item = new ToolStripMenuItem();

                item.Text = toolstrip.Text;
                item.ToolTipText = toolstrip.Text;
                item.Checked = toolstrip.Visible;
                // The Tag holds the toolbar itself, which is how contextMenuToolbars_ItemClick
                // finds what to show or hide.
                item.Tag = toolstrip;

                item.Click += new EventHandler(contextMenuToolbars_ItemClick);

                contextMenuToolbars.Items.Add(item);
                this.toolbarHelper.AddStatusHint(item);
            }

            // The Templates submenu is only added when at least one template toolbar exists.
            if (TemplateStrips.Count > 0)
            {
              ToolStripMenuItem TemplateItems = new ToolStripMenuItem();

              TemplateItems.Text = StringResources.Get("Misc.Templates");

              contextMenuToolbars.Items.Add(TemplateItems);

              foreach (TemplateToolStrip toolstrip in TemplateStrips)
              {
                ToolStripMenuItem item = new ToolStripMenuItem();

                item.Text = toolstrip.Text;
                item.ToolTipText = toolstrip.Text;
                item.Checked = toolstrip.Visible;
                item.Tag = toolstrip;

                item.Click += new EventHandler(contextMenuToolbars_ItemClick);

                TemplateItems.DropDownItems.Add(item);
                this.toolbarHelper.AddStatusHint(item);
              }
            }

            DontShowItemToolTips(contextMenuToolbars.Items);
        }

        private void contextMenuToolbars_ItemClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                if (item.Tag is ToolStrip)
                {
                    ToolStrip toolstrip = (ToolStrip)item.Tag;
                    // Checked was set from the toolbar's visibility when the menu opened, so
                    // inverting it toggles the toolbar.
                    toolstrip.Visible = !item.Checked;
                    // A toolbar with no parent is not docked anywhere. It is placed at x 3 and at
                    // the current height of the top panel, which puts it below the rows already
                    // docked there.
                    if (toolstrip.Parent == null)
                    {
                        toolstrip.Location = new Point(3, this.toolStripContainer.TopToolStripPanel.Height);
                        this.toolStripContainer.TopToolStripPanel.Controls.Add(toolstrip);
                    }
                }
            }
        }

        #endregion

        #region Printing ...

        private float Pt2MM(float pt)
        {
            // Scales a length by 297/1169. Values from PageSettings are in hundredths of an inch,
            // so for example 1169 becomes 297 and 100 becomes about 25.4.
            return pt * 297 / 1169;
        }

        private void action_PageSetup(object sender, System.EventArgs e)
        {
            try
            {
              // With EnableMetric the dialog shows margins in millimetres when the system uses
              // metric units.
              pageSetupDialog.EnableMetric = true;
              if (this.pageSetupDialog.ShowDialog() != DialogResult.OK)
                  return;

              // The chosen settings are stored first, because ApplyPrinterSettings reads them back
              // from AppSettings, not from the dialog.
              this.SaveCurrentPrinterSettings();
              this.ApplyPrinterSettings();
            }
            catch (Exception ex)
            {
                Messages.ShowError("Error.PrinterError", ex);
            }
        }

        /// <summary>
        /// Fills printer name, paper source and paper size from the system's default page settings.
        /// A failure, for example when no printer is installed, is ignored and leaves the stored
        /// values unchanged.
        /// </summary>
        private void GetDefaultPrinterSettings()
        {
            try
            {
                PageSettings settings = new PageSettings();
                AppSettings.Instance.PrinterName = settings.PrinterSettings.PrinterName;
                AppSettings.Instance.PaperSource = settings.PaperSource.SourceName;
                AppSettings.Instance.PaperSize = settings.PaperSize.PaperName;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the print document's printer, margins, orientation, paper source and paper size
        /// into AppSettings. Errors are ignored so that a printer problem never stops page setup or
        /// printing.
        /// </summary>
        private void SaveCurrentPrinterSettings()
        {
            try
            {
                AppSettings.Instance.PrinterName = this.printDocument.PrinterSettings.PrinterName;
                AppSettings.Instance.PrintMargins = this.printDocument.DefaultPageSettings.Margins;
                AppSettings.Instance.PrintLandscape = this.printDocument.DefaultPageSettings.Landscape;
                AppSettings.Instance.PaperSource = this.printDocument.DefaultPageSettings.PaperSource.SourceName;
                AppSettings.Instance.PaperSize = this.printDocument.DefaultPageSettings.PaperSize.PaperName;
            }
            catch
            {
            }
        }

        private void ApplyPrinterSettings()
        {
            // With no stored printer name, the default printer's settings are stored first, so the
            // lines below always read a filled-in name when one is available.
            if (string.IsNullOrEmpty(AppSettings.Instance.PrinterName))
            {
                this.GetDefaultPrinterSettings();
            }

            this.printDocument.PrinterSettings.PrinterName = AppSettings.Instance.PrinterName;

            // A stored printer that no longer exists gives invalid settings, so the system default
            // printer is tried instead. If that is still invalid, nothing else is applied.
            if (!this.printDocument.PrinterSettings.IsValid)
            {
                PrinterSettings settings = new PrinterSettings();
                this.printDocument.PrinterSettings.PrinterName = settings.PrinterName;
            }

            if (!this.printDocument.PrinterSettings.IsValid)
                return;

            // Margins equal to the default value count as never saved, so the document keeps its
            // own margins.
            if (AppSettings.Instance.PrintMargins != default(Margins))
                this.printDocument.DefaultPageSettings.Margins = AppSettings.Instance.PrintMargins;

            this.printDocument.DefaultPageSettings.Landscape = AppSettings.Instance.PrintLandscape;

            if (!string.IsNullOrEmpty(AppSettings.Instance.PaperSource))
            {
              // Paper source and paper size are matched by name against what the current printer
              // offers. When a name is not found, the document's current source or size is kept.
              foreach (PaperSource source in this.printDocument.PrinterSettings.PaperSources)
              {
                if (source.SourceName.Equals(AppSettings.Instance.PaperSource))
                {
                  this.printDocument.DefaultPageSettings.PaperSource = source;
                  break;
                }
              }
            }

            if (!string.IsNullOrEmpty(AppSettings.Instance.PaperSize))
            {
              foreach (PaperSize size in this.printDocument.PrinterSettings.PaperSizes)
              {
                if (size.PaperName.Equals(AppSettings.Instance.PaperSize))
                {
                  this.printDocument.DefaultPageSettings.PaperSize = size;
                  break;
                }
              }
            }

            // Bounds already follow the page orientation, so these are the page's width and height
            // in the converted unit.
            this.chemEdit.PageWidthMM = Pt2MM(this.printDocument.DefaultPageSettings.Bounds.Width);
            this.chemEdit.PageHeightMM = Pt2MM(this.printDocument.DefaultPageSettings.Bounds.Height);

            float x = Pt2MM(this.printDocument.DefaultPageSettings.HardMarginX);
            float y = Pt2MM(this.printDocument.DefaultPageSettings.HardMarginY);

            this.chemEdit.HardMarginTopLeftMM = new PointF(x, y);

            // PrintableArea is swapped in landscape so its extent matches the page width and
            // height taken from Bounds.
            if (printDocument.DefaultPageSettings.Landscape)
            {
              x += Pt2MM(this.printDocument.DefaultPageSettings.PrintableArea.Height);
              y += Pt2MM(this.printDocument.DefaultPageSettings.PrintableArea.Width);
            }
            else
            {
              x += Pt2MM(this.printDocument.DefaultPageSettings.PrintableArea.Width);
              y += Pt2MM(this.printDocument.DefaultPageSettings.PrintableArea.Height);
            }

            // The bottom-right hard margin is what is left after the top-left margin plus the
            // printable extent. For example, a width of 827 gives about 210.11, a hard margin of
            // 25 gives about 6.35 and a printable width of 777 gives about 197.41, which leaves
            // about 6.35.
            x = this.chemEdit.PageWidthMM - x;
            y = this.chemEdit.PageHeightMM - y;

            this.chemEdit.HardMarginBottomRightMM = new PointF(x, y);

            // Page margins are converted straight from the document's Margins. Unlike the hard
            // margins, the right and bottom values need no subtraction.
            x = Pt2MM(this.printDocument.DefaultPageSettings.Margins.Left);
            y = Pt2MM(this.printDocument.DefaultPageSettings.Margins.Top);

            this.chemEdit.PageMarginTopLeftMM = new PointF(x, y);

            x = Pt2MM(this.printDocument.DefaultPageSettings.Margins.Right);
            y = Pt2MM(this.printDocument.DefaultPageSettings.Margins.Bottom);

            this.chemEdit.PageMarginBottomRightMM = new PointF(x, y);
        }

        private void PreparePrinting()
        {
        }

        #endregion

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only asks a question when the sketch or the embedded container data has
            // changed.
            if (this.chemEdit.Modified || (this.FEmbeddedDirtyFlag))
            {
                if (this.RunEmbedded)
                {
                    // An embedded session asks whether to update the container: Yes writes to it,
                    // No drops the changes, and Cancel keeps the window open.
                    switch (Messages.Ask("Message.UpdateContainer",
                            MessageBoxButtons.YesNoCancel,
                            this.OleClientApplicationName))
                    {
                        case DialogResult.Yes:
                            this.UpdateContainer();
                            break;

                        case DialogResult.No:
                            this.ResetEmbeddedModified();
                            break;

                        case DialogResult.Cancel:
                            e.Cancel = true;
                            break;
                    }
                }
                else
                    e.Cancel = this.EnsureModifiedSaved();
            }

            // Once closing has been cancelled, nothing else runs, so neither the container
            // callback nor the saved settings are touched.
            if (e.Cancel)
                return;

            // The OnBeforeClose callback is only raised for an embedded session that is really
            // closing.
            if ((this.RunEmbedded) && (this.OnBeforeClose != null))
              this.OnBeforeClose(this, EventArgs.Empty);

            // A window that was never shown has no real layout, so its toolbar and window state
            // are not saved.
            if (!WasShown)
                return;

            AppSettings.ToolStrips = this.GetAvailableToolbars();

            // A minimized window is stored as Normal, so the next start does not open minimized.
            if (this.WindowState == FormWindowState.Minimized)
              AppSettings.Instance.WindowState = FormWindowState.Normal;
            else
              AppSettings.Instance.WindowState = this.WindowState;

            AppSettings.Instance.Location = this.Location;
            AppSettings.Instance.Width = this.Width;
            AppSettings.Instance.Height = this.Height;

            AppSettings.Instance.Save();
        }

        private void action_Settings(object sender, System.EventArgs e)
        {
            SettingsDlg dlg = new SettingsDlg();

            // The dialog edits a clone, so changes only reach the shared settings through
            // settings_OnApply, either from the dialog's Apply event or after OK.
            dlg.Settings = (AppSettings)AppSettings.Instance.Clone();
            dlg.FilterOptions = this.propFilterOptions;
            dlg.OnApply += new ApplyEventHandler(this.settings_OnApply);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.settings_OnApply(dlg, null);
            }
        }

        private void ResetLanguage()
        {
            // Set new language ...
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(AppSettings.Instance.Language.ToString());

            // The cache is cleared before the grid is refreshed, so the refresh reads resources in
            // the new culture.
            PropertyUtils.ClearCache();          // A new language need a new read of all resources
            this.propertyGrid.Refresh();     // Prevent incorrect updating of the property ControlPanel ...

            // Controls are walked with an explicit stack, which reaches every nested control
            // without recursion. A toolbar's children are still pushed before it is handled, so
            // controls inside it are visited too.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));

            // Set the new language for all controls ...
            Stack stack = new Stack();
            stack.Push(this);

            while (stack.Count > 0)
            {
                Control ctrl = (Control)stack.Pop();

                foreach (Control c in ctrl.Controls)
                {
                    stack.Push(c);

                    if (c is ToolStrip)
                    {
                        ToolStrip ts = (ToolStrip)c;
                        // A toolbar's own caption is only replaced when the resources hold a
                        // non-empty text for it, and each of its items is then translated one by
                        // one.
                        string s = resources.GetString(ts.Name + ".Text");
                        if (!string.IsNullOrEmpty(s))
                            ts.Text = s;
                        foreach (ToolStripItem item in ts.Items)
                            this.ResetToolItemText(item, resources);
                        continue;
                    }

                    // Labels take all their resources (text, size and the like) under their
                    // control name. Other control types are not translated here.
                    if (c is Label)
                        resources.ApplyResources(c, c.Name);
                }
            }

            resources.ApplyResources(this.contextMenuTemplates, this.contextMenuTemplates.Name);

            // Raising this handler again rebuilds text that depends on the current language,
            // before the actions, menus, scaling entries and OLE menus are set up again.
            chemEdit_ModifiedChanged(this, System.EventArgs.Empty);
            actions.Translate();
            SetupMenuTextDrataTix();
            SetupScaling();
            SetupOleMenus();
        }

        private void ResetToolItemText(ToolStripItem item, ComponentResourceManager resources)
        {
            // Every item first gets its own resources. Menu items then pass on down through their
            // drop-down items, so whole submenus are translated.
            resources.ApplyResources(item, item.Name);

            if (item is ToolStripMenuItem)
            {
                ToolStripMenuItem mitem = (ToolStripMenuItem)item;
                foreach (ToolStripItem ditem in mitem.DropDownItems)
                    this.ResetToolItemText(ditem, resources);
                return;
            }
            if (item is ToolStripStatusLabel)
            {
              resources.ApplyResources(item, item.Name);
              return;
            }
            if (item is ToolStripComboBox)
            {
                ToolStripComboBox cbox = (item as ToolStripComboBox);
                ArrayList list = new ArrayList();
                // Combo items are read from resource keys named after the combo with the suffix
                // ".Items", ".Items1", ".Items2" and so on, one key for each current item.
                for (int i=0; i<cbox.Items.Count; i++)
                {
                    string postfix = ".Items";
                    if (i > 0)
                        postfix += i.ToString();

                    string res = resources.GetString(cbox.Name + postfix);
                    if (res != null)
                        list.Add(res);
                }

                // The list is only replaced when at least one translated item was found, so a
                // combo with no resources keeps its items.
                if (list.Count > 0)
                {
                    cbox.Items.Clear();
                    cbox.Items.AddRange(list.ToArray());
                }
            }
        }

        private void ResetTemplateToolbars(AppSettings newSettings)
        {
            ArrayList Delete = new ArrayList();

            // Each group of template toolbars is dropped only when its setting changes: private
            // ones when the private template setting changes, language ones when the language
            // changes, and standard ones when the standard template setting changes.
            if (AppSettings.Instance.PrivateTemplates != newSettings.PrivateTemplates)
            {
                foreach (TemplateToolStrip toolstrip in TemplateToolStrip.TemplateToolStrips.Values)
                {
                    if (toolstrip.TemplateType == TemplateTypes.Private)
                    {
                        toolstrip.Visible = false;
                        Delete.Add(toolstrip);
                    }
                }
            }

            if (AppSettings.Instance.Language != newSettings.Language)
            {
                foreach (TemplateToolStrip toolstrip in TemplateToolStrip.TemplateToolStrips.Values)
                {
                    if (toolstrip.TemplateType == TemplateTypes.StandardLanguage)
                    {
                        toolstrip.Visible = false;
                        Delete.Add(toolstrip);
                    }
                }
            }

            if (AppSettings.Instance.StandardTemplates != newSettings.StandardTemplates)
            {
                foreach (TemplateToolStrip toolstrip in TemplateToolStrip.TemplateToolStrips.Values)
                {
                    if (toolstrip.TemplateType == TemplateTypes.Standard)
                    {
                        toolstrip.Visible = false;
                        Delete.Add(toolstrip);
                    }
                }
            }

            // Toolbars are removed in a second loop because removing entries from the dictionary
            // while looping over its Values would throw. Each toolbar has one template type, so it
            // is added to Delete at most once.
            foreach (TemplateToolStrip toolstrip in Delete)
            {
                TemplateToolStrip.TemplateToolStrips.Remove(toolstrip.FullName);
                toolstrip.Parent = null;
                toolstrip.Dispose();
            }
        }

        private void settings_OnApply(object sender, ApplyEventArgs e)
        {
            if (sender is SettingsDlg)
            {
                SettingsDlg dlg = (SettingsDlg)sender;

                // Both comparisons must run before CopyFrom, because after the copy the old and
                // new values are the same.
                bool WantNewLang = (AppSettings.Instance.Language != dlg.Settings.Language);
                bool WantNewDock = (AppSettings.Instance.PropertyPanelDock != dlg.Settings.PropertyPanelDock);

                // ResetTemplateToolbars also compares the old settings with the new ones, so it
                // too must run before the copy.
                this.ResetTemplateToolbars(dlg.Settings);

                AppSettings.CopyFrom(dlg.Settings);

                // Clearing the cached list makes GetAvailableToolbars build it again from the new
                // template settings before the toolbars are stored.
                this.templateToolbars = null;

                AppSettings.ToolStrips = this.GetAvailableToolbars();
                this.SetTemplateWatcherPaths();

                // The panel states are read from the live window and saved together with the new
                // settings.
                AppSettings.Instance.PropertyPanelVisible = !this.splitContainer.Panel1Collapsed && !this.splitContainer.Panel2Collapsed;
                AppSettings.Instance.FormulaPanelVisible = this.formulaPanel.Visible;
                AppSettings.Instance.Save();

                if (WantNewLang)
                    this.ResetLanguage();

                PropertyUtils.HelpNamespace = AppSettings.Instance.HelpNamespace;

                this.templateGrid.DefaultSketchConfiguration = AppSettings.Instance.SketchConfig;
                this.templateGrid.HighlightColor = AppSettings.Instance.EditConfig.SelectionColor;

                this.SetupTemplateToolbar(true);

                if (WantNewDock)
                    this.SetupPropertyPanelDock(AppSettings.Instance.PropertyPanelDock);

                this.SetToolBtnHydrogenDisplayImage(AppSettings.Instance.SketchConfig.AtomConfiguration.HydrogenDisplayMode, false);

                // In embedded Accord drawing mode a settings change marks the container data as
                // changed, so closing will ask whether to update the container.
                if ((this.RunEmbedded) && (AppSettings.Instance.IsAccordDraw))
                    this.FEmbeddedDirtyFlag = true;

                this.chemEdit.SketchConfiguration = AppSettings.Instance.SketchConfig;
                this.chemEdit.EditConfiguration = AppSettings.Instance.EditConfig;

                // The new configurations only change the drawing after a recalculation and a
                // repaint.
                this.chemEdit.Recalculate();
                this.chemEdit.Refresh();
            }
        }

        #region New ...

        private void action_New(object sender, System.EventArgs e)
        {
            NewSketch();
        }

        #endregion

        private void PrintDrataTix()
        {
            // A sketch that does not fit on the paper offers a choice: print anyway, let the
            // control arrange it to fit, switch to the page-width view to arrange it by hand, or
            // cancel.
            if (!this.chemEdit.FitsOnPaper())
            {
                PrintOptionDialog dlg = new PrintOptionDialog();

                dlg.ShowDialog();
                if (dlg.DialogResult != DialogResult.OK)
                    return;

                switch (dlg.PrintOption)
                {
                    case PrintOption.Anyway:

                        break;

                    case PrintOption.AutoArrange:

                        this.chemEdit.FitToPaper();

                        break;

                    case PrintOption.ManualArrange:

                        // Manual arranging ends the print command. The user rearranges the sketch
                        // and prints again later.
                        this.chemEdit.ViewMode = ChemEdit.ViewModes.PageWidth;

                        return;

                    case PrintOption.Cancel:

                        return;
                }
            }

            try
            {
              if (this.printDialog.ShowDialog() == DialogResult.OK)
              {
                this.PreparePrinting();
                this.printDocument.Print();

                // Settings chosen in the print dialog are stored and applied again, so the
                // editor's page size and margins follow the printer that was just used.
                this.SaveCurrentPrinterSettings();
                this.ApplyPrinterSettings();
              }
            }
            catch (Exception ex)
            {
              Messages.ShowError("Error.PrinterError", ex);
            }
        }

        private void PrintAccordDraw()
        {
            if (!this.chemEdit.FitsOnPaper())
            {
                // The Accord variant only asks a yes/no question about printing a sketch that goes
                // past the paper, and offers no rearranging.
                DialogResult result = Messages.Ask("Question.PrintSketchOutside", MessageBoxButtons.YesNo);

                if (result != DialogResult.Yes)
                    return;
            }

            try
            {
                if (this.printDialog.ShowDialog() == DialogResult.OK)
                {
                    this.PreparePrinting();
                    this.printDocument.Print();

                    this.SaveCurrentPrinterSettings();
                    this.ApplyPrinterSettings();
                }
            }
            catch (Exception ex)
            {
                Messages.ShowError("Error.PrinterError", ex);
            }
        }

        #region Print ...

        private void action_Print(object sender, System.EventArgs e)
        {
            if (AppSettings.Instance.IsAccordDraw)
                PrintAccordDraw();
            else
              PrintDrataTix();
        }

        #endregion

        #region Exit ...

        private void action_Exit(object sender, System.EventArgs e)
        {
            // An embedded session updates its container before closing. Close then runs
            // MainForm_FormClosing, which asks again only if changes are still marked.
            if (this.RunEmbedded)
                this.UpdateContainer();
            Close();
        }

        #endregion

        #region Undo..

        private void action_Undo(object sender, System.EventArgs e)
        {
            this.chemEdit.Undo();
        }

        #endregion

        #region Redo ...

        private void action_Redo(object sender, System.EventArgs e)
        {
            this.chemEdit.Redo();
        }

        #endregion

        #region Cut ...

        private void action_Cut(object sender, System.EventArgs e)
        {
            try
            {
              // With no OnCopy handler the control cuts to the clipboard. With one, the copy data
              // goes to that handler and the selection is then deleted in the control.
              if (this.OnCopy == null)
              {
                this.chemEdit.Cut();
              }
              else
              {
                string data = this.GetCopyData();

                this.OnCopy(this, data);
                this.chemEdit.Delete();
              }
            }
            catch (ExternalException)
            {
              // Clipboard access raises ExternalException when the clipboard cannot be opened, and
              // this is reported to the user instead of being thrown on.
              Messages.ShowError(StringResources.Get("Error.CannotAccessClipboard"));
            }
        }

        #endregion
    }
}
