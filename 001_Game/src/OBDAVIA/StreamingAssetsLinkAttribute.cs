/*
 * Marks a field with a type and a label for editor drawing code to read. The constructor sets both
 * once, and they are read-only afterward.
 */
using UnityEngine;

namespace OBDAVIA
{
    public class StreamingAssetsLinkAttribute : PropertyAttribute
    {
        private System.Type _mType;
        private string _mLabel;
        public System.Type LinkType
        {
            get { return _mType; }
            private set { _mType = value; }
        }

        public string Label
        {
            get { return _mLabel; }
            private set { _mLabel = value; }
        }

        public StreamingAssetsLinkAttribute(System.Type type, string label)
        {
            LinkType = type;
            Label = label;
        }
    }
}
