/*
 * Declares the app's dialog operations as awaitable calls: error and message boxes, a popup,
 * confirmations, action sheets and yes/no prompts. Several overloads take a callback to run after
 * the dialog hides, and the confirmation returns its choice both as the task result and through an
 * Action<bool>.
 */
using System;
using System.Threading.Tasks;
using BridaLix.Helpers.Enums;
namespace BridaLix.Services
{
    public interface IDialogService
    {
        Task ShowError(string message, string title, string buttonText,
                                         Action afterHideCallback);
        Task ShowError(Exception error, string title, string buttonText,
                                                                   Action afterHideCallback);
        Task ShowMessage(string message, string title);


        Task ShowMessage(string message, string title, DialogType type);


        Task ShowPopupMessage(string message);

        Task Message(string message, string title);
        Task ShowMessage(string message, string title, string buttonText,
                                         Action afterHideCallback);



        Task<bool> ShowMessageConfirm(string message, string title, string buttonConfirmText, string buttonCancelText,
Action<bool> afterHideCallback);



        Task ShowMessageBox(string message,
                                       string title);

        /// <summary>
        /// These fixed-arity overloads sit beside the params version; a call passing exactly five
        /// or six strings binds to a fixed overload, because C# prefers a normal-form match over an
        /// expanded params match.
        /// </summary>
        Task<string> ShowActionSheet(string Title, string cancel, string distroy, string button1, string button2, string button3);//3 opciones
        Task<string> ShowActionSheet(string Title, string cancel, string distroy, string button1, string button2);//2 opciones
        Task<string> ShowActionSheet(string Title, string cancel, string distroy, params string[] buttons);

        Task<bool> MessageActionBool(string Title, string message);
        Task<bool> MessageActionBool(string Title, string message,string button1,string button2);
    }
}
