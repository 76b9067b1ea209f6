/*
 * Outcome a store call reports to its callback.
 */
namespace Lorrorio.GST
{
	public enum ResultStatus
	{
		Success,
		Failure,
		UserCancelled
	}
}
