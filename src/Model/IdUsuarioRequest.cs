/*
 * Wraps a single user id under the lowercase property name idusuario.
 */
namespace bellato.Model
{
    public class IdUsuarioRequest
    {
        public int idusuario { get; set; }
    }
}
