/*
 * Builds drawing actions for a dashed line from p1 to p2: dashes of longDottedLength separated by
 * gaps of spaceDottedLength. The pattern's phase is fixed by refP rather than starting at p1. refP
 * is first stepped along by whole dashes and gaps until it is within the segment's reach. Dashes
 * are then laid from it toward p2 and from it back toward p1, each clipped at the end point. A
 * line no longer than one dash is drawn solid.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing.DrawingHelpers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.General
{
    internal class LongDottedLineDrawing : ILineDrawing
    {
        #region Constants

        /// <summary>
        /// Upper bound on the entries in lineActions. Passing it throws OverflowException, which
        /// also ends the loops if the steps stop advancing.
        /// </summary>
        const int MAX_LineActions = 100000;

        #endregion // Constants

        #region Data elements

        float longDottedLength;
        float spaceDottedLength;

        #endregion // Data elements

        public LongDottedLineDrawing(float longDottedLength, float spaceDottedLength)
        {
            this.longDottedLength = longDottedLength;
            this.spaceDottedLength = spaceDottedLength;
        }

        /// <summary>
        /// Toggle 0 means a dash starts at the current point going forward, and 1 means a gap.
        /// Example with p1 (0,0), p2 (10,0), refP (4,0), dash 3 and gap 2, taking longVec and
        /// spaceVec as steps of 3 and 2 toward p2: neither shift loop runs. The forward pass draws
        /// 4 to 7, skips 7 to 9 and draws 9 to 10 clipped. The backward pass skips 4 to 2 and draws
        /// 2 to 0 clipped.
        /// </summary>
        public void Create(PointF p1, PointF p2, PointF refP, LineActions lineActions)
        {
            int Toggle = 0;
            VectorF FullVec = new VectorF(p1, p2);
            float FullLen = FullVec.Length;
            if (FullLen <= longDottedLength)
            {
                lineActions.Add(new LineAction(LineAction.Actions.Move, p1.DrawingPoint));
                lineActions.Add(new LineAction(LineAction.Actions.Draw, p2.DrawingPoint));
                return;
            }
            VectorF longVec = FullVec.LengthVector(longDottedLength);
            VectorF spaceVec = FullVec.LengthVector(spaceDottedLength);
            float len1 = new VectorF(p1, refP).Length;
            float len2 = new VectorF(p2, refP).Length;
            // While refP lies beyond p2, farther than the line length from p1 and nearer to p2, it
            // moves back by one gap, then one dash, and so on. Toggle keeps naming the piece that
            // starts at refP.
            while (len1 > FullLen)
            {
                if (len2 >= len1)
                {
                    break;
                }
                Toggle--;
                if (Toggle == -1)
                {
                    Toggle = 1;
                }
                switch (Toggle)
                {
                    case 0:
                        refP = refP - longVec;
                        break;
                    case 1:
                        refP = refP - spaceVec;
                        break;
                }
                len1 = new VectorF(p1, refP).Length;
            }
            // Mirror case: a refP lying before p1 moves forward by whole pieces, with Toggle
            // advanced after each step.
            while (len2 > FullLen)
            {
                if (len1 >= len2)
                {
                    break;
                }
                switch (Toggle)
                {
                    case 0:
                        refP = refP + longVec;
                        break;
                    case 1:
                        refP = refP + spaceVec;
                        break;
                }
                Toggle++;
                if (Toggle == 2)
                {
                    Toggle = 0;
                }
                len2 = new VectorF(p2, refP).Length;
            }
            // Saved so that the backward pass starts at the same point and phase as the forward
            // pass.
            int tt = Toggle;
            PointF rp = refP;
            bool firstOk = false;
            // Forward pass: a dash adds Move then Draw, while a gap only advances the point. The
            // piece that reaches the line length from p1 is cut at p2 and ends the loop.
            do
            {
                switch (Toggle)
                {
                    case 0:
                        lineActions.Add(new LineAction(LineAction.Actions.Move, rp.DrawingPoint));
                        PointF p11 = rp + longVec;
                        len1 = new VectorF(p1, p11).Length;
                        if (len1 >= FullLen)
                        {
                            lineActions.Add(new LineAction(LineAction.Actions.Draw, p2.DrawingPoint));
                            firstOk = true;
                        }
                        else
                        {
                            lineActions.Add(new LineAction(LineAction.Actions.Draw, p11.DrawingPoint));
                            rp = p11;
                        }
                        break;
                    case 1:
                        p11 = rp + spaceVec;
                        len1 = new VectorF(p1, p11).Length;
                        if (len1 >= FullLen)
                        {
                            firstOk = true;
                        }
                        rp = p11;
                        break;
                }
                Toggle++;
                if (Toggle == 2)
                {
                    Toggle = 0;
                }
                // The bound counts every action in lineActions, including any the caller added
                // before this call.
                if (lineActions.Count > MAX_LineActions)
                {
                    throw new OverflowException("Line actions out of valid range");
                }
            } while (!firstOk);
            Toggle = tt;
            rp = refP;
            bool secondOk = false;
            // Backward pass: Toggle is decremented before use because the needed piece is the one
            // ending at refP. The piece that reaches the line length from p2 is cut at p1.
            do
            {
                Toggle--;
                if (Toggle == -1)
                {
                    Toggle = 1;
                }
                switch (Toggle)
                {
                    case 0:
                        lineActions.Add(new LineAction(LineAction.Actions.Move, rp.DrawingPoint));
                        PointF p21 = rp - longVec;
                        len2 = new VectorF(p2, p21).Length;
                        if (len2 >= FullLen)
                        {
                            lineActions.Add(new LineAction(LineAction.Actions.Draw, p1.DrawingPoint));
                            secondOk = true;
                        }
                        else
                        {
                            lineActions.Add(new LineAction(LineAction.Actions.Draw, p21.DrawingPoint));
                            rp = p21;
                        }
                        break;
                    case 1:
                        p21 = rp - spaceVec;
                        len2 = new VectorF(p2, p21).Length;
                        if (len2 >= FullLen)
                        {
                            secondOk = true;
                        }
                        rp = p21;
                        break;
                }
                if (lineActions.Count > MAX_LineActions)
                {
                    throw new OverflowException("Line actions out of valid range");
                }
            } while (!secondOk);
        }
    }
}
