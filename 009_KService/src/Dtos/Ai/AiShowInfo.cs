/*
 * Holds one key and one value as strings, set through the two-argument constructor or through the
 * properties.
 */
namespace K.Service.Dtos.Ai
{
      public class AiShowInfo
        {
            public string Key { get; set; }
            public string Value { get; set; }
            public AiShowInfo(string key, string value)
            {
                this.Key = key;
                this.Value = value;
            }

            /// <summary>
            /// Leaves Key and Value null until they are assigned.
            /// </summary>
            public AiShowInfo()
            {

            }
        }
}
