using System.Collections.Generic;//For Lists
using System.Threading.Tasks;//For Tasks
using bellato.Model; // For ToDo items
using SQLite;//For SQLite database operations

namespace bellato.Helper
{
    /// <summary>
    /// Wraps one async SQLite connection to the file at dbPath. The methods hand back the library's
    /// tasks without awaiting them, so callers must await to see results or errors.
    /// </summary>
    public class TodoItemDatabase
    {
        //Creation of connection to database
        readonly SQLiteAsyncConnection database;

        #region Constructor

        public TodoItemDatabase(string dbPath)
        {
            //Creation of connection to database on the device
            database = new SQLiteAsyncConnection(dbPath);
            //Creates the database table async.
            //This will be in SQLite database with its column names
            //For the Todo items table based on the "TodoItem" class
            database.CreateTableAsync<TodoItem>().Wait();
        }

        #endregion

        #region Operational Methods

        //Used to get all the items(rows) inside the TodoItem table of SQLite
        public Task<List<TodoItem>> GetItemsAsync()
        {
            // Loads the whole table into one list; an empty table gives an empty list, not null.
            return database.Table<TodoItem>().ToListAsync();
        }
        //Used to get all the items(rows) not done
        //Returns a list of all items which are not done
        public Task<List<TodoItem>> GetItemsNotDoneAsync()
        {
            // using the sql query as below
            return database.QueryAsync<TodoItem>(
              "SELECT * FROM [TodoItem] WHERE [Done] = 0");
        }


        // Get a single item using its Name
        public Task<TodoItem> GetItemChaveAsync(string chave)
        {
            // Gives null when no row has this Name.
            return database.Table<TodoItem>().Where(i => i.Name == chave).FirstOrDefaultAsync();
        }

        // Get a single item using its Id
        public Task<TodoItem> GetItemAsync(int id)
        {
            // Gives null when no row has this ID.
            return database.Table<TodoItem>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }


        // Save a todo item
        public Task<int> SaveItemAsync(TodoItem item)
        {
            //Checks if the item's ID is not 0 then update else create
            //as Id is primary key and autoincrement
            if (item.ID != 0)
            {
                //returns no. of rows updated
                return database.UpdateAsync(item);
            }
            else
            {
                // returns no. of rows inserted
                return database.InsertAsync(item);
            }
        }

        // Delete a task from database
        public Task<int> DeleteItemAsync(TodoItem item)
        {
            //returns no of rows deleted
            return database.DeleteAsync(item);
        }

        #endregion

    }
}
