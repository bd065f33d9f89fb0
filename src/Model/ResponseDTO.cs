/*
 * Generic wrapper pairing a T payload with a message and success flag.
 */
namespace bellato.Model
{
    public class ResponseDTO<T>
    {
        public T Objeto { get; set; }
        public string Mensagem { get; set; }
        public bool Sucesso { get; set; }
    }
}
