/*
 * Places chiral flags next to the molecule fragments they belong to. LayoutChiralFlags loads each
 * container into one scratch Sketch and lays it out against a Graphics from a 100 by 100 bitmap to
 * get visual bounds. It then hands the visual fragment of the container's first atom to
 * SetChiralFlagInitialPosition. That method puts the flag at the corner of the fragment's bounding
 * rectangle chosen by the fragment configuration, above or below it with the configured gap.
 */
using System.Collections.Generic;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Fragments;

namespace bradeto.Lib.Controls.ChemEdit.Utils
{
    /// <summary>
    /// this class layouts a chiral flag
    /// </summary>
    internal static class ChiralFlagLayouter
    {
        public static void SetChiralFlagInitialPosition(FragmentConfiguration Configuration, ChiralFlagData ChiralFlag, AbstractVisualObject Fragment)
        {
            // Without a flag or a visual fragment the flag is left unchanged.
            if (ChiralFlag == null)
                return;

            if (Fragment == null)
                return;

            // get the bases
            PointF POINT = PointF.Null;

            switch (Configuration.ChiralFlagInitialPosition)
            {
                case ChiralFlagInitialPositions.UpperLeft:
                    POINT = Fragment.BoundingRectangle.UpperLeft;
                    // Upper positions move up by the flag font height plus the gap: corner (10,
                    // 50) with height 12 and gap 4 gives (10, 34).
                    POINT.Y -= Configuration.ChiralFlagFont.Height + Configuration.ChiralFlagInitialGap;
                    break;

                case ChiralFlagInitialPositions.LowerLeft:
                    POINT = Fragment.BoundingRectangle.LowerLeft;
                    // Lower positions only add the gap below the corner.
                    POINT.Y += Configuration.ChiralFlagInitialGap;
                    break;

                case ChiralFlagInitialPositions.UpperRight:
                    POINT = Fragment.BoundingRectangle.UpperRight;
                    POINT.Y -= Configuration.ChiralFlagFont.Height + Configuration.ChiralFlagInitialGap;
                    break;

                case ChiralFlagInitialPositions.LowerRight:
                    POINT = Fragment.BoundingRectangle.LowerRight;
                    POINT.Y += Configuration.ChiralFlagInitialGap;
                    break;

                // Any other value leaves POINT at PointF.Null, which is still assigned to the
                // flag.
                default:
                    break;
            }

            ChiralFlag.Position = POINT;
        }

        public static void LayoutChiralFlags(ObjectDataContainer Container, SketchConfiguration Configuration)
        {
            LayoutChiralFlags(new List<ObjectDataContainer>() { Container }, Configuration);
        }

        public static void LayoutChiralFlags(List<ObjectDataContainer> Containers, SketchConfiguration Configuration)
        {
            if (Containers == null || Configuration == null)
                return;

            // One scratch sketch serves all containers; contents accumulate, so each CalculateAll
            // also recalculates the earlier containers.
            Sketch SK = new Sketch(Configuration);
            using (var BMP = new System.Drawing.Bitmap(100, 100))
            {
                foreach (ObjectDataContainer CONTAINER in Containers)
                {
                    SK.MainDataObjectContainer.AddContainerContents(CONTAINER);
                    SK.CalculateAll(System.Drawing.Graphics.FromImage(BMP));
                    var FLAGS = CONTAINER.ChiralFlags;
                    // More than one flag in a container, or a flag with no atoms, ends the whole
                    // run, so later containers are not laid out; containers without flags are
                    // skipped.
                    if (FLAGS.Count > 1)
                        return;

                    if (FLAGS.Count == 0)
                        continue;

                    var ATOMS = CONTAINER.Atoms;
                    if (ATOMS.Count == 0)
                        return;

                    // Uses the fragment of the first atom, so in a container with several
                    // fragments the flag follows that one.
                    FragmentData FRAG = ATOMS[0].Fragment;
                    Fragment VFRAG = (Fragment)SK.GetVisualObjectOf(FRAG);
                    SetChiralFlagInitialPosition(Configuration.FragmentConfiguration, FLAGS[0], VFRAG);
                }
            }
        }
    }
}
