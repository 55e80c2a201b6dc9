/*
 * Gives a standard combo box a flat look: a coloured border around the whole window and a flat
 * drop-down button at the right edge. WndProc takes a device context for the full window and draws
 * over the native painting. On non-client paint it skips the native frame and paints the
 * background, the client area and the border itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Classes.Windows;

// ========================================================================
namespace bradeto.Lib.Controls
{
  // --------------------------------------------------------------------
  public class FlatComboBox : ComboBox
  {
    /// <summary>
    /// Win32 message identifiers that WndProc handles or sends.
    /// </summary>
    private const int WM_PAINT        = 0x000F;
    private const int WM_ERASEBKGND   = 0x0014;
    private const int WM_NCPAINT      = 0x0085;
    private const int WM_PRINTCLIENT  = 0x0318;

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Two-pixel pen for the outer border; the BorderColor setter replaces it with a new pen of the
    /// chosen colour.
    /// </summary>
    private Pen      FBorderPen  = new Pen( Color.Black, 2 );      
    private Color    FBorderColor = Color.Black;
    /// <summary>
    /// Width in pixels of the flat drop-down button drawn at the right edge.
    /// </summary>
    private int      FDropDownButtonWidth = 17;

    // ------------------------------------------------------------------
    public FlatComboBox()
    {
      this.FlatStyle = FlatStyle.Flat;
    }

    // ------------------------------------------------------------------
    private void SendPrintClientMsg()
    {
      // Makes the control paint its client area into a DC taken from CreateGraphics. The HDC is
      // released before the Graphics is disposed, because the Graphics cannot be used while its
      // HDC is out.
      Graphics  gdc    = this.CreateGraphics();
      IntPtr    pHdc   = gdc.GetHdc();

      WinAPI.SendMessage( this.Handle, WM_PRINTCLIENT, pHdc, IntPtr.Zero );

      gdc.ReleaseHdc( pHdc );
      gdc.Dispose();
    }

    // ------------------------------------------------------------------
    private void PaintFlatDropDown( FlatComboBox flatComboBox, Graphics gdc )
    {
      // Covers the rightmost 17 pixels at full height; for example, a 120-pixel-wide box gets a
      // button rectangle starting at x = 103.
      Rectangle rect = new Rectangle( this.Width - FDropDownButtonWidth, 0, 
                                      FDropDownButtonWidth, this.Height );
   
      ControlPaint.DrawComboButton( gdc, rect, ButtonState.Flat );
    }

    // ------------------------------------------------------------------
    private void PaintFlatControlBorder( FlatComboBox flatComboBox, Graphics gdc )
    {
      // Drawn on the window DC in window coordinates, so it frames the outer edge, non-client area
      // included.
      Rectangle rect = new Rectangle( 0, 0, this.Width, this.Height );

      gdc.DrawRectangle( FBorderPen, rect );
    }

    // ------------------------------------------------------------------
    protected override void WndProc( ref Message m )
    {
      if( Environment.OSVersion.Platform != PlatformID.Win32NT ) // user32's window DC: Windows only, the managed box paints itself
      {
        base.WndProc( ref m );
        return;
      }

      // GetWindowDC covers the whole window, non-client area included, so drawing at (0, 0)
      // reaches the outer edge. The DC is released at the end for each message.
      IntPtr    pWinDC = WinAPI.GetWindowDC( this.Handle );
      Graphics  gdc    = Graphics.FromHdc( pWinDC );
      
      switch( m.Msg ) 
      {
        // Non-client paint is not passed to the base, so the native frame is never drawn. The
        // background and client area are painted through messages, the flat border is drawn over
        // them, and Result 1 marks the message as handled.
        case WM_NCPAINT:  

          WinAPI.SendMessage( this.Handle, WM_ERASEBKGND, pWinDC, IntPtr.Zero );      
          SendPrintClientMsg();    
          PaintFlatControlBorder( this, gdc );
        
          m.Result = new IntPtr(1);

          break;

        // Native painting runs first, and the flat parts are drawn on top of it.
        case WM_PAINT:
        
          base.WndProc( ref m );

          // A two-pixel ring just inside the border covers the native edge, in the back colour, or
          // in the control colour when disabled.
          using( Pen innerBorderPen = new Pen( this.Enabled ? this.BackColor : SystemColors.Control, 2 ) )

            gdc.DrawRectangle( innerBorderPen, new Rectangle( 2, 2, this.Width - 3, this.Height - 3 ) );

          // The button is drawn before the border so the border stays on top where they overlap.
          PaintFlatDropDown( this, gdc );
          PaintFlatControlBorder( this, gdc );

          break;

        default:    
        
          base.WndProc( ref m );
        
          break;
      }

      WinAPI.ReleaseDC( m.HWnd, pWinDC );
      gdc.Dispose();
    }

    // ------------------------------------------------------------------
    [
      Category("Appearance"),
      Description("Border color of the control"),
      Browsable(true),
      EditorBrowsable( EditorBrowsableState.Always )
    ]
    public Color  BorderColor
    {
      get
      {
        return FBorderColor;
      }
      set
      {            
        FBorderColor = value;
        FBorderPen  = new Pen( FBorderColor, 2 );
        Invalidate();
        Update();
      }
    }

    // ------------------------------------------------------------------
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    // ------------------------------------------------------------------
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion
  }  // end class FlatComboBox
  // --------------------------------------------------------------------
}
// ========================================================================
