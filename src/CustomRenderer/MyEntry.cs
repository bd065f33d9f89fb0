/*
 * Subclass of Entry that adds no members beyond an empty constructor.
 */
using Xamarin.Forms;

namespace CustomRenderer
{
	public class MyEntry : Entry
	{
		public MyEntry () { }
	}
}
