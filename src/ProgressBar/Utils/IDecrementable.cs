/*
 * Interface with a single DecrementValue(float) method for implementers to supply.
 */
namespace ProgressBar.Utils
{
	public interface IDecrementable
	{
		void DecrementValue (float dec);
	}
}
