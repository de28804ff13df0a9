// Stand-in for AjaxControlToolkit's AlwaysVisibleControlExtender: a plain control that keeps the
// properties the markup sets and renders nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class AlwaysVisibleControlExtender : Control
    {
        public string TargetControlID { get; set; }

        public int VerticalOffset { get; set; }

        public int HorizontalOffset { get; set; }

        public string VerticalSide { get; set; }

        public string HorizontalSide { get; set; }

        public float ScrollEffectDuration { get; set; }
    }
}
