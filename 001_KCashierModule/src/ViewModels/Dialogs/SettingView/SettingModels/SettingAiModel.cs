/*
 * Holds the AI recognition settings and compares two snapshots to tell which kind of change
 * happened. IsChanged covers switching AI on or off and changes of AiType or SnCode.
 * IsChangedOtherSetting covers the recognition, voice, picture and receipt options. Both report no
 * change when AI is off in both snapshots.
 */
namespace K.CashierModule.ViewModels.Dialogs.SettingView.SettingModels
{
	public class SettingAiModel
	{
		/// <summary>
		/// AI是否开启
		/// </summary>
		public bool IsOpenAi { get; set; }
		
		/// <summary>
		/// AI_type类型
		/// </summary>
		public string AiType { get; set; }

		/// <summary>
		/// 机身号
		/// </summary>
		public string SnCode { get; set; }

		/// <summary>
		/// 相似过率
		/// </summary>
		public string LeastRecognitionWeight { get; set; }
		
		/// <summary>
		/// 识别成功接近条件条件
		/// </summary>
		public string Leastcondiction { get; set; }

		/// <summary>
		/// 识别图片数量
		/// </summary>
		public string PicPerCount { get; set; }
		
		/// <summary>
		/// 声音播报
		/// </summary>
		public string Voicetype { get; set; }

		/// <summary>
		/// AI识别图片开关
		/// </summary>
		public bool AIPicOpen { get; set; }

		public bool AiPreLearningOpen { get; set; }

		/// <summary>
		/// 小票是否显示智能识别
		/// </summary>
		public bool AiAmountShow { get; set; }
		
		

		/// <summary>
		/// 判断时候做出修改
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool IsChanged(SettingAiModel other)
		{
			// other must not be null. When both are off there is no change, even if other fields
			// differ. When one is on and the other off, the result is true.
			if (!IsOpenAi && !other.IsOpenAi)
			{
				return false;
			}
			if (IsOpenAi == other.IsOpenAi
			    && IsOpenAi == true
			    && AiType == other.AiType
			    && SnCode == other.SnCode)
			{
				return false;
			}

			return true;
		}

		public bool IsChangedOtherSetting(SettingAiModel other)
		{
			if (!IsOpenAi && !other.IsOpenAi)
			{
				return false;
			}

			// IsOpenAi itself is not compared here, so toggling AI while all seven fields stay
			// equal returns false; IsChanged reports that case.
			if (LeastRecognitionWeight == other.LeastRecognitionWeight
				&& Leastcondiction == other.Leastcondiction
			    && Voicetype == other.Voicetype
			    && AIPicOpen == other.AIPicOpen
				&& AiPreLearningOpen == other.AiPreLearningOpen
				&& AiAmountShow == other.AiAmountShow
			    && PicPerCount == other.PicPerCount)
			{
				return false;
			}

			return true;
		}
	}
}
