/*
 * Data holder for one section: header text, header colors, and the view shown as its body.
 */
using Xamarin.Forms;

namespace bellato.Component
{
    public class AccordionSource
    {
        public string HeaderText { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color HeaderBackGroundColor { get; set; }
        public View ContentItems { get; set; }
    }
}
