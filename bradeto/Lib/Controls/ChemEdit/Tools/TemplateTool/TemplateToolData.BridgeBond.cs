using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool {
#if DUPLICATE_TEMPLATE // a repeat: the other half of TemplateToolData holds the template
    [DefaultProperty("BridgeBondData")]
#endif
    public partial class TemplateToolData : ToolData {
#if DUPLICATE_TEMPLATE
        private ObjectDataContainer template;
#endif
        private BondData bridgeBondData = new BondData();

        private float bridgeBondLength = 22.5f;

#if DUPLICATE_TEMPLATE
        [Browsable(false)]
        public ObjectDataContainer Template {
            get {
                return template;
            }
            set {
                if (value == null) {
                    template = null;
                    return;
                }
                template = value;
            }
        }
#endif

        [Category("Tool data")]
        [Description("The data to use for bond bridges.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BondData BridgeBondData {
            get {
                return bridgeBondData;
            }
            set {
                bridgeBondData = value;
            }
        }

        [DefaultValue(22.5f)]
        [Category("Tool data")]
        [Description("The bridge bond length in point.")]
        public float BridgeBondLength {
            get {
                return bridgeBondLength;
            }
            set {
                bridgeBondLength = value;
            }
        }
    }
}
