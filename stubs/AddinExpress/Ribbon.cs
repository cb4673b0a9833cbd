// Stand-in for the host framework's ribbon components (Excel's ribbon tabs, groups and buttons).
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public interface IRibbonControl
    {
        string Id { get; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public enum ADXRibbons { msrExcelWorkbook }

    public enum ADXRibbonXControlSize { Large }

    public class ADXRibbonControl : ADXComponent, IRibbonControl
    {
        public ADXRibbonControl(IContainer container) : base(container)
        {
            Visible = true;
        }

        public string Caption { get; set; }
        public string Id { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public string SuperTip { get; set; }
        public bool Visible { get; set; }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        private readonly List<ADXRibbonControl> _controls = new List<ADXRibbonControl>();

        public ADXRibbonTab(IContainer container) : base(container) { }

        public List<ADXRibbonControl> Controls { get { return _controls; } }
        public bool Shared { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        private readonly List<ADXRibbonControl> _controls = new List<ADXRibbonControl>();

        public ADXRibbonGroup(IContainer container) : base(container) { }

        public List<ADXRibbonControl> Controls { get { return _controls; } }
        public string ScreenTip { get; set; }
    }

    public class ADXRibbonSeparator : ADXRibbonControl
    {
        public ADXRibbonSeparator(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }

        public string Description { get; set; }
        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public ADXRibbonXControlSize Size { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>
        /// What the host does when the button is clicked.
        /// </summary>
        public void PerformClick()
        {
            if (OnClick != null)
                OnClick(this, this, false);
        }
    }
}
