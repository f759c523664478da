using K.Model.Responses;
using Newtonsoft.Json;
using Xunit;

namespace K.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// A pay reply handed between dialogs as JSON (with "&amp;" carried as "~#") comes back with its numeric code
        /// mapped onto CodeType and its payload intact.
        /// </summary>
        [Fact]
        public void PayReplyRoundTripsBetweenDialogs()
        {
            var sent = JsonConvert.SerializeObject(new Response<PayDataModel>
            {
                Code = CodeType.Change,
                Message = "找零 & 打印",
                Data = new PayDataModel { vip_fast_operate = "1" }
            }).Replace("&", "~#");

            var back = JsonConvert.DeserializeObject<Response<PayDataModel>>(sent.Replace("~#", "&"));

            Assert.Equal(CodeType.Change, back.Code);
            Assert.Equal("找零 & 打印", back.Message);
            Assert.Equal("1", back.Data.vip_fast_operate);
            Assert.Equal(CodeType.VipFail, JsonConvert.DeserializeObject<Response>("{\"Code\":5}").Code);
        }
    }
}
