/*
 * Request carrying a category, type and token, with PascalCase property names.
 */
using System;


namespace K.Model.Requests
{
    public class ExternalPathRequest
    {
        public string Category { get; set; }

        public string Type { get; set; }

        public string Token { get; set; }
    }
}
