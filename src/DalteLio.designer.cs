using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        private System.Windows.Forms.ContextMenuStrip rectContextMenu;
        private System.Windows.Forms.ToolStripMenuItem autoTrackingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip globalContextMenu;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ToolStripMenuItem pinToolStripMenuItem;
        private System.Windows.Forms.Panel panelMainMiddle;
        private RoundedButton.RoundedButton roundedButtonAutoTracking;
        private Color m_button_color;
    }
}
