/*
 * Base envelope for API replies: two CodeType codes, a message and a detail message. A generic
 * subclass adds a typed Data payload on top of these.
 */
namespace K.Model.Responses
{
    public class Response
    {
        public CodeType business_code { get; set; }
        public CodeType Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// 90283的错误
        /// </summary>
        public string detail_message { get; set; }
    }

    public class Response<T> : Response
    {
        public T Data { get; set; }
    }
}
