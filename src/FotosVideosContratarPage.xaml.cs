/*
 * A Xamarin.Forms modal page that lets a user pick up to four photos, one for each order slot from
 * 1 to 4. The constructor takes the caller's image list and user, tags four Image controls "img1"
 * to "img4" and shows any server images already stored for those slots. Tapping an image opens the
 * gallery picker, uploads the photo for that slot and then updates or adds the matching list
 * entry. Saving sends the whole list to the API, hands the returned list to ModalHandler and
 * closes the modal; a help popup shows once, on the first visit.
 */
using bellato.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using bellato.Component;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;


namespace bellato
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FotosVideosContratarPage : ContentPage, INotifyPropertyChanged
	{
		/// <summary>
		/// Base URL that each entry's stored pathUri filename is appended to, to form the remote
		/// image address.
		/// </summary>
		public static string pathURL = "http://imagens.example/server/fotos/";

		public FotosVideosContratarPage (List<LogoVideoDTO> lstImagens, Usuario usuario)
		{
			InitializeComponent ();

            this.BindingContext = this;

            IsLoading = true;

            Imagens = lstImagens;

            Usuario = usuario;

            // Must run after Imagens is assigned, because it reads the list to choose each image's
            // source.
            LoadImagens();

            btnVoltar.Clicked += BtnVoltar_Clicked;
            btnSalvar.Clicked += BtnSalvar_Clicked;

            IsLoading = false;

            LoadHelp("Escolha suas melhores fotos! Sugestão: 2 de rosto e 2 de corpo inteiro.", "FotosVideosContratarPage");
        }

        /// <summary>
        /// Shows the popup only when the local database has no item under nameKey; saving that item
        /// before showing it means later visits skip the popup.
        /// </summary>
        private async void LoadHelp(string _message, string nameKey)
        {
            var _isCreatedAccount = await App.Database.GetItemChaveAsync(nameKey);
            if (_isCreatedAccount == null)
            {
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });
                PopupPage popup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(popup, true);
            }
        }

        /// <summary>
        /// Set by the caller; invoked with the saved list as its first argument after a successful
        /// save, just before the modal is popped.
        /// </summary>
        public Func<object, object, object> ModalHandler { get; internal set; }

        /// <summary>
        /// On success IsLoading stays true because the page closes; only the failure path resets it
        /// and shows an alert.
        /// </summary>
        private async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsLoading = true;

                var api = new ApiClient();

                Imagens = await api.SaveLogoVideo(Imagens);

                ModalHandler?.Invoke(Imagens, EventArgs.Empty);

                await Navigation.PopModalAsync();
            }
            catch (Exception)
            {
                IsLoading = false;
                await DisplayAlert("bellato", "Problemas ao salvar dados, tente novamente.", "Ok");
            }
        }

        /// <summary>
        /// One TapGestureRecognizer is shared by all four images, and the handler tells them apart
        /// by their propName tag. Sources are set only for a non-empty list; otherwise the images
        /// keep their XAML defaults.
        /// </summary>
        private void LoadImagens()
        {
            var tap = new TapGestureRecognizer();
                tap.Tapped += tapImage_Tapped;

            imagem1.SetValue(propName, "img1");
            imagem1.GestureRecognizers.Add(tap);

            imagem2.SetValue(propName, "img2");
            imagem2.GestureRecognizers.Add(tap);

            imagem3.SetValue(propName, "img3");
            imagem3.GestureRecognizers.Add(tap);

            imagem4.SetValue(propName, "img4");
            imagem4.GestureRecognizers.Add(tap);

            //Definindo visualizacao

            if (Imagens != null && Imagens.Count > 0)
            {
                imagem1.Source = LoadImageSource(1);
                imagem2.Source = LoadImageSource(2);
                imagem3.Source = LoadImageSource(3);
                imagem4.Source = LoadImageSource(4);
            }
        }

        /// <summary>
        /// Returns null for a slot with no entry, so that image shows nothing; remote images are
        /// cached for five days.
        /// </summary>
        private UriImageSource LoadImageSource(int ordem)
        {
            if (!Imagens.Any(x => x.Ordem == ordem))
            {
                return null;
            }

            return new UriImageSource()
            {
                Uri = new Uri(LoadImagenSource(ordem)),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };
        }

        /// <summary>
        /// If a slot has duplicate entries, the first one is used. Example: slot 2 with pathUri
        /// "a.jpg" yields pathURL followed by "a.jpg".
        /// </summary>
        private string LoadImagenSource(int ordem)
        {
            if (!Imagens.Any(x => x.Ordem == ordem))
            {
                return null;
            }

            var filename = Imagens.Where(x => x.Ordem == ordem).FirstOrDefault()?.pathUri; 

            return pathURL + filename;
        }

        #region PAGE

        bool isLoading;

        /// <summary>
        /// Used only as a tag on the images, to hold each one's slot name.
        /// </summary>
        private BindableProperty propName = BindableProperty.Create("Name", typeof(string), typeof(string), null);

        public List<LogoVideoDTO> Imagens { get; set; }

        public Usuario Usuario { get; set; }

        public bool IsLoading
        {
            set
            {
                this.isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
            get
            {
                return this.isLoading;
            }
        }

        

        #region ELEMENTOS

        private async void tapImage_Tapped(object sender, EventArgs e)
        {
            IsLoading = true;

            Image img = sender as Image;

            var name = img.GetValue(propName).ToString();

            // Example: the tag "img3" becomes "3" and then order 3.
            var _ordem = Convert.ToInt16(name.Replace("img", ""));

            ApiClient api = new ApiClient();

            // If picking is unsupported or the user cancels, nothing changes and only the loading
            // flag is cleared.
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                    CompressionQuality = 30,
                    CustomPhotoSize = 30
                });

                if (photo != null)
                {
                    var imageUrl = photo.Path;

                    // Uploads right away; the list itself is persisted only when Save is pressed.
                    var response =  await api.UploadImagem(imageUrl, _ordem, Usuario.UsuarioId);

                    if (response.Sucesso)
                    {
                        // An existing entry for the slot is updated in place; otherwise a new
                        // entry is added for the current user.
                        if (Imagens.Any(x => x.Ordem == _ordem))
                        {
                            Imagens.Where(x => x.Ordem == _ordem).FirstOrDefault().pathLocal = imageUrl;
                            Imagens.Where(x => x.Ordem == _ordem).FirstOrDefault().pathUri = DefinirPath(response.Mensagem);
                        }
                        else
                        {
                            Imagens.Add(new LogoVideoDTO
                            {
                                Ordem = _ordem,
                                dtCriacao = DateTime.Now,
                                st = true,
                                pathLocal = imageUrl,
                                pathUri = DefinirPath(response.Mensagem),
                                UsuarioId = Usuario.UsuarioId
                            });
                        }

                        // Shows the local file rather than reloading the uploaded copy from the
                        // server.
                        img.Source = imageUrl;
                    }
                    else
                    {
                        // A failed upload blanks the tapped image.
                        img.Source = null;
                    }
                    
                }
            }

            IsLoading = false;
        }

        private static string DefinirPath(string nameFile)
        {
            // Strips the JSON wrapper from the response message, so {"Message":"x.jpg"} becomes
            // x.jpg.
            return nameFile.Replace("{\"Message\":\"", "").Replace("}", "").Replace("\"","");
        }

        private async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        #endregion



        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies bindings, such as the ones on IsLoading, that a property changed.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
