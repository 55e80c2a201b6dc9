/*
 * Shows a title, an optional info text and an optional image as a panel docked to the top of a
 * form, which a toggle button can collapse to its title line. OnPaint drives the layout. It calls
 * PaintCollapsed or PaintExpanded, adds the bottom line through PaintLine, and writes the measured
 * height back into Height, repainting until the two agree. The Expanded property switches the
 * toggle button image, the hint picture visibility and the tooltips, and remembers the expanded
 * height so it can be restored. Each appearance property stores its field and then forces an
 * immediate repaint with Invalidate and Update.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Drawing;

/// --------------------------------------------------------------------
namespace bradeto.Lib.Controls
{
  /// --------------------------------------------------------------------
  [      
    ToolboxBitmap( typeof( DialogInfo ), "DialogInfoToolboxIcon.bmp" )
  ]
  public class DialogInfo : Panel
  {
    #region definitions

    // --------------------------------------------------------------------
    private const int GAP = 6;

    #endregion

    #region private fields

    // --------------------------------------------------------------------
    private Bitmap              FImage;
    /// <summary>
    /// These are the fonts used for drawing. They start as the control's own fonts, but TitleFont
    /// and InfoFont can replace them.
    /// </summary>
    private Font                FTitleFont;
    private Font                FInfoFont;
    /// <summary>
    /// The fonts the constructor created, kept apart from FTitleFont and FInfoFont so Dispose
    /// releases these and not a font a caller assigned.
    /// </summary>
    private Font                FOwnTitleFont;
    private Font                FOwnInfoFont;
    /// <summary>
    /// Null and empty both mean no title or info: painting tests for both, and the Title and Info
    /// getters return an empty string for null.
    /// </summary>
    private string              FTitle;
    private string              FInfo;
    /// <summary>
    /// Toggle button anchored at the top right; clicking it flips Expanded.
    /// </summary>
    private XPButton            FBtnToggle;
    /// <summary>
    /// Picture at the top left, shown only while collapsed; its tooltip carries the info text.
    /// </summary>
    private PictureBox          FHintBox;
    private ToolTip             FToolTip;
    private int                 FLineHeight;
    private Color               FLineColor;
    /// <summary>
    /// Decides when the bottom line is drawn: while collapsed only with Always, while expanded with
    /// any value other than Never.
    /// </summary>
    private DialogInfoShowLine  FShowLine;
    /// <summary>
    /// When true, OnPaint sizes the expanded panel to its content; when false it uses FExpandedSize
    /// or the current client height.
    /// </summary>
    private bool                FAutoSize;
    private bool                FCanExpand;
    private bool                FCanShowHint;
    private bool                FExpanded;
    private string              FHintExpand;
    private string              FHintCollapse;
    /// <summary>
    /// Height saved when the panel collapses and restored on expand; zero means no height has been
    /// saved.
    /// </summary>
    private int                 FExpandedSize;
    /// <summary>
    /// Images loaded from resources: index 0 is the toggle image while expanded, 1 while collapsed,
    /// and 2 is the hint picture.
    /// </summary>
    private System.Windows.Forms.ImageList imageList;
    private System.ComponentModel.IContainer components;

    #endregion

    #region constructors and destructors

    // --------------------------------------------------------------------
    public DialogInfo()
    {
      //
      // Required for Windows.Forms Class Composition Designer support
      //
      InitializeComponent();

      FImage        = null;
      FTitle        = null;
      FInfo         = null;

      FLineHeight   = 3;
      FLineColor    = Color.RoyalBlue;
      FShowLine     = DialogInfoShowLine.Always;
      FAutoSize     = true;
      FCanExpand    = true;
      FCanShowHint  = true;      
      FExpanded     = true;
      FHintExpand   = null;
      FHintCollapse = null;
      // FExpandedSize starts at 0, so the expand done at the end of the constructor does not
      // resize the panel.
      FExpandedSize = 0;
      
      // The current font and the owned font reference the same new instance, so replacing
      // TitleFont later still leaves the owned one for Dispose.
      FTitleFont    = FOwnTitleFont = new Font( "Verdana", 12, FontStyle.Regular );      
      FInfoFont     = FOwnInfoFont  = new Font( "Verdana", 8, FontStyle.Regular );
      
      this.Height   = 100;
      this.Dock     = DockStyle.Top;
      this.BackColor = SystemColors.Window;
      this.BorderStyle = BorderStyle.None;

      FBtnToggle  = new XPButton();      
      FBtnToggle.Width  = 18;
      FBtnToggle.Height = 18;
      // The button is placed from the right edge of the 248-pixel designer width set in
      // InitializeComponent: 248 - 18 - 6 = 224. The Right|Top anchor then keeps it at that edge
      // as the panel resizes.
      FBtnToggle.Left   = this.ClientSize.Width - FBtnToggle.Width - GAP;
      FBtnToggle.Top    = GAP;            
      FBtnToggle.Anchor = System.Windows.Forms.AnchorStyles.Right 
                          | System.Windows.Forms.AnchorStyles.Top;
      // Depends on imageList, which InitializeComponent creates at the start of the constructor.
      FBtnToggle.ImageList = imageList;
      FBtnToggle.ImageIndex = 0;
      FBtnToggle.ShowFocusRect = false;
      FBtnToggle.ShowBorder = ShowBorder.Always;
      FBtnToggle.BackColor = System.Drawing.Color.Transparent;
      FBtnToggle.Click += new System.EventHandler( this.OnBtnToggleExpandClick );
      this.Controls.Add( FBtnToggle );

      FHintBox    = new PictureBox();
      FHintBox.Left     = GAP;
      FHintBox.Top      = GAP;            
      FHintBox.Width    = 18;
      FHintBox.Height   = 18;
      FHintBox.Image    = imageList.Images[2];
      FHintBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      FHintBox.BackColor = Color.Empty;
      FToolTip          = new ToolTip();

      this.Controls.Add( FHintBox );
      // Goes through the Expanded setter so the button image, the hint box visibility and the
      // tooltips get their first consistent state. FExpandedSize is still 0, so the height stays
      // 100.
      this.Expanded = true;
      
      this.ResumeLayout( false );
    }

    // --------------------------------------------------------------------
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null ) 
        {
          components.Dispose();
        }

        // Disposes only the fonts the constructor created; fonts assigned through TitleFont or
        // InfoFont stay with whoever supplied them.
        FOwnTitleFont.Dispose();
        FOwnInfoFont.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DialogInfo));
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      // 
      // imageList
      // 
      this.imageList.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // DialogInfo
      // 
      this.Size = new System.Drawing.Size(248, 208);

    }
    #endregion

    #region private methods

    // --------------------------------------------------------------------
    private void SetupHints()
    {
      // The toggle button's tooltip describes what a click will do: HintCollapse while expanded,
      // HintExpand while collapsed.
      if( FExpanded )
        FToolTip.SetToolTip( FBtnToggle, FHintCollapse );
      else
        FToolTip.SetToolTip( FBtnToggle, FHintExpand );        
    }

    // --------------------------------------------------------------------
    private void OnBtnToggleExpandClick ( object sender, System.EventArgs e )
    {
      // Goes through the property setter so the saved height, button image, hint box and tooltips
      // all follow.
      Expanded = !FExpanded;      
    }

    // --------------------------------------------------------------------
    private int PaintLine( PaintEventArgs e, int Y, bool DoPaint )
    {      
      // Returns the line height whether or not it paints, so callers can use the same call to
      // measure. A zero or negative height paints nothing but is still returned and added.
      if( FLineHeight > 0 )
      {              
        if( DoPaint )
        {                            
          Rectangle r = this.ClientRectangle;

          // The line spans the full client width, starting at Y directly below the content
          // measured so far.
          r.Y         = Y;
          r.Height    = FLineHeight;

          using( SolidBrush brush = new SolidBrush( FLineColor ) )
            e.Graphics.FillRectangle( brush, r );             
        }
      }
      return FLineHeight;
    }

    // --------------------------------------------------------------------
    private int PaintCollapsed( PaintEventArgs e, Brush Brush, bool DoPaint )
    {
      int buttonHeight = 0;
      int titleHeight  = 0;

      // The text area starts GAP in from the left; a visible hint box or toggle button narrows it
      // further.
      Rectangle r   = this.ClientRectangle;
      r.X           += GAP;
      r.Width       -= GAP;

      if( FBtnToggle.Visible || FHintBox.Visible )
      {                             
        buttonHeight = Math.Max( FBtnToggle.Height, FHintBox.Height );

        // For example, with a 248-pixel client: the hint box at 6 with width 18 gives r.X = 30,
        // and the button at 224 gives r.Width = 224 - 30 - 6 = 188.
        if( FHintBox.Visible )
          r.X = FHintBox.Left + FHintBox.Width + GAP;

        if( FBtnToggle.Visible )
          r.Width = FBtnToggle.Left - r.Left - GAP;

      }   

      // An empty title is measured as "X", so the collapsed panel still reserves the height of one
      // title line.
      string titleString;

      if( FTitle != null && FTitle.Length > 0 )
        titleString = FTitle;
      else
        titleString = "X";
      
      // Title height is measured with StringPainter.GetHeight against the width of the text area.
      titleHeight = StringPainter.GetHeight( e.Graphics, FTitleFont, r.Width, titleString );

      // A measuring call (DoPaint false) stops after computing heights; an empty title is measured
      // but not drawn.
      if( DoPaint && FTitle != null && FTitle.Length > 0  )
      {                                                
        r.Y       = GAP;
        r.Height  = titleHeight;

        e.Graphics.DrawString( FTitle, FTitleFont, Brush, r );
      }
      
      // The result is the taller of the buttons and the title, plus a GAP above and below. For
      // example, an 18-pixel button and a 19-pixel title give 19 + 12 = 31.
      return Math.Max( buttonHeight, titleHeight ) + ( GAP * 2 );
    }

    // --------------------------------------------------------------------
    private int PaintExpanded( PaintEventArgs e, Brush Brush, bool DoPaint )
    {
      int buttonHeight  = 0;
      int imageHeight   = 0;
      int allHeight     = 0;      

      Rectangle imageRect  = new Rectangle( 0, 0, 0, 0 );
      // The hint box is not considered here because the Expanded setter hides it while expanded;
      // only the toggle button narrows the text column.
      Rectangle r          = this.ClientRectangle;

      r.X += GAP;
      r.Y += GAP;
      r.Width -= GAP;

      if( FBtnToggle.Visible )
      {
        buttonHeight  = FBtnToggle.Height;
        r.Width       = FBtnToggle.Left - r.Left - GAP;
      }
      
      // With an image, the text column moves to the right of it and loses that width.
      if( FImage != null )
      {                
        imageRect = new Rectangle( r.Left, r.Top, FImage.Width, FImage.Height );
        imageRect.Width = imageRect.Left + FImage.Width + GAP;
        r.X             = imageRect.Left + imageRect.Width;
        r.Width        -= imageRect.Width;
        imageHeight     = FImage.Height;
      }

      // titleRect starts as the text column and is moved below the title to hold the info text.
      Rectangle titleRect  = new Rectangle( r.Location, r.Size );

      if( FTitle != null && FTitle.Length > 0 )
      {               
        int titleHeight = StringPainter.GetHeight( e.Graphics, FTitleFont, r.Width, FTitle );

        r.Height = titleHeight;        

        if( DoPaint )
          e.Graphics.DrawString( FTitle, FTitleFont, Brush, r );

        // The GAP after the title separates it from the info text and is counted in allHeight.
        titleHeight += GAP;
        titleRect.Y += titleHeight;
        allHeight   += titleHeight;
      }

      if( FInfo != null && FInfo.Length > 0  )
      {        
        // The info text is measured against the same column width and placed below the title,
        // using the info font in the window text colour.
        int infoHeight = StringPainter.GetHeight( e.Graphics, FInfoFont, titleRect.Width, FInfo );
                
        titleRect.Height = infoHeight;

        using( SolidBrush brush = new SolidBrush( SystemColors.WindowText ) )
          e.Graphics.DrawString( FInfo, FInfoFont, brush, titleRect );

        allHeight += infoHeight;
      }

      if( FImage != null )
      {        
        if( DoPaint )
        {
          // Centres the image vertically against the text block. For example, 40 pixels of text
          // and a 32-pixel image give offset 4, while a taller image gets offset 0 and stays at
          // the top.
          int offset = ( allHeight - FImage.Height ) / 2;

          if( offset < 0 )
            offset = 0;

          e.Graphics.DrawImageUnscaled( FImage, imageRect.Left, imageRect.Top + offset );
        }
      }
      
      // The height is the largest of the text block, the button and the image, plus a GAP at top
      // and bottom.
      return Math.Max( Math.Max( allHeight, buttonHeight), imageHeight ) + ( GAP * 2 );
    }    

    #endregion

    #region public methods

    // --------------------------------------------------------------------
    [
      Browsable( false ),
      EditorBrowsable( EditorBrowsableState.Never )
    ]
    public new Font Font
    {
      // Hidden from the designer and editor; it reads and writes the base panel's font, which the
      // drawing here does not use because it draws with TitleFont and InfoFont.
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
      }      
    }

    // --------------------------------------------------------------------
    [
      Browsable( false ),
      EditorBrowsable( EditorBrowsableState.Never )
    ]
    public new DockStyle Dock
    {
      // The getter reports Top regardless of the base value, and the setter ignores the value
      // passed and docks to the top.
      get
      {
        return System.Windows.Forms.DockStyle.Top;
      }
      set
      {
        base.Dock = System.Windows.Forms.DockStyle.Top;
      }
    }

    #endregion

    #region public properties

    // --------------------------------------------------------------------
    protected override void OnResize( EventArgs e )
    {
      base.OnResize( e );

      // Resizing in the designer turns AutoSize off, so OnPaint keeps the height set there instead
      // of recomputing it from the content.
      if( this.DesignMode )
        FAutoSize = false;

      // Repaints at once; OnPaint then recomputes the height and may reset it.
      this.Invalidate();
      this.Update();
    }

    // --------------------------------------------------------------------
    protected override void OnPaint( PaintEventArgs e )
    {
      base.OnPaint( e );
      int height = 0;

      using( SolidBrush brush = new SolidBrush( SystemColors.WindowText ) )
      {
        // Collapsed: the height is the title line, and the bottom line is added only when ShowLine
        // is Always.
        if( !FExpanded )
        {
          height = PaintCollapsed( e, brush, true );
          if( FShowLine == DialogInfoShowLine.Always )
            height += PaintLine( e, height, true );
        }
        else
        {
          height = PaintExpanded( e, brush, true );
          // Without AutoSize, the measured content height is replaced. It becomes the height saved
          // at the last collapse, or else the current client height less the line, so adding the
          // line back leaves the height unchanged (100 - 3 + 3 = 100).
          if( !FAutoSize )
          {              
            if( FExpandedSize > 0 )
              height = FExpandedSize;
            else
              height = this.ClientSize.Height - ( FShowLine != DialogInfoShowLine.Never ? FLineHeight : 0 );
          }            

          if( FShowLine != DialogInfoShowLine.Never )
          {                      
            height += PaintLine( e, height, true );
          }
        }
      }

      // Writing Height back makes the panel fit what was just painted. The extra Invalidate
      // repaints at the new size, and the cycle ends once the computed height equals Height.
      if( this.Height != height )
      {
        this.Height = height;
        Invalidate();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "DialogInformation" ),
      Browsable( true ),      
      Description( "Title to be displayed at the top of the DialogInfo." ),
      EditorBrowsable( EditorBrowsableState.Always),      
      Localizable( true )      
    ]
    public string Title
    {
      get
      {
        if( FTitle == null )
          return "";
        else
          return FTitle;
      }
      set
      {
        FTitle = value;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "DialogInformation" ),
      Browsable( true ),      
      Description( "Information text for display below the title." ),
      EditorBrowsable( EditorBrowsableState.Always),      
      Localizable( true )
    ]
    public string Info
    {
      get
      {
        if( FInfo == null )
          return "";
        else
          return FInfo;
      }
      set
      {
        FInfo = value;
        // The info text is copied into the hint picture's tooltip so it can still be read while
        // the panel is collapsed; null clears the tooltip.
        if( FInfo != null )
          FToolTip.SetToolTip( FHintBox, FInfo );
        else
          FToolTip.SetToolTip( FHintBox, "" );

        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "DialogInformation" ),
      Browsable( true ),      
      Description( "Set an image for display at the left side."),
      EditorBrowsable( EditorBrowsableState.Always ),            
    ]
    public Bitmap Image
    {
      get
      {
        return FImage;  
      }
      set
      {
        FImage = value;
        // MakeTransparent acts on the bitmap that was passed in, so the caller's Bitmap object is
        // changed as well.
        if( FImage != null )
          FImage.MakeTransparent();
        
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "DialogInformation" ),
      Browsable( true ),      
      Description( "Font for the title string."),
      EditorBrowsable( EditorBrowsableState.Always )
    ]
    public Font TitleFont
    {
      get
      {
        return FTitleFont;
      }
      set
      {
        // The control does not own the assigned font and Dispose does not release it; the original
        // font stays in FOwnTitleFont.
        FTitleFont = value;        
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "DialogInformation" ),
      Browsable( true ),            
      Description( "Font to use for the information text."),
      EditorBrowsable( EditorBrowsableState.Always )
    ]
    public Font InfoFont
    {
      get
      {
        return FInfoFont;
      }
      set
      {
        // Same ownership rule as TitleFont: the caller keeps ownership of this font.
        FInfoFont = value;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Hints" ),
      Browsable( true ),            
      Description( "Hint for the toggle button if the control is collapsed"),
      EditorBrowsable( EditorBrowsableState.Always )
    ]
    public string HintExpand
    {
      get
      {
        return FHintExpand;
      }
      set
      {
        FHintExpand = value;
        // Refreshes the toggle button tooltip so the change takes effect in the current state.
        SetupHints();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Hints" ),
      Browsable( true ),            
      Description( "Hint for the toggle button if the control is expanded"),
      EditorBrowsable( EditorBrowsableState.Always )
    ]
    public string HintCollapse
    {
      get
      {
        return FHintCollapse;
      }
      set
      {
        FHintCollapse = value;
        SetupHints();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Define the height of the line at the bottom of the control." +
                   "\r\nIt will be ignored if ShowLine is set to false." )
    ]
    public int LineHeight
    {
      get
      {
        return FLineHeight;
      }
      set
      {
        // Used both as the painted line thickness and in the height OnPaint computes, so a change
        // resizes the panel on the next paint.
        FLineHeight = value;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Define the color of the line at the bottom of the control." +
                   "\r\nIt will be ignored if ShowLine is false or LineHeight is 0" )
    ]
    public Color LineColor
    {
      get
      {
        return FLineColor;
      }
      set
      {
        FLineColor = value;
        this.Invalidate();
        this.Update();
      }
    }
    
    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Show or hide a line at bottom of the control." )      
    ]
    public DialogInfoShowLine ShowLine
    {
      get
      {
        return FShowLine;
      }
      set
      {
        FShowLine = value;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Define if the control can be collapsed and expanded." )
    ]
    public bool CanExpand
    {
      get
      {
        return FCanExpand;
      }
      set
      {
        FCanExpand = value;
        // Hiding the button lets the paint methods widen the text area to the right; Expanded can
        // still be set from code.
        FBtnToggle.Visible = FCanExpand;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Define if a hint picture should be displayed." +
                   "\r\nThe picture provides the information text as a tooltip when the " +
                   "control is collapsed.\r\nThe picture will not be shown if the control is expanded." )
    ]
    public bool CanShowHint
    {
      get
      {
        return FCanShowHint;
      }
      set
      {
        FCanShowHint = value;
        // Same rule as in the Expanded setter: the hint picture shows only while collapsed and
        // while CanShowHint is true.
        FHintBox.Visible = !FExpanded && FCanShowHint;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Defines if the control will be displayed expanded or collapsed" )
    ]
    public bool Expanded
    {
      get
      {
        return FExpanded;
      }
      set
      {
        // The height is saved before FExpanded changes, while it is still the expanded height. For
        // example, collapsing at 150 stores 150, and a later expand sets Height back to 150.
        if( !value )
          FExpandedSize = this.Height;

        if( value && this.Height != FExpandedSize && FExpandedSize > 0 )                                    
          this.Height = FExpandedSize;


        FExpanded = value;

        if( FExpanded )
          FBtnToggle.ImageIndex = 0;
        else
          FBtnToggle.ImageIndex = 1;
        
        FHintBox.Visible = !FExpanded && FCanShowHint;
        
        // Tooltips and the repaint come last, after FExpanded already holds the new state they
        // read.
        SetupHints();
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),
      Description( "If true, the control automtically adjusts its size to show the " +
                   "complete information.\r\nIf the control is collapsed, the size will " +
                   "be the height of the title line, independend of AutoSize.")
    ]
    public bool AutoSize
    {
      get
      {
        return FAutoSize;
      }
      set
      {
        FAutoSize = value;
        // Only switching AutoSize on repaints at once; switching it off takes effect at the next
        // paint.
        if( FAutoSize )
        {
          this.Invalidate();
          this.Update();
        }
      }
    }       

    #endregion
  } // end class DialogInfo
}
