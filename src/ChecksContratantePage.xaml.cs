/*
 * Builds a check-in/check-out screen in code: a black vertical root holding a white button row, a
 * white listing area and a white footer, in that order. The constructor creates the four layouts
 * as fields, runs InitializeComponent, and then MontarTela fills the layouts and sets the root as
 * the page content. LoadHelp then starts a first-visit hint. The hint is tracked in the local
 * database by a key, so its popup appears only while no record with that key exists. The footer's
 * Voltar button returns to the previous page.
 */
using bellato.Component;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecksContratantePage : ContentPage
    {

        /// <summary>
        /// Root container; its black background with zero padding sits behind the three white
        /// sections.
        /// </summary>
        StackLayout stPrincipal;
        StackLayout stButtons;
        StackLayout stListagem;
        StackLayout stRodape;

        public ChecksContratantePage()
        {
            stPrincipal = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Padding = 0
            };

            // A height of 70 with padding 5 leaves 60 inside, which matches the 60 HeightRequest
            // of the Checkin and Checkout buttons.
            stButtons = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 70,
                Padding = 5,
                BackgroundColor = Color.White,
            };


            stListagem = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                BackgroundColor = Color.White,
            };


            // EndAndExpand pins the footer to the bottom of the root, below the listing that fills
            // the remaining height.
            stRodape = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                BackgroundColor = Color.White,
                HeightRequest = 40
            };


            // MontarTela runs after InitializeComponent, so the Content it assigns is what the
            // page shows, replacing any content set from XAML.
            InitializeComponent();
            MontarTela();
            // LoadHelp is async void and not awaited, so the constructor returns before the
            // database lookup and popup finish.
            LoadHelp("Registre aqui o início e o término do turno de sua equipe.", "CheksContratantePage");

        }

        private async void LoadHelp(string _message, string nameKey)
        {
            if (await App.Database.GetItemChaveAsync(nameKey) == null)
            {
                // The record is saved before the popup is pushed, so the hint counts as shown even
                // if the popup is dismissed at once.
                await App.Database.SaveItemAsync(new TodoItem()
                {
                    Done = true,
                    Name = nameKey,
                    Notes = _message
                });
                var popup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(popup, true);
            }
        }

        private void LoadListagem(List<ChecksDTO> checks)
        {
          

        }

        private void MontarTela()
        {
            // The order of these Add calls sets the vertical order: buttons on top, listing in the
            // middle, footer at the bottom.
            stPrincipal.Children.Add(stButtons);
            stPrincipal.Children.Add(stListagem);
            stPrincipal.Children.Add(stRodape);


            // StartAndExpand here and EndAndExpand on Checkout push the two buttons to opposite
            // ends of the horizontal row.
            var btnCheckin = new Button()
            {
                Text = "Checkin",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 60,
                WidthRequest = 120,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#8CCDDA"),
                BorderRadius = 5
            };

            // Starts disabled, so Checkin is the only tappable button in the top row when the page
            // opens.
            var btnCheckout = new Button()
            {
                Text = "Checkout",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 60,
                WidthRequest = 120,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#7B4597"),
                BorderRadius = 5,
                IsEnabled = false

            };

            stButtons.Children.Add(btnCheckin);
            stButtons.Children.Add(btnCheckout);



            var btnVoltar = new Button()
            {
                Text = "Voltar",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 60,
                WidthRequest = 120,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#7B4597"),
                BorderRadius = 5
            };

            btnVoltar.Clicked += BtnVoltar_Clicked;
            stRodape.Children.Add(btnVoltar);

            this.Content = stPrincipal;
        }

        /// <summary>
        /// PopAsync returns to the page beneath this one on the navigation stack.
        /// </summary>
        private async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void LoadHeadListagem()
        {
            
        }
    }
}
