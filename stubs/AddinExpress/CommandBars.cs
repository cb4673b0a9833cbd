// Stand-in for the host framework's command bar components (Excel's menus and toolbars).
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXClick_EventHandler(object sender);

    public enum ADXMsoBarPosition { adxMsoBarPopup }

    public enum ADXMsoButtonStyle { adxMsoButtonIconAndCaption }

    public class ADXCommandBar : ADXComponent
    {
        private readonly List<ADXCommandBarControl> _controls = new List<ADXCommandBarControl>();

        public ADXCommandBar(IContainer container) : base(container) { }

        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public List<ADXCommandBarControl> Controls { get { return _controls; } }
        public string Description { get; set; }
        public ADXMsoBarPosition Position { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public int UpdateCounter { get; set; }
    }

    public class ADXCommandBarControl : ADXComponent
    {
        public ADXCommandBarControl(IContainer container) : base(container)
        {
            Visible = true;
        }

        public bool BeginGroup { get; set; }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public string DescriptionText { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get; set; }
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        private readonly List<ADXCommandBarControl> _controls = new List<ADXCommandBarControl>();

        public ADXCommandBarPopup(IContainer container) : base(container) { }

        public List<ADXCommandBarControl> Controls { get { return _controls; } }
        public int Id { get; set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }

        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public string TooltipText { get; set; }

        public event ADXClick_EventHandler Click;

        /// <summary>
        /// What the host does when the button is clicked.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
                Click(this);
        }
    }
}
