/*
 * Interface with a single IncrementValue(float) method for implementers to supply.
 */
namespace ProgressBar.Utils
{
	public interface IIncrementable
	{
		void IncrementValue (float inc);
	}
}
