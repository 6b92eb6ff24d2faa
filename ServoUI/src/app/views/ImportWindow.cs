/*
 * Declares the callback delegates, the main-window contract and the import categories shared
 * between windows; ImportType runs from Groups = 0 to ParametersMaskItemDesc = 8.
 */
using System;
using ServoAPI;

namespace ServoUI.app.views
{
    public delegate void CallbackFunc(int rowIndex, string value);

    public delegate void FraCallbackFunc(object o);

    public interface IMainWindow
    {
        void AddWindowList(object sender, EventArgs e);
        void RemoveWindowList(object sender, EventArgs e);
        System.Windows.Forms.Form GetInstance();
    }

    public enum ImportType
    {
        Groups = 0,
        Parameters,
        Alarm,
        DI,
        DO,
        Monitor,
        ParametersMask,
        ParametersMaskDesc,
        ParametersMaskItemDesc,
    }

    public delegate bool ImportShowAllParameter(ImportType type, object parameterInfo);
}
