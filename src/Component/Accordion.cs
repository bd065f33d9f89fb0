using System.Collections.Generic;
using Xamarin.Forms;

namespace bellato.Component
{
    /// <summary>
    /// Stacks one section per AccordionSource: a header button that shows or hides its ContentItems.
    /// </summary>
    public class Accordion : ContentView
    {
        public List<AccordionSource> DataSource { get; set; }

        /// <summary>
        /// Opens the first section when DataBind builds them; the others start closed.
        /// </summary>
        public bool FirstExpanded { get; set; }

        public void DataBind()
        {
            var stack = new StackLayout { Spacing = 1 };
            bool first = true;
            foreach (var source in DataSource)
            {
                var header = new Button
                {
                    Text = source.HeaderText,
                    TextColor = source.HeaderTextColor,
                    BackgroundColor = source.HeaderBackGroundColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var content = source.ContentItems;
                if (content != null)
                {
                    content.IsVisible = first && FirstExpanded;
                    header.Clicked += (s, e) => content.IsVisible = !content.IsVisible;
                }
                stack.Children.Add(header);
                if (content != null)
                    stack.Children.Add(content);
                first = false;
            }
            Content = stack;
        }
    }
}
