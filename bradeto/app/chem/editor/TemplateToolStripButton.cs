using System;
using System.Drawing;
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Drawing;
using System.Collections;
using System.Configuration;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace bradeto.app.chem.editor
{
    /// <summary>
    /// This class functions as a template object in the Templates group
    /// the actual implementation is: There is a template file at place and a toolbutton which is able
    /// to fill the Sketch with the file content and shows it as its icon
    /// </summary>
    public class TemplateToolStripButton : ToolStripButton
    {

        /// <summary>
        /// Shared by all template buttons, keyed by file name; a later button for the same file
        /// replaces the earlier entry.
        /// </summary>
        private static Hashtable templateButtonsHash = new Hashtable();

        /// <summary>
        /// One configuration for every template sketch, built by the first button.
        /// </summary>
        private static SketchConfiguration sketchConf = null;
        private string filename;
        private int index = 0;

        /// <summary>
        /// The sketch object which acts as content frame
        /// </summary>
        private Sketch sketch;


        public TemplateToolStripButton(String filename)

        {

            // Must run before the sketch is created, since the sketch is built with this
            // configuration.
            InitSketchConf();

            // init sketch

            sketch = new Sketch(sketchConf);
            this.filename = filename;
            sketch.Configuration = sketchConf;
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.DoUpdate();


        }



        /// <summary>
        /// The index of the template in the toolbar
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }



        /// <summary>
        /// The filename of the template file contained witin the templates directory
        /// </summary>
        public String Filename
        {
            get
            {
                return filename;
            }
            set

            {
                filename = value;
            }
        }


        /// <summary>
        /// Updates the fileContent and Icon 
        /// </summary>
        public void DoUpdate()
        {
            sketch.Clear();
            // An exception here leaves the constructor, and Rebuild then skips the file.
            sketch.Open(filename, ImportableFormats.jalviMexSketch);

            // The template's first text becomes the tool tip, which ToolbarHelper shows in the
            // status bar; with DisplayStyle Image the text is not drawn on the button.
            String ftxt = sketch.ExtractFirstText();

            this.ToolTipText = ftxt;
            this.Text = ftxt;
            this.Image = createImage();

            // Registered only after the file loaded and the icon was drawn.
            templateButtonsHash[filename] = this;
        }



        /// <summary>
        /// Retrieves a template stripbutton by a certain Filename
        /// </summary>
        /// <param name="file">The filename the TemplateToolStripButton reflects</param>
        /// <returns></returns>
        public static TemplateToolStripButton GetTemplateToolStripButton(String file)
        {
            return (TemplateToolStripButton)templateButtonsHash[file];
        }



        internal static Hashtable TemplateToolStripButtons
        {
            get { return TemplateToolStripButton.templateButtonsHash; }
        }

        /// <summary>
        /// Initialises the configuration for the sketch
        /// </summary>
        private void InitSketchConf()
        {

            // Only the first call builds it; a change to it later reaches every template sketch.
            if (sketchConf != null)
            {

                return;
            }

            // One color for every part of the drawing.
            Color ci = Color.FromArgb(0, 64, 192);

            sketchConf = new SketchConfiguration();
            sketchConf.BondConfiguration.BondColor = ci;

            sketchConf.AtomConfiguration.SymbolColor = ci;
            sketchConf.AtomConfiguration.RadicalColor = ci;
            sketchConf.AtomConfiguration.NumberColor = ci;
            sketchConf.AtomConfiguration.LinkAtomColor = ci;
            sketchConf.AtomConfiguration.AdditionalColor = ci;
            sketchConf.AtomConfiguration.AtomMappingColor = ci;
            sketchConf.AtomConfiguration.ChargeColor = ci;
            sketchConf.AtomConfiguration.HydrogenColor = ci;
            sketchConf.AtomConfiguration.IsotopeColor = ci;
            sketchConf.AtomConfiguration.ValenceColor = ci;

            sketchConf.BracketConfiguration.BracketColor = ci;
            sketchConf.BracketConfiguration.BracketFontColor = ci;

            sketchConf.ReactionConfiguration.ArrowColor = ci;
            sketchConf.ReactionConfiguration.PlusColor = ci;

            sketchConf.BondConfiguration.DoubleBondDistance = 6;

        }



        private Image createImage()
        {
            // The button icon is 16 by 16 pixels.
            Bitmap img = new Bitmap(16, 16);

            Graphics g = Graphics.FromImage(img);

            // The layout is calculated on the icon's own graphics before its bounds are read.
            sketch.CalculateAll(g);

            RectangleF sc = sketch.BoundingRectangle;
            // The target is 15 by 15 so the fitted, centered drawing stays inside the 16-pixel
            // bitmap.
            Rectangle destRect = new Rectangle(0, 0, 15, 15);
            Matrix tr = Scaler.GetTransformation(sc, destRect, Scaler.ScaleModes.Fit, 0, 0,
                Scaler.XAlignments.Center, Scaler.YAlignments.Center);

            g.MultiplyTransform(tr);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            sketch.Draw(g);

            return img;


        }




        public override bool Equals(object obj)
        {
            if (obj is TemplateToolStripButton)
            {
                TemplateToolStripButton tsb = (TemplateToolStripButton)obj;
                // Buttons are equal by file name, and a string equals the button for that file;
                // CheckButton relies on this to check the button of a template file.
                return tsb.Filename == this.Filename;
            }
            if (obj is String)
            {

                String name = (String)obj;
                return this.Filename == name;
            }
            return base.Equals(obj);

        }



        public override int GetHashCode()
        {
            return base.GetHashCode() ^ Filename.GetHashCode(); ;
        }

    }
}
