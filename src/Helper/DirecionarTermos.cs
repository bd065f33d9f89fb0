/*
 * Picks the next page for a user: a dashboard when the user's term list holds an entry whose type
 * matches the chosen mode ("1" for contratar, "0" otherwise), else the terms page. The user is
 * also kept in a static property.
 */
using System;
using System.Linq;
using bellato.Model;
using Xamarin.Forms;

namespace bellato.Helper
{
    public class DirecionarTermos
    {
        /// <summary>
        /// Holds the user from the latest Load call, shared by every caller because it is static.
        /// </summary>
        public static Usuario Usuario { get; set; }
        /// <summary>
        /// Being async void, this returns at its first await and gives callers nothing to await.
        /// </summary>
        public static async void Load(Usuario usuario, bool contratar, INavigation Navigation, bool first = false)
        {
            Usuario = usuario;

            // A null or empty term list goes straight to TermosPage with the same contratar flag.
            if (usuario.Termos != null && usuario.Termos.Count > 0)
            {
                if (contratar)
                {
                    // Example: contratar true with term types {"0"} finds no "1", so TermosPage
                    // opens with true.
                    if (usuario.Termos.Any(x => x.TipoTermo == "1"))
                        await Navigation.PushAsync(new DashboardContratarPage(Usuario, first), true);
                    else
                        await Navigation.PushAsync(new TermosPage(Usuario, true), true);
                }
                else
                {
                    if (usuario.Termos.Any(x => x.TipoTermo == "0"))
                        await Navigation.PushAsync(new DashboardTrabalharPage(Usuario, first), true);
                    else
                        await Navigation.PushAsync(new TermosPage(Usuario, false), true);
                }
            }
            else
                await Navigation.PushAsync(new TermosPage(Usuario, contratar), true);

        }
    }
}
