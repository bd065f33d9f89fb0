/*
 * A modal page for four photo slots, each image tagged "img1" to "img4" through a bindable
 * property and all sharing one tap recognizer. Tapping a slot picks a photo from the device,
 * uploads it through ApiClient with the slot number, and records the local path and server file
 * name in Imagens under that Ordem. Saving sends the whole list to the API, passes the returned
 * list to ModalHandler and closes the modal. IsLoading raises PropertyChanged so views bound to
 * the page, its own binding context, can show progress. A help popup appears only while no
 * database item with the page's name exists.
 */
using Plugin.FileUploader.Abstractions;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using bellato.Component;
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using System.Net.Http.Headers;
using bellato.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FotosVideosPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// LoadImagenSource builds each image URL by appending an item's pathUri to this base.
        /// </summary>
        public static string pathURL = "http://fotos-server.example/server/fotos/";
        private bool isLoading;
        public List<FotoVideoDTO> Imagens { get; set; }
        /// <summary>
        /// After a successful save it is called with the saved list first and EventArgs.Empty
        /// second.
        /// </summary>
        public Func<object, object, object> ModalHandler { get; internal set; }
        public Usuario Usuario { get; set; }

        /// <summary>
        /// Stores each image's slot tag; tapImage_Tapped reads it back to learn which order number
        /// was tapped.
        /// </summary>
        private BindableProperty propName = BindableProperty.Create("Name", typeof(string), typeof(string), null);

        public FotosVideosPage(List<FotoVideoDTO> lstImagens, Usuario usuario)
        {
            InitializeComponent();

            BindingContext = this;
            // IsLoading goes true and back to false within this synchronous constructor, before
            // LoadHelp's awaited work finishes.
            IsLoading = true;
            Imagens = lstImagens;
            Usuario = usuario;
            // Tap handlers are attached even when the list is null or empty; image sources are set
            // only when it has items.
            LoadImagens();

            btnVoltar.Clicked += BtnVoltar_Clicked;
            btnSalvar.Clicked += BtnSalvar_Clicked;
            IsLoading = false;

            LoadHelp("Escolha suas melhores fotos! Sugestão: 2 de rosto e 2 de corpo inteiro.", nameof(FotosVideosPage));
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            // The help item is saved before the popup is shown, so later visits find it and skip
            // the popup.
            var helpItem = await App.Database.GetItemChaveAsync(nameKey);
            if (helpItem == null)
            {
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });
                BasicPopup basicPopup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(basicPopup, true);
            }
        }

        private async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsLoading = true;

                var api = new ApiClient();
                // The API result replaces the local list, so the handler and later taps work with
                // the server's version.
                Imagens = await api.SaveFotoVideo(Imagens);

                //retorna o valor para o eventHandler
                ModalHandler?.Invoke(Imagens, EventArgs.Empty);

                await this.Navigation.PopModalAsync();
            }
            catch (Exception ex) {
                IsLoading = false;
                await DisplayAlert("bellato", "Error: " + ex.Message, "Ok");
            }
        }

        private void LoadImagens()
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += tapImage_Tapped;

            imagem1.SetValue(propName, "img1");
            imagem1.GestureRecognizers.Add(tapGestureRecognizer);

            imagem2.SetValue(propName, "img2");
            imagem2.GestureRecognizers.Add(tapGestureRecognizer);

            imagem3.SetValue(propName, "img3");
            imagem3.GestureRecognizers.Add(tapGestureRecognizer);

            imagem4.SetValue(propName, "img4");
            imagem4.GestureRecognizers.Add(tapGestureRecognizer);

            // A slot with no item of that Ordem gets a null source from LoadImageSource.
            if (Imagens != null && Imagens.Count > 0)
            {
                imagem1.Source = LoadImageSource(1);
                imagem2.Source = LoadImageSource(2);
                imagem3.Source = LoadImageSource(3);
                imagem4.Source = LoadImageSource(4);
            }
        }
        /// <summary>
        /// Returns null for a missing order, else a cached URI source so reopening the page need
        /// not download again.
        /// </summary>
        private UriImageSource LoadImageSource(int ordem)
        {
            if (!Imagens.Any(x => x.Ordem == ordem))
                return null;

            return new UriImageSource()
            {
                Uri = new Uri(LoadImagenSource(ordem)),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5,0,0,0) // 5 dias
            };
        }
        /// <summary>
        /// Uses the first item with the given order; for pathUri "a.jpg" it returns pathURL
        /// followed by "a.jpg", and a null pathUri yields just pathURL.
        /// </summary>
        private string LoadImagenSource(int ordem)
        {
            if (!Imagens.Any(x => x.Ordem == ordem))
                return null;

            var fotoVideo = Imagens.Where(x => x.Ordem == ordem).FirstOrDefault();

            string url = fotoVideo?.pathUri;

            return pathURL + url;
        }

        private async void tapImage_Tapped(object sender, EventArgs e)
        {
            IsLoading = true;

            // Holds the last step reached, so the error alert names the step that failed.
            string linhaErro = "";
            try
            {
                var img = sender as Image;
                string bindableProperty = img.GetValue(propName).ToString();
                // "img3" becomes "3" and then order 3.
                short _ordem = Convert.ToInt16(bindableProperty.Replace("img", ""));

                var api = new ApiClient();

                linhaErro = "CrossMedia";
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    linhaErro = "CrossMedia photo";
                    var mediaFile = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                        CompressionQuality = 30, //Compress quality 30%
                        CustomPhotoSize = 30
                    });

                    // A cancelled pick returns null and leaves the slot and list untouched.
                    if (mediaFile != null)
                    {
                        string imageUrl = mediaFile.Path;

                        linhaErro = "UploadImagem";
                        var result = await api.UploadImagem(imageUrl, _ordem, Usuario.UsuarioId);
                        linhaErro = "result";
                        if (result.Sucesso)
                        {
                            // An existing entry for the slot is updated in place, otherwise a new
                            // entry is appended, so a slot gets a second entry only if the list
                            // already had duplicates.
                            if (Imagens.Any(x => x.Ordem == _ordem))
                            {
                                Imagens.Where(x => x.Ordem == _ordem).FirstOrDefault().pathLocal = imageUrl;
                                Imagens.Where(x => x.Ordem == _ordem).FirstOrDefault().pathUri = DefinirPath(result.Mensagem);
                            }
                            else
                            {
                                Imagens.Add(new FotoVideoDTO()
                                {
                                    Ordem = _ordem,
                                    dtCriacao = DateTime.Now,
                                    st = true,
                                    pathLocal = imageUrl,
                                    pathUri = DefinirPath(result.Mensagem),
                                    UsuarioId = Usuario.UsuarioId
                                });
                            }

                            linhaErro = "Img";
                            // The slot shows the local file, not the server copy.
                            img.Source = imageUrl;
                        }
                        else
                        {
                            linhaErro = "Img =null";
                            // A failed upload clears the slot's picture but leaves its list entry
                            // as it was.
                            img.Source = null;
                        }
                    }
                }

                
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DisplayAlert("bellato", "Error: (" + linhaErro + ") " + ex.Message, "Ok");
            }

            // Reached on both the success and the caught-error paths.
            IsLoading = false;
        }
        /// <summary>
        /// Strips a JSON wrapper by plain text replacement: {"Message":"abc.jpg"} becomes abc.jpg;
        /// every quote and closing brace anywhere in the text is removed too.
        /// </summary>
        private static string DefinirPath(string nameFile)
        {
            return nameFile.Replace("{\"Message\":\"", "").Replace("}","").Replace("\"","");
        }

        private async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Hides the inherited event; because the class lists INotifyPropertyChanged again,
        /// listeners subscribing through that interface get this event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }

            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }
        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
