/*
 * Returns the same background image address on every call, built with model 2.
 */
namespace bellato.Helper
{
    public class Imagens
    {
        public static string FundoAleatorio()
        {
            int model = 2;

            return "http://media-server.example/img/paper" + model + ".jpg";
        }
    }
}
