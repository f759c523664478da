/*
 * Custom attribute that stores a text description, set through its constructor and changeable
 * afterwards.
 */
using System;

namespace K.Model.Requests
{
    public class DescriptionAttribute : Attribute
    {
        public string Description { get; set; }

        public DescriptionAttribute(string description)
        {
            Description = description;
        }
    }
}
