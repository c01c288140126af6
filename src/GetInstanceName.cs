using System;

namespace DB2Viewer
{
    // Asks for the name of a new instance: the server name dialog, titled for an instance.
    public class GetInstanceName : GetServerName
    {
        public GetInstanceName()
        {
            this.labelName.Text = "Instance name";
            this.Text = "Add instance";
        }

        public String InstanceName
        {
            get { return ServerName; }
        }
    }
}
