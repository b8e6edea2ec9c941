using System;
using System.IO;
using UnityEngine;

namespace MMT
{
    /// <summary>
    ///  Raised when file(s) must be moved to streaming assets. Could be a file or directory.
    ///  This property only shows relative path starting from "Assts/StreamingAssets/".
    /// </summary>
    public class StreamingAssetsLinkAttribute : PropertyAttribute
    {
        /// <summary>
        /// Both values are set only here, and the private setters keep them fixed afterwards.
        /// </summary>
        public StreamingAssetsLinkAttribute(Type a_type, string a_label)
        {
            LinkType    = a_type;
            Label       = a_label;
        }

        /// <summary>
        /// It could be "File" or "Directory" type.
        /// </summary>
        public Type LinkType { get; private set; }

        /// <summary>
        /// It is just a label to show inspector.
        /// </summary>
        public string Label { get; private set; }
    }
}
