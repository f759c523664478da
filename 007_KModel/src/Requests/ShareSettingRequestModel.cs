namespace K.Model.Requests
{
    /// <summary>
    /// Shared setting change. req_data, req_common_data and req_err_msg are each one string.
    /// </summary>
    public class ShareSettingRequestModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string req_data { get; set; }
        public string req_common_data { get; set; }
        public string req_err_msg { get; set; }
    }
}
