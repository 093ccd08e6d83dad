namespace WelleTro.ZaldaNix
{
    using System;
    
    /// <summary>
    /// Eventargs for Mouse-Cbt- and keyboardhook
    /// </summary>
    public class CbtEventArgs : EventArgs
    {
        //Handle to window (necesary to identify the dialogbox)
        public IntPtr Handle;
        //Title of the dialogbox
        public string Title;
        //Classname of the dialogbox
        public string ClassName;
        //Is this a dialogbox ?
        public bool IsDialogWindow;
    }
}
