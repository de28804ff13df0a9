// Stand-in for AjaxControlToolkit's AlwaysVisibleControlExtender: a plain control that keeps the
// properties the markup sets and renders nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class AlwaysVisibleControlExtender : Control
    {
        public string TargetControlID { get; set; }

        public string VerticalSide { get; set; }

        public string HorizontalSide { get; set; }
    }
}
