/*
 * Holds the template tool's settings: a template container plus its type, name and category. The
 * Template property clones on both get and set, so callers never receive or hand over the stored
 * instance itself. To change the stored template, assign a container back through the setter. Null
 * is accepted and passed through.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
	{
	[DefaultProperty("Template")]
  public partial class TemplateToolData : ToolData
		{
    // standard data
    private ObjectDataContainer template=new ObjectDataContainer();
    /// <summary>
    /// The type defaults to General, and the name and category both default to "Unknown".
    /// </summary>
    private bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool.TemplateTypes templateType=bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool.TemplateTypes.General;
    private String           templateName="Unknown";
    private String           templateCategory="Unknown";

    public TemplateToolData()
      {
      }
    
    [Browsable(false)]
      public TemplateTypes TemplateType
        {
        get
          {
          return templateType;
          }
        set
          {
          templateType=value;
          }
        }

    [Browsable(false)]
      public String TemplateCategory 
      {
        get
          {
          return templateCategory;
          }
        set
          {
          templateCategory=value;
          }
      }

      [Browsable(false)]
      public String TemplateName 
      {
      get
        {
        return templateName;
        }
      set
        {
        templateName=value;
        }
      }

      [TypeConverter(typeof(ExpandableObjectConverter))]
      [Category("Tool data")]
        [Description("The data to use for the template")]
      public ObjectDataContainer Template 
      {
      get
        {
        // Each read returns a new clone, and null stays null. Callers that clone again, such as
        // AddAtBond, end up copying twice per use.
        return (template == null) ? null : (ObjectDataContainer)template.Clone();
        }
      set
        {
        // Stores a clone rather than the caller's reference, so later changes to the passed
        // container's own state are not picked up.
        template=(value == null) ? null : (ObjectDataContainer)value.Clone();
        }
      }
    }
	}
