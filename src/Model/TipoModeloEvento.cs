/*
 * Static string fields naming professional types, shared process-wide; assigning any of them
 * changes the value every reader sees.
 */
namespace bellato.Model
{
    public class TipoModeloEvento
    {
        public static string RECEPCIONISTA = "Recepcionista";
        public static string RECEPCIONISTABILINGUI = "Recepcionista Bilingue";
        public static string HOSTESS = "Hostess";
        public static string PROMOTERS = "Promotor(a)";
        public static string CREDENCIAMENTO = "Credenciamento";
        public static string SUPERVISOR = "Supervisor";


    }
}
