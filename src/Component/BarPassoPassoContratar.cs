/*
 * Draws a five-step progress bar with a title row above a row of numbered buttons, where the
 * current step's button sits on a purple panel and the others sit on black. Assigning _passo
 * stores the step and rebuilds the bar through LoadBarPassoPassoContratar, which fills the layouts
 * via CriarPassoApasso and then shows them as Content. Until a step is assigned or loaded, only an
 * empty placeholder is shown.
 */
using System;
using Xamarin.Forms;


namespace bellato.Component
{
    public class BarPassoPassoContratar : ContentView
    {
        /// <summary>
        /// Registered under the name "_passo" with default 1 and two-way binding, but with no
        /// change callback, so only writes through the _passo setter redraw the bar.
        /// </summary>
        public static readonly BindableProperty Passo =
                               BindableProperty.Create("_passo", typeof(int), typeof(BarPassoPassoContratar), 1, BindingMode.TwoWay);
        public int _passo
        {
            get { return (int)GetValue(Passo); }
            set
            {
                SetValue(Passo, value);
                // The redraw follows the store so the bar reflects the new step; a value outside 1
                // to 5 is still stored and drawn, with no step highlighted.
                LoadBarPassoPassoContratar(value);
            }
        }

        /// <summary>
        /// Layout tree built by CriarPassoApasso: stackBar holds stacklinha1 (the title) over
        /// stacklinha2, which holds the five stackBtn panels, one button each.
        /// </summary>
        StackLayout stackBar, stacklinha2, stacklinha1, stackBtn1, stackBtn2, stackBtn3, stackBtn4, stackBtn5;
        Button btnPasso01, btnPasso02, btnPasso03, btnPasso04, btnPasso05;
        Label lblTitulo, lblInd;

        public BarPassoPassoContratar()
        {

            stackBar  = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black, Spacing = 0 };
            stacklinha2 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black};
            stacklinha1 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black, Padding = 0, Spacing = 0 };
            stackBtn1 = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black };
            stackBtn2 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black };
            stackBtn3 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black };
            stackBtn4 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black };
            stackBtn5 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Color.Black };
            // The buttons differ only in their number text; a step is marked by the color of the
            // panel around its button, not by the button itself.
            btnPasso01 = new Button { HorizontalOptions = LayoutOptions.Center, BackgroundColor = Color.White, BorderColor = Color.Purple, TextColor = Color.Purple, BorderWidth = 1, BorderRadius = 25, HeightRequest = 40, WidthRequest = 40, Text = "1" };
            btnPasso02 = new Button { HorizontalOptions = LayoutOptions.Center, BackgroundColor = Color.White, BorderColor = Color.Purple, TextColor = Color.Purple, BorderWidth = 1, BorderRadius = 25, HeightRequest = 40, WidthRequest = 40, Text = "2" };
            btnPasso03 = new Button { HorizontalOptions = LayoutOptions.Center, BackgroundColor = Color.White, BorderColor = Color.Purple, TextColor = Color.Purple, BorderWidth = 1, BorderRadius = 25, HeightRequest = 40, WidthRequest = 40, Text = "3" };
            btnPasso04 = new Button { HorizontalOptions = LayoutOptions.Center, BackgroundColor = Color.White, BorderColor = Color.Purple, TextColor = Color.Purple, BorderWidth = 1, BorderRadius = 25, HeightRequest = 40, WidthRequest = 40, Text = "4" };
            btnPasso05 = new Button { HorizontalOptions = LayoutOptions.Center, BackgroundColor = Color.White, BorderColor = Color.Purple, TextColor = Color.Purple, BorderWidth = 1, BorderRadius = 25, HeightRequest = 40, WidthRequest = 40, Text = "5" };
            lblTitulo = new Label { Text = "Etapas do Briefing", TextColor = Color.AntiqueWhite, FontAttributes = FontAttributes.Italic, FontSize = 16, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblInd = new Label { Text = "^", FontAttributes = FontAttributes.None, TextColor = Color.FromHex("#8CCDDA"), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, FontSize = 32, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Start, XAlign = TextAlignment.Center, YAlign = TextAlignment.Start, BackgroundColor = Color.White };

            // Empty placeholder: the default step of 1 is not drawn here, because a
            // BindableProperty default does not run the setter that builds the bar.
            Content = new StackLayout();
        }


        public void LoadBarPassoPassoContratar(int passo)
        {

            CriarPassoApasso(passo);
            // Content is set after the tree is filled, replacing the placeholder or the previous
            // bar with the same stackBar instance.
            Content = stackBar;
        }


        /// <summary>
        /// Adds the title and buttons to their panels, colors the panels, then nests them into
        /// stackBar; the same field instances are reused on every call.
        /// </summary>
        private void CriarPassoApasso(int ind)
        {
            stacklinha1.Children.Add(lblTitulo);
            stackBtn1.Children.Add(btnPasso01);
            stackBtn2.Children.Add(btnPasso02);
            stackBtn3.Children.Add(btnPasso03);
            stackBtn4.Children.Add(btnPasso04);
            stackBtn5.Children.Add(btnPasso05);
            // Every panel is reset to black first, so only the current step's panel ends up purple
            // even when the step changed since the last call.
            stackBtn1.BackgroundColor = stackBtn2.BackgroundColor = stackBtn3.BackgroundColor = stackBtn4.BackgroundColor = stackBtn5.BackgroundColor = Color.Black;
            // Example: ind 3 leaves panels 1, 2, 4 and 5 black and makes panel 3 purple; ind 0 or
            // 6 matches no branch and leaves all five black.
            if (ind == 1) {
                stackBtn1.BackgroundColor = Color.Purple;
            }
            if (ind == 2)
            {
                stackBtn2.BackgroundColor = Color.Purple;
            }
            if (ind == 3)
            {
                stackBtn3.BackgroundColor = Color.Purple;
            }
            if (ind == 4)
            {
                stackBtn4.BackgroundColor = Color.Purple;
            }
            if (ind == 5)
            {
                stackBtn5.BackgroundColor = Color.Purple;
            }

            stacklinha2.Children.Add(stackBtn1);
            stacklinha2.Children.Add(stackBtn2);
            stacklinha2.Children.Add(stackBtn3);
            stacklinha2.Children.Add(stackBtn4);
            stacklinha2.Children.Add(stackBtn5);
            // The title row goes in first so it sits above the button row in the vertical
            // stackBar.
            stackBar.Children.Add(stacklinha1);
            stackBar.Children.Add(stacklinha2);

        }
    }
}
