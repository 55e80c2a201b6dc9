/*
 * Lays out a reaction from an RxnFile as one container: reactants separated by plus signs, an
 * arrow, then products separated by plus signs, in a row to the right of upperLeft. Each reactant
 * and product is imported separately through MolFileImport. All of them are scaled by one common
 * factor so that their combined average bond length matches the configured standard length, and
 * then chiral flags are laid out. A running left coordinate is passed by ref through
 * AddContainers, AddArrow and AddPlus. Each component is vertically centred in a band as tall as
 * the tallest component, and the arrow and plus signs sit on that band's centre line.
 */
using System;
using System.Collections.Generic;

using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Classes.Chem.Data;


using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;


namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import
{
	internal sealed class RxnFileImport
	{
		private RxnFileImport()
		{
		}

		/// <summary>
		/// Starts from a default SketchConfiguration and overrides only the bond length, component
		/// distance and arrow length.
		/// </summary>
		public static ObjectDataContainer Import(RxnFile rxnFile, float standardBondLength, PointF upperLeft, float componentDistance, float arrowLength)
		{
			SketchConfiguration config = new SketchConfiguration();
			config.BondConfiguration.BondDefaultLength = standardBondLength;
			config.ReactionConfiguration.ComponentDistance = componentDistance;
			config.ReactionConfiguration.ArrowLength = arrowLength;

			return Import( rxnFile, config, upperLeft);
		}
		public static ObjectDataContainer Import(RxnFile rxnFile, SketchConfiguration configuration, PointF upperLeft)
		{
			float standardBondLength = configuration.BondConfiguration.BondDefaultLength;
			float componentDistance = configuration.ReactionConfiguration.ComponentDistance;
			float arrowLength = configuration.ReactionConfiguration.ArrowLength;

			List<ObjectDataContainer> reactants = ImportReactants(rxnFile, configuration);
			List<ObjectDataContainer> products = ImportProducts(rxnFile, configuration);

			// Scaling runs before chiral flag layout and height measurement, so both see the final
			// sizes.
			ScaleContainers(reactants, products, standardBondLength); 
			
			List<ObjectDataContainer> allContainers = new List<ObjectDataContainer>(reactants);
			allContainers.AddRange(products);
			ChiralFlagLayouter.LayoutChiralFlags(allContainers, configuration);

			float maxComponentHeight = GetMaxContainerHeight(reactants, products);

			ObjectDataContainer returnContainer = new ObjectDataContainer();

			// The left coordinate advances as items are placed; the top stays fixed for the whole
			// row.
			float currentLeft = upperLeft.X;
			float currentTop = upperLeft.Y;

			AddContainers(returnContainer, reactants, ref currentLeft, currentTop, maxComponentHeight, componentDistance);
			// The arrow's y is the middle of the tallest-component band, the same line the plus
			// signs use.
			AddArrow(returnContainer, ref currentLeft, currentTop + 0.5f * maxComponentHeight, arrowLength, componentDistance);
			AddContainers(returnContainer, products, ref currentLeft, currentTop, maxComponentHeight, componentDistance);

			return returnContainer;
		}

		private static List<ObjectDataContainer> ImportReactants(RxnFile rxnFile, SketchConfiguration configuration)
		{
			List<ObjectDataContainer> reactants = new List<ObjectDataContainer>();

			for (int i = 0; i < rxnFile.ReactantCount; ++i)
			{
				reactants.Add(MolFileImport.Import(rxnFile.GetReactant(i), configuration));
			}

			return reactants;
		}
		private static List<ObjectDataContainer> ImportProducts(RxnFile rxnFile, SketchConfiguration configuration)
		{
			List<ObjectDataContainer> products = new List<ObjectDataContainer>();

			for (int i = 0; i < rxnFile.ProductCount; ++i)
			{
				products.Add(MolFileImport.Import(rxnFile.GetProduct(i), configuration));
			}

			return products;
		}
		
		/// <summary>
		/// The contents of every component are gathered into a temporary container only to read the
		/// combined bond count and average bond length. For example, an average of 1.54 with a
		/// standard of 0.8 gives a scaling of about 0.519, applied to every reactant and product
		/// alike.
		/// </summary>
		private static void ScaleContainers(List<ObjectDataContainer> reactants, List<ObjectDataContainer> products, float standardBondLength)
		{
			ObjectDataContainer tempContainer = new ObjectDataContainer();

			foreach (ObjectDataContainer container in reactants)
			{
				tempContainer.AddContainerContents(container);
			}
			foreach (ObjectDataContainer container in products)
			{
				tempContainer.AddContainerContents(container);
			}

			// With no bonds, or a non-positive average, nothing is scaled; this also avoids
			// dividing by zero.
			if (tempContainer.BondCount > 0)
			{
				float averageBondLength = tempContainer.AverageBondLength;
				if (averageBondLength > 0)
				{
					float scaling = standardBondLength / averageBondLength;

					TransformationF scaleTransformation = new TransformationF();
					scaleTransformation.Scale(scaling, scaling);

					foreach (ObjectDataContainer container in reactants)
					{
						container.Transform(scaleTransformation);
					}
					foreach (ObjectDataContainer container in products)
					{
						container.Transform(scaleTransformation);
					}
				}
			}
		}
		

		/// <summary>
		/// Components that provide no positions count as height 0; with no components at all, the
		/// result is 0.
		/// </summary>
		private static float GetMaxContainerHeight(List<ObjectDataContainer> reactants, List<ObjectDataContainer> products)
		{
			float maxContainerHeight = 0;

			foreach (ObjectDataContainer container in reactants)
			{
				maxContainerHeight = Math.Max(GetContainerHeight(container), maxContainerHeight);
			}
			foreach (ObjectDataContainer container in products)
			{
				maxContainerHeight = Math.Max(GetContainerHeight(container), maxContainerHeight);
			}

			return maxContainerHeight;
		}
		/// <summary>
		/// Height of the bounding box; a container without positions reports 0 rather than reading
		/// its corners.
		/// </summary>
		private static float GetContainerHeight(ObjectDataContainer container)
		{
			if (!container.ProvidesPositions)
			{
				return 0f;
			}
			
			return container.BottomRightPosition.Y - container.TopLeftPosition.Y;
		}
		private static float GetContainerWidth(ObjectDataContainer container)
		{
			if (!container.ProvidesPositions)
			{
				return 0f;
			}

			return container.BottomRightPosition.X - container.TopLeftPosition.X;
		}
		/// <summary>
		/// Translates the container so its top-left corner lands on destination; a container
		/// without positions is left as is.
		/// </summary>
		private static void MoveContainer(ObjectDataContainer container, PointF destination)
		{
			if (!container.ProvidesPositions)
			{
				return;
			}
			
			VectorF translation = destination - container.TopLeftPosition;
			TransformationF transformation = new TransformationF();
			transformation.Translate(translation);
			container.Transform(transformation);
		}

		private static void AddPlus(ObjectDataContainer container, ref float left, float y, float componentDistance)
		{
			PlusData plus = new PlusData();
			plus.Position = new PointF(left, y);

			container.Add(plus);

			// The plus is placed at the current left, and the cursor then moves by one component
			// distance only.
			left += componentDistance;
		}
		private static void AddArrow(ObjectDataContainer container, ref float left, float y, float arrowLength, float componentDistance)
		{
			ArrowData arrow = new ArrowData();
			arrow.EndPosition = new PointF(left, y);
			arrow.HeadPosition = new PointF(left + arrowLength, y);
			container.Add(arrow);

			// The cursor moves past the arrow's length plus one gap, so the first product starts a
			// gap after the arrow head.
			left += arrowLength + componentDistance;
		}

		/// <summary>
		/// A plus is placed before every component except the first. Each component is moved before
		/// its contents are merged, so the merged objects carry their final coordinates. Example
		/// with top 10 and maxHeight 6: a component 2 tall gets moveY = 10 + 0.5 * (6 - 2) = 12,
		/// centring it on y = 13. With left 0, a gap of 1 and widths 3 and 2: the first component
		/// sits at 0, the plus at 4, the second at 5, and left ends at 8.
		/// </summary>
		private static void AddContainers(ObjectDataContainer container, List<ObjectDataContainer> containers, ref float left, float top, float maxHeight, float componentDistance)
		{
			for (int i = 0; i < containers.Count; ++i)
			{
				if (i != 0)
				{
					AddPlus(container, ref left, top + 0.5f * maxHeight, componentDistance);
				}
				ObjectDataContainer contained = containers[i];

				float moveX = left;
				float moveY = top + 0.5f * (maxHeight - GetContainerHeight(contained));
				MoveContainer(contained, new PointF(moveX, moveY));
				left += GetContainerWidth(contained) + componentDistance;

				container.AddContainerContents(contained);
			}
		}
	}
}
