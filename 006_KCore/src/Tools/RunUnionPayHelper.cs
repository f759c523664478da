/*
 * Runs one transaction through the external kmunionpay.exe program and turns its answer into a
 * RunUnionPayResult. RunUnionPay packs store, terminal, cashier, transaction type, amounts, flow
 * numbers, sale mode and company code into one fixed-width argument string with CheckData. It then
 * starts the program without a window, blocks until the program exits, and parses the last line of
 * kmoutput.txt as comma-separated fields. WriteInfoLog records each step and outcome in a daily
 * log under logs\SLT, and WriteLog writes exception details to a daily log under logs.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using K.Core.Common;

namespace K.Core.Tools
{
    /// <summary>
    /// 调用商联通接口帮助类
    /// </summary>
    public class RunUnionPayHelper
    {
        /// <summary>
        /// 调用商联通方法
        /// </summary>
        /// <param name="transType">交易类型，支付、扣减、退货、查询、余额</param>
        /// <param name="saleMoney">交易金额</param>
        /// <returns>应付金额</returns>
        public static RunUnionPayResult RunUnionPay(double saleMoney, double totalMoney, string transType, string branchId, string posId, string operId, string flowNo = "", string oldFlowNo = "", string sellWay = "A")
        {
            // On the success path Msg stays empty and IsCanExit is false.
            RunUnionPayResult result = new RunUnionPayResult();

            result.Msg = "";
            // A sale amount of zero or less stops here, before the external program is started.
            if (saleMoney <= 0)
            {
                result.Msg = "请正确输入付款金额...";
                WriteInfoLog("RunUnionPay", "返回消息：" + result.Msg);
                return result;
            }

            string companyId = GlobalClass.Company_No;
            // The company code is cut to the 30-character field width. A null code skips this
            // step.
            if (companyId?.Length>30)
            {
                companyId=companyId.Substring(0, 30);
            }
            // Field widths in order are 6, 4, 4, 2, 12, 20, 20, 1, 30, 1 and 12, so the argument
            // is 112 characters long when both amount fields fit in 12 characters.
            string data = String.Empty;
            data += CheckData(branchId, 6);    //门店编号
            data += CheckData(posId, 4);       //POS号
            data += CheckData(operId, 4);      //收银员
            data += CheckData(transType, 2);  //交易类型
            // The sale amount is sent as decimal text, not in cents: 12.5 becomes "0000000012.5".
            // Math.Abs drops any sign.
            data += Math.Abs(Math.Round(saleMoney, 2)).ToString().PadLeft(12, '0');     //交易金额 
            data += CheckData(flowNo, 20);   //撤销/退货的 原商联通流水  退货应为空，撤销为交易当时生成的流水号后20位（传入值应21位，传入的第一位为撤销/退货标志：“R”、“C”）
            data += CheckData(oldFlowNo, 20);//原商联通流水
            data += CheckData(sellWay,1);    //销售方式
            data += CheckData(companyId, 30);//公司代码
            data += " ".PadRight(1, ' ');   //付款模式
            // The total is sent in cents: 12.5 becomes 1250, which is padded to "000000001250".
            data += Math.Abs(Math.Round(totalMoney * 100, 0)).ToString().PadLeft(12, '0');     //交易商品的总金额
            result.strSLTInputInfo = data;
            WriteInfoLog("RunUnionPay", "传入给商联通的数据：" + data);
            //调用支付系统-支付接口
            string kmunionpay = "kmunionpay.exe";
            // Close releases only this process's handle to the first matching process found.
            Process[] myProcedures = Process.GetProcessesByName(kmunionpay);
            if (myProcedures.Length != 0)
            {
                myProcedures[0].Close();
            }

            string ProFile = AppDomain.CurrentDomain.BaseDirectory + "\\" + kmunionpay;
            Process readProcess = new Process();
            readProcess.StartInfo.FileName = ProFile;
            readProcess.StartInfo.Arguments = data;
            readProcess.StartInfo.CreateNoWindow = true;
            readProcess.StartInfo.UseShellExecute = false;
            // WaitForExit has no timeout, so the calling thread stays blocked for as long as the
            // payment program runs.
            readProcess.Start();
            readProcess.WaitForExit();
            //获取返回的数据
            string tmpfn = "kmoutput.txt";
            // A missing output file is treated as a cancellation and sets IsCanExit.
            if (!File.Exists(tmpfn))
            {
                result.Msg = "支付取消";
                result.IsCanExit = true;
                WriteInfoLog("RunUnionPay", $"返回消息：{ result.Msg }，取消支付退出：{ result.IsCanExit }");
                return result;
            }

            string[] _strReturn = File.ReadAllLines(tmpfn, Encoding.Default);
            if (_strReturn.Length < 1)
            {
                result.Msg = "支付失败";
                WriteInfoLog("RunUnionPay", "返回消息：" + result.Msg);
                return result;
            }
            //获取文件内容
            string strReturn = _strReturn[_strReturn.Length - 1];
            try
            {
                string[] tag = strReturn.Split(',');
                // Fields from tag[7] to tag[10] are read only when the line contains them.
                if (tag.Length > 6)                       //正常取得返回值   
                {
                    result.cardId = tag[1].ToString();
                    // Convert.ToDecimal throws on non-numeric text, which sends control to the
                    // catch block below, and that block returns with a message.
                    result.payAmt = Convert.ToDecimal(tag[2]);
                    result.Balance = Convert.ToDecimal(tag[3]);
                    result.IssuerMerchant = tag[4].ToString();
                    result.FlowId = tag[6].ToString();
                    if (tag.Length > 7) result.ResultFlowId = tag[7].ToString();
                    if (tag.Length > 8) result.RefundOrgFlowId = tag[8].ToString();
                    if (tag.Length > 9) result.CurrentIntegral = Convert.ToDecimal(tag[9]);
                    if (tag.Length > 10) result.TotalIntegral = Convert.ToDecimal(tag[10]);
                    result.payAmt.ToString("f2");
                    // A positive paid amount is the success case. Zero or less reports an
                    // insufficient card balance.
                    if (result.payAmt > 0)
                    {
                        result.IsCanExit = false;
                        return result;
                    }
                    else 
                    {
                        result.Msg = "商联通卡余额不足。";
                        WriteInfoLog("RunUnionPay", "返回消息：" + result.Msg);
                        return result;
                    }
                }

            }
            catch (Exception)
            {         
                result.Msg = "文件删除失败。";
                WriteInfoLog("RunUnionPay", "返回消息：" + result.Msg);
                return result;
            }
            finally
            {
                // Runs on every exit from the try block, including the returns inside it, so a
                // parsed output file is not read again by the next call.
                File.Delete(tmpfn);
            }

            return result;
        }

        /// <summary>
        /// 检查数据合法性  数值小于指定位数，右补空格  数值大于指定位数，截取指定长度
        /// </summary>
        public static string CheckData(string str, int num)
        {
            string strReturn = string.Empty;
            if (str.Length > num)
                strReturn = str.Substring(0, num);
            else
                strReturn = str.PadRight(num,' ');

            return strReturn;
        }

        /// <summary>
        /// 记录Ex日志
        /// </summary>
        /// <param name="errorSource">错误源</param>
        /// <param name="errorMethod">错误方法</param>
        /// <param name="e">异常</param>
        public static void WriteLog(string errorSource, string errorMethod, Exception e)
        {
            // Appends to logs\yyyyMMdd.log in UTF-8 between two timestamp banners. The inner
            // exception's message is added after the outer one, and any failure while logging is
            // swallowed.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\logs";
            try
            {
                // CreateDirectory also succeeds when the directory already exists.
                DirectoryInfo dirInfo = Directory.CreateDirectory(path);
                if (!dirInfo.Exists)
                    dirInfo.Create();

                StreamWriter fs = new StreamWriter(path + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, Encoding.GetEncoding("utf-8"));
                string strDateLine = string.Format("================================{0}================================"
                                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                fs.WriteLine(string.Empty);
                fs.WriteLine(strDateLine);
                fs.WriteLine(string.Format("错 误 源: {0}", errorSource));
                fs.WriteLine(string.Format("错误方法: {0}", errorMethod));
                if (e != null)
                {
                    fs.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    fs.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                fs.WriteLine(strDateLine);
                fs.WriteLine(string.Empty);
                fs.Flush();
                fs.Close();
            }
            catch (Exception)
            {
            }
        }

        public static void WriteInfoLog(string method, string msg)
        {
            // Appends a timestamp banner, the method name and the message to a per-day 商联通 log
            // under logs\SLT. Logging failures are swallowed, so they do not interrupt the payment
            // flow.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\logs\\"+ "\\SLT";
            try
            {
                DirectoryInfo dirInfo = Directory.CreateDirectory(path);
                if (!dirInfo.Exists)
                    dirInfo.Create();

                StreamWriter fs = new StreamWriter(path + "\\商联通" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, Encoding.GetEncoding("utf-8"));
                string strDateLine = string.Format("================================{0}================================"
                                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));


                fs.WriteLine(strDateLine);
                fs.WriteLine(string.Format("执行方法: {0}", method));
                fs.WriteLine(string.Format("输出信息: {0}", msg));
                fs.WriteLine(string.Empty);
                fs.Flush();
                fs.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 调用商联通返回参数
    /// </summary>
    public class RunUnionPayResult
    {
        /// <summary>
        /// 返回状态 1为正常
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 返回信息
        /// </summary>
        public string Msg { set; get; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardId { set; get; }

        /// <summary>
        /// 应付金额
        /// </summary>
        public decimal payAmt { set; get; }

        /// <summary>
        /// 卡可用余额
        /// </summary>
        public decimal Balance { set; get; }

        /// <summary>
        /// 发行商户编号
        /// </summary>
        public string IssuerMerchant { set; get; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowId { set; get; }

        /// <summary>
        /// 商联通流水号
        /// </summary>
        public string ResultFlowId { set; get; }

        /// <summary>
        /// 原商联通流水号
        /// </summary>
        public string RefundOrgFlowId { set; get; }

        /// <summary>
        /// 交易积分
        /// </summary>
        public decimal CurrentIntegral { set; get; }

        /// <summary>
        /// 累计积分
        /// </summary>
        public decimal TotalIntegral { set; get; }

        /// <summary>
        /// 打印模板
        /// </summary>
        public string PrintName { set; get; }

        /// <summary>
        /// 是否阻塞商联通并退出
        /// </summary>
        public bool IsCanExit { set; get; }

        /// <summary>
        /// 商联通传入的值
        /// </summary>
        public string strSLTInputInfo { set; get; }
    }
}
