/*
 * Builds the page where the client reviews the professionals proposed for each role of an event,
 * and approves them, swaps them out or moves on. The constructor assigns at most one candidate per
 * role from the caller's list, keeps the unassigned candidates as a pool of substitutes, and draws
 * one row per assigned person. The tap handlers find the row they belong to by walking Parent and
 * Children indexes, and read the person and photo index tagged on the row's photo Image. Approval
 * and substitution change the entries in lstProfissionais. The Continue button checks the approval
 * count, saves the event through ApiClient and then opens BrowserPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using bellato.Component;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModelosBriefingPage : ContentPage
    {
        /// <summary>
        /// Prefix joined by plain string concatenation to each stored photo path; the Images lists
        /// hold only the part after it.
        /// </summary>
        public string urlPath = "http://photos.example/server/fotos/";
        /// <summary>
        /// Holds one entry per filled role, and substitutes are appended to it. The handlers look
        /// entries up by IdUsuario with FirstOrDefault, so the first match wins.
        /// </summary>
        public List<ProfissionaisEvento> lstProfissionais = new List<ProfissionaisEvento>();
        /// <summary>
        /// Pool of candidates that were not assigned. TapReprovar takes from its front and removes
        /// what it takes, so each substitute is used once.
        /// </summary>
        public List<ProfissionaisEvento> lstProfissionaisBKP = new List<ProfissionaisEvento>();
        private EventoDTO Evento { get; set; }
        /// <summary>
        /// Static, so every instance shares it and each constructor overwrites it; it is passed on
        /// to BrowserPage.
        /// </summary>
        public static Usuario Usuario { get; set; }
        /// <summary>
        /// Attached to each row's photo Image to carry the user id of the person currently shown.
        /// The handlers read it back with ToString and Convert.ToInt32 to find that person's entry.
        /// </summary>
        BindableProperty propName = BindableProperty.Create(
                  propertyName: "Name",
                  returnType: typeof(string),
                  declaringType: typeof(string),
                  defaultValue: default(string),
                  defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Carries the index, within the shown person's Images, of the photo currently on screen;
        /// the tap handlers advance it.
        /// </summary>
        BindableProperty propIdFoto = BindableProperty.Create(
                propertyName: "idFoto",
                returnType: typeof(string),
                declaringType: typeof(string),
                defaultValue: default(string),
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Root layout, set as Content in LoadObjetos with the header, scroll area and footer in
        /// that order.
        /// </summary>
        private StackLayout stPrincipal = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            Padding = 0,
            Margin = new Thickness(5, 5, 5, 5),
            Spacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        private StackLayout stCorpoDoScroll = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            Padding = 0,
            Margin = new Thickness(2, 2, 2, 2),
            Spacing = 0,
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        private StackLayout stCabecalho = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            Padding = 0,
            Spacing = 0,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.Black

        };
        private ScrollView scrollCorpo = new ScrollView()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Fill
        };
        /// <summary>
        /// Receives one row per professional from LoadObjetosItens.
        /// </summary>
        private StackLayout stCorpo = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            Padding = 0,
            Margin = new Thickness(2, 2, 2, 2),
            Spacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            MinimumHeightRequest = 400
        };
        /// <summary>
        /// Footer that gets the Continue button once the rows are drawn.
        /// </summary>
        private StackLayout stRodape = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            Padding = 0,
            Margin = new Thickness(2, 2, 2, 2),
            Spacing = 0,
            VerticalOptions = LayoutOptions.EndAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 50,
            BackgroundColor = Color.FromHex("292929")
        };

        /// <summary>
        /// Step indicator set to step 4 and placed first in the header.
        /// </summary>
        Component.BarPassoPassoContratar bar = new Component.BarPassoPassoContratar()
        {
            _passo = 4
        };

        /// <summary>
        /// Navigation handed in by the caller and only passed on to BrowserPage; the pushes on this
        /// page use the page's own Navigation.
        /// </summary>
        public INavigation nav { get; private set; }
        /// <summary>
        /// Expects non-null evento.ModeloEventos, lstModelos and fotos, and a Usuario on every
        /// candidate, because Usuario.Nome is read for each one that is picked.
        /// </summary>
        public ModelosBriefingPage(EventoDTO evento, List<ModeloUsuario> lstModelos, List<FotoVideoDTO> fotos, Usuario usuario, INavigation _nav)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            nav = _nav;

            // LoadHelp is async void and not awaited, so construction carries on while its
            // database lookup runs.
            LoadHelp("Veja os profissionais que escolhemos para trabalhar em seu evento.", "Briefing");
            // Must run before LoadObjetosItens, because the rows and the button go into containers
            // that this call places in Content.
            LoadObjetos();
            Evento = evento;
            Usuario = usuario;
            // Only users with at least one photo are ever considered. This guarantees that every
            // entry built below has a non-empty Images list, so each row gets the photo Image that
            // the tap handlers index into.
            var lstUsuarioComFotos = fotos.Select(t => t.UsuarioId);


            // Each role gets at most one candidate, taken from the first tier that yields someone:
            // gender plus both attributes, then gender plus etnia, then gender plus requisito,
            // then gender alone. Every tier skips anyone already marked Selecionado, so one person
            // is not offered for two roles.
            foreach (var modelo in evento.ModeloEventos)
            {
                // Etnia is compared with CorCabelo and Requisito with CorPele in the tiers below,
                // so both are turned into ints first.
                var etnia = Convert.ToInt32(modelo.Etnia);
                var requisito = Convert.ToInt32(modelo.Requisito);

            // First tier. It takes the first match in lstModelos order and sets no
            // CaracteristicasDaSelecao, so the row's note label stays empty.
            var primeira = lstModelos.Where(w => lstUsuarioComFotos.Contains(w.UsuarioId)).Where(x => x.Selecionado == false && x.Genero == modelo.Genero && x.CorCabelo == etnia && x.CorPele == requisito).Take(1).ToList();
                // Stays 0 only when a tier found nobody, and that is the only thing that opens the
                // next tier.
                var count = 0;
                foreach (var it in primeira)
                {
                    lstProfissionais.Add(new ProfissionaisEvento
                    {
                        Altura = it.Altura.ToString(),
                        Idade = Idade(it.DataNascimento),
                        Manequim = it.Manequim.ToString(),
                        Nome = it.Usuario.Nome,
                        IdUsuario = it.UsuarioId,
                        Outros = it.Outros,
                        Turno = modelo.QtdTurnos,
                        Valor = modelo.ValorCache,
                        Images = fotos.Where(f => f.UsuarioId == it.UsuarioId).Select(p => p.pathUri).ToList(),
                        Tipo = modelo.Tipo
                        
                    });
                    count++;
                }

                // Selecionado is set on the caller's own ModeloUsuario objects, so the later roles
                // and the pool query at the end skip this person, and the caller's list is changed
                // as well.
                foreach (var it in primeira)
                {
                    it.Selecionado = true;
                }

                if (count < 1)
                {
                    // Second tier: gender and CorCabelo match, but CorPele may not.
                    var segunda = lstModelos.Where(w => lstUsuarioComFotos.Contains(w.UsuarioId)).Where(x => x.Selecionado == false && x.Genero == modelo.Genero && x.CorCabelo == etnia).Take(1).ToList();

                    foreach (var it in segunda)
                    {
                        lstProfissionais.Add(new ProfissionaisEvento
                        {
                            Altura = it.Altura.ToString(),
                            Idade = Idade(it.DataNascimento),
                            Manequim = it.Manequim.ToString(),
                            Nome = it.Usuario.Nome,
                            IdUsuario = it.UsuarioId,
                            Outros = it.Outros,
                            Images = fotos.Where(f => f.UsuarioId == it.UsuarioId).Select(p => p.pathUri).ToList(),
                            CaracteristicasDaSelecao = "Não atende os requisitos",
                            Turno = modelo.QtdTurnos,
                            Valor = modelo.ValorCache,
                            Tipo = modelo.Tipo
                        });
                        count++;
                        if (count == 1)
                            break;
                    }
                    foreach (var it in segunda)
                    {
                        it.Selecionado = true;
                    }
                }
                if (count < 1)
                {
                   // Third tier: gender and CorPele match, but CorCabelo may not.
                   var terceira = lstModelos.Where(w => lstUsuarioComFotos.Contains(w.UsuarioId)).Where(x => x.Selecionado == false && x.Genero == modelo.Genero && x.CorPele == requisito).Take(1).ToList();

                    foreach (var it in terceira)
                    {
                        lstProfissionais.Add(new ProfissionaisEvento
                        {
                            Altura = it.Altura.ToString(),
                            Idade = Idade(it.DataNascimento),
                            Manequim = it.Manequim.ToString(),
                            Nome = it.Usuario.Nome,
                            IdUsuario = it.UsuarioId,
                            Outros = it.Outros,
                            Images = fotos.Where(f => f.UsuarioId == it.UsuarioId).Select(p => p.pathUri).ToList(),
                            CaracteristicasDaSelecao = "Não atende a etnia",
                            Turno = modelo.QtdTurnos,
                            Valor = modelo.ValorCache,
                            Tipo = modelo.Tipo
                        });
                        count++;
                        if (count == 1)
                            break;
                    }
                    foreach (var it in terceira)
                    {
                        it.Selecionado = true;
                    }
                }
                if (count < 1)
                {
                    // Last tier, gender only. If it also finds nobody, the role gets no row.
                    // Example: roles one and two both need the same gender, A matches everything
                    // and B matches gender only. Role one takes A in the first tier; role two
                    // finds nobody in tiers one to three because A is now selected, so it takes B
                    // here with "Não atende os requisitos e etnia".
                    var quarta = lstModelos.Where(w => lstUsuarioComFotos.Contains(w.UsuarioId)).Where(x => x.Selecionado == false && x.Genero == modelo.Genero).Take(1).ToList();

                    foreach (var it in quarta)
                    {
                        lstProfissionais.Add(new ProfissionaisEvento
                        {
                            Altura = it.Altura.ToString(),
                            Idade = Idade(it.DataNascimento),
                            Manequim = it.Manequim.ToString(),
                            Nome = it.Usuario.Nome,
                            IdUsuario = it.UsuarioId,
                            Outros = it.Outros,
                            Images = fotos.Where(f => f.UsuarioId == it.UsuarioId).Select(p => p.pathUri).ToList(),
                            CaracteristicasDaSelecao = "Não atende os requisitos e etnia",
                            Turno = modelo.QtdTurnos,
                            Valor = modelo.ValorCache,
                            Tipo = modelo.Tipo
                        });
                        count++;
                        if (count == 1)
                            break;
                    }
                    foreach (var it in quarta)
                    {
                        it.Selecionado = true;
                    }
                }
            }

            // Everyone with photos still unselected, in lstModelos order. Tipo, Turno and Valor
            // stay unset until TapReprovar assigns the person to a role.
            lstProfissionaisBKP = lstModelos.Where(w => lstUsuarioComFotos.Contains(w.UsuarioId)).Where(z => z.Selecionado == false).Select(x => new ProfissionaisEvento
            {
                Altura = x.Altura.ToString(),
                Idade = Idade(x.DataNascimento),
                Manequim = x.Manequim.ToString(),
                Nome = x.Usuario.Nome,
                IdUsuario = x.UsuarioId,
                Outros = x.Outros,
                Images = fotos.Where(f => f.UsuarioId == x.UsuarioId).Select(p => p.pathUri).ToList()
            }).ToList();

            // Draws the assigned people only; the pool is never drawn as rows.
            LoadObjetosItens();

        }

        private void LoadObjetosItens()
        {
            LoadObjetosItens(lstProfissionais);
        }


        /// <summary>
        /// Gives the age in whole years as text. Example: the year difference is 30, but the
        /// birthday month is later than the current month, or it is the same month with a later
        /// day, so one is taken off and the result is "29 anos". On the birthday itself nothing is
        /// taken off.
        /// </summary>
        private string Idade(DateTime dataNascimento)
        {
            int idade = DateTime.Today.Year - dataNascimento.Year;

            if (dataNascimento.Month > DateTime.Today.Month || (dataNascimento.Month == DateTime.Today.Month && dataNascimento.Day > DateTime.Today.Day))
            {
                idade--;
            }
            return idade.ToString() + " anos";
        }

        /// <summary>
        /// Header order is the step bar, then a bold label that starts empty. The label is added
        /// after Content is assigned, which still shows because stCabecalho is already in the tree.
        /// </summary>
        private void LoadObjetos()
        {
            stPrincipal.Children.Add(stCabecalho);

            var lblNomeProduto = new Label
            {
                TextColor = Color.FromHex("#7B4597"),
                FontSize = 22,
                FontAttributes = FontAttributes.Bold,
                Text = $"",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(2, 2, 2, 2)
            };
            stCabecalho.Children.Add(bar);

            scrollCorpo.Content = stCorpo;


            stPrincipal.Children.Add(scrollCorpo);

            stPrincipal.Children.Add(stRodape);
            Content = stPrincipal;

            stCabecalho.Children.Add(lblNomeProduto);
        }

        /// <summary>
        /// Each row is spRow holding [spColuna, spColuna3]. spColuna holds [image strip, icon
        /// strip] and the icon strip holds [approve, more, reject]. spColuna3 holds [name line,
        /// height/age line, type line, size/note line]. The tap handlers reach these by fixed child
        /// indexes, so reordering any Add here breaks them.
        /// </summary>
        private void LoadObjetosItens(List<ProfissionaisEvento> lst)
        {
            foreach (var item in lst)
            {
                var spRow = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(2, 2, 2, 2),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    HeightRequest = 130
                };

                var spColuna = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = 0,
                    Margin = new Thickness(1, 1, 1, 1),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 130,
                    WidthRequest = 100
                };
                
                var spColunaImage = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(1, 1, 1, 1),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 90,
                    WidthRequest = 100
                };

                var spColunaIcon = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(1, 1, 1, 1),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 30,
                    WidthRequest = 100
                };
                
                var imgFoto = new Image();
                // With the photo filter in the constructor this branch is always taken for drawn
                // entries, and the handlers rely on the image strip having this Image as its first
                // child.
                if (item.Images != null && item.Images.Count > 0)
                {
                    imgFoto = new Image { Source = new Uri(urlPath + item.Images[0]), WidthRequest = 100 };
                    spColunaImage.Children.Add(imgFoto);
                    // The row starts on the person's first photo, index 0.
                    imgFoto.SetValue(propName, item.IdUsuario);
                    imgFoto.SetValue(propIdFoto, 0);
                }
                // Each row gets its own recognizers; the handlers work out which row was tapped
                // from the sender Image alone.
                var aprovar = new TapGestureRecognizer();
                var reprovar = new TapGestureRecognizer();
                var clickImagem = new TapGestureRecognizer();

                clickImagem.Tapped += TapImage_Tapped;
                aprovar.Tapped += TapAprovar_Tapped;
                reprovar.Tapped += TapReprovar_Tapped;
               
                var iconAprovada = new Image { Source = "aprovada.png", HeightRequest = 28, WidthRequest = 28, HorizontalOptions = LayoutOptions.StartAndExpand };
                iconAprovada.GestureRecognizers.Add(aprovar);
                spColunaIcon.Children.Add(iconAprovada);
                
                var iconVermais = new Image { Source = "vermais.png", HeightRequest = 28, WidthRequest = 28, HorizontalOptions = LayoutOptions.CenterAndExpand };
                spColunaIcon.Children.Add(iconVermais);
                iconVermais.GestureRecognizers.Add(clickImagem);

                var iconReprovar = new Image { Source = "reprovada.png", HeightRequest = 28, WidthRequest = 28, HorizontalOptions = LayoutOptions.EndAndExpand };
                spColunaIcon.Children.Add(iconReprovar);
                iconReprovar.GestureRecognizers.Add(reprovar);
                

                var spColuna3 = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = 0,
                    Margin = new Thickness(1, 1, 1, 1),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 130
                };

                var spLinha1 = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 0, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 40
                };
                var spLinha2 = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 4, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 30
                };
                var spLinha3 = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 4, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 30
                };
                var spLinha4 = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 4, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 30
                };

                var spLinhaTipo = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 4, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 30
                };

                var spLinhaInferior = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 4, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 30
                };

                var lblNomeModeloEvento = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    Text = item.Nome,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(3, 5, 0, 0)
                };

                var lblAlturaModeloEvento = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 12,
                    Text = $"Altura: {item.Altura}",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                var lblIdadeModeloEvento = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 12,
                    Text = item.Idade,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                var lblManequimModeloEvento = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 11,
                    Text = $"Manequim: {item.Manequim}",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(3, 5, 0, 0)
                };
                var caracteristicasDaSelecao = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 9,
                    Text = item.CaracteristicasDaSelecao,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(3, 5, 0, 0)
                };
                var lblTipoModeloEvento = new Label
                {
                    TextColor = Color.Blue,
                    FontSize = 10,
                    Text = item.Tipo,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(3, 5, 0, 0)
                };

                spLinha1.Children.Add(lblNomeModeloEvento);
                spLinha3.Children.Add(lblAlturaModeloEvento);
                spLinha4.Children.Add(lblIdadeModeloEvento);

                spLinhaTipo.Children.Add(lblTipoModeloEvento);

                spLinhaInferior.Children.Add(lblManequimModeloEvento);
                spLinhaInferior.Children.Add(caracteristicasDaSelecao);

                spLinha2.Children.Add(spLinha3);
                spLinha2.Children.Add(spLinha4);


                spColuna3.Children.Add(spLinha1);
                spColuna3.Children.Add(spLinha2);
                spColuna3.Children.Add(spLinhaTipo);
                spColuna3.Children.Add(spLinhaInferior);

                spColuna.Children.Add(spColunaImage);
                spColuna.Children.Add(spColunaIcon);
                spRow.Children.Add(spColuna);
                spRow.Children.Add(spColuna3);

                stCorpo.Children.Add(spRow);
            }
            // Added once after the loop, so the footer has the button even when no row was drawn.
            var btnContinuar = new Button
            {
                Text = "Continuar",
                BackgroundColor = Color.FromHex("#7B4597"),
                BorderRadius = 5,
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            btnContinuar.Clicked += BtnContinuar_Clicked;
            stRodape.Children.Add(btnContinuar);
        }
        /// <summary>
        /// Marks the shown person approved and hides that row's reject icon, so the row can no
        /// longer be swapped; the approve icon stays visible.
        /// </summary>
        private void TapAprovar_Tapped(object sender, EventArgs e)
        {
            var iconAprovada = sender as Image;
            var spColunaIcon = iconAprovada.Parent as StackLayout;
            // Index 2 is the reject icon because the icon strip is filled as approve, more,
            // reject.
            var iconReprovar = spColunaIcon.Children[2] as Image;
            iconReprovar.IsVisible = false;

            var spColuna = iconAprovada.Parent.Parent as StackLayout;
            var spColunaImage = spColuna.Children[0] as StackLayout;
            var imgFoto = spColunaImage.Children[0] as Image;
            int idUsuario = Convert.ToInt32(imgFoto.GetValue(propName).ToString());

            // Looks up by the id currently tagged on the photo, so after a swap it approves the
            // substitute and not the person who was rejected.
            var prof = lstProfissionais.Where(x => x.IdUsuario == idUsuario).FirstOrDefault();
            prof.Aprovada = true;

        }

        /// <summary>
        /// Replaces the row's person with the first one in the pool, in place. The rejected entry
        /// stays in lstProfissionais with Aprovada false, and the substitute is appended. When the
        /// pool is empty it only shows an alert, but the rejected person has already been marked
        /// not approved.
        /// </summary>
        private void TapReprovar_Tapped(object sender, EventArgs e)
        {
            var iconReprovar = sender as Image;
            var spColuna = iconReprovar.Parent.Parent as StackLayout;



            var spColunaImage = spColuna.Children[0] as StackLayout;
            var imgFoto = spColunaImage.Children[0] as Image;
            int idUsuario = Convert.ToInt32(imgFoto.GetValue(propName).ToString());
            int idFoto = Convert.ToInt32(imgFoto.GetValue(propIdFoto).ToString());
            var profReprovado = lstProfissionais.Where(x => x.IdUsuario == idUsuario).FirstOrDefault();
            profReprovado.Aprovada = false;
            var profSelecao = lstProfissionaisBKP.FirstOrDefault();
            if (profSelecao == null)
            {
                DisplayAlert("bellato", "Não há outros profissionais para substituir.", "Ok");
                return;
            }
            // The substitute takes over the role's Tipo, shifts and fee, so the type line of the
            // row stays correct without being redrawn and the saved event keeps them.
            profSelecao.Tipo = profReprovado.Tipo;
            profSelecao.Turno = profReprovado.Turno;
            profSelecao.Valor = profReprovado.Valor;
            lstProfissionais.Add(profSelecao);
            lstProfissionaisBKP.Remove(profSelecao);
            var images = profSelecao.Images;

            // The photo index carries on from the current value and wraps around. Example: index 0
            // and the substitute has 3 photos, so photo 1 is shown; index 2 and the substitute has
            // 2 photos, so 1 > 2 is false and it wraps to 0.
            if (images.Count - 1 > idFoto)
            {
                idFoto++;
            }
            else
            {
                idFoto = 0;
            }

            imgFoto.Source = urlPath + images[idFoto];
            imgFoto.SetValue(propIdFoto, idFoto);
            // Retagging the id makes later approve, more and reject taps on this row act on the
            // substitute.
            imgFoto.SetValue(propName, profSelecao.IdUsuario);


            // spColuna's parent is spRow, whose Children[1] is spColuna3, the text column.
            var spColuna3 = (spColuna.Parent as StackLayout).Children[1] as StackLayout;
            var spLinha1 = spColuna3.Children[0] as StackLayout;
            var spLinha2 = spColuna3.Children[1] as StackLayout;

            var lblNome = spLinha1.Children[0] as Label;
            var spLinha3 = spLinha2.Children[0] as StackLayout;
            var spLinha4 = spLinha2.Children[1] as StackLayout;
            var lblAltura = spLinha3.Children[0] as Label;
            var lblIdade = spLinha4.Children[0] as Label;
            var spLinhaInferior = spColuna3.Children[3] as StackLayout;
            var lblManequim = spLinhaInferior.Children[0] as Label;
            // These indexes mirror the assembly order in LoadObjetosItens; the type line at index
            // 2 is left alone.
            var caracteristicasDaSelecao = spLinhaInferior.Children[1] as Label;

            lblNome.Text = profSelecao.Nome;
            lblAltura.Text = "Altura: " + profSelecao.Altura;
            lblIdade.Text = profSelecao.Idade;
            lblManequim.Text = "Manequim: " + profSelecao.Manequim;
            caracteristicasDaSelecao.Text = "SUBSTITUTA";

        }

        /// <summary>
        /// Cycles the row's photo through the shown person's Images. Example with 3 photos: taps go
        /// 0, 1, 2, 0.
        /// </summary>
        private void TapImage_Tapped(object sender, EventArgs e)
        {
            var iconVermais = sender as Image;
            var spColuna = iconVermais.Parent.Parent as StackLayout;
            var spColunaImage = spColuna.Children[0] as StackLayout;
            var imgFoto = spColunaImage.Children[0] as Image;
            int idUsuario = Convert.ToInt32(imgFoto.GetValue(propName).ToString());
            int idFoto = Convert.ToInt32(imgFoto.GetValue(propIdFoto).ToString());

            var images = lstProfissionais.Where(x => x.IdUsuario == idUsuario).FirstOrDefault().Images;

            if (images.Count - 1 > idFoto)
            {
                idFoto++;
            }
            else
            {
                idFoto = 0;
            }

            imgFoto.Source = urlPath + images[idFoto];
            imgFoto.SetValue(propIdFoto, idFoto);
        }


        private async void BtnContinuar_Clicked(object sender, EventArgs e)
        {
            // The number of approved entries must equal QtdModelos exactly. Rejected entries count
            // for nothing because they keep Aprovada false.
            if (lstProfissionais.Count(x => x.Aprovada == true) != Evento.QtdModelos)
            {
                await DisplayAlert("bellato", "Você precisa aprovar todos os profissionais.", "Ok");
                return;
            }

            var btnContinuar = sender as Button;
            try
            {
                // Disabled so that repeated taps don't save twice. It is re-enabled only on
                // failure, and stays disabled after a save that succeeds.
                btnContinuar.IsEnabled = false;
                // The whole list is attached, including rejected entries with Aprovada false.
                Evento.ProfissionaisSelecionados = lstProfissionais;
                var client = new ApiClient();
                await client.SaveEvento(Evento);
            }
            catch (Exception)
            {
                btnContinuar.IsEnabled = true;
                await DisplayAlert("bellato", "Problemas ao salvar dados do evento, tente novamente.", "Ok");
                return;
            }


            // Runs only after SaveEvento finished without throwing.
            await Navigation.PushAsync(new BrowserPage(Evento.UsuarioId, Evento.EventoId, Usuario, Evento, nav));

        }
        /// <summary>
        /// Shows the help popup only the first time a key is seen. If no database item exists for
        /// nameKey, it saves one and then pushes the popup, so later visits find the item and skip
        /// it.
        /// </summary>
        private async void LoadHelp(string _message, string nameKey)
        {
            var item = await App.Database.GetItemChaveAsync(nameKey);
            if (item == null)
            {
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });
                var helpPage = new BasicPopup(_message);
                await Navigation.PushPopupAsync(helpPage);
            }
        }
    }
}
