/*
 * Declares turning an object into a string and loading it from one.
 */
namespace ShooterEngine.General.Interfaces
{
	public interface ISerializableObject
	{
		string Serialize();
		void Deserialize(string value);
	}
}
