using System;
using log4net;

namespace CadDraw.Method
{
    public class LogHelper
    {
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="t"></param>
        /// <param name="e"></param>
        public static void WriteLog(Type t,Exception e)
        {
            // Logger is named after type t, so log4net configuration can route each caller's
            // errors separately.
            ILog log = log4net.LogManager.GetLogger(t);
            // Always logged at Error level with a fixed message; details are in the exception.
            log.Error("Error", e);
        }
        /// <summary>
        /// 日志
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteLog(Type t, string msg)
        {
            ILog log = log4net.LogManager.GetLogger(t);
            log.Error(msg);
        }
    }
}
