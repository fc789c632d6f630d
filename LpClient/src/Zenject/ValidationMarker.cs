/*
 * Records the type passed in; MarkedType cannot be changed from outside the class.
 */
namespace Zenject
{
	public class ValidationMarker
	{
		public ValidationMarker(System.Type markedType)
		{
			MarkedType = markedType;
		}

		public System.Type MarkedType { get; private set; }
	}
}
