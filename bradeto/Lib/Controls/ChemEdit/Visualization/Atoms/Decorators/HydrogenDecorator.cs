/*
 * Lays out and draws hydrogen, deuterium and tritium labels beside an atom part that it wraps;
 * each label gets a count next to it when the count is above one. CalculateDecorator picks one of
 * four layout routines by alignment. Each routine measures text with CalcGraphics and stores
 * position and bounds in the six PrecalcedText fields. The edge properties, DecoratorBoundingShape
 * and DrawDecorator all read those fields, so layout has to run before any of them. On the chosen
 * side the labels extend the wrapped part's extent; on the other sides the edge properties defer
 * to the wrapped part. Fonts and brushes come from the parent sketch's atom configuration, with
 * separate ones for counts flagged as recalculated.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Helpers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
    /// <summary>
    /// <see cref="AbstractAtomPartDecorator"/> for hydrogen atoms.
    /// </summary>
    internal class HydrogenDecorator : AbstractAtomPartDecorator
    {
        #region HydrogenAlignments enumerator
        /// <summary>
        /// Enumerator specifying the hydrogen alignment.
        /// </summary>
        public enum HydrogenAlignments {	North,
												East,
												South,
												West		};

		#endregion

		#region Members
		/// <summary>
		/// Counts of each isotope and their recalculated flags. Every layout, bounds and draw
		/// branch tests these counts: a letter is shown for a count above zero, and its number only
		/// for a count above one.
		/// </summary>
		private HydrogenInfo        hydrogenInfo;
		/// <summary>
		/// Chosen side of the atom. It selects the layout routine and decides which edge properties
		/// report label bounds instead of the wrapped part's.
		/// </summary>
		private HydrogenAlignments	hydrogenAlignment;

		// The text objects
		PrecalcedText ptHydrogen 		    = new PrecalcedText();
		/// <summary>
		/// Each text object is Set only when its count passes the same test its readers use. So a
		/// letter with count zero, or a count text with count one, is never measured and never
		/// read.
		/// </summary>
		PrecalcedText ptHydrogenCount  	 	= new PrecalcedText();
		PrecalcedText ptDeuterium 		    = new PrecalcedText();
		PrecalcedText ptDeuteriumCount  	= new PrecalcedText();
		PrecalcedText ptTritium 		    = new PrecalcedText();
		PrecalcedText ptTritiumCount  	 	= new PrecalcedText();
		#endregion

		/// <summary>
		/// Constructs a new hydrogen decorator given:
		/// </summary>
		/// <param name="decorated">The <see cref="AbstractAtomPart"/> to be decorated</param>
		/// <param name="hydrogenCount">The hydrogen count</param>
		/// <param name="hydrogenAlignment">The required <see cref="HydrogenAlignments"/>.</param>
		public HydrogenDecorator(AbstractAtomPart decorated, int hydrogenCount, HydrogenAlignments hydrogenAlignment) : this(decorated, hydrogenCount, 0, 0, hydrogenAlignment)
		{
		}

		/// <summary>
		/// Constructs a new hydrogen decorator given:
		/// </summary>
		/// <param name="decorated">The <see cref="AbstractAtomPart"/> to be decorated</param>
		/// <param name="hydrogenCount">The hydrogen count.</param>
		/// <param name="deuteriumCount">The deuterium count.</param>
		/// <param name="tritiumCount">The tritium count.</param>
		/// <param name="hydrogenAlignment">The required <see cref="HydrogenAlignments"/>.</param>
		public HydrogenDecorator(AbstractAtomPart decorated, int hydrogenCount, int deuteriumCount, int tritiumCount,
                                    HydrogenAlignments hydrogenAlignment) : base(decorated)
		{
            // Builds a new info object from the three counts. The two-count constructor above
            // passes 0 for deuterium and tritium, so those labels are never laid out, bounded or
            // drawn.
            hydrogenInfo                = new HydrogenInfo();
            hydrogenInfo.HydrogenCount  = hydrogenCount;
            hydrogenInfo.DeuteriumCount = deuteriumCount;
            hydrogenInfo.TritiumCount   = tritiumCount;
			this.hydrogenAlignment		= hydrogenAlignment;
		}

		/// <summary>
		/// Constructs a new <see cref="HydrogenDecorator"/> instance given the <see cref="AbstractAtomPart"/> to be decorated, the <see cref="HydrogenAlignments"/> and a <see cref="HydrogenInfo"/> instance.
		/// </summary>
		/// <param name="decorated">The decorated.</param>
		/// <param name="hydrogenAlignment">The hydrogen alignment.</param>
		/// <param name="hydrogenInfo">The hydrogen info struct.</param>
		public HydrogenDecorator(AbstractAtomPart decorated, HydrogenAlignments hydrogenAlignment, HydrogenInfo hydrogenInfo) : base(decorated)
        {
			// Stores the caller's info object, whose recalculated flags later choose the fonts and
			// brushes.
			this.hydrogenAlignment      = hydrogenAlignment;
			this.hydrogenInfo           = hydrogenInfo;
		}

		/// <summary>
		/// Calculates the decorator.
		/// </summary>
		protected override void CalculateDecorator()
		{
			// An alignment outside the four named values matches no case, so no text is laid out.
			switch (hydrogenAlignment)
			{
                case HydrogenAlignments.North:  RecalculateNorth();     break;
                case HydrogenAlignments.East:   RecalculateEast();      break;
                case HydrogenAlignments.South:  RecalculateSouth();     break;
                case HydrogenAlignments.West:   RecalculateWest();      break;
			}
		}

        /// <summary>
        /// Gets the top left.
        /// </summary>
        /// <value>The top left.</value>
        public override float TopLeft
        {
            get
            {
                // Only West alignment puts labels left of the atom. West layout runs right to left
                // and ends with the heaviest isotope present, so the leftmost text is T if any,
                // else D, else H.
                if (hydrogenAlignment != HydrogenAlignments.West)
                    return Decorated.TopLeft;

                // A count always sits right of its letter, so the letter's left edge is the outer
                // one here.
                if (hydrogenInfo.TritiumCount > 0)
                    return ptTritium.BoundingRectangleF.Left;
                if (hydrogenInfo.DeuteriumCount > 0)
                    return ptDeuterium.BoundingRectangleF.Left;
                if (hydrogenInfo.HydrogenCount > 0)
                    return ptHydrogen.BoundingRectangleF.Left;
                // Reached when West alignment is set but all three counts are zero or negative.
                throw new InvalidOperationException("No hydrogens specified");
            }
        }

        /// <summary>
        /// Gets the base left.
        /// </summary>
        /// <value>The base left.</value>
        public override float BaseLeft
        {
            get
            {
                // Same rule as TopLeft: in West layout each count lies right of its letter, so the
                // leftmost letter bounds the base line too.
                if (hydrogenAlignment != HydrogenAlignments.West)
                    return Decorated.BaseLeft;

                if (hydrogenInfo.TritiumCount > 0)
                    return ptTritium.BoundingRectangleF.Left;
                if (hydrogenInfo.DeuteriumCount > 0)
                    return ptDeuterium.BoundingRectangleF.Left;
                if (hydrogenInfo.HydrogenCount > 0)
                    return ptHydrogen.BoundingRectangleF.Left;
                throw new InvalidOperationException("No hydrogens specified");
            }
        }

        /// <summary>
        /// Gets the top right.
        /// </summary>
        /// <value>The top right.</value>
        public override float TopRight
        {
            get
            {
                // Only East alignment extends past the wrapped part's right edge. East layout runs
                // left to right in H, D, T order, so the last isotope present is rightmost. This
                // property reports that letter's right, whereas BaseRight below reports the
                // count's right when one is shown.
                if (hydrogenAlignment != HydrogenAlignments.East)
                    return Decorated.TopRight;

                if (hydrogenInfo.TritiumCount > 0)
                    return ptTritium.BoundingRectangleF.Right;
                if (hydrogenInfo.DeuteriumCount > 0)
                    return ptDeuterium.BoundingRectangleF.Right;
                if (hydrogenInfo.HydrogenCount > 0)
                    return ptHydrogen.BoundingRectangleF.Right;
                // Reached when East alignment is set but no count is positive.
                throw new InvalidOperationException("No hydrogens specified");
            }
        }

        /// <summary>
        /// Gets the base right.
        /// </summary>
        /// <value>The base right.</value>
        public override float BaseRight
        {
            get
            {
                if (hydrogenAlignment != HydrogenAlignments.East)
                    return Decorated.BaseRight;

                // A count of one draws no number, so the letter is rightmost; otherwise the count
                // text placed after it is. Example: TritiumCount 2 returns ptTritiumCount's right,
                // and TritiumCount 1 returns ptTritium's right.
                if (hydrogenInfo.TritiumCount > 0)
                    return hydrogenInfo.TritiumCount == 1 ? ptTritium.BoundingRectangleF.Right : ptTritiumCount.BoundingRectangleF.Right;
                if (hydrogenInfo.DeuteriumCount > 0)
                    return hydrogenInfo.DeuteriumCount == 1 ? ptDeuterium.BoundingRectangleF.Right : ptDeuteriumCount.BoundingRectangleF.Right;
                if (hydrogenInfo.HydrogenCount > 0)
                    return (hydrogenInfo.HydrogenCount == 1) ? ptHydrogen.BoundingRectangleF.Right : ptHydrogenCount.BoundingRectangleF.Right;
                throw new InvalidOperationException("No hydrogens specified");
            }
        }

        /// <summary>
        /// Gets the decorator bounding shape.
        /// </summary>
        /// <value>The decorator bounding shape.</value>
        protected override MultiRectangle DecoratorBoundingShape
        {
            get
            {
                // Collects only the texts that are drawn: a letter when its count is positive, and
                // its number only when the count exceeds one. With all counts zero the shape is
                // empty.
                MultiRectangle res = new MultiRectangle();

                if (hydrogenInfo.HydrogenCount > 0) res.Add(ptHydrogen.BoundingRectangleF);
                if (hydrogenInfo.HydrogenCount > 1) res.Add(ptHydrogenCount.BoundingRectangleF);
                if (hydrogenInfo.DeuteriumCount > 0) res.Add(ptDeuterium.BoundingRectangleF);
                if (hydrogenInfo.DeuteriumCount > 1) res.Add(ptDeuteriumCount.BoundingRectangleF);
                if (hydrogenInfo.TritiumCount > 0) res.Add(ptTritium.BoundingRectangleF);
                if (hydrogenInfo.TritiumCount > 1) res.Add(ptTritiumCount.BoundingRectangleF);

                return res;
            }
        }

        protected override Brush GetSpecialBrush()
        {
            // Supplies the sketch's hydrogen brush through the base class's special-brush hook.
            return Parent.Sketch.AtomConfiguration.HydrogenBrush;
        }

        /// <summary>
        /// Draws the decorator.
        /// </summary>
        protected override void DrawDecorator()
        {
            // Drawn in H, D, T order. Each call returns early when its count is zero, and all
            // positions come from the last layout pass.
            DrawHydrogens();
            DrawDeuteriums();
            DrawTritiums();
        }

        private void DrawHydrogens()
        {
            if (hydrogenInfo.HydrogenCount == 0)
                return;

            // Starts from the base class's brush. It swaps in the recalculated brush only when the
            // count was recalculated and the configuration asks for exceeded hydrogens to be
            // marked.
            Brush brush = GetBrush();
            
            if (hydrogenInfo.HydrogenRecalced && Parent.Sketch.Configuration.AtomConfiguration.MarkHydrogensExceeded)
                brush = Parent.Sketch.AtomConfiguration.RecalculatedHydrogenBrush;

            ptHydrogen.Draw(DrawGraphics, GetHydrogenFont(), brush);

            if (hydrogenInfo.HydrogenCount > 1)
            {
                Brush numberBrush;

                // The number follows the same marking rule. Otherwise it uses the configured
                // number brush when the atom has no colour of its own, and the letter's brush when
                // it does, so a coloured atom keeps its count in the same colour.
                if (hydrogenInfo.HydrogenRecalced && Parent.Sketch.Configuration.AtomConfiguration.MarkHydrogensExceeded)
                    numberBrush = Parent.Sketch.AtomConfiguration.RecalculatedHydrogenBrush;
                else
                    numberBrush = Parent.ObjectData.Color.IsEmpty ? Parent.Sketch.AtomConfiguration.NumberBrush : brush;

                // Counts use the number font here and in every layout routine, so the drawn size
                // matches the measured bounds.
                ptHydrogenCount.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.NumberFont, numberBrush);
            }
        }

        private void DrawDeuteriums()
        {
            if (hydrogenInfo.DeuteriumCount == 0)
                return;

            // Same brush rules as DrawHydrogens, keyed on DeuteriumRecalced.
            Brush brush = GetBrush();
            
            if (hydrogenInfo.DeuteriumRecalced && Parent.Sketch.Configuration.AtomConfiguration.MarkHydrogensExceeded)
                brush = Parent.Sketch.AtomConfiguration.RecalculatedHydrogenBrush;

            ptDeuterium.Draw(DrawGraphics, GetDeuteriumFont(), brush);

            if (hydrogenInfo.DeuteriumCount > 1)
            {
                Brush numberBrush;

                if (hydrogenInfo.DeuteriumRecalced && Parent.Sketch.Configuration.AtomConfiguration.MarkHydrogensExceeded)
                    numberBrush = Parent.Sketch.AtomConfiguration.RecalculatedHydrogenBrush;
                else
                    numberBrush = Parent.ObjectData.Color.IsEmpty ? Parent.Sketch.AtomConfiguration.NumberBrush : brush;

                ptDeuteriumCount.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.NumberFont, numberBrush);
            }
        }

        private void DrawTritiums()
        {
            if (hydrogenInfo.TritiumCount == 0)
                return;

            // Same brush rules again, keyed on TritiumRecalced.
            Brush brush = GetBrush();
            
            if (hydrogenInfo.TritiumRecalced && Parent.Sketch.Configuration.AtomConfiguration.MarkHydrogensExceeded)
                brush = Parent.Sketch.AtomConfiguration.RecalculatedHydrogenBrush;

            ptTritium.Draw(DrawGraphics, GetTritiumFont(), brush);

            if (hydrogenInfo.TritiumCount > 1)
            {
                Brush numberBrush;

                if (hydrogenInfo.TritiumRecalced && Parent.Sketch.Configuration.AtomConfiguration.MarkHydrogensExceeded)
                    numberBrush = Parent.Sketch.AtomConfiguration.RecalculatedHydrogenBrush;
                else
                    numberBrush = Parent.ObjectData.Color.IsEmpty ? Parent.Sketch.AtomConfiguration.NumberBrush : brush;

                ptTritiumCount.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.NumberFont, numberBrush);
            }
        }

        /// <summary>
        /// The font switch depends only on the recalculated flag, not also on MarkHydrogensExceeded
        /// as the brush does. Layout and drawing both call these getters, so measured and drawn
        /// letters share a font.
        /// </summary>
        private Font GetHydrogenFont()
        {
            if (hydrogenInfo.HydrogenRecalced)
                return Parent.Sketch.AtomConfiguration.RecalculatedHydrogenFont;
            else
                return Parent.Sketch.AtomConfiguration.HydrogenFont;
        }

        /// <summary>
        /// Deuterium counterpart of GetHydrogenFont, keyed on DeuteriumRecalced.
        /// </summary>
        private Font GetDeuteriumFont()
        {
            if (hydrogenInfo.DeuteriumRecalced)
                return Parent.Sketch.AtomConfiguration.RecalculatedHydrogenFont;
            else
                return Parent.Sketch.AtomConfiguration.HydrogenFont;
        }

        /// <summary>
        /// Tritium counterpart of GetHydrogenFont, keyed on TritiumRecalced.
        /// </summary>
        private Font GetTritiumFont()
        {
            if (hydrogenInfo.TritiumRecalced)
                return Parent.Sketch.AtomConfiguration.RecalculatedHydrogenFont;
            else
                return Parent.Sketch.AtomConfiguration.HydrogenFont;
        }

        /// <summary>
        /// Recalculates the north orientated hydrogen.
        /// </summary>
        private void RecalculateNorth()
        {
            // Starts from the top of the wrapped part's bounds and stacks H, then D, then T
            // upward. Each letter is centred on the atom's X position with its bottom one unit
            // above the previous top.
            float topLine = Decorated.BoundingShape.BoundingRectangle.UpperLeft.Y;

            if (hydrogenInfo.HydrogenCount > 0)
                ptHydrogen.Set(CalcGraphics, GetHydrogenFont(), Parent.AbstractAtomBaseData.Position.X, topLine - 1, "H", XAlignments.Center, YAlignments.Bottom);

            if (hydrogenInfo.HydrogenCount > 1)
            {
                // The count goes right of the letter, bottom-aligned on the same line. The letter
                // is then re-set on the line GetAlignedCenterLine derives from the number font,
                // keeping the same X and centre alignment, so its right edge, and hence the
                // count's left, stays the same.
                ptHydrogenCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, ptHydrogen.BoundingRectangleF.Right, topLine - 1,
                                    hydrogenInfo.HydrogenCount.ToString(), XAlignments.Left, YAlignments.Bottom);

                float alignedLine = TextHelper.GetAlignedCenterLine(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, topLine - 1, YAlignments.Bottom);

                ptHydrogen.Set(CalcGraphics, GetHydrogenFont(), Parent.AbstractAtomBaseData.Position.X, alignedLine, "H", XAlignments.Center, YAlignments.Bottom);
            }
            // Moves the stacking line to the top of H so D sits above it. With no H, D goes
            // directly above the atom.
            if (hydrogenInfo.HydrogenCount > 0)
                topLine = ptHydrogen.BoundingRectangleF.Top;

            if (hydrogenInfo.DeuteriumCount > 0)
                ptDeuterium.Set(CalcGraphics, GetDeuteriumFont(), Parent.AbstractAtomBaseData.Position.X, topLine - 1, "D", XAlignments.Center, YAlignments.Bottom);

            if (hydrogenInfo.DeuteriumCount > 1)
            {
                ptDeuteriumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, ptDeuterium.BoundingRectangleF.Right, topLine - 1,
                                    hydrogenInfo.DeuteriumCount.ToString(), XAlignments.Left, YAlignments.Bottom);

                float alignedLine = TextHelper.GetAlignedCenterLine(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, topLine - 1, YAlignments.Bottom);

                ptDeuterium.Set(CalcGraphics, GetDeuteriumFont(), Parent.AbstractAtomBaseData.Position.X, alignedLine, "D", XAlignments.Center, YAlignments.Bottom);
            }
            // Same step for D, so T stacks above the highest label so far.
            if (hydrogenInfo.DeuteriumCount > 0)
                topLine = ptDeuterium.BoundingRectangleF.Top;

            if (hydrogenInfo.TritiumCount > 0)
                ptTritium.Set(CalcGraphics, GetTritiumFont(), Parent.AbstractAtomBaseData.Position.X, topLine - 1, "T", XAlignments.Center, YAlignments.Bottom);

            if (hydrogenInfo.TritiumCount > 1)
            {
                ptTritiumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, ptTritium.BoundingRectangleF.Right, topLine - 1, 
                                    hydrogenInfo.TritiumCount.ToString(), XAlignments.Left, YAlignments.Bottom);

                float alignedLine = TextHelper.GetAlignedCenterLine(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, topLine - 1, YAlignments.Bottom);

                ptTritium.Set(CalcGraphics, GetTritiumFont(), Parent.AbstractAtomBaseData.Position.X, alignedLine, "T", XAlignments.Center, YAlignments.Bottom);
            }
        }

        /// <summary>
        /// Recalculates the east orientated hydrogens.
        /// </summary>
        private void RecalculateEast()
        {
            // Runs left to right from the wrapped part's right edge, placing H, its count, D, its
            // count, T, its count. Each placement advances leftLine to that text's right. Letters
            // are centred on the part's centre line and counts on its base line. Example: with H
            // count 3 and no D or T, H starts at Decorated.Right and the text "3" starts at H's
            // right edge; BaseRight then reports the "3" text's right.
            float leftLine = Decorated.Right;

            if (hydrogenInfo.HydrogenCount > 0)
            {
                ptHydrogen.Set(CalcGraphics, GetHydrogenFont(), leftLine, Decorated.CenterLine, "H", XAlignments.Left, YAlignments.Center);
                leftLine = ptHydrogen.BoundingRectangleF.Right;
            }

            if (hydrogenInfo.HydrogenCount > 1)
            {
                ptHydrogenCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, leftLine, Decorated.BaseLine, hydrogenInfo.HydrogenCount.ToString(), XAlignments.Left, YAlignments.Center);
                leftLine = ptHydrogenCount.BoundingRectangleF.Right;
            }

            if (hydrogenInfo.DeuteriumCount > 0)
            {
                ptDeuterium.Set(CalcGraphics, GetDeuteriumFont(), leftLine, Decorated.CenterLine, "D", XAlignments.Left, YAlignments.Center);
                leftLine = ptDeuterium.BoundingRectangleF.Right;
            }

            if (hydrogenInfo.DeuteriumCount > 1)
            {
                ptDeuteriumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, leftLine, Decorated.BaseLine, hydrogenInfo.DeuteriumCount.ToString(), XAlignments.Left, YAlignments.Center);
                leftLine = ptDeuteriumCount.BoundingRectangleF.Right;
            }

            if (hydrogenInfo.TritiumCount > 0)
            {
                ptTritium.Set(CalcGraphics, GetTritiumFont(), leftLine, Decorated.CenterLine, "T", XAlignments.Left, YAlignments.Center);
                leftLine = ptTritium.BoundingRectangleF.Right;
            }

            // The last text needs no advance since nothing follows it.
            if (hydrogenInfo.TritiumCount > 1)
                ptTritiumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, leftLine, Decorated.BaseLine, hydrogenInfo.TritiumCount.ToString(), XAlignments.Left, YAlignments.Center);
        }

        /// <summary>
        /// Recalculates the south orientated hydrogen.
        /// </summary>
        private void RecalculateSouth()
        {
            // Stacks H, D, T downward from the bottom of the wrapped part, each top-aligned and
            // centred on the atom's X.
            float bottomLine = Decorated.BoundingShape.BoundingRectangle.LowerRight.Y;

            if (hydrogenInfo.HydrogenCount > 0)
                ptHydrogen.Set(CalcGraphics, GetHydrogenFont(), Parent.AbstractAtomBaseData.Position.X, bottomLine, "H", XAlignments.Center, YAlignments.Top);

            if (hydrogenInfo.HydrogenCount > 1)
            {
                // The count sits right of the letter, vertically centred on the line
                // GetAlignedBaseLine derives from the letter font for a top-aligned letter at
                // bottomLine. Unlike North, the letter is not re-set afterwards.
                float alignedLine = TextHelper.GetAlignedBaseLine(CalcGraphics, GetHydrogenFont(), bottomLine, YAlignments.Top);

                ptHydrogenCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, ptHydrogen.BoundingRectangleF.Right, alignedLine,
                                    hydrogenInfo.HydrogenCount.ToString(), XAlignments.Left, YAlignments.Center);
            }

            // Moves down to H's bottom so D follows below it. With no H, D starts at the part's
            // bottom.
            if (hydrogenInfo.HydrogenCount > 0)
                bottomLine = ptHydrogen.BoundingRectangleF.Bottom;

            if (hydrogenInfo.DeuteriumCount > 0)
                ptDeuterium.Set(CalcGraphics, GetDeuteriumFont(), Parent.AbstractAtomBaseData.Position.X, bottomLine, "D", XAlignments.Center, YAlignments.Top);

            if (hydrogenInfo.DeuteriumCount > 1)
            {
                float alignedLine = TextHelper.GetAlignedBaseLine(CalcGraphics, GetDeuteriumFont(), bottomLine, YAlignments.Top);

                ptDeuteriumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, ptDeuterium.BoundingRectangleF.Right,
                                    alignedLine, hydrogenInfo.DeuteriumCount.ToString(), XAlignments.Left, YAlignments.Center);
            }

            if (hydrogenInfo.DeuteriumCount > 0)
                bottomLine = ptDeuterium.BoundingRectangleF.Bottom;

            if (hydrogenInfo.TritiumCount > 0)
                ptTritium.Set(CalcGraphics, GetTritiumFont(), Parent.AbstractAtomBaseData.Position.X, bottomLine, "T", XAlignments.Center, YAlignments.Top);

            if (hydrogenInfo.TritiumCount > 1)
            {
                float alignedLine = TextHelper.GetAlignedBaseLine(CalcGraphics, GetTritiumFont(), bottomLine, YAlignments.Top);

                ptTritiumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, ptTritium.BoundingRectangleF.Right,
                    alignedLine, hydrogenInfo.TritiumCount.ToString(), XAlignments.Left, YAlignments.Center);
            }
        }

        /// <summary>
        /// Recalculates the west orientated hydrogens.
        /// </summary>
        private void RecalculateWest()
        {
            // Runs right to left from the wrapped part's base-line left edge. Each count is placed
            // before its letter, so the number ends up to the letter's right, giving T, count, D,
            // count, H, count, atom from left to right. Each placement moves rightLine to that
            // text's left.
            float rightLine = Decorated.BaseLeft;
            if (hydrogenInfo.HydrogenCount > 1)
            {
                ptHydrogenCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, rightLine, Decorated.BaseLine, hydrogenInfo.HydrogenCount.ToString(), XAlignments.Right, YAlignments.Center);
                rightLine = ptHydrogenCount.BoundingRectangleF.Left;
            }

            if (hydrogenInfo.HydrogenCount > 0)
            {
                ptHydrogen.Set(CalcGraphics, GetHydrogenFont(), rightLine, Decorated.CenterLine, "H", XAlignments.Right, YAlignments.Center);
                rightLine = ptHydrogen.BoundingRectangleF.Left;
            }

            if (hydrogenInfo.DeuteriumCount > 1)
			{
                ptDeuteriumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, rightLine, Decorated.BaseLine, hydrogenInfo.DeuteriumCount.ToString(), XAlignments.Right, YAlignments.Center);
                rightLine = ptDeuteriumCount.BoundingRectangleF.Left;
            }

            if (hydrogenInfo.DeuteriumCount > 0)
            {
                ptDeuterium.Set(CalcGraphics, GetDeuteriumFont(), rightLine, Decorated.CenterLine, "D", XAlignments.Right, YAlignments.Center);
                rightLine = ptDeuterium.BoundingRectangleF.Left;
            }

            if (hydrogenInfo.TritiumCount > 1)
			{
                ptTritiumCount.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.NumberFont, rightLine, Decorated.BaseLine, hydrogenInfo.TritiumCount.ToString(), XAlignments.Right, YAlignments.Center);
                rightLine = ptTritiumCount.BoundingRectangleF.Left;
            }

            // Last text, so rightLine is not updated. Its left edge is what TopLeft and BaseLeft
            // return when tritium is present.
            if (hydrogenInfo.TritiumCount > 0)
                ptTritium.Set(CalcGraphics, GetTritiumFont(), rightLine, Decorated.CenterLine, "T", XAlignments.Right, YAlignments.Center);
        }
	}
}
