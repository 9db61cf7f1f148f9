/*
 * Attribute that stores one string, given at construction, in property.
 */
using System;

namespace Engine
{
    public class XMLPropertyAttribute : Attribute
    {
        public string property;
        public XMLPropertyAttribute(string prop)
        {
            property = prop;
        }
    }

}
