/*
 * Maps a month number to its Portuguese name, with 1 as January.
 */
namespace bellato.Helper
{
    public class MesExtenso
    {
        public static string Mes(int mes)
        {
            // Example: 3 returns "Março", matching DateTime.Month numbering.
            if (mes == 1)
                return "Janeiro";
            else if(mes == 2)
                return "Fevereiro";
            else if (mes == 3)
                return "Março";
            else if (mes == 4)
                return "Abril";
            else if (mes == 5)
                return "Maio";
            else if (mes == 6)
                return "Junho";
            else if (mes == 7)
                return "Julho";
            else if (mes == 8)
                return "Agosto";
            else if (mes == 9)
                return "Setembro";
            else if (mes == 10)
                return "Outubro";
            else if (mes == 11)
                return "Novembro";
            else if (mes == 12)
                return "Dezembro";
            // Any value outside 1 to 12, including 0 and negatives, yields an empty string rather
            // than an exception.
            return "";
        }
    }
}
