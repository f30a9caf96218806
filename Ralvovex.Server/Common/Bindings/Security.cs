/*
 * Holds an empty Security class whose only member is a parameterless constructor.
 */
namespace Ralvovex.Server.Common.Bindings
{
	public class Security
	{
		public Security()
        {

		}
    }
}
