/*
 * Keeps one static integer, shared across the assembly, that starts at zero.
 */
namespace bellato
{
    class StatusEvento
    {
        public static int Pesquisando;
    }
}
