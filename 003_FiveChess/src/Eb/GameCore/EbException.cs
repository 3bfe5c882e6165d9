using System;
using UnityEngine;

namespace Eb.GameCore
{
    public static class EbException
    {
        /// <summary>
        /// Reports an exception that no callback caught.
        /// </summary>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Debug.LogError("UnhandledException: " + e.ExceptionObject);
        }
    }
}
