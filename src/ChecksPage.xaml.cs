/*
 * Lays out a check-in/check-out screen from code and shows a one-time hint about it. The
 * constructor builds four StackLayout fields, calls InitializeComponent, and then MontarTela nests
 * the button row, listing and footer inside the black root and makes the root the page content.
 * LoadHelp checks the local database for the key "CheksPage". It shows the popup only if no record
 * with that key exists and writes that record first. The Voltar button pops the page.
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
    public partial class ChecksPage : ContentPage
    {

        /// <summary>
        /// Black root layout with no padding, acting as the backdrop for the white sections added
        /// to it.
        /// </summary>
        StackLayout stPrincipal;
        StackLayout stButtons;
        StackLayout stListagem;
        StackLayout stRodape;

        public ChecksPage()
        {
            stPrincipal = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Padding = 0
            };

            // With padding 5, this 70-high row leaves exactly 60 for the buttons inside, matching
            // their HeightRequest.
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


            // EndAndExpand keeps the footer at the bottom edge, below the listing that takes the
            // free vertical space.
            stRodape = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                BackgroundColor = Color.White,
                HeightRequest = 40
            };


            // The content assigned in MontarTela must come after InitializeComponent so it is the
            // content shown, rather than anything loaded from XAML.
            InitializeComponent();
            MontarTela();
            // Not awaited: LoadHelp is async void, so the page finishes constructing while the
            // database check runs.
            LoadHelp("No local do evento, faça o seu check-in e check-out por aqui.", "CheksPage");

        }

        private async void LoadHelp(string _message, string nameKey)
        {
            if (await App.Database.GetItemChaveAsync(nameKey) == null)
            {
                 // Saving before pushing the popup marks the hint as seen even if the user closes
                 // the popup immediately.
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
            // The order of these Add calls sets the vertical order: button row on top, then
            // listing, then footer.
            stPrincipal.Children.Add(stButtons);
            stPrincipal.Children.Add(stListagem);
            stPrincipal.Children.Add(stRodape);


            // StartAndExpand on Checkin and EndAndExpand on Checkout spread the two buttons to the
            // left and right ends of the row.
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

            // Created disabled, so Checkin is the only active button in the top row at first.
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
        /// PopAsync goes back to the previous page on the navigation stack.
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
