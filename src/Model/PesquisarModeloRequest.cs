/*
 * Declares no members, so an instance carries no search data.
 */
namespace bellato.Model
{
    public class PesquisarModeloRequest
    {
    }
}
