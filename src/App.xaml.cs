/*
 * Sets up the app: the constructor starts navigation at the login page with its navigation bar
 * hidden, and a static property creates one shared database on first use.
 */
using Xamarin.Forms;
using bellato.Helper;

namespace bellato
{
	public partial class App : Application
	{
        private static TodoItemDatabase database;
		public App ()
		{
			InitializeComponent();

            var navigationPage = new NavigationPage(new LoginPage());
            // Applies to the login page only, so pages pushed later keep their own navigation bar
            // setting.
            NavigationPage.SetHasNavigationBar(navigationPage.CurrentPage, false);
            MainPage = navigationPage;
		}

        public static TodoItemDatabase Database
        {
            get
            {
                // Built on first read, using a file path resolved for the current platform; later
                // reads return the same instance.
                if (database == null)
                {
                    database = new TodoItemDatabase(DependencyService.Get<IFileHelper>().GetLocalFilePath("castfyv13SQLite.db3"));
                }
                return database;
            }
        }

        protected override void OnStart ()
		{
			// Handle when your app starts
		}

		protected override void OnSleep ()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
			// Handle when your app resumes
		}
	}
}
