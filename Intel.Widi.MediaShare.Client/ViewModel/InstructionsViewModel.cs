/*
 * Holds an empty view model with no state or behavior.
 */
namespace Intel.Widi.MediaShare.Client.ViewModel
{
	public class InstructionsViewModel
	{
		public InstructionsViewModel()
		{
		}
	}

}
