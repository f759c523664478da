using K.Model.Responses;
using K.Service.Dtos.Ai;
using System;
using System.Collections.Generic;

namespace K.Service
{
    /// <summary>
    /// AI识别服务
    /// </summary>
    public interface IAiService
    {
        /// <summary>
        /// 返回探测后的数据事件
        /// </summary>
        event Action<string> OnStepChanged;

        /// <summary>
        /// 初始化AI服务列表
        /// </summary>
        void AddSessions(List<string> ids);

        /// <summary>
        /// 返回探测开关
        /// </summary>
        bool IsOpenAi();

        /// <summary>
        /// 设置探测等待状态
        /// </summary>
        /// <param name="isPending">是否等待中</param>
        void SetAiPending(bool isPending);

        bool IsAiPending();

        /// <summary>
        /// 获取可用AI接口列表
        /// </summary>
        List<AiType> GetAiTypes();

        /// <summary>
        /// 切换探测开关
        /// </summary>
        /// <param name="isOpenAi">是否开启探测</param>
        void SwitchAi(bool isOpenAi);

        /// <summary>
        /// 链接AI
        /// </summary>
        /// <param name="type">AI类型</param>
        void Connect(string type);

        /// <summary>
        /// 初始化
        /// </summary>
        void Init();

        /// <summary>
        /// 设置摄像头
        /// </summary>
        /// <param name="cameraIndex">摄像头句柄ID</param>
        void SetCamera(int cameraIndex);

        /// <summary>
        /// 初始化POS
        /// </summary>
        /// <param name="dto">POS初始化参数</param>
        void InitPos(InitPOSDto dto);

        /// <summary>
        /// 获取秤盘图片
        /// </summary>
        ScaleBitmapDto GetScaleBitmap();

        /// <summary>
        /// 获取秤盘设置
        /// </summary>
        ScaleSettingDto GetScaleSetting();

        /// <summary>
        /// 保存秤盘设置
        /// </summary>
        /// <param name="dto">秤盘设置</param>
        void SaveScaleSetting(ScaleSettingDto dto);

        /// <summary>
        /// 探测数据
        /// </summary>
        AutoDetectDataDto AutoDetect();

        /// <summary>
        /// 探测修正
        /// </summary>
        /// <param name="dto">修正数据</param>
        void SetFeedBack(SetFeedBackDto dto);

        /// <summary>
        /// 解绑POS机
        /// </summary>
        /// <param name="dto">解绑参数</param>
        void UnBindPos(UnBindPosDto dto);

        /// <summary>
        /// 获取设备信息
        /// </summary>
        DeviceInfoDto GetDeviceInfo();

        string GetScaleType();

        /// <summary>
        /// 获取当前的AI
        /// </summary>
        AiType CurrentAiType();

        /// <summary>
        /// 体验版管理
        /// </summary>
        void Trial();

        void OpenScaleSetting();

        /// <summary>
        /// 删除或清空训练数据
        /// </summary>
        /// <param name="dto">删除参数</param>
        LearningOperateDto DeleteOrClearData(DeleteDto dto);

        /// <summary>
        /// 导出训练数据
        /// </summary>
        LearningOperateDto ExportLearningData();

        /// <summary>
        /// 从U盘导入训练数据
        /// </summary>
        LearningOperateDto ImportLearningData(string file);

        /// <summary>
        /// 自助服务台-AI管理
        /// </summary>
        void AiManage();

        /// <summary>
        /// 下载更新
        /// </summary>
        /// <param name="path">下载路径</param>
        /// <param name="targetPath">目标路径</param>
        /// <param name="isPicture">是否图片</param>
        string DownLoadCopyAndZip(string path, string targetPath = "", bool isPicture = false);

        /// <summary>
        /// AI训练数据校正
        /// </summary>
        /// <param name="aiItems">训练数据</param>
        /// <param name="callback">完成回调</param>
        AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback);

        /// <summary>
        /// 预学习
        /// </summary>
        /// <param name="aiItems">训练数据</param>
        void PreLearning(List<AiItem> aiItems);

        /// <summary>
        /// 关闭
        /// </summary>
        void Close();

        void SwitchAiAmountShow(bool isShow);

        bool IsAiAmountShow();

        /// <summary>
        /// 切换分析模式
        /// </summary>
        /// <param name="mode">分析模式</param>
        void ChangeMode(AiModelDto mode);

        /// <summary>
        /// 分析模式列表
        /// </summary>
        AiModelListDto GetModeList();
    }
}
