/*
 * Dialog styles numbered from 1; one IDialogService ShowMessage overload takes a value of this
 * type.
 */
namespace BridaLix.Helpers.Enums
{
    public enum DialogType
    {
        Nomral = 1,
        Sueccess = 2,        
        Error = 3,
    }
}
