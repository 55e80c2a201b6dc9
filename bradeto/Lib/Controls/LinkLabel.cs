/*
 * Extends the standard link label so that Text can mark its link with an "<a>" and "</a>" pair.
 * Setting Text strips the tags, shows the remainder, and makes the tagged span the link area. The
 * inherited LinkArea is hidden from the designer and the editor, since it follows from Text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bradeto.Lib.Controls {
	[ToolboxBitmap(typeof(LinkLabel), "LinkLabelToolboxIcon.bmp")]
	public class LinkLabel : System.Windows.Forms.LinkLabel {
		/// <summary>
		/// Holds the text with its tags for the Text getter, while base.Text holds the tag-free
		/// text.
		/// </summary>
		private string		FText;

		private System.ComponentModel.Container components = null;

		public LinkLabel() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new LinkArea LinkArea {
			get { return base.LinkArea; }
			set { base.LinkArea = value; }
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public new string Text {
			get {
				return FText;
			}
			set {
				this.SetText(value);
			}
		}

		/// <summary>
		/// The tags are found case-insensitively, and only the first of each is used. Without both
		/// tags, the link area is empty. For example, "Go &lt;a&gt;here&lt;/a&gt; now" shows "Go
		/// here now" with LinkArea(3, 4). A null value throws at ToLower.
		/// </summary>
		private void		SetText(string OrgText) {
			FText			= OrgText;
			string			S	= FText;
			string			SL	= FText.ToLower();
			int				IS	= SL.IndexOf("<a>");
			int				IE	= SL.IndexOf("</a>");
			LinkArea		LA;
			if(IS >= 0 && IE > 0) {
				string		SB	= S.Substring(0, IS);
				string		SA	= S.Substring(IS + 3, IE-IS-3);
				string		SE	= S.Substring(IE + 4, S.Length-(IE + 4));
				S				= SB + SA + SE;
				LA				= new LinkArea(IS, SA.Length);
			} else
				LA				= new LinkArea(0, 0);
			base.LinkArea		= LA;
			base.Text			= S;
		}
	}
}
