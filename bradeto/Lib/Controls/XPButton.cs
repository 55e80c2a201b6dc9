/*
 * A button with the popup flat style that changes its background on hover and press and draws its
 * own one- or two-pixel border. The mouse handlers switch base.BackColor between the resting
 * colour in FBackColor, HighlightColor and DownColor, and track hover in FMouseOnMe. OnPaint reads
 * FMouseOnMe together with ShowBorder and focus to pick the border colours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bradeto.Lib.Controls
{
  [      
    ToolboxBitmap( typeof( XPButton ), "XPButtonToolboxIcon.bmp" )
  ]
  public class XPButton : System.Windows.Forms.Button  
  {
    #region local fields and components

    #region fields

    private ShowBorder            FShowBorder;
    /// <summary>
    /// The resting background. The mouse handlers change only base.BackColor and put this value
    /// back on leave.
    /// </summary>
    private Color                 FBackColor   = SystemColors.Control;
    private bool                  FShowFocusRect;
    private Color                 FBorderColor  = Color.FromArgb( 8,36,107 );
    private Color                 FHighlightColor = Color.FromArgb( 179, 179, 217 );
    private Color                 FDownColor    = Color.FromArgb( 128, 128, 192 );
    /// <summary>
    /// True between mouse enter and leave; OnPaint reads it to choose the border colour.
    /// </summary>
    private bool                  FMouseOnMe;

    #endregion

    // --------------------------------------------------------------------
    private System.ComponentModel.Container components;

    #endregion

    #region constructor and destructor

    // --------------------------------------------------------------------
    public XPButton()
    {
      InitializeComponent();

      // The hidden FlatStyle property forces Popup whatever value is given.
      FlatStyle   = FlatStyle.Popup;
      // Goes through the BackColor property so the resting colour is also passed to the base
      // control.
      BackColor   = FBackColor;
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
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    // --------------------------------------------------------------------
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion

    #endregion

    #region event handlers

    // --------------------------------------------------------------------
    protected override void OnMouseEnter( EventArgs e )
    {
      FMouseOnMe = true;

      // With ShowBorder set to Never, the button gets no hover colour.
      if( FShowBorder != ShowBorder.Never )
        base.BackColor = FHighlightColor;
      base.OnMouseEnter( e );
    }

    // --------------------------------------------------------------------
    protected override void OnMouseLeave( EventArgs e )
    {
      FMouseOnMe = false;
      base.BackColor = FBackColor;
      base.OnMouseLeave( e );
    }

    // --------------------------------------------------------------------
    protected override void OnMouseDown( MouseEventArgs e )
    {
      base.BackColor = FDownColor;
      ForeColor = SystemColors.Window;
      base.OnMouseDown( e );
      // Capturing the mouse after the base handler keeps the following mouse-up coming to this
      // button even if the pointer is released outside it.
      Capture = true;
    }

    // --------------------------------------------------------------------
    protected override void OnMouseUp( MouseEventArgs e )
    {
      Capture   = false;
      // Returns to the hover colour and the normal text colour; a later mouse leave restores the
      // resting colour.
      base.BackColor = FHighlightColor;
      ForeColor = SystemColors.WindowText;
      base.OnMouseUp( e );
    }

    #endregion

    #region properties

    // --------------------------------------------------------------------
    public new virtual Color BackColor
    {
      get
      {
        return FBackColor;
      }
      set
      {
        FBackColor = value;
        // Stored separately because the mouse handlers overwrite base.BackColor for a while.
        base.BackColor = FBackColor;
      }
    }

    // --------------------------------------------------------------------
    [
      Browsable( false ),
      EditorBrowsable( EditorBrowsableState.Never )
    ]
    public new FlatStyle FlatStyle
    {
      get
      {
        // Reports Popup regardless of the base state; the setter ignores the value passed.
        return FlatStyle.Popup;
      }
      set
      {
        base.FlatStyle = FlatStyle.Popup;
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),
      EditorBrowsable( EditorBrowsableState.Always ),            
      Description( "Color used to paint the border of the button." +
                   "\r\nIt will be ignored when ShowBorder is set  to Never." ),
    ]
    public Color BorderColor
    {
      get
      {
        return FBorderColor;
      }
      set
      {
        FBorderColor = value;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [      
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),
      Description( "If true, the border rectangle will be painted with a width of two pixels " +
                   "if the button has the input focus.\r\nIt will be ignored when ShowBorder " +
                   "is set  to Never.")
    ]
    public bool ShowFocusRect
    {
      get
      {
        return FShowFocusRect;
      }
      set
      {
        FShowFocusRect = value;
        // Through the Selectable style, the button can take keyboard focus only while the focus
        // rectangle is enabled.
        this.SetStyle( System.Windows.Forms.ControlStyles.Selectable, FShowFocusRect );
        this.Invalidate();
        this.Update();
      }
    }    

    // --------------------------------------------------------------------
    [      
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),
      Description( "The property defines when the border of the button will be painted." +
                   "\r\nIf it is set to Never, the properties BorderColor and ShowFocusRect will be ignored." )
    ]
    public ShowBorder ShowBorder
    {
      get
      {
        return FShowBorder;
      }
      set
      {
        FShowBorder = value;

        // For MouseOver and Never, the resting background becomes Color.Empty through the
        // BackColor property, so FBackColor changes too.
        if( FShowBorder == ShowBorder.MouseOver || FShowBorder == ShowBorder.Never )
          BackColor = Color.Empty;

        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [      
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),
      Description( "The property defines the color that is used to highlight the button " +
                   "when the mouse is over.")
    ]
    public Color HighlightColor
    {
      get
      {
        return FHighlightColor;  
      }
      set
      {
        FHighlightColor = value;
        this.Invalidate();
        this.Update();
      }
    }

    // --------------------------------------------------------------------
    [
      Category( "Appearance" ),
      Browsable( true ),      
      EditorBrowsable( EditorBrowsableState.Always ),
      Description( "The property defines the color that is used to highlight the button " +
                   "when it is clicked." )      
    ]    
    public Color DownColor
    {
      get
      {
        return FDownColor;
      }
      set
      {
        FDownColor = value;
        this.Invalidate();
        this.Update();
      }
    }

    #endregion

    #region methodes

    // --------------------------------------------------------------------
    protected override void OnPaint( PaintEventArgs pevent )
    {
      // A border is drawn when ShowBorder is Always, or when it is MouseOver and the pointer is
      // over the button.
      bool paintBorder = false;

      if( FShowBorder == ShowBorder.Always )
        paintBorder = true;
      else if( FShowBorder == ShowBorder.MouseOver )
        paintBorder = FMouseOnMe;


      base.OnPaint( pevent );
      
      Pen borderPen;
      Pen focusRectPen;

      // Without a border, the frame is drawn in the parent's back colour, which blends it into the
      // parent.
      if( paintBorder )
        borderPen = new Pen( FBorderColor, 1 );
      else if( FMouseOnMe && FShowBorder != ShowBorder.Never )
        borderPen = new Pen( FHighlightColor, 1 );
      else
        borderPen = new Pen( this.Parent.BackColor, 1 );

      // When a border is drawn, the inner ring normally takes the button face colour, so only the
      // outer one-pixel frame shows.
      if( paintBorder )
        focusRectPen = new Pen( base.BackColor, 1 );
      else
        focusRectPen = new Pen( this.Parent.BackColor, 1 );
      
      Rectangle myRect  = this.ClientRectangle;      
      // DrawRectangle covers width + 1 pixels, so the size is reduced by one to stay inside. An 18
      // by 18 client gives a frame over pixels 0 to 17, and Inflate(-1, -1) puts the inner ring at
      // 1 to 16.
      myRect  = new Rectangle( myRect.Left, myRect.Top, myRect.Width - 1, myRect.Height - 1 );
      pevent.Graphics.DrawRectangle( borderPen, myRect );
      myRect.Inflate( -1, -1 );

      // When the button is focused and ShowFocusRect is on, the inner ring also uses the border
      // pen, giving the two-pixel focus border.
      if( FShowFocusRect && this.Focused )
        pevent.Graphics.DrawRectangle( borderPen, myRect );
      else
        pevent.Graphics.DrawRectangle( focusRectPen, myRect );

      borderPen.Dispose();
      focusRectPen.Dispose();
    }

    #endregion
  }  
}
