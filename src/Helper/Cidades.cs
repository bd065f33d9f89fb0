/*
 * Declares a partial helper class whose only shown member is an empty public constructor.
 */
namespace bellato.Helper
{
    public partial class Cidades
    {
        public Cidades()
        {
        }
    }
}
