/*
 * Declares a message box that extends ILogic, with a one-button notice, a two-button request and
 * Close.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.General.MessageBox.Enums;

namespace ShooterEngine.General.MessageBox.Interfaces
{
	public interface IMessageBox:ILogic<EMessageBoxLogicUnit>
	{
		void ShowMessage(string caption, string message, Action onClose,string cancelButtonText);

		/// <summary>
		/// The callback gets a bool, and this contract does not say which button maps to true.
		/// </summary>
		void ShowRequestMessage
		(
			string caption,
			string message,
			Action<bool> onClose,
			string actionButtonText,
			string cancelButtonText
		);

		void Close();
	}
}
