/*
 * Turns an MDL mol file into sketch objects by importing its connection table, then can rescale
 * and place the result. The positioned overloads scale the structure so its average bond length
 * matches the configured default, lay out chiral flags, and shift the result so its top-left
 * corner lands on the given point.
 */
using System;

using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
	sealed class MolFileImport
	{
		/// <summary>
		/// The private constructor leaves only the static members to use.
		/// </summary>
		private MolFileImport()
		{
		}

		public static ObjectDataContainer Import(MolFile molFile, SketchConfiguration configuration)
		{
			return ConTableImport.Import(molFile.ConTable, configuration);
		}

		public static ObjectDataContainer Import(MolFile molFile, float standardBondLength, PointF upperLeft)
		{
			// A fresh default configuration in which only the bond length is overridden.
			SketchConfiguration configuration = new SketchConfiguration();
			configuration.BondConfiguration.BondDefaultLength = standardBondLength;

			return Import (molFile, configuration, upperLeft);
		}

		public static ObjectDataContainer Import(MolFile molFile, SketchConfiguration configuration, PointF upperLeft)
		{
			ObjectDataContainer externalData = Import (molFile, configuration);
			// Scaling needs at least one bond and a positive average length; otherwise coordinates
			// keep their file scale. Example: an average of 1.5 and a configured length of 30 give
			// a scale of 20, applied to both axes.
			if (externalData.BondCount > 0)
			{
				// scale
				float currentBondLength = externalData.AverageBondLength;
				if (currentBondLength > 0)
				{
					float newBondLength = configuration.BondConfiguration.BondDefaultLength;
					float scale = newBondLength / currentBondLength;
					TransformationF t = new TransformationF();
					t.Scale(scale, scale);
					externalData.Transform(t);
				}
			}

			// eventually some things need some (re-)layouting
            ChiralFlagLayouter.LayoutChiralFlags(externalData, configuration);
		
			// Translation comes last, so it works on the scaled extents. Example: a top-left of
			// (10, 5) and an upperLeft of (0, 0) give a displacement of (-10, -5). It is skipped
			// when the data provides no positions.
			if (externalData.ProvidesPositions)
			{
				VectorF displacement = upperLeft - externalData.TopLeftPosition;
				TransformationF t = new bradeto.Lib.Classes.Math.Math2D.TransformationF();
				t.Translate(displacement);
				externalData.Transform(t);
			}
			return externalData;
		}
	}
}
