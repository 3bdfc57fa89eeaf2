/*
 * Initializes the Parse client on a thread-pool thread and returns that task, so callers can await
 * setup before using Parse.
 */
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;
using Parse;

namespace PhoneSwapper.Processing 
{
	public class AndroidParseInitializer : IParseInitializer 
	{
		#region IParseInitializer implementation

		public Task InitializeParse()
		{
		    return Task.Run(() =>
		        {
		            ParseClient.Initialize("YOUR_PARSE_APPLICATION_ID", "YOUR_PARSE_DOTNET_KEY");
		        }
		       );
		}
		#endregion
	}
}
