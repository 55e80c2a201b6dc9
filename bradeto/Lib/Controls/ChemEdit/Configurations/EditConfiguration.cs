#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;


#endregion

namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// Holds all parameters that describe colors, fonts, gaps, and similar to draw molecules.
	/// </summary>
	[Serializable]
	public sealed class EditConfiguration : System.ICloneable
	{
		#region Highlighting Attributes

		/// <summary>
		/// The radius a highlighting box around selected figures has.
		/// </summary>
		private float highlightGap = 6f;

		/// <summary> 
		/// Gets/sets the gap between figure and its highlight box in points.
		/// </summary>
		[Category("Highlighting")]
		[Description("Gap between highlighted figure and highlighting box. Size of unit is point")]
		[DefaultValue(6f)]
		public float HighlightGap
		{
			// Values are in points; the setter accepts any value without a range check.
			get
			{
				return this.highlightGap;
			}

			set
			{
				this.highlightGap = value;
			}
		}

		/// <summary>
		/// The color used to highlight hot figures.
		/// </summary>
		private Color highlightColor = Color.Red;

		/// <summary>
		/// Gets/sets the color the mouse over effect is displayed in.
		/// </summary>
		[Category("Highlighting")]
		[Description("Color used to render highlighting frames.")]
		[DefaultValue(typeof(Color), "HotTrack")]
		public Color HighlightColor
		{
			get
			{
				return this.highlightColor;
			}

			set
			{
				this.highlightColor = value;
			}
		}

		/// <summary>
		/// A new brush is made on every call, and the caller must dispose it.
		/// </summary>
		internal Brush HighlightBrush
		{
			get
			{
				return new SolidBrush(highlightColor);
			}
		}

		/// <summary>
		/// The width of hot spots.
		/// </summary>
		private float highlightBorderWidth = 1f;

		/// <summary>
		/// Gets/sets the width of highlights.
		/// </summary>
		[Category("Highlighting")]
		[Description("Width of highlighting frames. Size of unit is point.")]
		[DefaultValue(1f)]
		public float HighlightBorderWidth
		{
			get
			{
				return this.highlightBorderWidth;
			}

			set
			{
				this.highlightBorderWidth = value;
			}
		}

		#endregion // Highlighting Attributes

		#region Selection Attributes

		/// <summary>
		/// The radius a selection frame around selected figures has.
		/// </summary>
		private float selectionGap = 6f;

		/// <summary>
		/// Gets/sets the gap between figure and its selection frame in points.
		/// </summary>
		[Category("Selections")]
		[Description("Gap between selected figures and the selection frame. Unit of size is point.")]
		[DefaultValue(6f)]
		public float SelectionGap
		{
			get
			{
				return this.selectionGap;
			}

			set
			{
				this.selectionGap = value;
			}
		}

		/// <summary>
		/// The color used to draw the selection frame borders.
		/// </summary>
		private Color selectionBorderColor = Color.FromArgb(224, 224, 224);

		/// <summary>
		/// Gets/sets the color the selected figures are display in.
		/// </summary>
		[Category("Selections")]
		[Description("Color of selection frame.")]
		[DefaultValue(typeof(Color), "224, 224, 224")]
		public Color SelectionBorderColor
		{
			get
			{
				return this.selectionBorderColor;
			}

			set
			{
				this.selectionBorderColor = value;
			}
		}

		/// <summary>
		/// This is a fresh brush each time, owned and disposed by the caller.
		/// </summary>
		internal Brush SelectionBorderBrush
		{
			get
			{
				return new SolidBrush(selectionBorderColor);
			}
		}

		/// <summary>
		/// The color used to draw selection frames.
		/// </summary>
		private Color selectionColor = Color.FromArgb(224, 240, 255);

		/// <summary>
		/// Gets/sets the color the selection frame is displayed in.
		/// </summary>
		[Category("Selections")]
		[Description("Color of selection background.")]
		[DefaultValue(typeof(Color), "Info")]
		public Color SelectionColor
		{
			get
			{
				return this.selectionColor;
			}

			set
			{
				this.selectionColor = value;
			}
		}

		/// <summary>
		/// The selection background brush is likewise new per call and disposed by the caller.
		/// </summary>
		internal Brush SelectionBrush
		{
			get
			{
				return new SolidBrush(selectionColor);
			}
		}

		/// <summary>
		/// The width of the selection frames.
		/// </summary>
		private float selectionBorderWidth = 1f;

		/// <summary>
		/// Gets/sets the width of selection frames.
		/// </summary>
		[Category("Selections")]
		[Description("The width of the selection frame. Unit of size is point.")]
		[DefaultValue(1f)]
		public float SelectionBorderWidth
		{
			get
			{
				return this.selectionBorderWidth;
			}

			set
			{
				this.selectionBorderWidth = value;
			}
		}

		#endregion // Selection Attributes

		#region Handle Attributes

		/// <summary>
		/// The width and heigth of handles.
		/// </summary>
		private float handleWidth = 5;

		/// <summary>
		/// Gets/sets the width and height of handles procided for selections.
		/// </summary>
		[Category("Handles")]
		[Description("Width and height of handles. Unit of size is point")]
		[DefaultValue(5f)]
		public float HandleWidth
		{
			get
			{
				return this.handleWidth;
			}

			// One value sets both width and height, so handles come out square.
			set
			{
				this.handleWidth = value;
			}
		}

		/// <summary>
		/// Holds the color the handles are painted with.
		/// </summary>
		private Color handleColor = Color.Orange;

		/// <summary>
		/// Gets/sets the color in which the handles are displayed.
		/// </summary>
		[Category("Handles")]
		[Description("Color used for rendering handles.")]
		[DefaultValue(typeof(Color), "HotTrack")]
		public Color HandleColor
		{
			get
			{
				return this.handleColor;
			}

			set
			{
				this.handleColor = value;
			}
		}

		/// <summary>
		/// This is a new brush per call; the caller disposes it.
		/// </summary>
		internal Brush HandleBrush
		{
			get
			{
				return new SolidBrush(handleColor);
			}
		}

		/// <summary>
		/// The gap between handles and their highlight box.
		/// </summary>
		private float handleGap = 3;

		/// <summary>
		/// Gets/sets the gap between handles and Hotspots displayed for them.
		/// </summary>
		[Category("Handles")]
		[Description("Gap between handles and their highlighting frame. Unit of size if point.")]
		[DefaultValue(3f)]
		public float HandleGap
		{
			get
			{
				return this.handleGap;
			}

			set
			{
				this.handleGap = value;
			}
		}

		/// <summary>
		/// The border with of hot sopts for handles.
		/// </summary>
		private float handleBorderWidth = 1;

		/// <summary>
		/// Gets/sets the border with of hotspots of handles.
		/// </summary>
		[Category("Handles")]
		[Description("Width of handle's highlighting frame. Unit of size is point")]
		[DefaultValue(1f)]
		public float HandleBorderWidth
		{
			get
			{
				return this.handleBorderWidth;
			}

			set
			{
				this.handleBorderWidth = value;
			}
		}

		/// <summary>
		/// The color of hot spots for handles.
		/// </summary>
		private Color handleBorderColor = Color.Red;

		/// <summary>
		/// Gets/sets the color of hot spots for handles.
		/// </summary>
		[Category("Handles")]
		[Description("Handle's highlighting frame color.")]
		[DefaultValue(typeof(Color), "HotTrack")]
		public Color HandleBorderColor
		{
			get
			{
				return this.handleBorderColor;
			}

			set
			{
				this.handleBorderColor = value;
			}
		}

		/// <summary>
		/// The handle frame brush is new per call as well and is the caller's to dispose.
		/// </summary>
		internal Brush HandleBorderBrush
		{
			get
			{
				return new SolidBrush(handleBorderColor);
			}
		}

		#endregion // Handle Attributes

		#region Label Attributes

		/// <summary>
		/// The gap between figure and label text.
		/// </summary>
		private float labelGap = 6;

		/// <summary>
		/// Gets/sets the gap between the specified figure and the drawn label test.
		/// </summary>
		[Category("Labels")]
		[Description("Gap between figures and their labelling.")]
		[DefaultValue(6f)]
		public float LabelGap
		{
			get
			{
				return this.labelGap;
			}

			set
			{
				this.labelGap = value;
			}
		}

		/// <summary>
		/// The font that is used to display label texts.
		/// </summary>
		private Font labelFont = new Font("Arial", 8, FontStyle.Bold);

		/// <summary>
		/// Gets/sets the font that is used to display label texts.
		/// </summary>
		[Category("Labels")]
		[Description("The font used to render labellings.")]
		[DefaultValue(typeof(Font), "Arial, 8pt, style=Bold")]
		public Font LabelFont
		{
			// The getter returns the held font itself. Disposing it would break Clone, which
			// clones this instance.
			get
			{
				return this.labelFont;
			}

			// The setter stores the given font without copying, so the caller and this
			// configuration share it.
			set
			{
				this.labelFont = value;
			}
		}

		/// <summary>
		/// The color that is used to display label texts.
		/// </summary>
		private Color labelColor = System.Drawing.SystemColors.HotTrack;

		/// <summary>
		/// Gets/sets the color that is used to display label texts.
		/// </summary>
		[Category("Labels")]
		[DefaultValue(typeof(Color), "HotTrack")]
		[Description("The color used to render labellings.")]
		public Color LabelColor
		{
			get
			{
				return this.labelColor;
			}

			set
			{
				this.labelColor = value;
			}
		}

		/// <summary>
		/// The label brush is new per call; the caller disposes it.
		/// </summary>
		internal Brush LabelBrush
		{
			get
			{
				return new SolidBrush(labelColor);
			}
		}

		#endregion // Label Attributes

		#region Display Attributes

		/// <summary>
		/// Whether or not edge smoothing is disabled.
		/// </summary>
		private bool disableAntiAliasing = false;

		/// <summary>
		/// Gets/sets whether or not edge smoothing is disabled.
		/// </summary>
		[Category("Display")]
		[Description("Specifies whether edge smoothing shall be disabled")]
		[DefaultValue(false)]
		public bool DisableAntiAliasing
		{
			// The default false leaves edge smoothing on.
			get
			{
				return this.disableAntiAliasing;
			}

			set
			{
				this.disableAntiAliasing = value;
			}
		}

		#endregion // Display Attributes

		#region Operations

		/// <summary>
		/// Returns a copy of this instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Every field must be copied here; a field left out would have its initial value in
			// the copy.
			EditConfiguration result = new EditConfiguration();
			result.highlightBorderWidth = this.highlightBorderWidth;
			result.highlightColor = this.highlightColor;
			result.highlightGap = this.highlightGap;
			result.selectionBorderWidth = this.selectionBorderWidth;
			result.selectionBorderColor = this.selectionBorderColor;
			result.selectionColor = this.selectionColor;
			result.selectionGap = this.selectionGap;
			result.handleColor = this.handleColor;
			result.handleWidth = this.handleWidth;
			result.handleGap = this.handleGap;
			result.handleBorderWidth = this.handleBorderWidth;
			result.handleBorderColor = this.handleBorderColor;			
			result.labelGap = this.labelGap;
			// The font is cloned so that the copy and this instance can each be disposed on their
			// own; colors and numbers are value types and copy by assignment.
			result.labelFont = (Font) this.labelFont.Clone();
			result.labelColor = this.labelColor;
			result.disableAntiAliasing = this.disableAntiAliasing;
			return result;
		}

		#endregion // Operations
	}
}
