/*
 * Gathers the relative path segments for the app's own API and for the customer,
 * funding-instrument and order endpoints as public static strings, so request code reads every
 * route from one place.
 */
using System;

namespace bellato.API
{
    public class ListaAPIs
    {
        public ListaAPIs()
        {
        }

        public static String LOGIN_API = "Login";
        public static String USUARIO_API = "usuario";
        public static String TERMOUSUARIO_API = "termousuario";
        public static String MODELOUSUARIO_API = "modelousuario";
        public static String FOTOVIDEO_API = "fotovideo";
        public static String PESQUISARMODELO_API = "pesquisarmodelo";
        public static String EXPERIENCIA_API = "experiencia";
        public static String AGENDA_API = "agenda";
        public static String CONTRATANTEUSUARIO_API = "contratanteusuario";
        public static String LOGOVIDEO_API = "logovideo";
        public static String PORTIFOLIO_API = "portifoliousuario";
        public static String MOIP_CUSTOMER = "customers";
        /// <summary>
        /// This path and the orders payments path contain a {0} placeholder that must be filled,
        /// for example with string.Format, before the path is usable.
        /// </summary>
        public static String MOIP_CUSTOMERFUNDINGINSTRUMENTS = "customers/{0}/fundinginstruments";
        public static String MOIP_ORDERS = "orders";
        public static String MOIP_ORDERSPAYMENTS = "orders/{0}/payments";
        public static String EVENTO_API = "evento";
        public static String PAYMENT_API = "payment";
    }
}
