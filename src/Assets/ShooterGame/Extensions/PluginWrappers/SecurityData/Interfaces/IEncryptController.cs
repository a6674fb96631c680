/*
 * Contract for decrypting a string and producing a salted MD5 hash of an input.
 */
namespace Engine.PluginWrappers.SecurityData.Interfaces
{
    public interface IEncryptController
    {
        string DecryptString(string encrypt);
        string GetSaltMD5(string input);
    }
}
