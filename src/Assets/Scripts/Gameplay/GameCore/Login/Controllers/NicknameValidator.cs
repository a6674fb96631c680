/*
 * Checks a nickname in two steps, length first and characters second, and returns a localized
 * error for the first rule it breaks.
 */
using System.Text.RegularExpressions;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Login.Interfaces;

namespace ShooterEngine.GameCore.Login.Controllers
{
	public class NicknameValidator : INicknameValidator
	{
		private const string RegexLength = @"^[\s\S]{4,12}$";
		
		private const string RegexChars = @"^[a-zA-Z0-9]+$";

		private readonly ITranslator _translator;

		public NicknameValidator(ITranslator translator)
		{
			_translator = translator;
		}

		/// <summary>
		/// Any 4 to 12 characters pass the length step, but only ASCII letters and digits pass the
		/// second, e.g. "ab" fails on length and "ab_cd" on characters.
		/// </summary>
		public bool Validate(string nickname, out string error)
		{
			if (!Regex.IsMatch(nickname, RegexLength))
			{
				error = _translator.Get("ERROR_NICKNAME_LENGTH");
				return false;
			}

			if (!Regex.IsMatch(nickname, RegexChars))
			{
				error = _translator.Get("ERROR_NICKNAME_CHARS");
				return false;
			}

			error = string.Empty;
			return true;
		}
	}
}
