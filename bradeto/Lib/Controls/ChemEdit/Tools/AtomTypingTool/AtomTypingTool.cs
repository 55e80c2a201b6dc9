using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Drawing;

namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool
{
  /// <summary>
  /// Atom typing tool derived from <see cref="AbstractTool"/>.
  /// </summary>
  internal class AtomTypingTool : AbstractTool
  {
    #region Local types
    /// <summary>Holds <b>AtomList</b> selection mode.</summary>
    private enum AtomSelectionMode
    {
      /// <summary>Selecting single atom (most frequent case).</summary>
      SingleAtom = 0,
      /// <summary>Selecting atom list.</summary>
      AtomList = 1,
      /// <summary>Selecting NOT of atom list.</summary>
      NotAtomList = 2
    }

    #endregion
    #region Resources

    #region Constants

    /// <summary>
    /// These names are both the resource keys and the fallback display texts, used until
    /// ApplySettings loads localized strings.
    /// </summary>
    private const string CONST_MoreAtomsEntry = "MoreAtoms";
    private const string CONST_AtomList = "AtomList";
    private const string CONST_NotAtomList = "NotAtomList";

    #endregion
    #region Fields

    /// <summary>
    /// Display texts for the special entries. GetExtendedPSEAtomFromUserText compares typed text
    /// against these exact strings, so the list and the matching always use the same values.
    /// </summary>
    private string IDS_MoreAtomsEntry = CONST_MoreAtomsEntry;
    private string IDS_AtomList = CONST_AtomList;
    private string IDS_NotAtomList = CONST_NotAtomList;

    #endregion

    #endregion
    #region Fields

    #region Private

    /// <summary>
    /// Non-null exactly while edit mode is active; IsInEditMode tests only this field.
    /// </summary>
    private List<AbstractAtomBaseData> _AtomsForTyping = null;
    private ExtComboBox _ComboBox = null;
    /// <summary>
    /// While set, LostFocus does not commit. EndEditMode sets it because removing the box and
    /// focusing the editor raise LostFocus, which would otherwise call Commit again during cleanup.
    /// </summary>
    private bool _NoComboBoxFocusOps = false;
    /// <summary>
    /// Reentrancy guard for Commit. Commit ends edit mode and raises events, and any focus change
    /// during that could call Commit again.
    /// </summary>
    private bool _NoComboBoxCommitOps = false;

    private GetAtomsForTypingEventHandler _GetAtomsForTyping = null;
    private AtomTypingInitializedEventHandler _AtomTypingInitialized = null;
    private AtomTypingEndedEventHandler _AtomTypingEnded = null;

    private AtomSelectionMode _AtomSelectionMode = AtomSelectionMode.SingleAtom;

    #endregion

    #endregion
    #region New

    /// <summary>Constructs a new <i>Atom typing tool</i> for a specific
    /// <see cref="Editor"/>.</summary>
    /// <param name="Editor">Editor this tool is working for.</param>
    public AtomTypingTool(IEditor Editor) : base(Editor)
    {
      if (Editor == null)
      {
        throw new ArgumentNullException("Parent editor may not be null");
      }

      // Loaded here so the localized entry texts are in place before the first FillComboBox.
      ApplySettings();
    }

    #endregion
    #region Tool activity

    /// <summary>Called when an edit operation started through a key press.</summary>
    private void StartEditMode(Keys StartKey)
    {
      InitEditMode();
      // Edit mode must exist before the key is processed. If no atoms are selected, InitEditMode
      // returns early and ProcessKey drops the key because IsInEditMode is false.
      ProcessKey(StartKey);
    }

    /// <summary>Called to initialize an edit mode.</summary>
    internal void InitEditMode()
    {
      // Get atoms for typing event
      //
      GetAtomsForTypingEventArgs GetAtomInfo = new GetAtomsForTypingEventArgs();
      OnGetAtomsForTyping(GetAtomInfo);
      // An unhandled event or a null list is treated as a usage error. An empty list only means
      // nothing is selected and leaves the tool outside edit mode.
      if (!GetAtomInfo.Handled)
      {
        throw new InvalidOperationException("GetAtomsForTyping event must be handled");
      }
      else if (GetAtomInfo.AtomsForTyping == null)
      {
        throw new InvalidOperationException("Atom typing cannot be initialized on a null atom list");
      }

      if (GetAtomInfo.AtomsForTyping.Count == 0)
      {
        // no atoms selected
        //
        return;
      }

      // Get atoms
      //
      _AtomsForTyping = GetAtomInfo.AtomsForTyping;

      // Prepare atom typing box
      //
      _ComboBox = new ExtComboBox();
      // Kept hidden while it is filled, measured, scaled and positioned. It is shown only once
      // ready.
      _ComboBox.Hide();
      // Owner drawing with variable height lets divider rows be 3 pixels high while text rows take
      // their measured height.
      _ComboBox.DrawMode = DrawMode.OwnerDrawVariable;
      Editor.Controls.Add(_ComboBox);
      _ComboBox.KeyDown += new KeyEventHandler(_ComboBox_KeyDown);
      _ComboBox.CheckKey += new ExtComboBox.CheckKeyEventHandler(_ComboBox_CheckKey);
      _ComboBox.MeasureItem += new MeasureItemEventHandler(_ComboBox_MeasureItem);
      _ComboBox.DrawItem += new DrawItemEventHandler(_ComboBox_DrawItem);
      _ComboBox.SelectedIndexChanged += new EventHandler(_ComboBox_SelectedIndexChanged);
      _ComboBox.LostFocus += new EventHandler(_ComboBox_LostFocus);

      // Must run before DropDownItems and MaxItemWidth, because both measure the items already in
      // the list.
      FillComboBox();

      // The drop-down height covers every item, so the whole list shows without scrolling.
      _ComboBox.DropDownItems = _ComboBox.Items.Count;
      _ComboBox.Width = _ComboBox.MaxItemWidth;
      // Scales the font by the editor zoom. For example, size 8.25 at Scale 2 becomes 16.5.
      _ComboBox.Font = new Font(_ComboBox.Font.Name, _ComboBox.Font.Size * Editor.Scale, _ComboBox.Font.Style, _ComboBox.Font.Unit, _ComboBox.Font.GdiCharSet, _ComboBox.Font.GdiVerticalFont);

      // Position combo box
      //
      AbstractAtomBaseData RefAtom = _AtomsForTyping[0];

      // The box's top-left corner sits at the first selected atom's screen position, truncated to
      // whole pixels.
      PointF RefPoint = Editor.Transform(RefAtom.Position).DrawingPoint;
      _ComboBox.Location = new Point((int)RefPoint.X, (int)RefPoint.Y);

      // Show combo box
      // 
      _ComboBox.Show();

      OnAtomTypingInitialized(new EventArgs());

      // Focus is given last because losing focus commits. The box must be complete before it can
      // receive and then lose focus.
      _ComboBox.Focus();
    }

    /// <summary>Fills the atom type combo box.</summary>
    private void FillComboBox()
    {
      if (_ComboBox == null)
      {
        return;
      }

      _ComboBox.Items.Clear();

      _ComboBox.Items.Add("C");
      _ComboBox.Items.Add("H");
      _ComboBox.Items.Add("N");
      _ComboBox.Items.Add("O");
      _ComboBox.Items.Add("S");
      _ComboBox.Items.Add("F");
      _ComboBox.Items.Add("Cl");
      _ComboBox.Items.Add("Br");
      _ComboBox.Items.Add("P");
      _ComboBox.Items.Add("I");
      _ComboBox.Items.Add(new Divider());
      // Q and A are the query atoms that GetQueryAtomFromUserText accepts in every style. X and M
      // are added only for AccordDraw, the only style in which that method accepts them.
      _ComboBox.Items.Add("Q");
      _ComboBox.Items.Add("A");

      if (EditorStyle.Current.Style == EditorStyles.AccordDraw)
      {
        _ComboBox.Items.Add("X");
      }

      if (EditorStyle.Current.Style == EditorStyles.AccordDraw)
      {
        _ComboBox.Items.Add("M");
      }

      _ComboBox.Items.Add(new Divider());
      // These entries are not atoms. Committing one of their exact texts opens the PSE selector
      // through GetExtendedPSEAtomFromUserText.
      _ComboBox.Items.Add(IDS_AtomList);
      _ComboBox.Items.Add(IDS_NotAtomList);
      _ComboBox.Items.Add(new Divider());
      _ComboBox.Items.Add(IDS_MoreAtomsEntry);
    }

    /// <summary>Called to end edit mode in the cleanest way possible.</summary>
    private void EndEditMode()
    {
      _NoComboBoxFocusOps = true;
      try
      {
        if (_ComboBox != null)
        {
          // Invalidate the area the box covered before removing it, so the sketch underneath is
          // repainted.
          Editor.Invalidate(new Shapes.Rectangle((RectangleF)_ComboBox.Bounds));
          Editor.Controls.Remove(_ComboBox);
          Editor.Control.Focus();
        }

        // Clearing this ends edit mode.
        _AtomsForTyping = null;

        CalculateAndUpdate();
      }
      finally
      {
        _NoComboBoxFocusOps = false;
      }
    }

    /// <summary>Call to commit.</summary>
    internal void Commit()
    {
      if (_NoComboBoxCommitOps)
      {
        return;
      }

      _NoComboBoxCommitOps = true;
      try
      {
        if (_ComboBox == null)
        {
          return;
        }

        AbstractAtomBaseData NewAtom = null;
        Dictionary<AbstractAtomBaseData, AbstractAtomBaseData> AtomReplacements = new Dictionary<AbstractAtomBaseData, AbstractAtomBaseData>();

        // Empty text commits carbon. If "C" cannot be resolved, the method returns and edit mode
        // stays open.
        if (string.IsNullOrEmpty(_ComboBox.Text))
        {
          NewAtom = GetPSEAtom("C"); // enter default
          if (NewAtom == null)
          {
            return;
          }
        }
        else if (!GetExtendedPSEAtomFromUserText(_ComboBox.Text, out NewAtom))
        {
          // Reached for any text that is not a special entry. If a special entry was chosen but
          // the selector event was not handled, NewAtom stays null, the replacement below does
          // nothing, and edit mode still ends.
          NewAtom = GetAtomFromUserText(_ComboBox.Text);
          if (NewAtom == null)
          {
            return;
          }
        }

        // Replace atoms
        //
        ReplaceSelectedAtoms(NewAtom, AtomReplacements);

        // Cleanup
        //
        EndEditMode();

        // false marks a commit. CancelOperation passes true and no replacement map.
        AtomTypingEndedEventArgs AtomTypeArgs = new AtomTypingEndedEventArgs(false, AtomReplacements);
        OnAtomTypingEnded(AtomTypeArgs);

        Editor.FireUserActionPerformedEvent();
        Editor.FireToolEvent(new ToolEventEventArgs(Tools.AtomTypingTool, ToolEventTypes.Unspecified, null));
      }
      finally
      {
        _NoComboBoxCommitOps = false;
      }
    }

    /// <summary>Called to replace the atoms supplied at tool initialization
    /// with the supplied <paramref name="NewAtom"/>.</summary>
    /// <param name="NewAtom">Atom used to replace original atoms. If this
    /// parameter is a <see langword="null"/> reference then nothing happens.</param>
    /// <param name="AtomReplacements">For each of the initially supplied atoms
    /// this dictionary holds an established replacement. If this parameter is
    /// a <see langword="null"/> reference then nothing happens.</param>
    private void ReplaceSelectedAtoms(AbstractAtomBaseData NewAtom, Dictionary<AbstractAtomBaseData, AbstractAtomBaseData> AtomReplacements)
    {
      if (_AtomsForTyping == null)
      {
        return;
      }
      if (NewAtom == null)
      {
        return;
      }
      if (Sketch == null)
      {
        return;
      }
      if (AtomReplacements == null)
      {
        return;
      }

      // the replacements are done via AlterObjectDataAction
      // so there is no need to call BeginUpdate/EndUpdate
      //
      Stack<IEnumerable<IAction>> UndoActions = new Stack<IEnumerable<IAction>>();

      foreach (AbstractAtomBaseData OldAtom in _AtomsForTyping)
      {
        // no information about coordinates or fragment assignment
        // are contained in the serialized NewAtom so we need to
        // restore this data from the atom being replaced
        AbstractAtomBaseData ReplacementAtom = GetReplacementAtom(NewAtom, OldAtom);

        // remeber replacement
        AtomReplacements.Add(OldAtom, ReplacementAtom);

        AlterObjectDataAction Action = new AlterObjectDataAction(Sketch, OldAtom, ReplacementAtom);
        UndoActions.Push(Action.Do());
      }

      Editor.AddUndoActions(UndoHandler.FlatUndoStack(UndoActions));
    }

    private AbstractAtomBaseData GetReplacementAtom(AbstractAtomBaseData BaseAtom, AbstractAtomBaseData OriginalAtom)
    {
      // Each replaced atom gets its own clone, so no two sketch atoms share one instance. Position
      // and fragment come from the atom being replaced.
      AbstractAtomBaseData AtomClone = (AbstractAtomBaseData)BaseAtom.Clone();
      AtomClone.Position = OriginalAtom.Position;
      AtomClone.Fragment = OriginalAtom.Fragment;
      return AtomClone;
    }

    /// <summary>Gets create atom for given atom list string.</summary>
    /// <param name="Text">Atom string.</param>
    /// <returns>Returns created atom. If supplied parameter is invalid
    /// returns a <see langword="null"/> reference.</returns>
    private AbstractAtomBaseData GetAtomListFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      // Uppercased and trimmed before parsing. For example, " not c, n " becomes "NOT C, N".
      string s = Text.ToUpper().Trim();
      if (string.IsNullOrEmpty(s))
      {
        return null;
      }

      // Global atom list ?
      //
      bool bNot = s.StartsWith("NOT", StringComparison.InvariantCultureIgnoreCase);
      if (bNot)
      {
        // Drops the prefix up to the first space. For example, "NOT C, N" leaves "C, N".
        s = s.Substring(s.IndexOf(" ") + 1).Trim();
      }

      // List of PSE atoms which may not be external
      //
      List<AbstractAtomBaseData> ContainedAtoms = new List<AbstractAtomBaseData>();

      // Splits on commas and trims each part. "C, N ,O" yields C, N and O, and a trailing comma as
      // in "C," is accepted. An empty part, as in "C,,N" or ",C", rejects the whole text.
      while (s.Length > 0)
      {
        int iComma = s.IndexOf(",");
        string strAtom = string.Empty;

        if (iComma >= 0)
        {
          strAtom = s.Substring(0, iComma).Trim();
          s = s.Substring(iComma + 1).Trim();
        }
        else
        {
          strAtom = s;
          s = "";
        }

        // verify atom
        //
        if (string.IsNullOrEmpty(strAtom))
        {
          return null;
        }

        // Create PSE atom
        //
        PSEAtomData PSEAtom = (PSEAtomData)GetPSEAtomFromUserText(strAtom);
        // One unknown symbol rejects the whole list, so the text falls through to the next parser
        // in GetAtomFromUserText.
        if (PSEAtom == null)
        {
          return null;
        }

        ContainedAtoms.Add(PSEAtom);
      }

      // A normal list needs at least two members. A NOT list may hold a single member.
      if (!bNot && ContainedAtoms.Count < 2)
      {
        return null;
      }

      // Create atom list
      //
      AtomListData AtomList = new AtomListData();
      if (bNot)
      {
        AtomList.AtomListType = AtomListTypes.NotList;
      }
      else
      {
        AtomList.AtomListType = AtomListTypes.NormalList;
      }

      List<int> ChildPSEIndices = new List<int>();

      foreach (PSEAtomData ChildPSEAtom in ContainedAtoms)
      {
        // Only the PSE indices of the members are kept in the list.
        ChildPSEIndices.Add(ChildPSEAtom.Atom.PSEIndex);
      }

      AtomList.Members = new AtomListData.AtomListMembers(ChildPSEIndices.ToArray());
      return AtomList;
    }

    /// <summary>Creates an R group atom based on user input text.</summary>
    /// <param name="Text">Input user text.</param>
    /// <returns>Returns a atom or a <see langword="null"/> refenrence.</returns>
    private AbstractAtomBaseData GetRGroupAtomFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      string s = Text.ToUpper().Trim();
      // "R" alone and text not starting with R are rejected. "r12" becomes R group 12, while "R0"
      // and "R-2" are rejected because the number must be positive.
      if (s.Length < 2 || !s.StartsWith("R"))
      {
        return null;
      }

      s = s.Substring(1);

      int value = -1;
      if (int.TryParse(s, out value))
      {
        if (value > 0)
        {
          RGroupAtomData NewAtom = new RGroupAtomData();
          NewAtom.RGroupNumber = value;

          return NewAtom;
        }
      }

      return null;
    }

    /// <summary>Turns on another <i>selection mode</i> if one of the supported
    /// strings was supplied and returns <see langword="true"/>. Otherwise returns
    /// <see langword="false"/>.</summary>
    /// <param name="Text">String to check.</param>
    /// <param name="NewAtom">Returns a newly created atom. A <see langword="null"/>
    /// reference is returned if there was no other mode started or if the
    /// corresponding event was not handled.</param>
    private bool GetExtendedPSEAtomFromUserText(string Text, out AbstractAtomBaseData NewAtom)
    {
      NewAtom = null;

      if (string.IsNullOrEmpty(Text))
      {
        return false;
      }

      bool bResult = false;

      // Exact, case-sensitive comparison with the localized entry texts.
      if (Text.Equals(IDS_MoreAtomsEntry))
      {
        _AtomSelectionMode = AtomSelectionMode.SingleAtom;
        bResult = true;
      }
      else if (Text.Equals(IDS_AtomList))
      {
        _AtomSelectionMode = AtomSelectionMode.AtomList;
        bResult = true;
      }
      else if (Text.Equals(IDS_NotAtomList))
      {
        _AtomSelectionMode = AtomSelectionMode.NotAtomList;
        bResult = true;
      }

      if (bResult)
      {
        AbstractAtomBaseData AtomForSelection = null;
        switch (_AtomSelectionMode)
        {
          case AtomSelectionMode.AtomList:
            AtomForSelection = new AtomListData();
            ((AtomListData)AtomForSelection).AtomListType = AtomListTypes.NormalList;
            break;
          case AtomSelectionMode.NotAtomList:
            AtomForSelection = new AtomListData();
            ((AtomListData)AtomForSelection).AtomListType = AtomListTypes.NotList;
            break;
          default:
            AtomForSelection = new PSEAtomData();
            break;
        }

        // The placeholder is returned only if a handler marks the event handled. The method still
        // returns true when it is not handled, so Commit does not fall back to text parsing.
        ToolEventEventArgs ea = new ToolEventEventArgs(Tools.AtomTypingTool, ToolEventTypes.PSESelector, AtomForSelection);
        Editor.FireToolEvent(ea);
        if (ea.Handled)
        {
          NewAtom = AtomForSelection;
        }
      }

      return bResult;
    }

    /// <summary>Gets create atom for given star atom string.</summary>
    /// <param name="Text">Atom string.</param>
    /// <returns>Returns created atom. If supplied parameter is invalid
    /// returns a <see langword="null"/> reference.</returns>
    private AbstractAtomBaseData GetStarAtomFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      if (Text.Equals("*"))
      {
        return new StarAtomData();
      }

      return null;
    }

    /// <summary>Gets create atom for given LonePair atom string.</summary>
    /// <param name="Text">Atom string.</param>
    /// <returns>Returns created atom. If supplied parameter is invalid
    /// returns a <see langword="null"/> reference.</returns>
    private AbstractAtomBaseData GetLonePairFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      if (Text.Equals(":"))
      {
        return new LonePairAtomData();
      }

      return null;
    }

    /// <summary>Gets create atom for given Query atom string.</summary>
    /// <param name="Text">Atom string.</param>
    /// <returns>Returns created atom. If supplied parameter is invalid
    /// returns a <see langword="null"/> reference.</returns>
    private AbstractAtomBaseData GetQueryAtomFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      // Accord convention: case-insensitive
      string s = Text.ToUpper();
      // Only single characters are query atoms. Longer text falls through to the PSE and non-PSE
      // parsers.
      if (s.Length > 1)
      {
        return null;
      }

      // all but H
      if (s.Equals("A"))
      {
        QueryAtomData Atom = new QueryAtomData();
        Atom.QueryAtomType = QueryAtomTypes.AnyButH;
        return Atom;
      }

      // all but H and C
      if (s.Equals("Q"))
      {
        QueryAtomData Atom = new QueryAtomData();
        Atom.QueryAtomType = QueryAtomTypes.AnyButHC;
        return Atom;
      }

      // metal
      if (EditorStyle.Current.Style == EditorStyles.AccordDraw && s.Equals("M"))
      {
        QueryAtomData Atom = new QueryAtomData();
        Atom.QueryAtomType = QueryAtomTypes.Metals;
        return Atom;
      }

      // halogen
      if (EditorStyle.Current.Style == EditorStyles.AccordDraw && s.Equals("X"))
      {
        QueryAtomData Atom = new QueryAtomData();
        Atom.QueryAtomType = QueryAtomTypes.Halogens;
        return Atom;
      }

      return null;
    }

    /// <summary>Creates a non PSE atom based on the supplied string.</summary>
    /// <param name="Text">String to process.</param>
    private AbstractAtomBaseData GetNonPSEAtomFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      // Accepts any non-empty text, so it must stay last in the parser chain.
      return new NonPSEAtomData() { AtomSymbol = Text };
    }

    /// <summary>Gets create atom for given PSE atom string.</summary>
    /// <param name="Text">Atom string.</param>
    /// <returns>Returns created atom. If supplied parameter is invalid
    /// returns a <see langword="null"/> reference.</returns>
    private AbstractAtomBaseData GetPSEAtomFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      string sSymbol = Text.Trim();

      return GetPSEAtom(sSymbol);
    }

    /// <summary>Creates an atom that has a <see cref="PSEAtom"/> as its value.</summary>
    /// <param name="AtomSymbol">PSE atom symbol.</param>
    private AbstractAtomBaseData GetPSEAtom(string AtomSymbol)
    {
      if (string.IsNullOrEmpty(AtomSymbol))
      {
        return null;
      }

      int iIndex = PSE.GetPSEIndex(AtomSymbol);
      // PSE indices start at 1, so a value of 0 or less means the symbol is unknown.
      if (iIndex <= 0)
      {
        return null;
      }

      PSEAtomData.PSEAtom Atom = new PSEAtomData.PSEAtom(iIndex);
      if (Atom == null)
      {
        return null;
      }

      return new PSEAtomData() { Atom = Atom };
    }

    /// <summary>Gets an atom for a given text.</summary>
    /// <param name="Text">Input text.</param>
    /// <returns>Returns created atom. If supplied parameter is invalid
    /// returns a <see langword="null"/> reference.</returns>
    private AbstractAtomBaseData GetAtomFromUserText(string Text)
    {
      if (string.IsNullOrEmpty(Text))
      {
        return null;
      }

      // The first parser that returns an atom wins, so the order decides meaning. "*" becomes a
      // star atom, ":" a lone pair, "R2" an R group, and comma text a list, all before any PSE
      // lookup. Unknown symbols still end as non-PSE atoms.
      AbstractAtomBaseData Result = null;

      if (Result == null)
      {
        Result = GetStarAtomFromUserText(Text);
      }

      if (Result == null)
      {
        Result = GetLonePairFromUserText(Text);
      }

      if (Result == null)
      {
        Result = GetRGroupAtomFromUserText(Text);
      }

      if (Result == null)
      {
        Result = GetAtomListFromUserText(Text);
      }

      if (Result == null)
      {
        Result = GetQueryAtomFromUserText(Text);
      }

      if (Result == null)
      {
        Result = GetPSEAtomFromUserText(Text);
      }

      if (Result == null)
      {
        Result = GetNonPSEAtomFromUserText(Text);
      }

      if (Result == null)
      {
        return null;
      }

      return Result;
    }

    /// <summary>Raises the <see cref="GetAtomsForTyping"/> event.  Must be handled.</summary>
    /// <param name="e"><see cref="GetAtomsForTypingEventArgs"/> describing the event.</param>
    protected void OnGetAtomsForTyping(GetAtomsForTypingEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("Event arguments may not be null");

      if (_GetAtomsForTyping != null)
      {
        _GetAtomsForTyping(this, e);
      }
    }

    /// <summary>Raises the <see cref="AtomTypingInitialized"/> event.</summary>
    /// <param name="e"><see cref="EventArgs"/> describing the event.</param>
    protected void OnAtomTypingInitialized(EventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("Event arguments may not be null");

      if (_AtomTypingInitialized != null)
      {
        _AtomTypingInitialized(this, e);
      }
    }

    /// <summary>Raises the <see cref="AtomTypingEnded"/> event.</summary>
    /// <param name="e"><see cref="AtomTypingEndedEventArgs"/> describing the event.</param>
    protected void OnAtomTypingEnded(AtomTypingEndedEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("Event arguments may not be null");

      if (_AtomTypingEnded != null)
      {
        _AtomTypingEnded(this, e);
      }
    }

    #endregion
    #region Key access

    /// <summary>Call to access the specified virtual key.
    /// This method is intended for internal purpouses.</summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Pointer to IMarshal object when freed may not referenced")]
    public void ProcessKey(Keys Key)
    {
      if (!IsInEditMode)
      {
        return;
      }

      if (_ComboBox == null)
      {
        return;
      }

      // translate key --------------------------------------------
      //
      StringBuilder Result = new StringBuilder(1);
      // ToAscii applies the current keyboard state and layout, so Shift, Caps Lock and the
      // keyboard layout all affect the character produced.
      if (Environment.OSVersion.Platform == PlatformID.Win32NT)
      {
        uint vk = WinAPI.MapVirtualKey((uint)Key, 0U);
        IntPtr KeyboardState = IntPtr.Zero;

        try
        {
          // GetKeyboardState fills 256 bytes, one for each virtual key.
          KeyboardState = Marshal.AllocHGlobal(256);
          WinAPI.GetKeyboardState(KeyboardState);
          WinAPI.ToAscii((uint)Key, vk, KeyboardState, Result, 0U);
        }
        finally
        {
          if (KeyboardState != IntPtr.Zero)
            Marshal.FreeHGlobal(KeyboardState);
        }
      }
      else if (Key >= Keys.D0 && Key <= Keys.Z) // user32's keyboard translation is Windows only: a digit or letter, lower case without Shift
      {
        Result.Append((Control.ModifierKeys & Keys.Shift) == Keys.Shift ? (char)Key : char.ToLowerInvariant((char)Key));
      }

      //
      // ----------------------------------------------------------

      string s = Result.ToString();
      if (string.IsNullOrEmpty(s))
      {
        return;
      }

      // Only the first produced character is appended. The caret moves to the end so later keys
      // keep appending.
      _ComboBox.Text += s.Substring(0, 1);
      _ComboBox.SelectionStart = _ComboBox.Text.Length;
    }

    #endregion
    #region EventHandlers of ComboBox

    /// <summary>Prevents usage of enter key to exit the editor.</summary>
    private void _ComboBox_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
          CancelOperation();
          e.Handled = true;
          return;
        case Keys.Enter:
          Commit();
          e.Handled = true;
          return;
      }
    }

    private void _ComboBox_CheckKey(object Sender, ExtComboBox.CheckKeyEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      int Key = (int)e.KeyToCheck;

      // Marking the event handled makes ProcessCmdKey use AcceptKey.
      e.Handled = true;

      // Special non printable keys are allowed
      //
      if (char.IsControl((char)Key) ||
          Key >= WinAPI.VK_END && Key <= WinAPI.VK_DOWN ||
          e.KeyToCheck == Keys.Delete ||
          e.KeyToCheck == Keys.Shift)
      {
        e.AcceptKey = true;
        return;
      }

      // Convert virtual key code into character
      //
      int KeyToTest = Key;
      // Strips modifier bits so only the key code remains. For example, Shift+A is 0x10041, which
      // becomes 0x41.
      if (KeyToTest > (int)Keys.Alt)
      {
        KeyToTest -= (int)Keys.Alt;
      }
      if (KeyToTest > (int)Keys.Control)
      {
        KeyToTest -= (int)Keys.Control;
      }
      if (KeyToTest > (int)Keys.Shift)
      {
        KeyToTest -= (int)Keys.Shift;
      }

      uint KeyCode = (uint)KeyToTest; // off Windows every key the window system reports is on the keyboard
      if (Environment.OSVersion.Platform == PlatformID.Win32NT)
      {
        uint KeybLayout = bradeto.Lib.Classes.Windows.WinAPI.GetKeyboardLayout(bradeto.Lib.Classes.Windows.WinAPI.GetCurrentThreadId());
        KeyCode = bradeto.Lib.Classes.Windows.WinAPI.MapVirtualKeyEx((UInt32)KeyToTest, 0U, KeybLayout);
      }

      // A zero mapping means the key produces no character in the current layout. Such keys are
      // rejected, and ProcessCmdKey beeps.
      e.AcceptKey = KeyCode != 0;
    }

    private void _ComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
    {
      object Item = _ComboBox.Items[e.Index];
      if (Item == null)
      {
        return;
      }

      string s = Item.ToString();

      if (Item is Divider)
      {
        // Divider rows are 3 pixels high. DrawItem draws the line at Y + 1.
        e.ItemHeight = 3;
        e.ItemWidth = _ComboBox.DropDownWidth;
        return;
      }

      SizeF sF = e.Graphics.MeasureString(s, _ComboBox.Font);
      e.ItemHeight = (int)System.Math.Round(sF.Height);
      e.ItemWidth = (int)System.Math.Round(sF.Width);
    }

    private void _ComboBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      object Item = _ComboBox.Items[e.Index];
      if (Item == null)
      {
        return;
      }

      string s = Item.ToString();

      // We use back brush color as usual
      //
      using (SolidBrush BackBrush = new SolidBrush(e.BackColor))
      {
        e.Graphics.FillRectangle(BackBrush, e.Bounds);
      }

      // Is item a divider
      //
      if (Item is Divider)
      {
        using (Pen ForePen = new Pen(e.ForeColor))
        {
          e.Graphics.DrawLine(ForePen, e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Right, e.Bounds.Y + 1);
        }
      }
      else
      {
        using (SolidBrush ForeBrush = new SolidBrush(e.ForeColor))
        {
          e.Graphics.DrawString(s, _ComboBox.Font, ForeBrush, e.Bounds.X, e.Bounds.Y);
        }
      }
    }

    private void _ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      object Item = _ComboBox.Items[_ComboBox.SelectedIndex];

      if (Item == null)
      {
        return;
      }

      if (Item is Divider)
      {
        return;
      }

      string Text = Item.ToString();
    }

    private void _ComboBox_LostFocus(object sender, EventArgs e)
    {
      if (_NoComboBoxFocusOps)
      {
        return;
      }

      // Leaving the box commits the typed text, just as Enter does.
      Commit();
    }

    #endregion
    #region Cancle support

    public override bool CancelAvailable
    {
      get { return !OperationCanceled; }
    }

    public override void CancelOperation()
    {
      // The base call sets the canceled flag. Edit mode ends without replacing atoms, and the flag
      // is reset so the tool can be used again.
      base.CancelOperation();

      EndEditMode();

      AtomTypingEndedEventArgs e = new AtomTypingEndedEventArgs(true, null);
      OnAtomTypingEnded(e);

      ResetCanceledFlag();
    }

    #endregion
    #region Evaluation

    /// <summary>Tools identification.</summary>
    public override Tools ToolType
    {
      get { return Tools.AtomTypingTool; }
    }

    /// <summary>Called by <see cref="IEditor"/> to see if a key code and modifiers
    /// are used by the tool.</summary>
    /// <param name="Key">Virtual key to check.</param>
    /// <param name="Modifiers">Pressed modifiers to check.</param>
    public override bool WantsKey(Keys Key, Keys Modifiers)
    {
      if (base.WantsKey(Key, Modifiers))
        return true;

      // In edit mode Ctrl+C, V, Z and A are claimed, so the editor does not run its own copy,
      // paste, undo or select-all on the sketch.
      if (IsInEditMode)
      {
        // operations based on control
        //
        if ((Modifiers & Keys.Control) == Keys.Control &&
            (Key & Keys.C) == Keys.C)
        {
          return true;
        }

        if ((Modifiers & Keys.Control) == Keys.Control &&
            (Key & Keys.V) == Keys.V)
        {
          return true;
        }

        if ((Modifiers & Keys.Control) == Keys.Control &&
            (Key & Keys.Z) == Keys.Z)
        {
          return true;
        }

        if ((Modifiers & Keys.Control) == Keys.Control &&
            (Key & Keys.A) == Keys.A)
        {
          return true;
        }
      }
      else
      {
        // HasAtomsForTyping raises GetAtomsForTyping on every call.
        if (HasAtomsForTyping)
        {
          if (CanStartEditModeWithKey(Key, Modifiers))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>Called by <see cref="IEditor"/> to handle key pressed events in the
    /// <see cref="IEditor.Control"/> and relay the event handling to the current tool.</summary>
    /// <param name="e">Event describing the key down event.</param>
    public override void KeyDown(KeyEventArgs e)
    {
      base.KeyDown(e);

      if (IsInEditMode)
      {
        // operations based on control
        //
        if (e.Control && (e.KeyCode & Keys.C) == Keys.C)
        {
          ProcessCopy();
          e.Handled = true;
          return;
        }

        if (e.Control && (e.KeyCode & Keys.V) == Keys.V)
        {
          ProcessPaste();
          e.Handled = true;
          return;
        }

        if (e.Control && (e.KeyCode & Keys.Z) == Keys.Z)
        {
          ProcessUndo();
          e.Handled = true;
          return;
        }

        if (e.Control && (e.KeyCode & Keys.A) == Keys.A)
        {
          ProcessSelectAll();
          e.Handled = true;
          return;
        }
      }
      else
      {
        // Outside edit mode, a typed letter or digit opens the box with that key as its first
        // character.
        if (CanStartEditModeWithKey(e.KeyCode, e.Modifiers))
        {
          StartEditMode(e.KeyCode);
        }
      }
    }

    /// <summary>Called to copy the selected text of the edit field.</summary>
    private void ProcessCopy()
    {
      if (!IsInEditMode)
      {
        return;
      }

      WinAPI.SendMessage(_ComboBox.Handle, WinAPIConstants.WM_COPY, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>Called to paste clipboard text into the edit field.</summary>
    private void ProcessPaste()
    {
      if (!IsInEditMode)
      {
        return;
      }

      // Paste is sent only when the clipboard holds text.
      if (Clipboard.Text.ContainedInClipboard)
      {
        WinAPI.SendMessage(_ComboBox.Handle, WinAPIConstants.WM_PASTE, IntPtr.Zero, IntPtr.Zero);
      }
    }

    /// <summary>Called to undo last user input.</summary>
    private void ProcessUndo()
    {
      if (!IsInEditMode)
      {
        return;
      }

      WinAPI.SendMessage(_ComboBox.Handle, WinAPIConstants.WM_UNDO, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>Called to select all in the edit field.</summary>
    private void ProcessSelectAll()
    {
      if (!IsInEditMode)
      {
        return;
      }

      _ComboBox.SelectAll();
    }

    /// <summary>Called to determine if edit mode may be started with a specific key.</summary>
    /// <param name="Key">Keycode to check.</param>
    /// <param name="Modifiers">Modifier key codes.</param>
    /// <returns>Returns <see langword="true"/> if edit mode may be started.</returns>
    private bool CanStartEditModeWithKey(Keys Key, Keys Modifiers)
    {
      // Ctrl and Alt combinations never start typing, so they remain available as shortcuts.
      if ((Modifiers & Keys.Control) == Keys.Control)
      {
        return false;
      }

      if ((Modifiers & Keys.Alt) == Keys.Alt)
      {
        return false;
      }

      if ((int)Key >= 0x30 && (int)Key <= 0x39) // 0-9
      {
        return true;
      }

      if ((int)Key >= 0x41 && (int)Key <= 0x5A) // A-Z
      {
        return true;
      }

      if (Key >= Keys.OemSemicolon && Key <= Keys.Oem102 && (Key & (Keys.RButton | Keys.Back | Keys.ShiftKey | Keys.Space)) == (Keys.RButton | Keys.Back | Keys.ShiftKey | Keys.Space))
      {
        return true;
      }

      return false;
    }

    #endregion
    #region Deactivation

    /// <summary>Called when the tool is deselected.</summary>
    public override void Deactivate()
    {
      base.Deactivate();
      // Deactivation commits pending text instead of discarding it.
      if (IsInEditMode)
      {
        Commit();
      }
    }

    /// <summary>Called when the focus is lost.</summary>
    public override void FocusLost()
    {
      base.FocusLost();
      Deactivate();
    }

    #endregion
    #region Settings

    /// <summary>Applies current settings.</summary>
    public void ApplySettings()
    {
      ResourceManager RM = new ResourceManager(GetType());
      IDS_AtomList = RM.GetString(CONST_AtomList);
      IDS_NotAtomList = RM.GetString(CONST_NotAtomList);
      IDS_MoreAtomsEntry = RM.GetString(CONST_MoreAtomsEntry);
    }

    #endregion
    #region Properties

    /// <summary>Gets a value indicating whether an edit mode is active.</summary>
    public bool IsInEditMode
    {
      get
      {
        return _AtomsForTyping != null;
      }
    }

    // Indicates whether we can initiate atom typing at all
    //
    private bool HasAtomsForTyping
    {
      get
      {
        // Unlike InitEditMode, an unhandled event or a null list gives false here instead of
        // throwing.
        GetAtomsForTypingEventArgs e = new GetAtomsForTypingEventArgs();
        OnGetAtomsForTyping(e);
        if (!e.Handled)
        {
          return false;
        }

        if (e.AtomsForTyping == null)
        {
          return false;
        }

        return e.AtomsForTyping.Count > 0;
      }
    }

    #endregion
    #region Events

    /// <summary>Occurs to determine if there are atoms available for typing.</summary>
    public event GetAtomsForTypingEventHandler GetAtomsForTyping
    {
      add { _GetAtomsForTyping += value; }
      remove { _GetAtomsForTyping -= value; }
    }

    /// <summary>Occurs after <b>AtomTyping</b> has been successfully initialized.</summary>
    public event AtomTypingInitializedEventHandler AtomTypingInitialized
    {
      add { _AtomTypingInitialized += value; }
      remove { _AtomTypingInitialized -= value; }
    }

    /// <summary>Occurs after <b>AtomTyping</b> has ended either through commit or cancel.</summary>
    public event AtomTypingEndedEventHandler AtomTypingEnded
    {
      add { _AtomTypingEnded += value; }
      remove { _AtomTypingEnded -= value; }
    }

    #endregion
    #region Nested declarations

    /// <summary>Simple divider class.  Used as a flag for inserting dividers.</summary>
    private class Divider
    {
      public override string ToString()
      {
        // An empty text means the divider matches no entry text. Measuring and drawing recognize
        // it by its type.
        return string.Empty;
      }
    }

    /// <summary>Extended combo box which supports key processing override.</summary>
    private class ExtComboBox : FlatComboBox
    {
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
        // Needed for return support in ComboBox

        if (keyData == Keys.Return || keyData == Keys.Escape)
        {
          // Return and Escape are routed to the KeyDown handler, which commits or cancels, before
          // the combo box can consume them.
          OnKeyDown(new KeyEventArgs(keyData));
          return true;
        }

        // Check key
        //
        bool AcceptKey = true;
        if (_CheckKey != null)
        {
          CheckKeyEventArgs ea = new CheckKeyEventArgs(keyData);
          _CheckKey(this, ea);
          if (ea.Handled)
          {
            AcceptKey = ea.AcceptKey;
          }
        }

        if (AcceptKey)
        {
          return base.ProcessCmdKey(ref msg, keyData);
        }
        else
        {
          // A rejected key is swallowed with a beep. uint.MaxValue selects the simple beep.
          WinAPI.MessageBeep(uint.MaxValue);
          return true;
        }
      }

      #region Key check settings

      private CheckKeyEventHandler _CheckKey = null;
      public event CheckKeyEventHandler CheckKey { add { _CheckKey += value; } remove { _CheckKey -= value; } }

      #endregion

      #region Utilities

      /// <summary>Recalculate combo box height corresponding to the number
      /// of items which should be shown.</summary>
      public int DropDownItems
      {
        set
        {
          int iDropDownHeight = 0;
          for (int i = 0; i < value; i++)
          {
            MeasureItemEventArgs e = new MeasureItemEventArgs(Graphics.FromHwnd(this.Handle), i);
            this.OnMeasureItem(e);
            iDropDownHeight += e.ItemHeight;

            if (Items[i] is Divider)
            {
              // Each divider adds one pixel beyond its measured height, so it takes 4 pixels in
              // total.
              iDropDownHeight++; // one more
            }
          }

          this.DropDownHeight = iDropDownHeight;
        }
      }

      /// <summary>Gets the maximum item width for all items.</summary>
      public int MaxItemWidth
      {
        get
        {
          int MaxItemWidth = 0;
          for (int i = 0; i < this.Items.Count; i++)
          {
            MeasureItemEventArgs e = new MeasureItemEventArgs(Graphics.FromHwnd(this.Handle), i);
            this.OnMeasureItem(e);
            MaxItemWidth = System.Math.Max(MaxItemWidth, e.ItemWidth);
          }

          return MaxItemWidth;
        }
      }

      #endregion

      #region Utility classes

      /// <summary>Delegate declaration.</summary>
      public delegate void CheckKeyEventHandler(object Sender, CheckKeyEventArgs e);

      /// <summary>Argument class.</summary>
      public class CheckKeyEventArgs
      {
        private Keys _KeyToCheck = Keys.None;
        private bool _Handled = false;
        /// <summary>
        /// The key is accepted by default. AcceptKey is read only when Handled is set.
        /// </summary>
        private bool _AcceptKey = true;

        public CheckKeyEventArgs(Keys KeyToCheck)
        {
          _KeyToCheck = KeyToCheck;
        }

        public Keys KeyToCheck
        {
          get { return _KeyToCheck; }
        }

        public bool AcceptKey
        {
          get { return _AcceptKey; }
          set { _AcceptKey = value; }
        }

        public bool Handled
        {
          get { return _Handled; }
          set { _Handled = value; }
        }
      }

      #endregion
    }

    #endregion
  }
}
