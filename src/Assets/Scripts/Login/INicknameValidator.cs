/*
 * Checks a nickname, returning whether it is valid and reporting an error through the out
 * parameter.
 */
namespace ShooterEngine.GameCore.Login.Interfaces
{
    public interface INicknameValidator
    {
        bool Validate(string nickname, out string error);
    }
}
