/*
 * Holds the gem definition tool's state: a gem id, a polymer repeat hint flag, and a saved object
 * data container. The two public properties are hidden from the property grid.
 */
using System.ComponentModel;
using bradeto.Lib.Classes;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Storing;
using System.Xml.Serialization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.GemTemplates.GemDefinitionTool
  {
  [DefaultProperty("GemId")]
  public class GemDefinitionToolData : ToolData
    {
    // standard data
    private int gemId;
    private bool polymerRepete_Gem;
    /// <summary>
    /// The container is stored and returned by reference without cloning. It stays null until
    /// assigned.
    /// </summary>
    private ObjectDataContainer SavedSelectedObjectDataContainer;
    public GemDefinitionToolData() : base()
      {
      }

    [Browsable(false)]
    public int GemId
      {
      get
        {
        return gemId;
        }
      set
        {
        gemId = value;
        }
      }
    [Browsable(false)]
    public bool PolymerRepeteGem_Hint
      {
      get
        {
        return polymerRepete_Gem;
        }
      set
        {
        polymerRepete_Gem = value;
        }
      }

    internal ObjectDataContainer SavedSelectedObject
      {
      get
        {
        return SavedSelectedObjectDataContainer;
        }
      set
        {
        SavedSelectedObjectDataContainer = value;
        }
      }
    }
  }
