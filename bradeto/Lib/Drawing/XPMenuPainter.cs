/*
 * Makes Windows Forms menu items owner-drawn in an XP-like style. Add registers an item with an
 * image index, hooks its MeasureItem and DrawItem events and stores a MenuInfo record in FItems.
 * On MeasureItem the item's size is computed once and cached in that record. On DrawItem the
 * record is looked up and the item is painted in order: background (the menu bar style or the
 * dropdown style with a gradient glyph column), then glyph or check mark, then either a separator
 * line or the text with its shortcut. Shortcut labels come from a ResourceManager under the chosen
 * culture and fall back to the Shortcut enum name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;
using StringPainter = bradeto.Lib.Drawing.StringPainter;
namespace bradeto.Lib.Drawing
{
	/// <summary>
	/// A class for drawing Windows XP alike menus.
	/// </summary>
	public class XPMenuPainter
	{
		#region Private Member Variables
		/// <summary>
		/// FImageBackLeft and FImageBackRight are the two ends of the horizontal gradient that
		/// DrawNormal paints behind the glyph column, and FTextBackground fills the rest of a
		/// dropdown item.
		/// </summary>
		private Color FImageBackLeft			= Color.FromArgb(255, 251, 247);
		private Color FImageBackRight			= Color.FromArgb(214, 211, 206);
		private Color FTextBackground			= Color.FromArgb(255, 251, 247);
		private Color FTextEnabled			= Color.Black;
		private Color FTextDisabled			= Color.Gray;
		/// <summary>
		/// FSelected fills hot or selected items, and FSelectedFrame outlines them; DrawChecked
		/// also uses FSelectedFrame to frame the check box.
		/// </summary>
		private Color FSelected				= Color.FromArgb(180, 190, 214);
		private Color FSelectedFrame			= Color.FromArgb(8, 36, 107);
		private Color FCheckedItem			= Color.FromArgb(214, 215, 222);
		private Color FCheckedSelected		= Color.FromArgb(132, 146, 181);
		private Color FSeparator				= Color.FromArgb(165, 166, 165);
		/// <summary>
		/// FLineIndent is read only by DrawSeparator, while FTextIndent spaces the text from the
		/// glyph column and pads the shortcut column.
		/// </summary>
		private int FLineIndent					= 5;
		private int FTextIndent					= 5;
		private int FGlyphAreaWidth				= 25;
		private int FMenuItemHeight				= 22;		// the height of a menu item
		private Form FParent;
		private ImageList FImages;
		/// <summary>
		/// Holds one MenuInfo per Add call, searched linearly by GetInfo; if the same item is added
		/// twice, GetInfo finds the earlier entry and the handlers are attached twice.
		/// </summary>
		private ArrayList FItems;
		private ResourceManager FResourceManager;
		private CultureInfo FCultureInfo;
		#endregion
		#region Constructor
		/// <summary>
		/// Standard constructor is not valid.
		/// </summary>
		private XPMenuPainter()
		{
		}
		/// <summary>
		/// Sets parameters and initializes eventhandlers.
		/// </summary>
		/// <param name="Parent">The parent form</param>
		/// <param name="Images">A list of images</param>
		public XPMenuPainter(Form Parent, ImageList Images) : this(Parent, Images, null)
		{
		}
		/// <summary>
		/// Sets parameters and initializes eventhandlers.
		/// </summary>
		/// <param name="Parent">The parent form</param>
		/// <param name="Images">A list of images</param>
		/// <param name="Culture">The culture which is to be used</param>
		public XPMenuPainter(Form Parent, ImageList Images, string Culture)
		{
			FParent = Parent;
			FImages = Images;
			FItems = new ArrayList();
		
			SetCulture(Culture);
		
			if (FImages != null)
			{
				// Both sizes derive from the image height, so 16x16 images give an item height of
				// 22 and a glyph width of 25, the same as the defaults.
				FMenuItemHeight	= FImages.ImageSize.Height + 6;
				FGlyphAreaWidth	= FImages.ImageSize.Height + 9;
			}
		}

		#endregion

		#region Private and Protected Methods
		/// <summary>
		/// A null name selects the current thread's UI culture, and an unknown name makes the
		/// CultureInfo constructor throw; the resource manager is rebuilt on every call with a
		/// fixed base name.
		/// </summary>
		private void SetCulture(string Culture)
		{
			if (Culture != null)
			{
				FCultureInfo = new CultureInfo(Culture);
			}
			else
			{
				FCultureInfo = Thread.CurrentThread.CurrentUICulture;
			}
			FResourceManager = new ResourceManager("bradeto.Lib.Drawing.XPMenuPainter.Shortcuts", Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Gets or sets the current culture.
		/// </summary>
		public string Culture
		{
			get
			{
				if (FCultureInfo != null)
				{
					return FCultureInfo.ToString();
				}
				return "";
			}
			set
			{
				SetCulture(value);
			}
		}
		
		/// <summary>
		/// The Add method adds an event handler to the specified menu item.
		/// This method is not recursive and must be run once per menu level.
		/// No such parent-child relations are automatically calculated.
		/// </summary>
		/// <param name="Menu">The menu item to be drawn with the XP style</param>
		/// <param name="ItemIndex">The image index in XPImages to use</param>
		public void Add(MenuItem Menu, int ItemIndex)
		{
			// Without OwnerDraw, Windows raises neither MeasureItem nor DrawItem for the item, so
			// the handlers would never run.
			Menu.OwnerDraw		= true;
			Menu.MeasureItem	+= new MeasureItemEventHandler(this.OnMeasureItem);
			Menu.DrawItem		+= new DrawItemEventHandler(this.OnDrawItem);
			FItems.Add(new MenuInfo(Menu, ItemIndex));
		}
		
		
		/// <summary>
		/// The key is a Shortcut enum name; a missing string (null) or any exception, such as a
		/// missing resource set, yields the key itself, so the raw enum name is displayed.
		/// </summary>
		private string Translate(string StringName)
		{
			string Result = StringName;
			
			try
			{
				Result = FResourceManager.GetString(StringName, FCultureInfo);
				
				if (Result == null)
				{
					Result = StringName;
				}
			}
			catch
			{
				Result = StringName;
			}
			return Result;
		}

		/// <summary>
		/// Returns true when any sibling in the same dropdown has children, so that extra width is
		/// reserved on the right; items on the menu bar always return false.
		/// </summary>
		private bool HasSubMenusInMenu(MenuItem Menu)
		{
			if (Menu.Parent == Menu.Parent.GetMainMenu())
			{
				return false;
			}
			foreach (MenuItem MnuItem in Menu.Parent.MenuItems)
			{
				if (MnuItem.MenuItems.Count > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds the widest text and the widest shortcut label among all siblings, so every item
		/// that shows a shortcut gets the same width. Items without a visible shortcut contribute
		/// zero, because t and s stay empty. For example, widest text 80 and widest shortcut 40
		/// give 80 + 10 + 40 = 130.
		/// </summary>
		private int CalculateMenus(Graphics Graph, Menu Menu)
		{
			int mw = 0, sw = 0;
			foreach (MenuItem MnuItem in Menu.MenuItems)
			{
				string t = "";
				string s = "";
			
				if ((MnuItem.Shortcut != Shortcut.None) && (MnuItem.ShowShortcut))
				{
					t = MnuItem.Text;
					s = Translate("" + MnuItem.Shortcut);
				}
				t = t.Replace("&", "");
				int tw = StringPainter.GetWidth(Graph, SystemInformation.MenuFont, t);	
				mw = Math.Max(mw, tw);
				tw = StringPainter.GetWidth(Graph, SystemInformation.MenuFont, s);
				sw = Math.Max(sw, tw);
			}
			if (sw>0)
			{
				mw += (2 * FTextIndent);
			}
			return mw + sw;
		}

		private void Calculate(Graphics Graph, MenuInfo Info)
		{
			// A separator gets a fixed height of 3 and only the glyph column as width.
			if (Info.Menu.Text == "-")
			{
				Info.Width		= FGlyphAreaWidth;
				Info.Height		= 3;
				Info.Calculated = true;
				return;		// done
			}
			
			string s = Info.Menu.Text.Replace("&", "");
			
			// A menu bar item is its text width plus 6 and the system menu height.
			if (Info.Menu.Parent == Info.Menu.Parent.GetMainMenu())
			{
				int w	= StringPainter.GetWidth(Graph, SystemInformation.MenuFont, s);
				Info.Width		= w + 6;
				Info.Height		= SystemInformation.MenuHeight;
				Info.Calculated = true;
				return;		// done
			}
			
			int vw = 0;
			// An item with a visible shortcut takes the shared column width of its dropdown;
			// otherwise its own text width. For example, text 60 with submenus among its siblings
			// gives 60 + 10 + 25 = 95.
			if ((Info.Menu.Shortcut != Shortcut.None) && (Info.Menu.ShowShortcut))
			{
				Menu M	= Info.Menu.Parent;
				vw		= CalculateMenus(Graph, M);
			}
			else
			{
				vw = StringPainter.GetWidth(Graph, SystemInformation.MenuFont, s);
			}
			if (HasSubMenusInMenu(Info.Menu))
			{
				vw += (2 * FTextIndent);
			}
			Info.Width		= vw + FGlyphAreaWidth;
			Info.Height		= FMenuItemHeight;
			Info.Calculated = true;
		}
		
		
		/// <summary>
		/// Compares by reference and returns null when the item was never added.
		/// </summary>
		private MenuInfo GetInfo(MenuItem Menu)
		{
			for (int i=0; i<FItems.Count; i++)
			{
				MenuInfo Info = (MenuInfo)FItems[i];
				if (Info.Menu == Menu)
				{
					return Info;
				}
			}
			return null;
		}

		private Bitmap GetImage(MenuInfo Info)
		{
			if ((Info == null) || (FImages == null))
			{
				return null;
			}
			
			// An out-of-range index such as -1 means no glyph is drawn.
			if ((Info.Index < 0) || (Info.Index >= FImages.Images.Count))
			{
				return null;
			}
			
			return (Bitmap)FImages.Images[Info.Index];
		}

		/// <summary>
		/// A hot bar item gets the selection fill and frame; an open one gets the text background
		/// with a flat border on the left, top and right, leaving the bottom open; otherwise it is
		/// filled with the control colour.
		/// </summary>
		private void DrawTop(Graphics Graph, MenuItem Menu, Rectangle Rect, bool IsSelected, bool IsHot)
		{
			if ((IsHot) || (IsSelected))
			{
				SolidBrush SolidBr;
				
				if (IsHot)
				{
					SolidBr = new SolidBrush(FSelected);
					Graph.FillRectangle(SolidBr, Rect);
					SolidBr.Dispose();
					
					Pen P = new Pen(FSelectedFrame);
					Graph.DrawRectangle(P, Rect.X, Rect.Y, Rect.Width-1, Rect.Height-1);
					P.Dispose();
				}
				else
				{
					SolidBr = new SolidBrush(FTextBackground);
					Graph.FillRectangle(SolidBr, Rect);
					SolidBr.Dispose();
					
					ControlPaint.DrawBorder3D(Graph, Rect.Left, Rect.Top, Rect.Width, Rect.Height, 
						Border3DStyle.Flat, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
				}
				return;
			}
			Graph.FillRectangle(SystemBrushes.Control, Rect);
		}

		private void DrawNormal(Graphics Graph, MenuItem Menu, Rectangle Rect, bool IsSelected, bool IsHot)
		{
			SolidBrush SolidBr;
			
			if ((IsHot) || (IsSelected))
			{
				// Disabled items skip the highlight and fall through to the normal background.
				if (Menu.Enabled)
				{
					SolidBr = new SolidBrush(FSelected);
					Graph.FillRectangle(SolidBr, Rect);
					SolidBr.Dispose();
					
					Pen P = new Pen(FSelectedFrame);
					Graph.DrawRectangle(P, Rect.X, Rect.Y, Rect.Width-1, Rect.Height-1);
					P.Dispose();
					return;
				}
			}
			
			Rectangle Rect2		= Rect;
			Rect2.Width			= FGlyphAreaWidth;
			
			System.Drawing.Drawing2D.LinearGradientBrush LinGrBr	=
				new System.Drawing.Drawing2D.LinearGradientBrush(Rect2, FImageBackLeft, 
				FImageBackRight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			// Positions and factors match (0, 0.5, 1), so the blend stays linear across the glyph
			// column.
			System.Drawing.Drawing2D.Blend B		= new System.Drawing.Drawing2D.Blend(3);
			B.Positions[0]							= 0.0f;
			B.Positions[2]							= 1.0f;
			B.Factors[0]							= 0.0f;
			B.Factors[2]							= 1.0f;
			B.Positions[1]							= 0.5f;
			B.Factors[1]							= 0.5f;
			LinGrBr.Blend							= B;
			Graph.FillRectangle(LinGrBr, Rect2);
			LinGrBr.Dispose();
			
			// Rect is a struct parameter, so shifting it past the glyph column does not affect the
			// caller.
			Rect.X		+= FGlyphAreaWidth;
			Rect.Width	-= FGlyphAreaWidth;
			SolidBr = new SolidBrush(FTextBackground);
			Graph.FillRectangle(SolidBr, Rect);
			SolidBr.Dispose();
		}

		private void DrawGlyph(Graphics Graph, MenuItem Menu, Bitmap Glyph, Rectangle Rect, bool IsSelected)
		{
			// Centres on FGlyphAreaWidth and FMenuItemHeight rather than on Rect; a 16-pixel glyph
			// in a 25-pixel column sits (25-16)/2 = 4 pixels in.
			int x = Rect.Left + (FGlyphAreaWidth - Glyph.Width) / 2;
			int y = Rect.Top + (FMenuItemHeight - Glyph.Height) / 2;
			
			if (Menu.Enabled)
			{
				if (IsSelected)
				{
					// A selected, enabled glyph draws a black disabled-style shadow, then the
					// image offset 2 pixels up and left over it.
					ControlPaint.DrawImageDisabled(Graph, Glyph, x, y, Color.Black);
					Graph.DrawImage(Glyph, x - 2, y - 2);
					return;
				}
				Graph.DrawImage(Glyph, x, y);
				return;
			}
			ControlPaint.DrawImageDisabled(Graph, Glyph, x, y, FTextDisabled);
		}

		private void DrawChecked(Graphics Graph, MenuItem Menu, Bitmap Glyph, Rectangle Rect, bool IsSelected)
		{
			SolidBrush	SolidBr;
			
			if (Menu.Enabled)
			{
				// The check box is inset by 1 pixel at the top and left, is 2 pixels shorter than
				// the item and is one pixel narrower than the glyph column.
				Rectangle RectCheck	= Rect;
				RectCheck.X			+= 1;
				RectCheck.Y			+= 1;
				RectCheck.Height	-= 2;
				RectCheck.Width		= FGlyphAreaWidth-1;
			
				if (IsSelected)
				{
					SolidBr	= new SolidBrush(FCheckedSelected);
					Graph.FillRectangle(SolidBr, RectCheck);
					SolidBr.Dispose();
					
					Pen P = new Pen(FSelectedFrame);
					Graph.DrawRectangle(P, RectCheck.X, RectCheck.Y, RectCheck.Width-1, RectCheck.Height-1);
					P.Dispose();
				}
				else
				{
					SolidBr	= new SolidBrush(FCheckedItem);
					Graph.FillRectangle(SolidBr, RectCheck);
					SolidBr.Dispose();
					
					Pen P = new Pen(FSelectedFrame);
					Graph.DrawRectangle(P, RectCheck.X, RectCheck.Y, RectCheck.Width-1, RectCheck.Height-1);
					P.Dispose();
				}
			}
			
			// When an image exists, it is drawn over the check background instead of a symbol.
			if (Glyph != null)
			{
				DrawGlyph(Graph, Menu, Glyph, Rect, IsSelected);
				return;
			}
			
			// The symbol comes from the Marlett font, with RadioCheck choosing a different
			// character; the size measured for "b" positions either one.
			Font Fnt		= new Font("Marlett", SystemInformation.MenuFont.Size);
			Size Sze		= Graph.MeasureString("b", Fnt).ToSize();
			string Symbol	= Menu.RadioCheck ? "i" : "b";
			
			if (Menu.Enabled)
			{
				SolidBr	= new SolidBrush(FTextEnabled);
			}
			else
			{
				SolidBr	= new SolidBrush(FTextDisabled);
			}
			
			int x = Rect.X + (FGlyphAreaWidth - Sze.Width) / 2;
			int y = Rect.Y + (FMenuItemHeight - Sze.Height) / 2 + 2;
			
			Graph.DrawString(Symbol, Fnt, SolidBr, x, y);
			SolidBr.Dispose();
			Fnt.Dispose();
		}

		/// <summary>
		/// Bar items get only DrawTop. Checked items go through DrawChecked, which also draws any
		/// glyph, and unchecked items with a glyph use DrawGlyph.
		/// </summary>
		private void DrawBackground(Graphics Graph, MenuItem Menu, Bitmap Glyph, Rectangle Rect, bool IsSelected, 
			bool IsHot, bool IsTop)
		{
			if (IsTop)
			{
				DrawTop(Graph, Menu, Rect, IsSelected, IsHot);
				return;
			}
			DrawNormal(Graph, Menu, Rect, IsSelected, IsHot);
			if ((Glyph != null) && (!Menu.Checked))
			{
				DrawGlyph(Graph, Menu, Glyph, Rect, IsSelected);
				return;
			}
			if (Menu.Checked)
			{
				DrawChecked(Graph, Menu, Glyph, Rect, IsSelected);
			}
		}

		private void DrawSeparator(Graphics Graph, MenuItem Menu, Rectangle Rect)
		{
			int y					= Rect.Y + (Rect.Height / 2);
			Pen P					= new Pen(FSeparator);
			// The line starts after the glyph column, FLineIndent and 5 more pixels, and runs to
			// the right edge at mid-height.
			Graph.DrawLine(P, Rect.X + FGlyphAreaWidth + FLineIndent + 5, y, Rect.X + Rect.Width, y);
			P.Dispose();
		}
		
		private void DrawText(Graphics Graph, MenuItem Menu, Rectangle Rect, bool IsTop, DrawItemState State)
		{
			StringFormat StrFmt	= new StringFormat();
			
			// When the system asks for no accelerators, the ampersand prefix is hidden instead of
			// underlined.
			if ((State & DrawItemState.NoAccelerator) > 0)
			{
				StrFmt.HotkeyPrefix	= System.Drawing.Text.HotkeyPrefix.Hide;
			}
			else
			{	
				StrFmt.HotkeyPrefix	= System.Drawing.Text.HotkeyPrefix.Show;
			}
		
			string t = Menu.Text;
			string s = t;
			string v = "";
			
			if ((Menu.Shortcut != Shortcut.None) && (Menu.ShowShortcut))
			{
				if (Menu.Shortcut != Shortcut.None)
				{
					if (Menu.ShowShortcut)
					{
						s = Menu.Text;
						v = Translate(""+Menu.Shortcut);
					}
				}
			}
			
			// The width is measured without ampersands because those are not drawn as text; it is
			// used only to centre menu bar items.
			int w = StringPainter.GetWidth(Graph, SystemInformation.MenuFont, s.Replace("&", ""));
			int x = 0, y = 0;
			SolidBrush SolidBr;
			if (Menu.Enabled)
			{
				SolidBr	= new SolidBrush(FTextEnabled);
			}
			else
			{
				SolidBr	= new SolidBrush(FTextDisabled);
			}
			if (IsTop)
			{
				// For example, a bar rect 50 wide holding text 30 wide starts at Left + 10.
				x = Rect.Left + (Rect.Width - w) / 2;
				y = Rect.Top + 3;
			}
			else
			{
				x = Rect.Left + FGlyphAreaWidth + FTextIndent;
				y = Rect.Top + (Rect.Height - SystemInformation.MenuFont.Height) / 2;
			}
			Graph.DrawString(s, SystemInformation.MenuFont, SolidBr, x, y, StrFmt);
			
			if (v.Length > 0)
			{
				w = StringPainter.GetWidth(Graph, SystemInformation.MenuFont, v);
				// With StringAlignment.Far the label ends at x, so shortcuts are right-aligned,
				// moved further left by the same 2 * FTextIndent that Calculate reserved when
				// siblings have submenus.
				x = Rect.Left + Rect.Width - FTextIndent;
				if (HasSubMenusInMenu(Menu))
				{
					x -= (2 * FTextIndent);
				}
				StrFmt.Alignment = StringAlignment.Far;
				Graph.DrawString(v, SystemInformation.MenuFont, SolidBr, x, y, StrFmt);
			}
			SolidBr.Dispose();
		}
		
		#endregion
		
		#region Eventhandlers and delegates
		private void OnMeasureItem(Object Sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			MenuItem MnuItem = Sender as MenuItem;
			if (MnuItem == null)
			{
				// Unregistered or non-MenuItem senders are measured as zero size.
				e.ItemWidth = 0;
				e.ItemHeight = 0;
				return;
			}
			MenuInfo Info = GetInfo(MnuItem);
			if (Info == null)
			{
				e.ItemWidth = 0;
				e.ItemHeight = 0;
				return;
			}
			// Sizes are computed once per item, so later changes to text, shortcut or culture do
			// not change the measured size.
			if (Info.Calculated)
			{
				e.ItemWidth		= Info.Width;
				e.ItemHeight	= Info.Height;
				return;
			}
			Calculate(e.Graphics, Info);
			e.ItemWidth		= Info.Width;
			e.ItemHeight	= Info.Height;
		}
		
		private void OnDrawItem(Object Sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			MenuItem MnuItem = Sender as MenuItem;
			if (MnuItem == null)
			{
				return;
			}
			MenuInfo Info = GetInfo(MnuItem);
			if (Info == null)
			{
				return;
			}
			Bitmap Img = GetImage(Info);
			Rectangle Rect = e.Bounds;
			bool IsSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
			// An item whose parent is its main menu is treated as a menu bar item.
			bool IsTop	= (MnuItem.Parent == MnuItem.Parent.GetMainMenu());
			bool IsHot	= ((e.State & DrawItemState.HotLight) == DrawItemState.HotLight);
			DrawBackground(e.Graphics, MnuItem, Img, Rect, IsSelected, IsHot, IsTop);
			// The separator is drawn after the background so the line lies on top of it.
			if (MnuItem.Text == "-")
			{
				DrawSeparator(e.Graphics, MnuItem, Rect);
				return;
			}
			DrawText(e.Graphics, MnuItem, Rect, IsTop, e.State);
		}
		#endregion

		#region Private helper class
		/// <summary>
		/// Per-item record: Index is the image list index, and Width and Height are valid only once
		/// Calculated is set.
		/// </summary>
		private class MenuInfo
		{
			internal MenuItem Menu;
			internal int Index;
			internal int Width;
			internal int Height;
			internal bool Calculated;
			
			internal MenuInfo(MenuItem Mnu, int Idx)
			{
				Menu		= Mnu;
				Index		= Idx;
				Width		= 0;
				Height		= 0;
				Calculated	= false;
			}	
		}
		#endregion
	}
}
