/*
 * Turns a Tools value into a new ITool bound to the given editor. Some values share a class:
 * SelectTool and SelectMoleculeTool both give SelectTool, the two charge values both give
 * ChargeTool, and TextTool gives MultiTextTool. Values not listed give null.
 */
namespace bradeto.Lib.Controls.ChemEdit.Tools
	{
	using ArrowTool;
	using AtomTool;
	using BondTool;
	using BracketTool;
	using ChainTool;
	using HotSpotChangeTool;
	using HotSpotTool;
	using MappingTool;
	using MetalBondTool;
	using PlusTool;
	using SelectTool;
	using TemplateTool;
	using TextTool;
	using RubberTool;
	using ChargeTool;
	using BondTopologyTool;

	internal sealed class ToolFactory
		{
		private ToolFactory()
			{
			}

		/// <summary>
		/// Each call builds a new instance, so no tool state is shared between calls. Callers must
		/// handle null.
		/// </summary>
		public static ITool CreateTool(Tools toolType, IEditor editor)
			{
			switch(toolType)
				{
				case Tools.ArrowTool:
					return new ArrowTool.ArrowTool(editor);

				case Tools.AtomTool:
					return new AtomTool.AtomTool(editor);

				case Tools.BondTool:
					return new BondTool.BondTool(editor);

				case Tools.BracketTool:
					return new BracketTool.BracketTool(editor);

				case Tools.ChainTool:
					return new ChainTool.ChainTool(editor);

				case Tools.HotSpotChangeTool:
					return new HotSpotChangeTool.HotSpotChangeTool(editor);

				case Tools.HotSpotTool:
					return new HotSpotTool.HotSpotTool(editor);
				
				case Tools.MappingTool:
					return new MappingTool.MappingTool(editor);
				
				case Tools.PlusTool:
					return new PlusTool.PlusTool(editor);
				
				case Tools.SelectTool:
				// Only the editor is passed to the constructor, so the difference between these
				// two values is not handed over here.
				case Tools.SelectMoleculeTool:
					return new SelectTool.SelectTool(editor);

				case Tools.TemplateTool:
					return new TemplateTool.TemplateTool(editor);

				case Tools.TextTool:
					return new TextTool.MultiTextTool(editor);

				case Tools.RubberTool:
					return new RubberTool.RubberTool(editor);

				case Tools.ChargeIncreaseTool:
				// Increase and decrease share one class, and the toolType is not passed to it.
				case Tools.ChargeDecreaseTool:
					return new ChargeTool.ChargeTool(editor);
			
				case Tools.MetalBondTool:
					return new MetalBondTool.MetalBondTool(editor);

				case Tools.BondTopologyTool:
					return new BondTopologyTool.BondTopologyTool(editor);
				// Any Tools value without a case, for example a newly added one, returns null.
				default:					
					return null;
				}
			}
		}
	}
