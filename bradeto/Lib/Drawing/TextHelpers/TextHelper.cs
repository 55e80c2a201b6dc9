using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using bradeto.Lib.Drawing.DrawingHelpers;

namespace bradeto.Lib.Drawing.TextHelpers {

    /// <summary>
    /// TextHelper provides functionality for aligned drawing of single-line text.
    /// </summary>
    public sealed class TextHelper {
        /// <summary>
        /// Only these characters count as reaching below the baseline. Text made of any others gets
        /// its bounds cut by the descent.
        /// </summary>
        private static readonly string DescentChars = "Qgpqy,;()[]";
        /// <summary>
        /// Characters that reach into the internal leading above the em box. If none occurs, the
        /// bounds shrink to the em height.
        /// </summary>
        private static readonly string AscentChars = "ÄÖÜÂÊÎÔÛÁÉÍÓÚÀÈÌÒÙ^´`";

        /* ---- Consitency check methods: -------------------------------- */
        /// <summary>
        /// Checks whether this text contains other characters than &Aacute;, &Ccedil;, &Eacute;, &Egrave; and so on.
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>True: For this text no shrinking of internal leading is necessary. False: Shrink the internal leading to compensate extended ascent mathod</returns>
        public static bool NoInternalLeadingText(string text) {
            // Empty text returns true, so the shrink applies; null text throws here.
            foreach ( char c in text ) {
                if ( AscentChars.IndexOf(c) != -1 ) return false;
            }
            return true;
        }
        /// <summary>
        /// Checks whether this text contains Q, g, p, y and so on (i.e. uses the descent parameter in the line spacing).
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>True: For this text no shrinking of descent is necessary. False: Shrink descent to compensate extended line spacing</returns>
        public static bool NoDescentText(string text) {
            // Empty text returns true as well and counts as having no descent.
            foreach ( char c in text ) {
                if ( DescentChars.IndexOf(c) != -1 ) return false;
            }
            return true;
        }
        /* --------------------------------------------------------------- */

        public class TextPosInfo : IRectangleFBounded {
            internal PointF pos;
            internal RectangleF rect;

            internal TextPosInfo(RectangleF rect, PointF pos) {
                this.rect = rect;
                this.pos = pos;
            }

            public PointF Pos {
                get { return pos; }
                set { pos = value; }
            }
            public RectangleF BoundingRectangleF {
                get { return rect; }
                set { rect = value; }
            }
        }

        /// <summary>
        /// Returns the drawing origin (Pos) and the box the text occupies, both in graphics-page
        /// units. text must not be null, because its Length is read.
        /// </summary>
        public static TextPosInfo GetTextPosInfo(Graphics g, Font font, float x, float y, string text, XAlignments xAlignment, YAlignments yAlignment, bool shrinkAscent, bool shrinkDescent) {
            SizeF stringSize = g.MeasureString(text, font);
            CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };

            // Initialize string bounding rectangle RectF:
            RectangleF rectF = new RectangleF(0, 0, stringSize.Width, stringSize.Height);
            RectangleF measuredF = rectF;

            // Create a StringFormat with the CharacterRanges.
            StringFormat format = new StringFormat();
            format.SetMeasurableCharacterRanges(characterRanges);

            // Measure the CharacterRanges and get their extents in bounds.
            Region[] regions = g.MeasureCharacterRanges(text, font, rectF, format);
            if ( regions.Length > 0 ) {
                Region region = regions[0];
                measuredF = UnitConverter.MeasuredToPage(g, region.GetBounds(g));
            }

            // Define a custom vertical origin shift (enlargement of ascent, shirink of descent) with the following equations:
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            // Note that the em height is the same as the fonts size in graphics-page units (does only chenge for page scaling in graphics)
            float emHeight = family.GetEmHeight(style); // units are font-family dependant! (often 2048)
            float cellAscent = family.GetCellAscent(style); // units are font-family dependant! (often 2048)
            float cellDescent = family.GetCellDescent(style); // units are font-family dependant! (often 2048)
            float lineSpacing = family.GetLineSpacing(style); // units are font-family dependant! (often 2664)
            // shiftDown is how far the measured glyph range starts below the MeasureString box. It
            // stays 0 if no region came back. Center, Base and Bottom subtract it from dy so the
            // drawing origin makes up for that gap.
            float shiftDown = measuredF.Top - rectF.Top;
            float fontSize = UnitConverter.ConvertYToGraphicsPage(g, font.Size, font.Unit);
            float ascent = (cellAscent * fontSize) / emHeight; // = ascent enhanced by internal leading
            float descent = (cellDescent * fontSize) / emHeight;
            float lSpacing = (lineSpacing * fontSize) / emHeight;
            // shrink is the internal leading, the part of cell ascent plus descent beyond the em
            // height. With emHeight 1000, cellAscent 900, cellDescent 200 and a 20-unit font, this
            // gives ascent 18, descent 4, shrink 2 and halfHeight 11.
            float shrink = ascent + descent - fontSize;
            float halfHeight = 0.5f * (ascent + descent);

            // calculate bounding rectangle:
            float left = 0, top = 0, width = 0, height = 0;

            float dx = 0, dy = 0;


            // dx is the origin handed to DrawString so that the measured box, not the layout box,
            // starts at, centres on or ends at x; left is that box's edge. With x=100, measured
            // Left 2, Width 40 and Center, dx is 78 and left is 80. A value outside the three
            // cases leaves everything 0.
            switch ( xAlignment ) {
                case XAlignments.Left:
                    dx = x - measuredF.Left;
                    left = x;
                    width = measuredF.Width;
                    break;
                case XAlignments.Center:
                    dx = x - measuredF.Left - 0.5f * measuredF.Width;
                    left = x - 0.5f * measuredF.Width;
                    width = measuredF.Width;
                    break;
                case XAlignments.Right:
                    dx = x - measuredF.Left - measuredF.Width;
                    left = x - measuredF.Width;
                    width = measuredF.Width;
                    break;
            }


            // Top puts the measured glyph top at y. The other cases use font metrics, so y becomes
            // the middle of ascent+descent, the baseline, or the end of the descent. With the
            // numbers above and y=100, Base gives top 82 and Bottom gives top 78.
            switch ( yAlignment ) {
                case YAlignments.Top:
                    dy = y - measuredF.Top;
                    top = y;
                    height = measuredF.Height;
                    break;
                case YAlignments.Center:
                    dy = y - halfHeight - shiftDown;
                    top = y - halfHeight;
                    height = measuredF.Height;
                    break;
                case YAlignments.Base:
                    dy = y - ascent - shiftDown;
                    top = y - ascent;
                    height = measuredF.Height;
                    break;
                case YAlignments.Bottom:
                    dy = y - descent - ascent - shiftDown;
                    top = y - descent - ascent;
                    height = measuredF.Height;
                    break;
            }


            // Both adjustments change only top and height, never dx or dy, so they alter the
            // reported bounds but not where the text is drawn. Descent is dropped only if no
            // character of the text is in DescentChars.
            if ( NoDescentText(text) ) {
                // Fit bounds to "h" rather than "l" (reduce descent accordingly):
                if ( shrinkDescent ) {
                    height -= descent;
                }
            }
            // top moves down by shrink and height loses the same amount, so the bottom edge stays
            // put. With shrink 2, top 82 becomes 84.
            if ( NoInternalLeadingText(text) ) {
                // Shrink bounds to Ascent--Desent rather than Ascent--Embox-Height:
                if ( shrinkAscent ) {
                    top += shrink;
                    height -= shrink;
                }
            }
            RectangleF rect = new RectangleF(left, top, width, height);
            PointF pos = new PointF(dx, dy);

            return new TextPosInfo(rect, pos);
        }

        /// <summary>
        /// Shrinks ascent and descent wherever the text allows it.
        /// </summary>
        public static TextPosInfo GetTextPosInfo(Graphics g, Font font, float x, float y, string text, XAlignments xAlignment, YAlignments yAlignment) {
            return GetTextPosInfo(g, font, x, y, text, xAlignment, yAlignment, true, true);
        }


        /// <summary>
        /// Calculates the y-position of the marked text, which is defined by its YAlignment (Base means zero position of text). 
        /// </summary>
        /// <param name="g"></param>
        /// <param name="font"></param>
        /// <param name="y"></param>
        /// <param name="yAlignment"></param>
        /// <returns></returns>
        public static float GetAlignedBaseLine(Graphics g, Font font, float y, YAlignments yAlignment) {
            // Only this method guards against a null g, and it returns 0 rather than y in that
            // case. The other aligned-line methods need a non-null g.
            if ( g == null )
                return 0;
            // Measured with "A" only, so the result depends on font and alignment, not on the text
            // that is drawn.
            string text = "A";
            SizeF stringSize = g.MeasureString(text, font);
            CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };

            // Initialize string bounding rectangle RectF:
            RectangleF rectF = new RectangleF(0, 0, stringSize.Width, stringSize.Height);

            // Create a StringFormat with the CharacterRanges.
            StringFormat format = new StringFormat();
            format.SetMeasurableCharacterRanges(characterRanges);

            // Measure the CharacterRanges and get their extents in bounds.
            Region[] regions = g.MeasureCharacterRanges(text, font, rectF, format);
            RectangleF measuredF = UnitConverter.MeasuredToPage(g, regions[0].GetBounds(g));

            // Define a custom vertical origin shift (enlargement of ascent, shirink of descent) with the following equations:
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            // Note that the em height is the same as the fonts size in graphics-page units (does only chenge for page scaling in graphics)
            float emHeight = family.GetEmHeight(style); // units are font-family dependant! (often 2048)
            float cellAscent = family.GetCellAscent(style); // units are font-family dependant! (often 2048)
            float cellDescent = family.GetCellDescent(style); // units are font-family dependant! (often 2048)
            float lineSpacing = family.GetLineSpacing(style); // units are font-family dependant! (often 2664)
            float shiftDown = measuredF.Top - rectF.Top;
            float fontSize = UnitConverter.ConvertYToGraphicsPage(g, font.Size, font.Unit);
            float ascent = (cellAscent * fontSize) / emHeight; // = ascent enhanced by internal leading
            float descent = (cellDescent * fontSize) / emHeight;
            float lSpacing = (lineSpacing * fontSize) / emHeight;
            float halfHeight = 0.5f * (ascent + descent);

            // With shiftDown 1, ascent 18, descent 4, halfHeight 11 and y=100, Top gives 119,
            // Center 108, Base 101 and Bottom 97.
            switch ( yAlignment ) {
                case YAlignments.Top:
                    return y + shiftDown + ascent; // = top + ascent
                case YAlignments.Center:
                    return y + shiftDown - halfHeight + ascent; // = (top+bottom)/2 + ascent
                case YAlignments.Base:
                    return y + shiftDown; // = baseline (but not necessarily text lower pixel line), note ascent = cellAscent which also includes internal leading
                case YAlignments.Bottom:
                    return y + shiftDown - descent; // = bottom - descent
            }
            return y;
        }

        public static float GetAlignedBottomLine(Graphics g, Font font, float y, YAlignments yAlignment) {
            string text = "A";
            SizeF stringSize = g.MeasureString(text, font);
            CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };

            // Initialize string bounding rectangle RectF:
            RectangleF rectF = new RectangleF(0, 0, stringSize.Width, stringSize.Height);

            // Create a StringFormat with the CharacterRanges.
            StringFormat format = new StringFormat();
            format.SetMeasurableCharacterRanges(characterRanges);

            // Measure the CharacterRanges and get their extents in bounds.
            Region[] regions = g.MeasureCharacterRanges(text, font, rectF, format);
            RectangleF measuredF = UnitConverter.MeasuredToPage(g, regions[0].GetBounds(g));

            // Define a custom vertical origin shift (enlargement of ascent, shirink of descent) with the following equations:
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            // Note that the em height is the same as the fonts size in graphics-page units (does only chenge for page scaling in graphics)
            float emHeight = family.GetEmHeight(style); // units are font-family dependant! (often 2048)
            float cellAscent = family.GetCellAscent(style); // units are font-family dependant! (often 2048)
            float cellDescent = family.GetCellDescent(style); // units are font-family dependant! (often 2048)
            float lineSpacing = family.GetLineSpacing(style); // units are font-family dependant! (often 2664)
            float shiftDown = measuredF.Top - rectF.Top;
            float fontSize = UnitConverter.ConvertYToGraphicsPage(g, font.Size, font.Unit);
            float ascent = (cellAscent * fontSize) / emHeight; // = ascent enhanced by internal leading
            float descent = (cellDescent * fontSize) / emHeight;
            float lSpacing = (lineSpacing * fontSize) / emHeight;
            float halfHeight = 0.5f * (ascent + descent);

            // The bottom line is the end of the descent. Base with y=100, shiftDown 0 and descent
            // 4 gives 104.
            switch ( yAlignment ) {
                case YAlignments.Top:
                    return y + shiftDown + ascent + descent; // = bottom
                case YAlignments.Center:
                    return y + shiftDown - halfHeight + ascent + descent; // = (top+bottom)/2 + descent
                case YAlignments.Base:
                    return y + shiftDown + descent; // = baseline + descent (but not necessarily text lower pixel line), note ascent = cellAscent which also includes internal leading
                case YAlignments.Bottom:
                    return y + shiftDown; // = bottom
            }
            return y;
        }

        public static float GetAlignedTopLine(Graphics g, Font font, float y, YAlignments yAlignment) {
            string text = "A";
            SizeF stringSize = g.MeasureString(text, font);
            CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };

            // Initialize string bounding rectangle RectF:
            RectangleF rectF = new RectangleF(0, 0, stringSize.Width, stringSize.Height);

            // Create a StringFormat with the CharacterRanges.
            StringFormat format = new StringFormat();
            format.SetMeasurableCharacterRanges(characterRanges);

            // Measure the CharacterRanges and get their extents in bounds.
            Region[] regions = g.MeasureCharacterRanges(text, font, rectF, format);
            RectangleF measuredF = UnitConverter.MeasuredToPage(g, regions[0].GetBounds(g));

            // Define a custom vertical origin shift (enlargement of ascent, shirink of descent) with the following equations:
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            // Note that the em height is the same as the fonts size in graphics-page units (does only chenge for page scaling in graphics)
            float emHeight = family.GetEmHeight(style); // units are font-family dependant! (often 2048)
            float cellAscent = family.GetCellAscent(style); // units are font-family dependant! (often 2048)
            float cellDescent = family.GetCellDescent(style); // units are font-family dependant! (often 2048)
            float lineSpacing = family.GetLineSpacing(style); // units are font-family dependant! (often 2664)
            float shiftDown = measuredF.Top - rectF.Top;
            float fontSize = UnitConverter.ConvertYToGraphicsPage(g, font.Size, font.Unit);
            float ascent = (cellAscent * fontSize) / emHeight; // = ascent enhanced by internal leading
            float descent = (cellDescent * fontSize) / emHeight;
            float lSpacing = (lineSpacing * fontSize) / emHeight;
            float shrink = ascent + descent - fontSize;
            float halfHeight = 0.5f * (ascent + descent);

            // The top line is the em-box top, which lies shrink below the cell top. Top with
            // y=100, shiftDown 1 and shrink 2 gives 103.
            switch ( yAlignment ) {
                case YAlignments.Top:
                    return y + shiftDown + shrink;
                case YAlignments.Center:
                    return y + shiftDown - halfHeight + shrink;
                case YAlignments.Base:
                    return y + shiftDown - ascent + shrink;
                case YAlignments.Bottom:
                    return y + shiftDown - descent - ascent + shrink;
            }
            return y;
        }

        public static float GetAlignedCenterLine(Graphics g, Font font, float y, YAlignments yAlignment) {
            string text = "A";
            SizeF stringSize = g.MeasureString(text, font);
            CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };

            // Initialize string bounding rectangle RectF:
            RectangleF rectF = new RectangleF(0, 0, stringSize.Width, stringSize.Height);

            // Create a StringFormat with the CharacterRanges.
            StringFormat format = new StringFormat();
            format.SetMeasurableCharacterRanges(characterRanges);

            // Measure the CharacterRanges and get their extents in bounds.
            Region[] regions = g.MeasureCharacterRanges(text, font, rectF, format);
            RectangleF measuredF = UnitConverter.MeasuredToPage(g, regions[0].GetBounds(g));

            // Define a custom vertical origin shift (enlargement of ascent, shirink of descent) with the following equations:
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            // Note that the em height is the same as the fonts size in graphics-page units (does only chenge for page scaling in graphics)
            float emHeight = family.GetEmHeight(style); // units are font-family dependant! (often 2048)
            float cellAscent = family.GetCellAscent(style); // units are font-family dependant! (often 2048)
            float cellDescent = family.GetCellDescent(style); // units are font-family dependant! (often 2048)
            float lineSpacing = family.GetLineSpacing(style); // units are font-family dependant! (often 2664)
            float shiftDown = measuredF.Top - rectF.Top;
            float fontSize = UnitConverter.ConvertYToGraphicsPage(g, font.Size, font.Unit);
            float ascent = (cellAscent * fontSize) / emHeight; // = ascent enhanced by internal leading
            float descent = (cellDescent * fontSize) / emHeight;
            float lSpacing = (lineSpacing * fontSize) / emHeight;
            float halfHeight = 0.5f * (ascent + descent);

            // The centre line is half of ascent+descent below the cell top. Base with y=100,
            // shiftDown 0, ascent 18 and halfHeight 11 gives 93.
            switch ( yAlignment ) {
                case YAlignments.Top:
                    return y + shiftDown + halfHeight;
                case YAlignments.Center:
                    return y + shiftDown;
                case YAlignments.Base:
                    return y + shiftDown - ascent + halfHeight;
                case YAlignments.Bottom:
                    return y + shiftDown - descent - ascent + halfHeight;
            }
            return y;
        }
    }



    /// <summary>
    /// Caches a TextHelper.GetTextPosInfo result. It is recomputed lazily on the first access after
    /// a Set that changed anything other than the position.
    /// </summary>
    [Serializable]
    public class PrecalcedText : IRectangleFBounded {
        private Graphics g = null;
        private Font font = null;
        private float x, y;
        private XAlignments xAlignment;
        private YAlignments yAlignment;
        private bool changed = false;
        private string text;
        private bool shrinkAscent = true;
        private bool shrinkDescent = true;

        private TextHelper.TextPosInfo posInfo;

        public PrecalcedText() {
        }

        public string Text {
            get {
                return this.text;
            }
        }

        public TextHelper.TextPosInfo PosInfo {
            get {
                if ( changed ) Calculate();
                return posInfo;
            }
        }

        public void Set(Graphics g, Font font, float x, float y, string text, XAlignments xAlignment, YAlignments yAlignment) {
            Set(g, font, x, y, text, xAlignment, yAlignment, true, true);
        }

        public void Set(Graphics g, Font font, float x, float y, string text, XAlignments xAlignment, YAlignments yAlignment, bool shrinkAscent, bool shrinkDescent) {
            // A null g or font ignores the whole call, so all other arguments are dropped too.
            if ( g == null || font == null )
                return;
            if ( !g.Equals(this.g) ) {
                this.g = g;
                changed = true;
            }

            if ( !font.Equals(this.font) ) {
                this.font = font;
                changed = true;
            }

            // A move alone does not force a recalculation. Every position and bound from
            // GetTextPosInfo is x or y minus terms that depend only on font, text and alignment,
            // so shifting the cached result by the delta gives the same values as recomputing it.
            // For example, moving from (10,50) to (15,45) shifts Pos and the bounds by (+5,-5).
            if ( x != this.x || y != this.y ) {
                float xchange = x - this.x;
                float ychange = y - this.y;
                this.x = x;
                this.y = y;

                if ( posInfo != null ) {
                    PointF p = posInfo.Pos;
                    posInfo.Pos = new PointF(p.X + xchange, p.Y + ychange);

                    RectangleF r = posInfo.BoundingRectangleF;
                    posInfo.BoundingRectangleF = new RectangleF(r.X + xchange, r.Y + ychange, r.Width, r.Height);
                }
            }

            // string != compares content, so an equal text from another instance does not force a
            // recalculation.
            if ( text != this.text ) {
                this.text = text;
                changed = true;
            }

            if ( xAlignment != this.xAlignment ) {
                this.xAlignment = xAlignment;
                changed = true;
            }
            if ( yAlignment != this.yAlignment ) {
                this.yAlignment = yAlignment;
                changed = true;
            }
            if ( shrinkAscent != this.shrinkAscent ) {
                this.shrinkAscent = shrinkAscent;
                changed = true;
            }
            if ( shrinkDescent != this.shrinkDescent ) {
                this.shrinkDescent = shrinkDescent;
                changed = true;
            }

        }

        private void Calculate() {
            if ( g == null )
                throw new ArgumentNullException("g may not be null");

            if ( !changed )
                return;

            posInfo = TextHelper.GetTextPosInfo(g, font, x, y, text, xAlignment, yAlignment, shrinkAscent, shrinkDescent);

            changed = false;
        }

        public void Draw(Graphics g, Font font, Brush brush) {
            if ( text == null ) return;
            // When a recalculation is pending, the g and font passed here replace the stored ones
            // first. Otherwise the cached position, computed with the stored font, is used as is.
            if ( changed ) {
                this.g = g;
                this.font = font;
                Calculate();
            }
            // Pos is a point. The empty size only lets PageToTextPlace convert it as a rectangle,
            // and only its Location is kept.
            g.DrawString(text, font, brush, UnitConverter.PageToTextPlace(g, new RectangleF(posInfo.pos, SizeF.Empty)).Location);
        }


        #region "Method implementations of IRectangleFBounded"
        public RectangleF BoundingRectangleF {
            get {
                if ( changed ) Calculate();
                // Empty until a calculation has run.
                if ( posInfo == null )
                    return RectangleF.Empty;
                return new RectangleF(posInfo.rect.Location, posInfo.rect.Size);
            }
        }
        #endregion
    }


    /// <summary>
    /// Text wrapped to a width. It caches the layout rectangle together with the StringFormat that
    /// Draw reuses.
    /// </summary>
    public class MultiLinePrecalcedText {
        private Graphics g = null;
        private Font font = null;
        private float x, y;
        private XAlignments xAlignment;
        private YAlignments yAlignment;
        private bool changed = false;
        private float width;
        private StringFormat format;
        private string text;
        private TextHelper.TextPosInfo posInfo;

        public MultiLinePrecalcedText() {
        }

        public string Text {
            get {
                return this.text;
            }
        }

        public TextHelper.TextPosInfo PosInfo {
            get {
                if ( changed ) Calculate();
                return posInfo;
            }
        }


        /// <summary>
        /// g and font must not be null, because Equals is called on them. The first call always
        /// marks a change, since the stored g starts null.
        /// </summary>
        public void Set(Graphics g, Font font, float x, float y, string text, XAlignments xAlignment, YAlignments yAlignment, float width) {
            if ( !g.Equals(this.g) ) {
                this.g = g;
                changed = true;
            }
            if ( !font.Equals(this.font) ) {
                this.font = font;
                changed = true;
            }
            // As in PrecalcedText, shifting the cached result is exact, because left, top and Pos
            // are x or y minus terms that do not depend on the position. A pending recalculation
            // uses the new x and y anyway.
            if ( x != this.x || y != this.y ) {
                float xchange = x - this.x;
                float ychange = y - this.y;
                this.x = x;
                this.y = y;

                if ( posInfo != null ) {
                    PointF p = posInfo.Pos;
                    posInfo.Pos = new PointF(p.X + xchange, p.Y + ychange);

                    RectangleF r = posInfo.BoundingRectangleF;
                    posInfo.BoundingRectangleF = new RectangleF(r.X + xchange, r.Y + ychange, r.Width, r.Height);
                }

            }
            if ( text != this.text ) {
                this.text = text;
                changed = true;
            }
            if ( xAlignment != this.xAlignment ) {
                this.xAlignment = xAlignment;
                changed = true;
            }
            if ( yAlignment != this.yAlignment ) {
                this.yAlignment = yAlignment;
                changed = true;
            }
            if ( width != this.width ) {
                this.width = width;
                changed = true;
            }
        }

        private void Calculate() {
            if ( !changed ) return;

            posInfo = GetTextPosInfo();

            changed = false;
        }

        public void Draw(Graphics g, Font font, Brush brush) {
            if ( changed ) {
                Calculate();
            }

            // Needs a prior Set, because posInfo and format exist only after GetTextPosInfo has
            // run.
            RectangleF targetRect = posInfo.BoundingRectangleF;
            // A zero width results when the wrap width rounds to 0, and nothing is drawn then.
            if ( targetRect.Width == 0 || posInfo.BoundingRectangleF.Height == 0 ) {
                return;
            }

            RectangleF place = UnitConverter.PageToTextPlace(g, targetRect);
            // The flag stays on format until the next recalculation creates a new one.
            if ( place != targetRect ) // libgdiplus clips at the place with the page unit: the text is not clipped there
                format.FormatFlags |= StringFormatFlags.NoClip;
            g.DrawString(text, font, brush, place, format);
        }


        public RectangleF BoundingRectangleF {
            get {
                if ( changed ) Calculate();
                if ( posInfo == null )
                    return RectangleF.Empty;
                return new RectangleF(posInfo.rect.Location, posInfo.rect.Size);
            }
        }


        public TextHelper.TextPosInfo GetTextPosInfo() {
            // Created anew on every calculation, so flags added in Draw do not carry over.
            format = new StringFormat();
            switch ( xAlignment ) {
                case XAlignments.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
                case XAlignments.Left:
                    format.Alignment = StringAlignment.Near;
                    break;
                case XAlignments.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
            }

            // float.MaxValue means no wrap limit, so w stays int.MaxValue and is not converted.
            // Any other width is rounded first, so 120.6 becomes 121.
            int w = int.MaxValue;
            if ( width < float.MaxValue ) {
                w = (int)Math.Round(width);
            }

            // libgdiplus (Mono off Windows) wraps and measures in pixels: the width and the measure are converted
            if ( w < int.MaxValue )
                w = (int)Math.Round(UnitConverter.PageToTextPlace(g, new RectangleF(0, 0, w, 0)).Width);
            SizeF stringSize = UnitConverter.MeasuredToPage(g, new RectangleF(PointF.Empty, g.MeasureString(text, font, w, format))).Size;
            // Forced to 0 so that a zero wrap width yields an empty box, which Draw skips.
            if ( w == 0 )
                stringSize.Width = 0;

            RectangleF rectF = new RectangleF(0, 0, stringSize.Width, stringSize.Height);
            float left = 0, top = 0, sWidth = 0, height = 0;

            switch ( xAlignment ) {
                case XAlignments.Left:
                    left = x;
                    sWidth = rectF.Width;
                    break;
                case XAlignments.Center:
                    left = x - 0.5f * rectF.Width;
                    sWidth = rectF.Width;
                    break;
                case XAlignments.Right:
                    left = x - rectF.Width;
                    sWidth = rectF.Width;
                    break;
            }


            switch ( yAlignment ) {
                case YAlignments.Top:
                    top = y;
                    height = rectF.Height;
                    break;
                case YAlignments.Center:
                    top = y - 0.5f * rectF.Height;
                    height = rectF.Height;
                    break;
                case YAlignments.Base:
                    // Base takes the font size as the distance from the top to the first baseline.
                    // With a 20-unit font and y=100, top is 80.
                    top = y - UnitConverter.ConvertYToGraphicsPage(g, font.Size, font.Unit);
                    height = rectF.Height;
                    break;
                case YAlignments.Bottom:
                    top = y - rectF.Height;
                    height = rectF.Height;
                    break;
            }


            RectangleF rect = new RectangleF(left, top, sWidth, height);
            // Pos equals the box corner because the text is drawn into the rectangle with format.
            // Placement within the box comes from format.Alignment.
            PointF pos = new PointF(left, top);

            return new TextHelper.TextPosInfo(rect, pos);
        }
    }
}
