/*
 * Wraps the native CDirect.dll through P/Invoke: Initialize passes Constants.CDirectDllVersion and
 * SendTextToCursor forwards text to the native side. Any status other than CDIRECT_API_OK becomes
 * an Exception naming the status, and no initialized state is tracked here.
 */
using System;
using System.Runtime.InteropServices;

namespace WelleTro.ZaldaNix.CPenSDK
{
    class CDirectWrapper
    {
        private const string dllFile = "CDirect.dll";

        [DllImport(dllFile, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, 
            EntryPoint = "InitializeCDirect")]
        private static extern CDirectAPIStatus
          InitializeCDirect(string dllVersion);

        /// <summary>
        /// CharSet.Unicode marshals the text as UTF-16, matching the W-prefixed entry point.
        /// </summary>
        [DllImport(dllFile, CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl, 
            EntryPoint = "WSendTextToCursor")]
        private static extern CDirectAPIStatus
          WSendTextToCursor(string textToSend);

        public static void Initialize()
        {
            CDirectAPIStatus status = CDirectWrapper.InitializeCDirect(Constants.CDirectDllVersion);

            if (status != CDirectAPIStatus.CDIRECT_API_OK)
            {
                throw new Exception("Failed to initialize CDirect dll. Status: " + status);
            }
        }

        public static void SendTextToCursor(string textToSend)
        {
            CDirectAPIStatus status = CDirectWrapper.WSendTextToCursor(textToSend);

            if (status != CDirectAPIStatus.CDIRECT_API_OK)
            {
                throw new Exception("Failed to send text to cursor. Status: " + status);
            }
        }
    }
}
