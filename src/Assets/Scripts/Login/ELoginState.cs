/*
 * Login state, which is either Normal or Blocked.
 */
namespace ShooterEngine.GameCore.Login.Enums
{
    public enum ELoginState
    {
        Normal,
        Blocked
    }
}
