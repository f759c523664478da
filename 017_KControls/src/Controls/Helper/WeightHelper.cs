/*
 * Scale readings come in through AddWeight under a lock, and HandleAiWeight acts only when the
 * latest reading is stable and differs from the last weight it handled. For a weight of zero or
 * below it publishes an empty result. Otherwise it runs a detection, publishes the result, and
 * then publishes a stable-weight event. ManualDetect runs a detection on the latest reading
 * whether or not it is stable. Detect does nothing while the AI service reports a pending request,
 * and it holds the pending flag for the whole of each call.
 */
using J.Core.Events;
using K.Core.Events;
using K.Service;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 称重辅助：收集电子秤读数，重量稳定且变化后发起一次AI识别
    /// </summary>
    public class WeightHelper
    {
        private readonly IAiService aiService;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger logger;
        /// <summary>
        /// Guards currentWeight, isStable and lastStableWeight, so a reading and its stability flag
        /// are always written and read as a pair.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// 最新读数
        /// </summary>
        private decimal currentWeight;

        /// <summary>
        /// 最新读数是否稳定
        /// </summary>
        private bool isStable;

        /// <summary>
        /// 上次识别时的稳定重量
        /// </summary>
        private decimal lastStableWeight;

        public WeightHelper(IAiService aiService, IEventAggregator eventAggregator, ILogger logger)
        {
            this.aiService = aiService;
            this.eventAggregator = eventAggregator;
            this.logger = logger;
        }

        /// <summary>
        /// 添加一次读数
        /// </summary>
        /// <param name="weight">重量</param>
        /// <param name="isStable">是否稳定</param>
        public void AddWeight(decimal weight, bool isStable)
        {
            lock (locker)
            {
                currentWeight = weight;
                this.isStable = isStable;
            }
        }

        /// <summary>
        /// 处理AI称重：稳定重量变化后识别一次，重量回零后清空识别结果
        /// </summary>
        public void HandleAiWeight()
        {
            decimal weight;
            lock (locker)
            {
                // Stops a weight that stays on the scale from being detected again; for example,
                // two stable readings of 1.20 lead to only one detection.
                if (!isStable || currentWeight == lastStableWeight)
                {
                    return;
                }
                weight = currentWeight;
                // Recorded before the AI check, so a change that arrives while AI is off is still
                // used up and does not cause a detection later.
                lastStableWeight = weight;
            }
            if (aiService == null || !aiService.IsOpenAi())
            {
                return;
            }
            if (weight <= 0)
            {
                // 商品拿走，清空识别结果
                eventAggregator?.GetEvent<AiResultEvent>().Publish(new AiResultData { Code = "0", Weight = weight });
                return;
            }
            Detect(weight);
            // Published once Detect returns, including when Detect skipped the request or caught
            // an exception.
            eventAggregator?.GetEvent<AiWeightStableEvent>().Publish(new AiWeightStableData(weight));
        }

        /// <summary>
        /// 手动识别
        /// </summary>
        public void ManualDetect()
        {
            decimal weight;
            lock (locker)
            {
                weight = currentWeight;
            }
            Detect(weight);
        }

        /// <summary>
        /// 识别一次并发布结果
        /// </summary>
        private void Detect(decimal weight)
        {
            // The pending check keeps detections from overlapping, for example a manual detection
            // that starts while an automatic one is running.
            if (aiService == null || !aiService.IsOpenAi() || aiService.IsAiPending())
            {
                return;
            }
            aiService.SetAiPending(true);
            try
            {
                var result = aiService.AutoDetect();
                logger?.Info($"AI识别 重量:{weight} 结果:{result?.Code} {result?.Message}");
                // -1：未开启或未连接
                if (result == null || result.Code == "-1")
                {
                    // A null result or code "-1" publishes nothing, so earlier results stay in
                    // place.
                    return;
                }
                eventAggregator?.GetEvent<AiResultEvent>().Publish(new AiResultData
                {
                    Code = result.Code,
                    Message = result.Message,
                    Items = result.Items?.Select(x => x.Id).ToList() ?? new List<string>(),
                    Weight = weight
                });
            }
            catch (Exception ex)
            {
                logger?.Info("AI识别异常:" + ex.Message);
            }
            finally
            {
                // Runs in finally so the flag is cleared even when AutoDetect throws; otherwise
                // every later detection would be skipped.
                aiService.SetAiPending(false);
            }
        }
    }
}
