// Stand-in for the GP host's Microsoft.Dexterity.Shell: the form base class that gives an add-in's
// Windows Forms GP's look. Here the providers only keep what they are told; nothing is restyled.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Dexterity.Shell
{
    public enum DexButtonType { Field, ToolbarWithSeparator }

    public class DexButtonProvider
    {
        private readonly Dictionary<Control, DexButtonType> types = new Dictionary<Control, DexButtonType>();
        public void SetButtonType(Control control, DexButtonType type) { types[control] = type; }
        public DexButtonType GetButtonType(Control control) { DexButtonType type; return types.TryGetValue(control, out type) ? type : DexButtonType.Field; }
    }

    public class DexLabelProvider
    {
        private readonly Dictionary<Control, string> links = new Dictionary<Control, string>();
        public void SetLinkField(Control label, string field) { links[label] = field; }
        public string GetLinkField(Control label) { string field; return links.TryGetValue(label, out field) ? field : null; }
    }

    public class DexUIForm : Form
    {
        protected DexButtonProvider dexButtonProvider = new DexButtonProvider();
        protected DexLabelProvider dexLabelProvider = new DexLabelProvider();

        public bool HResizeable { get; set; }
        public bool VResizeable { get; set; }
    }
}
