/*
 * Drives an NFC payment device through the native library behind AbcpInvoke. Init makes sure the
 * service package is present, points AbcpInvoke at the library, and sends the init request once
 * under a static lock. Service calls build a JSON parameter object whose Params field is itself
 * serialized JSON, then send it with AbcpInvoke.AbcpStartService. AbcpInit and AbcpStartService
 * block on a TaskCompletionSource until the finish callback arrives. The SN lookup, the customer
 * service and CloseService handle their result inside the callback instead. The signature string
 * is masked in every request log through HideSign.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using K.NfcService.dto;
using K.Service;
using K.Service.Dtos.Nfc;
using NLog;
using Newtonsoft.Json;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Requests;
using Mapster;

namespace K.NfcService
{
    public class AliPay : ISession
    {
        private readonly ILogger _logger;
        private readonly IDataService _dataService;

        /// <summary>
        /// Static, so init requests from all instances are serialized, even though _isInit belongs
        /// to each instance.
        /// </summary>
        private static readonly object obj = new object();

        /// <summary>
        /// InitCount rises on every AbcpInit call and resets to zero on success. Init throws once
        /// it exceeds this limit: after six failed requests (count 6 &gt; 5), the seventh Init call
        /// fails before downloading anything.
        /// </summary>
        private static int MaxInitCount = 5;
        private static int InitCount = 0;

        /// <summary>
        /// Used both by DownloadServer, to check whether the library is installed, and by Init,
        /// which passes it to AbcpInvoke.SetAPIPathFile.
        /// </summary>
        private const string DllName = @"C:\opt\ant-abcp\bpaas_api.dll";

        private const string NfcDir = "alipay";

        private bool _isInit;

        #region 动态库调用方法

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnFinishCallback(IntPtr p_arg, int code, string sub_code, string sub_msg, string result);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnProcessCallback(IntPtr p_arg, int code, string sub_code, string sub_msg, string result);

        [DllImport(DllName, EntryPoint = "abcp_init", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_init(IntPtr p_arg, string app_id, string app_version, string json_param,
            OnProcessCallback on_process, OnFinishCallback on_finish);

        [DllImport(DllName, EntryPoint = "abcp_start_service", CallingConvention = CallingConvention.Cdecl)]
        private static extern void abcp_start_service(IntPtr p_arg, string app_id,
            string service_code, string json_param,
            OnProcessCallback on_process, OnFinishCallback on_finish);

        #endregion

        private string SN { get; set; }


        /// <summary>
        /// Processes stopped in DownloadServer before a new package is unpacked into the package
        /// folder.
        /// </summary>
        private List<string> _processNames = new List<string>() { "iot_monitor.exe", "iot_service_shell.exe" };

        public AliPay(ILogger logger, IDataService dataService)
        {
            _logger = logger;
            _dataService = dataService;
        }

        #region 参数设置

        private static string AppId => "YOUR_ALIPAY_APP_ID";
        private static string AppVersion => "1.0.0.1";

        /// <summary>
        /// 支付宝签名
        /// </summary>
        private static string AppSign => "YOUR_BPAAS_SIGN";

        /// <summary>
        /// 服务编码,固定值
        /// </summary>
        private static string ServiceCode => "BPaaSCashier";

        #endregion

        /// <summary>
        /// Replaces every occurrence of the signature text in logged JSON; null or empty input is
        /// returned unchanged.
        /// </summary>
        private static string HideSign(string json)
        {
            return string.IsNullOrEmpty(json) ? json : json.Replace(AppSign, "******");
        }

        #region ISession 相关实现

        /// <summary>
        /// DownloadServer and SetAPIPathFile run on every call, even when this instance is already
        /// initialized. Only the init request itself is guarded by the flag, which is checked
        /// before and inside the lock. Result codes 0 and 1000 both count as success. Any other
        /// code throws with the callback's message.
        /// </summary>
        public void Init()
        {
            if (InitCount > MaxInitCount)
            {
                throw new Exception("支付宝碰一碰初始化失败次数过多，请检查支付宝碰一碰驱动");
            }
          
            DownloadServer();
            AbcpInvoke.SetAPIPathFile(DllName);

            if (_isInit) return;

            lock (obj)
            {
                if (_isInit) return;
                var r = AbcpInit();

                if (r.Code == 0 || r.Code == 1000)
                {
           
                    // Waits one second after a successful init before the flag lets service calls
                    // skip Init.
                    Thread.Sleep(1000);
                    _isInit = true;
                    InitCount = 0;
                }
                else
                {
                    throw new Exception("支付宝碰一碰初始化失败," + r.Message);
                }
            }
        }

        /// <summary>
        /// Returns right after the request is sent; the serial number reaches callback later, from
        /// the native finish callback.
        /// </summary>
        public void SetSN(Action<string> callback)
        {
            if (!_isInit)
            {
                Init();
            }

            StartNfcService(callback);
        }

        /// <summary>
        /// Sends default parameters to the device-info service code. On code 0 or 1000 it passes
        /// the result's SN to callback. On any other code it waits ten seconds inside the callback
        /// and tries once more, with retry set so a second failure does nothing. Exceptions are
        /// swallowed, so callback may never be invoked.
        /// </summary>
        private void StartNfcService(Action<string> callback, bool retry = false)
        {
            // Only written to the log; the request itself carries the number from AbcpInvoke's
            // counter.
            var ptr = new IntPtr(0x64);
            var serviceParam = new AliPayStartServiceParam();

            var param = JsonConvert.SerializeObject(serviceParam);
            _logger.Info($"支付宝碰一碰查询SN服务请求,ptr:{ptr},AppId:{AppId},ServiceCode:BPasSDeviceInfo,参数:{param}");
            AbcpInvoke.AbcpStartService(AppId, "BPasSDeviceInfo", param, null, (code, subCode, msg, result) =>
            {
                try
                {
                    _logger.Info($"支付宝碰一碰查询SN服务回调,code:{code},subCode:{subCode},msg:{msg},result:{result}");
                    var r = new AliPayNfcResultDto<AliPayNfcStartServiceDto>(code, msg, result, subCode);
                    if (code == 0 || code == 1000)
                    {
                        callback?.Invoke(r.Data.Result.SN);
              
                    }
                    else
                    {
                        if (!retry)
                        {
                            Thread.Sleep(10000);
                            StartNfcService(callback, true);
                        }
                        
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Checks the result in three layers: the outer code must be 0 or 1000, ExtInfo must be
        /// non-empty, and the JSON inside ExtInfo must have Code exactly 1000. IsNfc is true only
        /// when CodeType equals the shown literal. TraceId comes from the outer response, not from
        /// ExtInfo.
        /// </summary>
        public NfcStartServiceDto StartService(NfcStartServiceParam serviceParam)
        {
            if (!_isInit) Init();

            var r = AbcpStartService(serviceParam);
            if (r.Code != 0 && r.Code != 1000)
                throw new Exception("支付宝碰一碰启动服务失败," + r.Message);
            var result = r.Data?.Result?.ExtInfo;
            if (string.IsNullOrEmpty(result))
            {
                throw new Exception("支付宝碰一碰启动服务返回值信息异常");
            }

            var resultObj = JsonConvert.DeserializeObject<AliPayNfcStartServiceResultExitInfo>(result);
            if (resultObj.Code != 1000)
            {
                throw new Exception("支付宝碰一碰失败,请重试");
            }
            

            return new NfcStartServiceDto()
            {
                Barcode = resultObj.Barcode,
                TradeNo = resultObj.TradeNo,
                IsNfc = resultObj.CodeType == "nfccashier",
                TraceId = r.Data.TraceId
            };
        }

        /// <summary>
        /// Returns as soon as the request is sent; the outcome is handled only inside the callback
        /// of AbcpStartCustomerService.
        /// </summary>
        public void StartCustomerService(NfcStartServiceParam serviceParam)
        {
            if (!_isInit) Init();

            AbcpStartCustomerService(serviceParam);
        }

        #endregion

        #region private方法

        /// <summary>
        /// 服务初始化
        /// </summary>
        /// <returns></returns>
        private AliPayNfcResultDto AbcpInit()
        {
            // Counted before the request is sent, so an attempt counts even if its callback later
            // reports failure.
            InitCount++;
            var initParam = new
            {
                BpaasSign = AppSign,
                RetryTime = 1
            };

            var param = JsonConvert.SerializeObject(initParam);

            var ptr = new IntPtr(0x64);

            var tcs = new TaskCompletionSource<AliPayNfcResultDto>();


            _logger.Info($"支付宝碰一碰初始化请求,ptr:{ptr},AppId:{AppId},AppVersion:{AppVersion},参数:{HideSign(param)}");
            AbcpInvoke.AbcpInit(AppId, AppVersion, param, null, (code, subCode, msg, result) =>
            {
                try
                {
                    _logger.Info($"支付宝碰一碰初始化回调,code:{code},subCode:{subCode},msg:{msg},result:{result}");
                    var r = new AliPayNfcResultDto(code, msg, result, subCode);

                    // Completes the task the caller is blocked on below. A failure while building
                    // the result takes the catch path, which still completes the task, with code 1
                    // and the exception message.
                    tcs.SetResult(r);
                }
                catch (Exception e)
                {
                    var r = new AliPayNfcResultDto(1, e.Message, "{}", "");
                    tcs.SetResult(r);
                }
            });

            // Blocks the calling thread until the finish callback sets the result.
            return tcs.Task.Result;
        }

        private AliPayNfcResultDto<AliPayNfcStartServiceDto> AbcpStartService(NfcStartServiceParam serviceParam)
        {
            var ptr = new IntPtr(0x64);

            var serviceParams = new AliPayStartServiceParam()
            {
                OperateType = "show",
                BpaasSign = AppSign
            };
            var serviceParamData = new AliPayStartServiceParamData()
            {
                Amount = serviceParam.Amount,
                TradeNo = serviceParam.TradeNo
            };
            // Serialized separately, so Params travels as a JSON string inside the outer JSON
            // object rather than as a nested object.
            serviceParams.Params = JsonConvert.SerializeObject(serviceParamData);

            var param = JsonConvert.SerializeObject(serviceParams);

            _logger.Info($"支付宝碰一碰启动服务请求,ptr:{ptr},AppId:{AppId},ServiceCode:{ServiceCode},参数:{HideSign(param)}");

            var tcs = new TaskCompletionSource<AliPayNfcResultDto<AliPayNfcStartServiceDto>>();
            AbcpInvoke.AbcpStartService(AppId, ServiceCode, param, null, (code, subCode, msg, result) =>
            {
                try
                {
                    _logger.Info($"支付宝碰一碰启动服务回调,code:{code},subCode:{subCode},msg:{msg},result:{result}");
                    var r = new AliPayNfcResultDto<AliPayNfcStartServiceDto>(code, msg, result, subCode);
                    if (code == 0 || code == 1000)
                    {
                        // Success is set only for codes 0 and 1000; the caller still checks Code
                        // itself.
                        r.Success = true;
                    }
                    

                    tcs.SetResult(r);
                }
                catch (Exception e)
                {
                    var r = new AliPayNfcResultDto<AliPayNfcStartServiceDto>(1,e.Message, "", "");
                    tcs.SetResult(r);
                }
            });
            return tcs.Task.Result;
        }

        /// <summary>
        /// recall marks the resend made from inside the callback: that call's callback only logs
        /// and returns, so at most one hide request follows each customer request.
        /// </summary>
        private void AbcpStartCustomerService(NfcStartServiceParam serviceParam, bool recall = false)
        {
            var ptr = new IntPtr(0x64);
            var serviceParams = new AliPayStartServiceParam()
            {
                OperateType = serviceParam.OperateType.ToString(),
                BpaasSign = AppSign
            };

            var saasInfo = new AliPaySaasInfoParamData()
            {
                SaasMerchantID = GlobalClass.Company_No,
                SaasVersion = GlobalClass.NfcVersion,
                SaasTradeStatus = 3,
                OrderID = serviceParam.OrderID,
                AppID = AppId
            };

            // Mapster copies the caller's goods into the device's goods type by matching member
            // names.
            var goods = serviceParam.Goods.Adapt<List<AliPayGoodsInfo>>();

            var serviceParamData = new AliPayStartServiceParamData()
            {
                Amount = serviceParam.Amount,
                TradeNo = serviceParam.TradeNo,
                CashierType = "customer",
                EnableSendHid = true,
                Goods = goods,
                SaasInfo = saasInfo
            };

            serviceParams.Params = JsonConvert.SerializeObject(serviceParamData);

            var param = JsonConvert.SerializeObject(serviceParams);

            _logger.Info($"支付宝碰一碰启动服务请求,ptr:{ptr},AppId:{AppId},ServiceCode:{ServiceCode},参数:{HideSign(param)}");

            AbcpInvoke.AbcpStartService(AppId, ServiceCode, param, null,
                (code, subCode, msg, result) =>
                {
                    _logger.Info($"支付宝碰一碰启动服务回调,code:{code},subCode:{subCode},msg:{msg},result:{result}");

                    if (recall)
                    {
                        return;
                    }

                    try
                    {
                        var r = new AliPayNfcResultDto<AliPayNfcStartServiceDto>(code, msg, result, subCode);

                        var extInfo = r.Data?.Result?.ExtInfo;
                        if (string.IsNullOrEmpty(extInfo))
                        {
                            throw new Exception("支付宝碰一碰启动服务返回值信息异常");
                        }

                        var resultObj = JsonConvert.DeserializeObject<AliPayNfcStartServiceResultExitInfo>(extInfo);
                        if (resultObj != null)
                        {
                            if (!string.IsNullOrEmpty(resultObj.Barcode))
                            {
                                // Every non-empty barcode from the device is added to the shared
                                // GlobalClass.AliPayDataModel collection for other code to read.
                                GlobalClass.AliPayDataModel.Add(resultObj.Barcode);
                            }

                            if (resultObj.SubCode == "Q11044")
                            {
                                // Changes the caller's own parameter object, then resends it once
                                // with operation hide when the inner SubCode equals the shown
                                // literal.
                                serviceParam.OperateType = OperateType.hide;
                                AbcpStartCustomerService(serviceParam, true);
                            }
                        }
                    }
                    catch
                    {
                    }
                });
        }

        /// <summary>
        /// Sends the pop operation with a zero amount and an empty trade number through the same
        /// service code. callback runs only when the device answers with code 0 or 1000; other
        /// codes are only logged.
        /// </summary>
        public void CloseService(string traceId, Action callback)
        {
            if (!_isInit) Init();

            var serviceParams = new AliPayStartServiceParam()
            {
                OperateType = "pop",
                BpaasSign = AppSign
            };

            var serviceParamData = new AliPayStartServiceParamData()
            {
                Amount = "0.00",
                TradeNo = ""
            };
            serviceParams.Params = JsonConvert.SerializeObject(serviceParamData);

            var param = JsonConvert.SerializeObject(serviceParams);

            var tcs = new TaskCompletionSource<AliPayNfcResultDto<AliPayNfcStartServiceDto>>();
            _logger.Info("支付宝碰一碰关闭服务请求, AppId:" + AppId + ",ServiceCode:" + ServiceCode + ",参数:" + HideSign(param));
            AbcpInvoke.AbcpStartService(AppId, ServiceCode, param, null,
                (code, subCode, msg, result) =>
                {
                    _logger.Info($"支付宝碰一碰关闭服务回调,code:{code},subCode:{subCode},msg:{msg},result:{result}");
                    if (code == 0 || code == 1000)
                    {
                        callback?.Invoke();
                    }
                });
        }

        /// <summary>
        /// Asks the data service where the package for NfcDir is. A non-zero code throws. With no
        /// path, it relies on an existing library file, or throws a please-retry message if there
        /// is none. With a path, it copies the package into the NfcDir folder under the application
        /// base directory.
        /// </summary>
        public void DownloadServer()
        {
            var r = _dataService.ExternalPath(new ExternalPathRequest()
            {
                Category = "nfc",
                Type = NfcDir,
                Token = GlobalClass.User.Token
            });
            if (r.Code != 0) throw new Exception(r.Message);
            if (string.IsNullOrEmpty(r.Data?.FilePath))
            {
                if(!File.Exists(DllName)) throw new Exception("正在下载支付宝碰一碰插件,请稍候重试");
            }
            else
            {
                var downloadFile = r.Data.FilePath;
                var fileName = Path.GetFileName(downloadFile);

                _logger.Info("支付宝碰一碰服务文件解析完毕,路径:" + downloadFile + " ");

                var copyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NfcDir, fileName);
                if (!Directory.Exists(Path.GetDirectoryName(copyFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(copyFile) ?? string.Empty);
                }

                // A reported path whose file is missing ends the method quietly, without
                // installing anything.
                if (!File.Exists(downloadFile)) return;
                // An existing copy is kept only when the library is already installed; otherwise
                // the copy is deleted and made again so the package is unpacked anew.
                if (File.Exists(copyFile))
                {
                    if(File.Exists(DllName)){
                        return;
                    }
                    File.Delete(copyFile);
                }


                _logger.Info("开始拷贝拷贝文件,源文件：" + downloadFile + ",目标文件:" + copyFile);
                File.Copy(downloadFile, copyFile);
                _logger.Info("拷贝文件完成");

                // Packages that are not zip files are only copied, not unpacked or run.
                if (Path.GetExtension(copyFile) != ".zip") return;

                var unzipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NfcDir);
                _logger.Info("解压文件目录:" + unzipPath);
                if (!Directory.Exists(unzipPath)) Directory.CreateDirectory(unzipPath);
                foreach (var process in _processNames)
                {
                    foreach (var openProcess in Process.GetProcessesByName(process))
                    {
                        openProcess.Kill();
                        _logger.Info("关闭进程:" + process);
                    }
                }

                _logger.Info("开始解压文件,解压地址:" + unzipPath);
                ZipHelper.UnZip(copyFile, unzipPath, "");
                _logger.Info("解压结束");
                // Runs the first exe returned for the folder, which may also contain exe files
                // left from earlier packages.
                var files = Directory.GetFiles(unzipPath, "*.exe");
                if(files.Length==0) throw new Exception("未找到解压后的exe文件");
                var openFileName = Path.GetFileName(files[0]);

                _logger.Info("找到解压后的exe文件:" + openFileName);
                var procStartInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(unzipPath, openFileName),
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                };


                var proc = new Process();
                proc.StartInfo = procStartInfo;
                proc.EnableRaisingEvents = true;
                proc.Start();
                // Waits for the launched program to exit, so Init, and any service call that
                // triggered it, is blocked until then.
                proc.WaitForExit();
            }
        }

        /// <summary>
        /// Looks for the device by one vendor/product pair written two ways, first as bare hex and
        /// then with a 0x prefix; returns true if either form matches.
        /// </summary>
        public bool IsDeviceConnected()
        {
            var vid = "248A";
            var pid = "89D0";
            var r = CommHelper.CheckDeviceExists(vid, pid);
            if (r) return true;
            vid = "0x248A";
            pid = "0x89D0";
            r = CommHelper.CheckDeviceExists(vid, pid);
            return r;
        }

        #endregion
    }
}
