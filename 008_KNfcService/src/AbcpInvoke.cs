/*
 * Passes requests to a native library that answers later through callbacks, and routes each answer
 * back to the caller who made the request. Each request method takes the next number from a shared
 * counter under a lock and stores the caller's delegates in a dictionary under that number. It
 * then hands that number to AbcpNative, together with static native callback delegates. When the
 * native side calls back with the number, the static handlers look it up and invoke the stored
 * delegate. One map holds single-string callbacks. The other holds process/finish pairs, whose
 * entry is removed only when finish arrives.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;

namespace K.NfcService
{
    /// <summary>
    /// 蚂蚁bcp 相关接口的调用
    /// </summary>
    public class AbcpInvoke
    {
        /// <summary>
        /// Shared by both maps, so each number identifies one request across all request methods:
        /// the first request gets 256, the next 257, and so on.
        /// </summary>
        private static int msSeedId = 0X100;

        /// <summary>
        /// Guards the counter and both dictionaries, so reading and incrementing the counter and
        /// inserting into a map happen as one step.
        /// </summary>
        private static object msLockObj = new object();
        private static Dictionary<int, CallbackString> msMapAbcpString = new Dictionary<int, CallbackString>();
        /// <summary>
        /// Removes the entry before invoking it, so each number delivers at most one result and
        /// repeated or unknown numbers are ignored; the delegate runs after the lock is released,
        /// so caller code never runs while the maps are locked.
        /// </summary>
        public static void OnAbcpString(int seedId, string result)
        {
            CallbackString callback = null;
            lock (msLockObj)
            {
                if (msMapAbcpString.ContainsKey(seedId))
                {
                    callback = msMapAbcpString[seedId];
                    msMapAbcpString.Remove(seedId);
                }
            }
            if (callback != null)
            {
                callback(result);
            }
        }
        /// <summary>
        /// Held in a static field so the delegate given to native code stays referenced and cannot
        /// be garbage-collected while the library may still call it.
        /// </summary>
        private static AbcpNative.CallbackAbcpString msOnNativeAbcpstring = new AbcpNative.CallbackAbcpString(OnAbcpString);

        /// <summary>
        /// Same registration pattern as the response requests, but the single-string callback goes
        /// into msMapAbcpString and is answered through OnAbcpString.
        /// </summary>
        public static void AbcpZimIdInitTest(string metainfo, string smileType, string smileFlag, CallbackString callback)
        {
            int seedId = 0;
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                // Uses the indexer rather than Add, so an existing entry under the same number is
                // overwritten instead of throwing.
                msMapAbcpString[seedId] = callback;
            }
            msAbcpNative.ZimIdInitTest(seedId, metainfo, smileType, smileFlag, msOnNativeAbcpstring);
        }


        private static Dictionary<int, ABCPCallback> msMapAbcpCallback = new Dictionary<int, ABCPCallback>();

        public delegate void CallbackResponse(int code, String subCode, String subMsg, String result);
        public delegate void CallbackString(String result);

        /// <summary>
        /// Per-request pair: process may be called while work is in progress, and finish carries
        /// the final result.
        /// </summary>
        struct ABCPCallback
        {
            public  CallbackResponse process;
            public  CallbackResponse finish;
        };
        /// <summary>
        /// Leaves the entry in place, so later progress calls and the final finish call for the
        /// same number can still find it.
        /// </summary>
        public static void OnAbcpProcess(int seedId,int code, [MarshalAs(UnmanagedType.LPStr)] string subCode, [MarshalAs(UnmanagedType.LPStr)] string subMsg, [MarshalAs(UnmanagedType.LPStr)] string result)
        {
            ABCPCallback callback;
            // Only this field is read afterwards, so an unknown number leaves it null and nothing
            // is invoked.
            callback.process = null;
            lock (msLockObj)
            {
                if (msMapAbcpCallback.ContainsKey(seedId))
                {
                    callback = msMapAbcpCallback[seedId];
                } 
            }
            if (callback.process != null)
            {
                callback.process(code, subCode, subMsg, result);
            }
        }
        /// <summary>
        /// Removes the entry, so after finish any further callbacks for that number find nothing
        /// and do nothing.
        /// </summary>
        public static void OnAbcpFinish(int seedId, int code, [MarshalAs(UnmanagedType.LPStr)] string subCode, [MarshalAs(UnmanagedType.LPStr)] string subMsg, [MarshalAs(UnmanagedType.LPStr)] string result)
        {
            ABCPCallback callback;
            callback.finish = null;
            lock (msLockObj)
            {
                if (msMapAbcpCallback.ContainsKey(seedId))
                {
                    callback = msMapAbcpCallback[seedId];
                    msMapAbcpCallback.Remove(seedId);
                }
            }
            if (callback.finish != null)
            {
                callback.finish(code, subCode, subMsg, result);
            }
        }
        /// <summary>
        /// One shared native wrapper: SetAPIPathFile and every request method go through this same
        /// instance.
        /// </summary>
        private static AbcpNative msAbcpNative = new AbcpNative();
        private static AbcpNative.CallbackAbcpResponse msOnNativeProcess = new AbcpNative.CallbackAbcpResponse(OnAbcpProcess);
        private static AbcpNative.CallbackAbcpResponse msOnNativeFinish= new AbcpNative.CallbackAbcpResponse(OnAbcpFinish);
        public static void SetAPIPathFile(String file)
        {
            msAbcpNative.InitAPIDylib(file);
        }
        /// <summary>
        /// Each request method below follows the same steps: store the pair under a fresh number,
        /// then call the native function with that number and the two static handlers. The caller's
        /// delegates run later, when native code calls back.
        /// </summary>
        public static void AbcpInit(String appId, string appVersion, String json, CallbackResponse process, CallbackResponse finish)
        {
            int seedId = 0;
            ABCPCallback callback;
            callback.process = process;
            callback.finish = finish;
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                msMapAbcpCallback[seedId] = callback;
            }
            msAbcpNative.BPCallInit(seedId, appId, appVersion, json, msOnNativeProcess, msOnNativeFinish); 
        }

        public static void AbcpGetMetaInfo(String appId, String json, CallbackResponse process, CallbackResponse finish)
        {
            int seedId = 0;
            ABCPCallback callback;
            callback.process = process;
            callback.finish = finish;
          
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                msMapAbcpCallback[seedId] = callback;
            }
            msAbcpNative.BPGetMetaInfo(seedId, appId, json, msOnNativeProcess, msOnNativeFinish);
        }

        public static void AbcpStartService(String appId, string serviceCode, String json, CallbackResponse process, CallbackResponse finish)
        {
            int seedId = 0;
            ABCPCallback callback;
            callback.process = process;
            callback.finish = finish;
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                msMapAbcpCallback[seedId] = callback;
            }   
            msAbcpNative.BPStartService(seedId, appId, serviceCode, json, msOnNativeProcess, msOnNativeFinish);
        }

        public static void AbcpStopService(String appId, string serviceCode, String json, CallbackResponse process, CallbackResponse finish)
        {
            int seedId = 0;
            ABCPCallback callback;
            callback.process = process;
            callback.finish = finish;
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                msMapAbcpCallback[seedId] = callback;
            }   
            msAbcpNative.BPStopService(seedId, appId, serviceCode, json, msOnNativeProcess, msOnNativeFinish);
        }

        public static void AbcpSubscribeEvent(String appId,  String json, CallbackResponse process, CallbackResponse finish)
        {
            int seedId = 0;
            ABCPCallback callback;
            callback.process = process;
            callback.finish = finish;
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                msMapAbcpCallback[seedId] = callback;
            }   
            msAbcpNative.BPSubscribeEvent(seedId, appId, json, msOnNativeProcess, msOnNativeFinish);
        }

        public static void AbcpUnsubscribeEvent(String appId,  String json, CallbackResponse process, CallbackResponse finish)
        {
            int seedId = 0;
            ABCPCallback callback;
            callback.process = process;
            callback.finish = finish;
            lock (msLockObj)
            {
                seedId = msSeedId ++;
                msMapAbcpCallback[seedId] = callback;
            }   
            msAbcpNative.BPUnsubscribeEvent(seedId, appId, json, msOnNativeProcess, msOnNativeFinish); 
        }
    }
}
