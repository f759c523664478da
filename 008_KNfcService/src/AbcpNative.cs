/*
 * Wraps the native bcp library entry points so managed code can call them with plain delegates.
 * Each public call stores the caller's handlers in static fields and passes a fixed marshalled
 * delegate, with the seedId packed into the native user-argument pointer. When the library calls
 * back, that delegate unpacks the seedId and forwards it to whichever handler is currently stored.
 * InitAPIDylib may preload the library from a given path before any call. Handlers are shared by
 * all instances, so each call replaces those of the previous one.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace K.NfcService
{
    /// <summary>
    /// 蚂蚁bcp 动态库的托管封装：seedId 作为回调参数传入，回调时原样带回
    /// </summary>
    public class AbcpNative
    {
        /// <summary>
        /// Managed handler for string-only results; seedId is the value given to the call that
        /// started the request.
        /// </summary>
        public delegate void CallbackAbcpString(int seedId, string result);

        /// <summary>
        /// Managed handler for process and finish events, carrying the library's code, sub code,
        /// sub message and result text.
        /// </summary>
        public delegate void CallbackAbcpResponse(int seedId, int code, string subCode, string subMsg, string result);

        #region 动态库调用方法

        /// <summary>
        /// 非 Windows 下由 K.NfcService.dll.config 的 dllmap 映射
        /// </summary>
        private const string DllName = @"C:\opt\ant-abcp\bpaas_api.dll";

        /// <summary>
        /// Cdecl matches the calling convention declared on the imports, so native code can invoke
        /// these delegates directly.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnResponseCallback(IntPtr p_arg, int code, string sub_code, string sub_msg, string result);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnStringCallback(IntPtr p_arg, string result);

        /// <summary>
        /// Strings are marshalled with the DllImport default ANSI character set, and p_arg carries
        /// the seedId as a pointer-sized integer.
        /// </summary>
        [DllImport(DllName, EntryPoint = "abcp_init", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_init(IntPtr p_arg, string app_id, string app_version, string json_param,
            OnResponseCallback on_process, OnResponseCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_get_meta_info", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_get_meta_info(IntPtr p_arg, string app_id, string json_param,
            OnResponseCallback on_process, OnResponseCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_start_service", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_start_service(IntPtr p_arg, string app_id, string service_code, string json_param,
            OnResponseCallback on_process, OnResponseCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_stop_service", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_stop_service(IntPtr p_arg, string app_id, string service_code, string json_param,
            OnResponseCallback on_process, OnResponseCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_subscribe_event", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_subscribe_event(IntPtr p_arg, string app_id, string json_param,
            OnResponseCallback on_process, OnResponseCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_unsubscribe_event", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_unsubscribe_event(IntPtr p_arg, string app_id, string json_param,
            OnResponseCallback on_process, OnResponseCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_zim_id_init_test", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_zim_id_init_test(IntPtr p_arg, string metainfo, string smile_type, string smile_flag,
            OnStringCallback on_result);

        /// <summary>
        /// Reached only from InitAPIDylib, behind a Windows platform check.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        #endregion

        /// <summary>
        /// 回调委托须在动态库可能回调期间一直存活
        /// </summary>
        private static CallbackAbcpResponse msProcess;
        private static CallbackAbcpResponse msFinish;
        private static CallbackAbcpString msString;
        /// <summary>
        /// Unpacks the seedId from the pointer and forwards it to the current handler; if none is
        /// set, the event is dropped. Example: seedId 42 travels as new IntPtr(42) and comes back
        /// as 42.
        /// </summary>
        private static readonly OnResponseCallback msOnProcess = (p, code, subCode, subMsg, result) => msProcess?.Invoke(p.ToInt32(), code, subCode, subMsg, result);
        private static readonly OnResponseCallback msOnFinish = (p, code, subCode, subMsg, result) => msFinish?.Invoke(p.ToInt32(), code, subCode, subMsg, result);
        private static readonly OnStringCallback msOnString = (p, result) => msString?.Invoke(p.ToInt32(), result);

        /// <summary>
        /// 动态库文件
        /// </summary>
        public string ApiFile { get; private set; }

        /// <summary>
        /// 按路径预先加载动态库（Windows），之后的调用绑定到已加载的库
        /// </summary>
        public void InitAPIDylib(string file)
        {
            // A call with the same path as last time does nothing, even if the earlier load did
            // not happen.
            if (ApiFile == file)
            {
                return;
            }
            // The path is recorded before the platform and existence checks, so a missing file or
            // a non-Windows platform still counts as done for that path.
            ApiFile = file;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && File.Exists(file))
            {
                LoadLibrary(file);
            }
        }

        /// <summary>
        /// Both handlers are replaced together, so a finish event from an earlier request that
        /// arrives later goes to the newest finish handler; the seedId tells them apart.
        /// </summary>
        private static void SetCallbacks(CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            msProcess = process;
            msFinish = finish;
        }

        public void ZimIdInitTest(int seedId, string metainfo, string smileType, string smileFlag, CallbackAbcpString callback)
        {
            // Only the string handler is replaced; the process and finish handlers stay as they
            // were.
            msString = callback;
            abcp_zim_id_init_test(new IntPtr(seedId), metainfo, smileType, smileFlag, msOnString);
        }

        public void BPCallInit(int seedId, string appId, string appVersion, string json, CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            // Handlers are stored before the native call so that any callback raised during it
            // already finds them.
            SetCallbacks(process, finish);
            abcp_init(new IntPtr(seedId), appId, appVersion, json, msOnProcess, msOnFinish);
        }

        public void BPGetMetaInfo(int seedId, string appId, string json, CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            SetCallbacks(process, finish);
            abcp_get_meta_info(new IntPtr(seedId), appId, json, msOnProcess, msOnFinish);
        }

        public void BPStartService(int seedId, string appId, string serviceCode, string json, CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            SetCallbacks(process, finish);
            abcp_start_service(new IntPtr(seedId), appId, serviceCode, json, msOnProcess, msOnFinish);
        }

        public void BPStopService(int seedId, string appId, string serviceCode, string json, CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            SetCallbacks(process, finish);
            abcp_stop_service(new IntPtr(seedId), appId, serviceCode, json, msOnProcess, msOnFinish);
        }

        public void BPSubscribeEvent(int seedId, string appId, string json, CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            SetCallbacks(process, finish);
            abcp_subscribe_event(new IntPtr(seedId), appId, json, msOnProcess, msOnFinish);
        }

        public void BPUnsubscribeEvent(int seedId, string appId, string json, CallbackAbcpResponse process, CallbackAbcpResponse finish)
        {
            SetCallbacks(process, finish);
            abcp_unsubscribe_event(new IntPtr(seedId), appId, json, msOnProcess, msOnFinish);
        }
    }
}
