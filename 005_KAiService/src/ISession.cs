/*
 * Declares what one AI session offers callers: its AiType, initialisation, camera choice,
 * scale-tray image and region settings, recognition with feedback, learning-data import, export
 * and deletion, image adaptation, model switching and closing. Implementations push text to
 * subscribers through OnMessage. Because the interface is internal, only this assembly can
 * implement or use it.
 */
using K.Service.Dtos.Ai;
using System;
using System.Collections.Generic;
using K.Model.Responses;

namespace K.AiService
{
    internal interface ISession
    {

        /// <summary>
        /// Handlers get only a string, with no sender or message type, so any structure must be
        /// read from the text itself.
        /// </summary>
        event Action<string> OnMessage;

        AiType GetAiType();
        void Init();
        void InitAi();
        void SetCamera(int cameraIndex);

        /// <summary>
        /// 设置秤盘条码
        /// </summary>
        /// <param name="dto"></param>
        void InitPos(InitPOSDto dto);

        /// <summary>
        /// 获取秤盘区域截图与缩放比例系数
        /// </summary>
        /// <returns></returns>
        ScaleBitmapDto GetScaleBitmap();
        /// <summary>
        /// 获取秤盘区域坐标
        /// </summary>
        /// <returns></returns>
        ScaleSettingDto GetScaleSetting();
        /// <summary>
        /// 保存秤盘区域坐标
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        void SaveScaleSetting(ScaleSettingDto dto);

        /// <summary>
        /// 识别结果
        /// </summary>
        /// <returns></returns>
        AutoDetectDataDto AutoDetect();

        /// <summary>
        /// 设置识别结果
        /// </summary>
        void SetFeedBack(SetFeedBackDto dto);

        SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto);

        /// <summary>
        /// 解绑密封
        /// </summary>
        void UnBindPos(UnBindPosDto dto);


        DeviceInfoDto GetDeviceInfo();

        void Trial();

        void OpenScaleSetting();

        LearningOperateDto DeleteOrClearData(DeleteDto dto);

        LearningOperateDto ExportLearningData();

        LearningOperateDto ImportLearningData(string file);

        void AIManage();

        /// <summary>
        /// The callback takes no arguments and receives no data, so results reach the caller only
        /// through the returned AIPicAdaptorDto.
        /// </summary>
        AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback);


        void AIImagesAdaptorByTask(string path, bool reAdaptor);

        /// <summary>
        /// 预学习
        /// </summary>
        void PreLearning(List<AiItem> aiItems);

        void Close();

        /// <summary>
        /// isPicture defaults to false, so callers that omit it get the non-picture path.
        /// </summary>
        string DownLoad(string path, string targetPath, bool isPicture = false);

        void ChangeMode(AiModelDto mode);

        AiModelListDto GetModeList();
    }
}
