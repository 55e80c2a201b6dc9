using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Compression;
using System.Drawing.Printing;

using bradeto.Lib.Classes;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.PSEControl;
using System.Text;
using System.Runtime.CompilerServices;
using bradeto.app.chem.editor.Files;


namespace bradeto.app.chem.editor
{
    public partial class MainForm : Form
    {
        private class CachedResourceManager
        {
            private Hashtable FResourceManagers = new System.Collections.Hashtable();
            private Hashtable FTranslations = new Hashtable();

            ///<summary> Class constructor </summary>
            public CachedResourceManager()
            { 
            }

            #region Members of CachedResourceManager

            public string GetString(Type ClassType, string Key)
            { 
                if (ClassType == null)
                    return null;
                if (string.IsNullOrEmpty(Key))
                    return null;
                // Any exception during lookup, such as a missing resource set, yields null instead
                // of propagating.
                try
                { 
                    // The cache key joins the full type name and the resource key; type "A.B" with
                    // key "Title" gives "A.B.Title".
                    string mKey = ClassType.FullName + "." + Key;
                    if (FTranslations.ContainsKey(mKey))
                        return (string)FTranslations[mKey];
                    ResourceManager mRSM = (ResourceManager)FResourceManagers[ClassType];
                    if (mRSM == null)
                    {
                        mRSM = new ResourceManager(ClassType);
                        // One ResourceManager is created per type and reused for later keys.
                        FResourceManagers.Add(ClassType, mRSM);
                    }
                    string mText = mRSM.GetString(Key);
                    // An empty or missing text falls back to the base class's resources, but only
                    // while the base type's full name starts with "bradeto.". Framework base
                    // classes are never searched.
                    if (string.IsNullOrEmpty(mText))
                    { 
                        ClassType = ClassType.BaseType;
                        if (ClassType.FullName.StartsWith("bradeto."))
                            mText = GetString(ClassType, Key);
                    }
                    // Only non-empty results are cached, so a key with no text anywhere is looked
                    // up again on every call.
                    if (!string.IsNullOrEmpty(mText))
                        FTranslations.Add(mKey, mText);
                    return mText;
                }
                catch
                { 
                  return null;
                }
            }

            #endregion
        }

        private class FileOpenException : System.Exception { }

        private class EditorKeyMessageFilter : IMessageFilter
        {
            private const int WM_TOOLSTRIPCOMBO_DROPDOWN_CLOSED = 1041;
            private const int WM_PG_INIT_EXPANDED = 1042;

            MainForm form;

            public EditorKeyMessageFilter(MainForm form) {
                if( form == null ) {
                    throw new ArgumentNullException("Parent form may not be null");
                }
                this.form = form;
            }

            /// <summary>
            /// Follows the ActiveControl chain through nested containers down to the focused
            /// control, and returns null if the chain ends without one.
            /// </summary>
            private Control FindActiveControl(Control ctrl) {
                if( ctrl == null )
                    return null;
                if( ctrl.Focused )
                    return ctrl;
                if( ctrl is ContainerControl ) {
                    ContainerControl cc = (ContainerControl)ctrl;
                    if( cc.ActiveControl != null )
                        return FindActiveControl(cc.ActiveControl);
                }
                return null;
            }

            /// <summary>
            /// Returning false lets each message go on to its target; only a key forwarded to the
            /// editor is swallowed.
            /// </summary>
            public bool PreFilterMessage(ref Message m) {
                switch (m.Msg) {
                    // Both custom numbers lie above WM_USER (1024), the range Windows leaves for
                    // application-defined messages.
                    case WM_TOOLSTRIPCOMBO_DROPDOWN_CLOSED:
                        form.OnToolStripComboScaleDropDownClosed();
						return false;

                    case WM_PG_INIT_EXPANDED:
                        form.propertyGrid.ExpandAllGridItems();
                        return false;

                    case WinAPI.WM_KEYDOWN:
                        return ProcessKeyDown(m);

                    default:
                        return false;
                }
            }

            private bool ProcessKeyDown(Message m) {
                // Is focus on Document? If not don't post the key to the document!
                if( !form.chemEdit.Focused ) {
                    return false;
                }

                // The low word of WParam carries the virtual-key code; the modifier state comes
                // separately from Control.ModifierKeys.
                Keys keyData = (Keys)((int)m.WParam & 0xFFFF);

                // If another form has focus we don't have to send the message to the document - the document cannot get the message!
                if( Form.ActiveForm != form ) {
                    return false;
                }

                // While a menu is open, keys are left to the menu. The flag is set by the
                // menuStrip activate and deactivate handlers below.
                if( form._IsMenuActive ) {
                    return false;
                }

                // Keys the editor does not claim continue through normal dispatch.
                if( !form.chemEdit.WantsKey(keyData, Control.ModifierKeys) ) {
                    return false;
                }

                // Returning true after SendMessage consumes the original message, so the message
                // loop does not dispatch it a second time.
                WinAPI.SendMessage(form.chemEdit.Handle, m.Msg, m.WParam, m.LParam);
                return true;
            }
        }

        private class TemplateComboboxItem
        {
            private string directory;
            private bool priv;

            public TemplateComboboxItem(string Directory, bool Private)
            { 
                // The path is made absolute, so Equals and GetHashCode see one form for relative
                // and absolute spellings.
                this.directory = System.IO.Path.GetFullPath(Directory);
                this.priv = Private;
            }

            #region Members of TemplateComboboxItem

            public string FullPath
            { 
                get { return directory; }
            }

            private string Directory
            { 
                get
                { 
                    // Path.GetFileName returns the last path segment, and that segment is empty if
                    // the path still ends in a separator. ToString thus shows only the folder's
                    // own name.
                    string mDir = Strings.RemoveBackslash(directory);
                    mDir = System.IO.Path.GetFileName(mDir);
                    return mDir;
                }
            }

            public override string ToString()
            { 
                return Directory;
            }

            public bool IsPrivate
            { 
                get { return priv; }
            }

            public override bool Equals(object obj)
            { 
                TemplateComboboxItem mItem = (TemplateComboboxItem)obj;
                // Equality is an ordinal, case-sensitive comparison of full paths.
                return mItem.FullPath == this.FullPath;
            }

            public override int GetHashCode()
            { 
                int mResult = 0;
                string mDir = this.FullPath;
                for (int i=0; i < mDir.Length; i++)
                { 
                    char mChar = mDir[i];
                    // XOR over all characters keeps the hash consistent with Equals; for "ab" it
                    // is 97 ^ 98 = 3.
                    mResult ^= mChar;
                }
                return mResult;
            }

            #endregion
        }

        private enum PanelShowAction
        {
            DontCare,
            Show,
            ShowNotSave,
            Hide
        }

        private enum ContextMenuActions
        {
            Paste,
            Cut,
            Copy,
            Undo,
            Redo,
            Settings,
            Properties,
            Delete,
            Import,
            AddToTemplates
        }

        private class ContextMenuActionInfo
        {
            private Point location;
            private ToolStripMenuItem menu;
            private ContextMenuActions action;
            private bradeto.Lib.Controls.ChemEdit.ContextMenu.AbstractContextMenuRequest request;

            #region Public members

            public Point Location { get { return location; } set { location = value; } }
            public ToolStripMenuItem Menu { get { return menu; } }
            public ContextMenuActions Action { get { return action; } }
            public bradeto.Lib.Controls.ChemEdit.ContextMenu.AbstractContextMenuRequest Request { get { return request; } }

            public ContextMenuActionInfo(ToolStripMenuItem menu, ContextMenuActions action, bradeto.Lib.Controls.ChemEdit.ContextMenu.AbstractContextMenuRequest request, Point location)
            {
                this.menu = menu;
                this.request = request;
                this.action = action;
                this.location = location;
            }

            #endregion
        }

        #region Private Members

        /// <summary>
        /// Process mouse button hits, in case we need to execute a click on a button.
        /// We know that
        /// 1. One of our forms is currently activated
        /// 2. One of our forms' menus is clicked
        /// LParam contains the coordinates of where the mouse was hit.
        /// It does not tell us, however, what child the mouse button was clicked in.
        /// In case this child is a button or a menu we remember it, so that a click
        /// on it can be executed even if the actual Windows-Activation is still on going.
        /// </summary>
        /// <param name="LParam">The WM_MOUSEACTIVE message's LParam</param>
        private void ProcessDirectClick(int LParam)
        {
            // Don't look for buttons if the form is already activated,
            // Otherwise we will execute the button click twice: Once 
            // pre-emtively, and once normaly.
            if (Form.ActiveForm == this)
                return;

            // Forget any previous buttons that might have been clicked
            // on activation.
            buttonClickOnActivate = null;

            // 'Decode' the mouse coordinates found in LParam.
            int mMask = 0;
            // The loop sums 2^0 through 2^15, which gives 65535 (0xFFFF), a mask for the low 16
            // bits of LParam.
            for (int i=0; i<16; i++)
                mMask += (int)Math.Pow(2, i);

            // X sits in the low word and Y in the high word, both relative to this form's client
            // area; LParam 0x00C80064, for example, gives X = 100 and Y = 200.
            int mX = LParam & mMask;
            int mY = LParam >> 16;

            // Start looking for child controls where the mouse is
            // pointing at.

            // We start with the main form, which is 'this'.
            Control mTryThis = this;

            // The first control we check is the control containing
            // all the tool strips.
            Control mControl = toolStripContainer;

            // The 'mouse point' for this control...
            Point mPoint = new Point(mX, mY);

            // As long as we still have a control to check:
            while(mControl != null)
            { 
                // Convert the point from the parent's coordinates into screen coordinates.
                mPoint = mTryThis.PointToScreen(mPoint);

                // Let the control tell us where the mouse is.
                mPoint = mControl.PointToClient(mPoint);

                // Next time we'll try actually asking the child controls
                // for control at that point.
                mTryThis = mControl;
                
                // Now let's ask for the child control at that position.
                mControl = mControl.GetChildAtPoint(mPoint, GetChildAtPointSkip.Invisible);

                // Did we find something?
                if (mControl == null)
                    break;

                // Is this control a container for menu items? Such as a
                // menu or tool strip?
                if( mControl is ToolStrip )
                {
                    // If so ask for the actual menu item where the mouse
                    // is pointing at.
                    ToolStrip mStrip = (ToolStrip)mControl;

                    // mPoint is still in the parent's client coordinates here, so it goes through
                    // screen coordinates before GetItemAt can use it.
                    mPoint = mTryThis.PointToScreen(mPoint);

                    mPoint = mStrip.PointToClient(mPoint);

                    ToolStripItem mItem = mStrip.GetItemAt(mPoint);

                    // If we found a button, remember it for later!
                    // We'll check in case we might need to pre-emtively fake
                    // a click.
                    if (mItem is ToolStripButton)
                    {
                        // The descent stops at the first ToolStripButton; other kinds of item let
                        // the search go on.
                        buttonClickOnActivate = mItem;
                        break;
                    }
                }
            }

            // In case we did not find a matching tool-strip item, look for
            // the menu-container (MenuStrip). This one contains the main
            // menu (such as File, Edit, View...). Of course, this container
            // also needs to contain some regular menu item (one, such as Save,
            // or Cut).
            if (buttonClickOnActivate == null)
            {
                // The loop rewrote mPoint into nested client coordinates, so the hit test on the
                // menu strip starts again from the raw form coordinates.
                mPoint = new Point(mX, mY);

                mPoint = this.PointToScreen(mPoint);

                mPoint = menuStrip.PointToClient(mPoint);

                ToolStripItem mItem = menuStrip.GetItemAt(mPoint);

                // If we found a menu item, remember it for later!
                if (mItem is ToolStripMenuItem)
                {
                    buttonClickOnActivate = mItem;
                }
            }
        }

        /// <summary>
        /// Insert an 'empty' sketch into the current editor window...
        /// </summary>
        private void NewSketch()
        {
            // Make sure the sketch does not contain modifications we
            // would otherwise loose.
            if (EnsureModifiedSaved())
                return;

            // Clear the sketch area and forget any current file association.
            chemEdit.Clear();
            // Clearing FCurrentFile before ResetTitleBar drops the file name from the title.
            FCurrentFile = null;

            // Activate the selection tool.
            chemEdit.ActiveTool = Tools.SelectTool;

            // update title of window
            ResetTitleBar();
        }

        /// <summary>
        /// Set the current document's title
        /// </summary>
        private void ResetTitleBar()
        {
            // Text is reset first so suffixes do not pile up on repeated calls. A file
            // "C:\Data\ring.sk" gives the application name followed by " (ring.sk)".
            Text = GlobalStrings.ApplicationName;
            if (RunEmbedded)
            {
                string mClient = OleClientObjectName;
                string mContainer = OleClientApplicationName;
                string mFormat = StringResources.Get("Message.Container");
                string mContainerText = string.Format(mFormat, mClient, mContainer);
                Text += " " + mContainerText;
            }
            else
            {
                string mFileName = string.Empty;
                if (FCurrentFile != null)
                {
                    mFileName = FCurrentFile.FileName;
                }
                // With no current file, or an empty file name, the title is the application name
                // alone.
                if (mFileName != "")
                    Text += " (" + System.IO.Path.GetFileName(mFileName) + ")";
            }
        }

        /// <summary>
        /// Forces the tool-strop container control to the height required by the main form,
        /// that is the height of the main form minus the height of the top-level menu-strip
        /// .Net-container.
        /// </summary>
        private void SizeToolStripContainer()
        {
            // The container fills the client area below the menu strip.
            toolStripContainer.Height = ClientSize.Height - menuStrip.Height;
            // Mono's tool strip panel sizes itself as if its visible toolbars flowed in lines, not
            // by the rows it lays them out in: off Windows it keeps the height of its rows
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                toolStripContainer.TopToolStripPanel.AutoSize = false;
        }

        /// <summary>
        /// Called by windows to repaint the given rectangle of the client
        /// area. It's up to us to choose whether and what part of the client area
        /// we want to repaint.
        /// </summary>
        /// <param name="e">The parameters telling us what to paint.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // This event is called when windows wants to repaint the client
            // area of the form.
            // We decide what parts of the client area we want to paint.
            Rectangle mRectangle = new Rectangle();
            // Get the location of the split container...
            Point mPoint = splitContainer.Location;
            // Convert point coordinates from the container to the main form
            mPoint = splitContainer.PointToScreen(mPoint);
            mPoint = this.PointToClient(mPoint);

            // The rectangle covers only the gap between Panel1 and Panel2, shifted into form
            // coordinates. With Panel1.Right 200, Panel2.Left 204 and an offset of 10, X is 210
            // and the width is 204 - 210 + 10 = 4.
            mRectangle.X = splitContainer.Panel1.Right + mPoint.X;
            mRectangle.Y = ClientRectangle.Y;
            mRectangle.Size = new Size(splitContainer.Panel2.Left - mRectangle.X + mPoint.X, ClientSize.Height);

            SolidBrush mEraser = new SolidBrush(this.BackColor);
            // The base class is not called, so only this strip is filled with BackColor; the rest
            // is left to the child controls.
            e.Graphics.FillRectangle(mEraser, mRectangle);
            // The brush is created for each paint and released right away.
            mEraser.Dispose();
        }

        /// <summary>
        /// Add the current sketch (or current selection) to the list of templates
        /// </summary>
        private void DoAddToTemplates()
        {
            // Get the new templates dialog
            AddTemplateDlg mDlg = new AddTemplateDlg();

            // Assign a event handler for import from unknown file formats...
            mDlg.OnImportUnknownFile = new ImportUnknownFileEvent(ImportAccord);

            // Is there currently a selection in the sketch?
            if (selection == null)
            {
                // No. Use the entire sketch as a template. Hand the sketch over
                // to the dialog.
                mDlg.Selection = chemEdit.GetAllObjects();
            }
            else
            {
                // Yes, there is a selection. Hand over the selection to the dialog.
                mDlg.Selection = selection;
            }

            // Run the dialog.
            mDlg.ShowDialog();

            // Make sure the templates grid gets re-created with the new template
            // merged into the list...
            templateToolbars = null;
            // templateToolbars is cleared first so SetupTemplateToolbar builds new toolbars from
            // the refreshed templates. This runs whatever the dialog returned.
            templateGrid.RefreshTemplates();
            SetupTemplateToolbar(true);

            // Include in gird.
            GetAvailableToolbars();
        }

        /// <summary>
        /// Recursive method that removes tool-tips from all tool-strips passed
        /// tips from any dropped-down tool-tips, if any, as well.
        /// In the dropped-down case, we configure the drop-down to not show
        /// tool-tips, and then recursively call this method with the drop-down's
        /// ToolStripItemCollection.
        /// </summary>
        /// <param name="Items">A ToolStripItemCollection containing the tool-strip items (buttons) to remove tool-tips from</param>
        private void DontShowItemToolTips(ToolStripItemCollection Items)
        {
            // Only menu items are descended into, so the recursion depth follows the menu nesting.
            foreach (ToolStripItem mBaseItem in Items)
            {
                if (mBaseItem is ToolStripMenuItem)
                {
                    ToolStripMenuItem mItem = (ToolStripMenuItem)mBaseItem;
                    if (mItem.DropDown != null)
                        mItem.DropDown.ShowItemToolTips = false;
                    if ((mItem.DropDownItems != null) && (mItem.DropDownItems.Count > 0))
                        DontShowItemToolTips(mItem.DropDownItems);
                }
            }
        }

		/// <summary>
		/// Show the splash screen with the default edition
		/// </summary>
		public static void ShowSplashScreen()
		{
            SplashScreen = new SplashScreen();
			SplashScreen.Show();
			// Update paints the splash synchronously, before control returns to the caller.
			SplashScreen.Update();
		}

        public static void ShowSplashScreen(string Edition)
        { 
            SplashScreen = new SplashScreen();
            SplashScreen.Edition = Edition;
            SplashScreen.Show();
            SplashScreen.Update();
        }

		/// <summary>
		/// Hide the splash screen, in case it still exists
		/// </summary>
		public static void HideSplashScreen()
		{
			if( SplashScreen != null)
				SplashScreen.Done();
            // The field is cleared in any case, so this may be called again or with no splash
            // shown.
            SplashScreen = null;
		}

        private void ShowToolProperties()
        { 
            AddTemplateGrid(false);
            ArrayList mFilterOptions = new ArrayList(propFilterOptions);
            mFilterOptions.Add("NoPositions");
            mFilterOptions.Add("NoHotspots");
            // The extra filters go into a copy, so propFilterOptions stays unchanged for other
            // property views.
            PropertyBag mBag = new PropertyBag(propTypeConverters, propTypeEditors, (string[])mFilterOptions.ToArray(typeof(string)));
            mBag.addObject(chemEdit.ActiveToolData);
            // With no properties, the empty-state panel is shown instead and no handlers are
            // attached to the bag.
            if (mBag.Properties.Count == 0)
            { 
                ShowNoPropertiesAvailable();
                return;
            }
            mBag.PropertyRefreshHandler += new PropertyRefreshEventHandler(propertyBag_Refresh);
            mBag.PropertyTranslateHandler += new PropertyTranslateEventHandler(propertyBag_Translate);
            propertyGrid.SelectedObject = mBag;

            // Expanding has to follow the assignment of SelectedObject, since before that there
            // are no grid items.
            propertyGrid.ExpandAllGridItems();
            AddPanelProperties(false);
            SetupPanelToolbar(true);
            AddPropertyGrid(true);
        }

        private void ShowNoPropertiesAvailable()
        { 
            AddTemplateGrid(false);
            AddPropertyGrid(false);
            toolStripPropertyGrid.Visible = false;
            AddPanelProperties(true);
            // The panel sits just below the close bar and fills the rest of Panel1.
            panelProperties.Location = new Point(0, propertyPanelClose.Height);
            panelProperties.Size = new Size(splitContainer.Panel1.Width, splitContainer.Panel1.Height - propertyPanelClose.Height);
        }

        /// <summary>
        /// Provoke a re-layout of all side panels
        /// </summary>
        private void SetupPropertyPanelDock(LeftRight DockAt)
        { 
            if (DockAt == LeftRight.Left)
                DockPropPanelLeft();
            else DockPropPanelRight();
        }

        private void DockPropPanelRight()
        {
            int mWidth = AppSettings.Instance.PropertyPanelWidth;
            splitPanelProps.Parent = splitContainer.Panel2;
            splitPanelEdit.Parent = splitContainer.Panel1;
            // The properties side is the fixed panel, so resizing the window changes only the
            // editor's width.
            splitContainer.FixedPanel = FixedPanel.Panel2;
            // The editor panel is uncollapsed before the properties panel's state is applied.
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = !AppSettings.Instance.PropertyPanelVisible;
            // SplitterDistance is measured from the left, so the right panel gets ClientSize.Width
            // minus the distance minus SplitterWidth. With a client width of 1000, a stored width
            // of 250 and a 4-pixel splitter, the distance is 745 and Panel2 ends up 251 wide.
            splitContainer.SplitterDistance = splitContainer.ClientSize.Width - (mWidth + splitContainer.SplitterWidth + 1);
        }

        private void DockPropPanelLeft()
        { 
            int mWidth = AppSettings.Instance.PropertyPanelWidth;
            splitPanelEdit.Parent = splitContainer.Panel2;
            splitPanelProps.Parent = splitContainer.Panel1;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.Panel2Collapsed = false;
            splitContainer.Panel1Collapsed = !AppSettings.Instance.PropertyPanelVisible;
            // On the left the distance equals Panel1's width directly, with no splitter
            // correction.
            splitContainer.SplitterDistance = mWidth;
        }

        private void SetupAccordDraw()
        {
            // in Accord hide hydrogen button
            ArrayList mProps = new ArrayList(propFilterOptions);
            mProps.Add("AccordDraw");
            // The array is rebuilt because string[] has a fixed size; the added filter applies to
            // every property bag built later.
            propFilterOptions = (string[])mProps.ToArray(typeof(string));

            AppSettings.Instance.SketchConfig.AtomConfiguration.ShowInvRetFlag = false;

            // set new icons for accord
            toolBtnFilterAtoms.Image = pictureBoxAccordAtomTool.Image;
            toolBtnAtomTool.Image = pictureBoxAccordAtomTool.Image;
            toolBtnBondSingleDouble.Image = pictureBoxAccordBondSingleDoubleTool.Image;
            menuBondSingleDouble.Image = pictureBoxAccordBondSingleDoubleTool.Image;

            // set accord menu text
            string mText = "Action.Accord.AtomTool.Text";
            string mStr = StringResources.Get(mText);
            // A result equal to the key is treated as having no translation, so the designer text
            // stays. A missing tool tip falls back to the menu text.
            if (!mStr.Equals(mText))
                menuAtomTool.Text = mStr;
            mText = "Action.Accord.AtomTool.ToolTipText";
            mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuAtomTool.ToolTipText = mStr;
            else
                menuAtomTool.ToolTipText = menuAtomTool.Text;

            mText = "Action.Accord.BondTool.Text";
            mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuBondTool.Text = mStr;
            mText = "Action.Accord.BondTool.ToolTipText";
            mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuBondTool.ToolTipText = mStr;
            else
                menuBondTool.ToolTipText = menuBondTool.Text;
            
            // switch menu items for accord draw
            menuStrip.Items.Remove(viewToolStripMenuItem);
            // Insert indices count the items after the removal, so index 2 puts this menu third.
            menuStrip.Items.Insert(2, viewToolStripMenuItem);

            menuStrip.Items.Remove(toolsToolStripMenuItem);
            menuStrip.Items.Insert(6, toolsToolStripMenuItem);

            //toolbar text
            mText = "Toolbar.Accord.Standard.Text";
            toolStripStandard.Text = "Standard";
            mText = "Toolbar.Accord.StandardTools.Text";
            toolStripStandardTools.Text = "Sketch";
            mText = "Toolbar.Accord.Arrangement.Text";
            toolStripArrangement.Text = "Arrangement";
            mText = "Toolbar.Accord.AtomTools.Text";
            toolStripAtomTools.Text = "Atom";
            mText = "Toolbar.Accord.BondTools.Text";
            toolStripBondTools.Text = "Bond";
            mText = "Toolbar.Accord.ExtBondTools.Text";
            toolStripExtBondTools.Text = "Extended Bond";
            mText = "Toolbar.Accord.AtomQuery.Text";
            toolStripAtomQuery.Text = "Query Atom";
            mText = "Toolbar.Accord.BondQuery.Text";
            toolStripBondQuery.Text = "Query Bond";
            mText = "Toolbar.Accord.AtomProperties.Text";
            toolStripAtomProperties.Text = "Atom Properties";


            // switch menu items in accord draw
            toolBtnViewModeNormal.Visible = false;
            toolBtnViewModeNormal.Available = false;
            toolBtnViewModeLayout.Visible = false;
            toolBtnViewModeLayout.Available = false;
            toolStripSeparatorLayout.Visible = false;
            toolStripSeparatorLayout.Available = false;

            // disable bond items of dative and aromatic
            toolStripSeparatorBondDative.Visible = false;
            toolStripSeparatorBondDative.Available = false;
            toolBtnBondDative.Visible = false;
            toolBtnBondDative.Available = false;

            toolBtnBondAromatic.Visible = false;
            toolBtnBondAromatic.Available = false;
            toolBtnBondSingleAromatic.Visible = false;
            toolBtnBondSingleAromatic.Available = false;
            toolBtnBondDoubleAromatic.Visible = false;
            toolBtnBondDoubleAromatic.Available = false;

            menuBondAromatic.Visible = false;
            menuBondAromatic.Available = false;
            menuBondSingleAromatic.Visible = false;
            menuBondSingleAromatic.Available = false;
            menuBondDoubleAromatic.Visible = false;
            menuBondDoubleAromatic.Available = false;

            //toolbar bond properties
            toolStripBondProperties.Visible = false;

            //chiral context menu
            toolStripSeparatorChemistryChiral.Visible = false;
            toolStripSeparatorChemistryChiral.Available = false;
            menuChemistryAddChiralFlag.Visible = false;
            menuChemistryAddChiralFlag.Available = false;

            // disable menu images
            menuViewModeLayout.Image = null;
            menuViewModeNormal.Image = null;

            // Abweichend von AccordDraw, auf DrataTix-Verklammerung darstellen
            chemEdit.SketchConfiguration.AtomConfiguration.MarkHydrogensExceeded = false;

            // Metallbindungswerkzeug nur bradeto.Chem.Editor
            toolBtnMetalBondTool.Visible = false;
            menuMetalBondTool.Visible = false;
        }

        private void SetupMenuTextDrataTix()
        {
            string mText = "Action.AtomTool.Text";
            string mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuAtomTool.Text = mStr;
            mText = "Action.AtomTool.ToolTipText";
            mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuAtomTool.ToolTipText = mStr;
            else
                menuAtomTool.ToolTipText = menuAtomTool.Text;

            mText = "Action.BondTool.Text";
            mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuBondTool.Text = mStr;
            mText = "Action.BondTool.ToolTipText";
            mStr = StringResources.Get(mText);
            if (!mStr.Equals(mText))
                menuBondTool.ToolTipText = mStr;
            else
                menuBondTool.ToolTipText = menuBondTool.Text;
        }

        private void SetupDrataTix()
        {
            // chemistry-clean button
            toolStripSeparatorChemistryClean.Visible = false;
            toolStripSeparatorChemistryClean.Available = false;
            menuChemistryClean.Visible = false;
            menuChemistryClean.Available = false;
            toolBtnChemistryClean.Visible = false;
            toolBtnChemistryClean.Available = false;

            // "X" and "M" in context
            toolStripSeparatorChemistry.Visible = false;
            toolStripSeparatorChemistry.Available = false;
            menuAtomX.Visible = false;
            menuAtomX.Available = false;
            menuAtomM.Visible = false;
            menuAtomM.Available = false;
            toolBtnAtomX.Visible = false;
            toolBtnAtomX.Available = false;
            toolBtnAtomM.Visible = false;
            toolBtnAtomM.Available = false;

            // toolbar quadruple bond
            menuBondQuadruple.Visible = false;
            menuBondQuadruple.Available = false;

            // stereo and ext stereo
            menuBondStereoUpFromBoth.Visible = false;
            menuBondStereoUpFromBoth.Available = false;
            menuBondStereoDownFromBoth.Visible = false;
            menuBondStereoDownFromBoth.Available = false;
            menuBondStereoEitherFromBoth.Visible = false;
            menuBondStereoEitherFromBoth.Available = false;
            menuBondStereoDownFromBothDashed.Visible = false;
            menuBondStereoDownFromBothDashed.Available = false;

            menuBondDoublePureUnknown.Visible = false;
            menuBondDoublePureUnknown.Available = false;

            //construct button
            toolStripSeparatorBondsStereoExt.Visible = false;
            toolStripSeparatorBondsStereoExt.Available = false;
            menuBondDoubleTriple.Visible = false;
            menuBondDoubleTriple.Available = false;
            toolBtnBondDoubleTriple.Visible = false;
            toolBtnBondDoubleTriple.Available = false;

            // topology bonds
            toolStripExtBondTools.Visible = false;
            toolStripSeparatorTopology.Visible = false;
            toolStripSeparatorTopology.Available = false;
            toolBtnExtBondInChain.Visible = false;
            toolBtnExtBondInChain.Available = false;
            toolBtnExtBondInRing.Visible = false;
            toolBtnExtBondInRing.Available = false;

            SetupMenuTextDrataTix();

            // old info pane not in accord
            toolBtnInfoPane.Visible = false;
        }

        /// <summary>
        /// Exactly one brand setup runs, chosen by AppSettings.Instance.IsAccordDraw.
        /// </summary>
        private void SetupBrand()
        { 
            if (AppSettings.Instance.IsAccordDraw)
                SetupAccordDraw();
            else
                SetupDrataTix();
        }


        private bool CheckAccord()
        {
            // The instance is created lazily. A null from AccordFactory.Create makes this return
            // false, and a later call tries again.
            if (FAccord == null) 
                FAccord = AccordFactory.Create(null);

            return FAccord != null;
        }

        /// <summary>
        /// Check liceance and set error text for show. 
        /// </summary>
        /// <returns></returns>
        private bool CheckAccordLicense()
        {
            int mAccordLicenceExpireDaysCount;
            int mAccordLicenceStatusCode;
            if (!FAccord.CheckLicense("ADRW", "Draw", "Licence", 30, out mAccordLicenceExpireDaysCount, out mAccordLicenceStatusCode))
            {
                // license not valide
                FAccordError = GetAccordError();
                // GetAccordError above reads FAccord.LastError, so it has to run before FAccord is
                // cleared.
                FAccord = null;
                return false;
            }
            else
            {
                // This is reached only when the check itself succeeded, and the status code then
                // decides. Codes 0, 2 and 4 return false but leave FAccord set;
                // SetupAccordInterface clears it. Code 3 returns true but still fills FAccordError
                // as a warning: with 5 days left, the "SomeDays" text is formatted with 5.
                switch (mAccordLicenceStatusCode)
                {
                    case 0:
                        // unknown error
                        FAccordError = StringResources.Get("Error.AccordLicenceInvalid");
                        return false;
                    case 1:
                        // no licence to check
                        return true;
                    case 2:
                        // license missing
                        FAccordError = StringResources.Get("Error.AccordLicenceMissing");
                        return false;
                    case 3:
                        // license valide but near by expire
                        if (mAccordLicenceExpireDaysCount == 1)
                            FAccordError = StringResources.Get("Error.AccordLicenceExpireOneDay");
                        else
                        {
                            string mAccordError = StringResources.Get("Error.AccordLicenceExpireSomeDays");
                            FAccordError = String.Format(mAccordError, mAccordLicenceExpireDaysCount);
                        }
                        return true;
                    case 4:
                        // license expired
                        FAccordError = StringResources.Get("Error.AccordLicenceExpired");
                        return false;
                    default:
                        return false;
                }
            }

        }

        private void SetupAccordInterface()
        {
            // The steps run in order: instance, OK, license, session. Each failing step stores a
            // message in FAccordError and sets FAccord to null, and every Accord method here
            // treats a null FAccord as Accord being unavailable.
            if (!CheckAccord()) 
            { 
                string mAccordString = StringResources.Get("Error.AccordSdkInitFailed");
                FAccordError = mAccordString;
                FAccord = null;
                return;
            }
            if (!FAccord.OK())
            {
                // there is no accord interface but we know the error when exist an error
                string mAccordError = FAccord.LastError();
                string mAccordString;
                if (mAccordError.Length > 0)
                {
                    mAccordString = StringResources.Get("Error.NoAccordInterfaceWithInfo");
                    mAccordString = String.Format(mAccordString, mAccordError);
                }
                else
                    mAccordString = StringResources.Get("Error.NoAccordInterface");
                FAccordError = mAccordString;
                FAccord = null;
                return;
            }

            if (!CheckAccordLicense()) 
            { 
                FAccord = null;
                return;
            }
            if (!FAccord.OpenSession())
            { 
                // As in the license check, the error is read from FAccord before FAccord is
                // dropped.
                FAccordError = GetAccordError();
                FAccord = null;
            }
        }

        private string GetAccordError()
        {
            // we have an accord interface but an error was thrown ....
            string mLastError = FAccord.LastError();
            string mAccordString;
            if (mLastError.Length > 0)
            {
                mAccordString = StringResources.Get("Error.AccordInterfaceErrorWithInfo");
                return String.Format(mAccordString, mLastError);
            }
            else
            {
                mAccordString = StringResources.Get("Error.AccordInterfaceError");
                return mAccordString;
            }
        }

        private void ShowAccordError()
        {
            string mLastError = FAccord.LastError();
            if (mLastError.Length > 0)
                Messages.ShowError("Error.AccordInterfaceErrorWithInfo", mLastError);
            else
                Messages.ShowError("Error.AccordInterfaceError");
        }

        private void ClearAccordError()
        {
            // The returned text is discarded; only the call is made.
            FAccord.LastError();
        }

        private bool ImportAccord(bradeto.app.chem.editor.Files.FileFormatInfo File, out string ChemData, out ImportableFormats ResultFormat)
        {
            ChemData = string.Empty;
            ResultFormat = ImportableFormats.jalviMexSketch;

            // False means Accord is not needed or not present, and the outputs stay at their
            // defaults.
            if (!FileFormats.NeedsAccordForImport(File.Format))
                return false;
            if (FAccord == null)
                return false;

            string mXmlChemData = string.Empty;
            bool mAccordIsText = false;
            FileTypes mAccordStreamType = File.Format;
            bool mAccordResult = FAccord.ImportAsAccordXmlChemistry(File.FileName, File.Format, File.DetectType,
                        out mXmlChemData, out mAccordIsText, out mAccordStreamType);
            // A failed conversion throws instead of returning false, so the caller can tell it
            // apart from a file Accord does not handle.
            if (!mAccordResult)
                throw new FileOpenException();

            // The caller's FileFormatInfo is updated with the type Accord detected.
            File.Format = mAccordStreamType;
            ChemData = mXmlChemData;
            ResultFormat = ImportableFormats.bradetoAccordXml;

            return true;
        }

        private bool ExportAccord(string FileName, FileTypes Format)
        {
            if (FAccord == null)
                return false;
            // The sketch leaves in native jalviMexSketch form; Accord converts it to Format and
            // writes FileName.
            string mBradetoXmlContent = chemEdit.ExportString(ExportableFormats.jalviMexSketch);

            bool mAccordResult = FAccord.ExportFromAccordXmlChemistry(FileName, Format, mBradetoXmlContent);
            if (!mAccordResult)
            {
                ShowAccordError();
                return false;
            }

            return true;
        }

        private bool CleanChemistryHandler(string DirtyChemistry, out string CleanedChemistry)
        {
            CleanedChemistry = string.Empty;

            string mClean = string.Empty;
            // FAccord is assumed to be set here; this handler is reached only through
            // AccordCleanChemistry, which checks it.
            bool mAccordResult = FAccord.CleanAccordXmlChemistry(DirtyChemistry, 1, out mClean);
            if (!mAccordResult)
            {
                ShowAccordError();
                return false;
            }

            CleanedChemistry = mClean;
            return true;
        }

        private bool AccordCleanChemistry()
        { 
            if (FAccord == null)
                return false;
            try
            {
                return chemEdit.CleanChemistry(CleanChemistryHandler);
            }
            catch (ImportException mEx)
            {
                if (mEx.Reason == ImportReasons.InvalidChemistryStructure)
                {
                    Messages.ShowError("Error.InvalidChemistryFromCleaner");
                }
                else
                {
                    string mDetail;
                    if (mEx.Reason == ImportReasons.Internal)
                        mDetail = mEx.InnerException.Message;
                    else
                        mDetail = EditorUtils.LocalizeEnum(mEx.Reason);
                    Messages.ShowError("Error.ErrorInResultFromCleaner", mDetail);
                }
            }
            catch (Exception mEx)
            {
                Messages.ShowError("Error.GeneralCleaningError", mEx);
            }
            return false;
        }

        private IntPtr GetClipboardDataAccord(string Data, string Format, bool Silent)
        {
            IntPtr mData = IntPtr.Zero;

            // IntPtr.Zero means nothing was produced. That happens when the brand is not
            // AccordDraw, Accord is absent, the stripped data is empty or the conversion failed.
            if (!AppSettings.Instance.IsAccordDraw)
                return mData;
            if (FAccord == null) 
                return mData;

            // Accord versteht die Tags für chemical feature Knoten nicht, die Accords Implant speichert,
            // dh. die selber gespeicherten Zusatzinfos zu Accord.

            // Also: Erst einmal von bradeto unabhängiges X-Mist macen, d.h. die Zusatzinformationen rauswerfen!
            string mOnlyAccordConformAccordStreamWithoutBradeto = chemEdit.GetensoAccordXmlFileData(Data);
            // Nur bei Accord gilt es, das zerlegen der chemical feature Knoten (<Bradeto><Bradeto>) zu berücksichtigen!
            // Enthält string nicht: <Bradeto><Bradeto>
            if (string.IsNullOrEmpty(mOnlyAccordConformAccordStreamWithoutBradeto))
                return mData;
            byte[] mAccordStream = null;
            if (FAccord.ConvertFromAccordXmlChemistry(mOnlyAccordConformAccordStreamWithoutBradeto, Format, out mAccordStream))
                mData = WinUtils.ByteArrayToHandle(mAccordStream);
            else if (!Silent)
                ShowAccordError();

            return mData;
        }

        private bool SetClipboardDataAccord(IntPtr Data, string Format, bool Silent)
        {
            if (!AppSettings.Instance.IsAccordDraw)
                return false;
            if (FAccord == null)
                return false;
            string mDecodedXml = string.Empty;
            bool mAccordXmlIsText = false;
            byte[] mAccordStream = WinUtils.HandleToByteArray(Data);
            bool mResult = FAccord.ConvertToAccordXmlChemistry(mAccordStream, Format, out mDecodedXml, out mAccordXmlIsText);
            if (!mResult)
            {
                if (!Silent)
                    ShowAccordError();
                return false;
            }
            chemEdit.ImportString(mDecodedXml, ImportableFormats.bradetoAccordXml, true);
            return true;
        }

        private bool PasteAvailableAccord()
        { 
            if (!AppSettings.Instance.IsAccordDraw)
                return false;
            // The editor's own formats are checked first; the foreign formats below count only
            // because Accord can convert them.
            if (chemEdit.PasteAvailable)
                return true;
            try
            {
                IDataObject mDataObject = Clipboard.GetDataObject();
                if (mDataObject != null)
                {
                    if (mDataObject.GetDataPresent("Accord XML Chemistry"))
                        return true;
                    if (mDataObject.GetDataPresent("MDLSK"))
                        return true;
                    if (mDataObject.GetDataPresent("ChemDraw Interchange Format"))
                        return true;
                    if (mDataObject.GetDataPresent("MDLCT"))
                        return true;
                    if (mDataObject.GetDataPresent("SMILES"))
                        return true;
                    if (mDataObject.GetDataPresent("CXF"))
                        return true;
                }
                return false;
            }
            catch
            { 
                // Clipboard.GetDataObject throws when the clipboard cannot be opened; that is
                // treated as nothing to paste.
                return false;
            }
        }

        private bool PasteFromClipboardAccord()
        { 
            bradeto.Lib.Classes.Math.Math2D.PointF mPoint = bradeto.Lib.Controls.ChemEdit.Sketch.DefaultSketchLocation;
            // Without a location, pasting goes to the sketch's default location.
            return PasteFromClipboardAccord(mPoint);
        }

        private bool PasteFromClipboardAccord(bradeto.Lib.Classes.Math.Math2D.PointF Location)
        { 
            // We need Accord to access foreign formats...
            if (FAccord == null)
                return false;
            // Is the jalvimex native format available?
            if (chemEdit.PasteECSKAvailable)
            { 
                // Native data is pasted directly, without Accord.
                chemEdit.Paste(Location);
                return true;
            }
            string mCleanedFile = string.Empty;
            bool mAccordIsText = false;
            // Let Accord convert to XML Chemistry
            bool mResult = FAccord.PasteToAccordXmlChemistry(out mCleanedFile, out mAccordIsText);
            if (!mResult)
            {
                // Accord failed. See if jalvimex can paste it: In this case, we can - the jalvimex format is always present.
                if (chemEdit.PasteAvailable)
                { 
                    // This falls back to the editor's own paste when Accord could not convert.
                    chemEdit.Paste(Location);
                    return true;
                }
                else
                { 
                    ShowAccordError();
                    return false;
                }
            }
            // Else: Accord succeeded: import resulting Accord XML chemistry.
            chemEdit.ImportString(mCleanedFile, ImportableFormats.bradetoAccordXml, true, Location);
            return true;
        }

        #endregion

        private void menuStrip_MenuActivate(object sender, EventArgs e)
        {
            // ProcessKeyDown reads this flag to leave keys to an open menu.
            _IsMenuActive = true;
        }

        private void menuStrip_MenuDeactivate(object sender, EventArgs e)
        {
            _IsMenuActive = false;
        }
    }
}
