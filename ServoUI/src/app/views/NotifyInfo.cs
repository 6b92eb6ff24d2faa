/*
 * Carries one notification to a page: its type together with an untyped payload that the receiving
 * page casts, as AlarmForm casts a connection flag to bool.
 */
using System;

namespace ServoUI.app.views
{
    public class NotifyInfo
    {
        public NotificationInfoType Type;
        public Object Data;
        public NotifyInfo(NotificationInfoType type, Object data)
        {
            this.Type = type;
            this.Data = data;
        }
    }
}
