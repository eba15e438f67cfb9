/*
 * Holds the caption, description, string identifier and 64-bit size shared by the disk and
 * partition records. Every string starts empty rather than null, size starts at zero, and the
 * class is serializable.
 */
using System;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    [Serializable]
    public class CommonInfo
    {
        private String caption = String.Empty;
        private String description = String.Empty;
        private String id = String.Empty;
        private Int64 size = 0;

        public String Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public String ID
        {
            get { return id; }
            set { id = value; }
        }

        public Int64 Size
        {
            get { return size; }
            set { size = value; }
        }
    }
}
