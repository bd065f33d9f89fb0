using SQLite;

namespace bellato.Model
{
    /// <summary>
    /// Row of the local SQLite table: a Name key with its Notes value.
    /// </summary>
    public class TodoItem
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public bool Done { get; set; }
    }
}
