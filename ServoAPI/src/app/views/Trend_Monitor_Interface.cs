/*
 * Callback contract through which the trend monitor reports errors to the UI as a type and code
 * pair.
 */
using System;
using System.Windows.Forms;

namespace ServoAPI.app.views
{
    interface Trend_Monitor_Interface
    {
        void SetTrendMonitorCallback(Action<ErrorCodeType, UInt32> callbackFunc);
        void SetTrendMonitorResult(ErrorCodeType type, UInt32 errcode);
    }
}
